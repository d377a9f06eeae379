/*
 * Bridges Unity code to static methods of two Android Java classes, which are looked up once in
 * the static constructor. Init calls straight through on the caller's thread, while the other
 * calls go onto the app's UI thread via RunOnUiThread with true as its second argument.
 */
using System.Threading;
using UnityEngine;
using kairo.unity.ui;

namespace native
{
	public static class AppPlugin
	{
		static AndroidJavaClass Config;
		
		static AndroidJavaClass Utility;
		
		static AppPlugin ()
		{
			Config = new AndroidJavaClass ("plugin.Config");

			Utility = new AndroidJavaClass ("plugin.Utility");
		}
		
		public static void Init (int language, bool log, string licenseKey)
		{
			Config.CallStatic ("init", language, log, licenseKey);
		}
		
		public static void Finish ()
		{
			IApplication.GetCurrentApp ().RunOnUiThread (new ThreadStart (delegate {
				Config.CallStatic ("finish");
			}),  true);
		}
		
		//Utility
		
		public static int ShowPurchaseLog (string title, int num, string text, bool log)
		{
			// The delegate boxes the Java int as object to fit UIMethod, and the result is unboxed
			// here, so any non-int return would throw.
			return (int)IApplication.GetCurrentApp ().RunOnUiThread (new IApplication.UIMethod (delegate {
				return (object)Utility.CallStatic<int> ("showPurchaseLog", title, num, text, log);
			}),  true);
		}
		
		public static void LaunchMailer (string subject, string text)
		{
			IApplication.GetCurrentApp ().RunOnUiThread (new ThreadStart (delegate {
				Utility.CallStatic ("launchMailer", subject, text);
			}),  true);
		}
	}
}
