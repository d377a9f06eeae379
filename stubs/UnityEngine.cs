// Stand-in for the engine's Java bridge (UnityEngine.AndroidJavaClass): prints each call, returns the type's default.
using System;

namespace UnityEngine
{
	public class AndroidJavaClass
	{
		private string className_;

		public AndroidJavaClass(string className)
		{
			className_ = className;
		}

		public void CallStatic(string methodName, params object[] args)
		{
			Print(methodName, args);
		}

		/// <summary>
		/// This stub only prints the call and returns default(T); Unity calls the Java method.
		/// </summary>
		public T CallStatic<T>(string methodName, params object[] args)
		{
			Print(methodName, args);
			return default(T);
		}

		private void Print(string methodName, object[] args)
		{
			string s = "";
			if (args != null) {
				for (int i = 0; i < args.Length; i++) {
					if (i > 0) {
						s += ", ";
					}
					s += args[i] == null ? "null" : args[i].ToString();
				}
			}
			Console.Out.WriteLine("java: " + className_ + "." + methodName + "(" + s + ")");
		}
	}
}
