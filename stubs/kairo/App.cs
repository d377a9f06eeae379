// Replacement of the maker's app frame (kairo.unity.ui.Canvas, IApplication) written from its callers: keys, soft labels, frame loop.
using System;
using System.Collections.Generic;
using System.Threading;
using kairo.unity.form;

namespace kairo.unity.ui
{
	public class Canvas
	{
		private int state_, pulse_, repeat_, pushed_;
		private int[] held_ = new int[32];
		private string[] softLabels_ = new string[4];
		private string inputText_;

		public void SetBackground(int color) { }
		public void SetLinearFilterEnable(bool enable) { }

		public void PushKey(int key)
		{
			pushed_ |= key;
		}

		public void SetKeys(int mask)
		{
			mask |= pushed_;
			pushed_ = 0;
			pulse_ = mask & ~state_;
			state_ = mask;
			repeat_ = pulse_;
			for (int i = 0; i < 32; i++) {
				if ((mask & (1 << i)) == 0) {
					held_[i] = 0;
					continue;
				}
				held_[i]++;
				if (held_[i] > 10 && (held_[i] - 10) % 3 == 0) {
					repeat_ |= 1 << i;
				}
			}
		}

		public bool CheckKeyPulse(int key)
		{
			return (pulse_ & key) != 0;
		}

		public bool CheckKeyRepeat(int key)
		{
			return (repeat_ & key) != 0;
		}

		public bool CheckKeyState(int key)
		{
			return (state_ & key) != 0;
		}

		public void SetSoftLabel(string l1, string l2, string l3, string l4)
		{
			softLabels_ = new string[] { l1, l2, l3, l4 };
		}

		public void UpdateSoftLabel() { }

		public string GetSoftLabel(int index)
		{
			return softLabels_[index];
		}

		public void SetInputText(string text)
		{
			inputText_ = text;
		}

		public string GetInputText()
		{
			string s = inputText_;
			inputText_ = null;
			return s;
		}

		public static void OpenBrowser(string url)
		{
			Console.Out.WriteLine("browser: " + url);
		}
	}

	public abstract class IApplication
	{
		public delegate object UIMethod();

		// A delegate queued by RunOnUiThread from another thread, run by the next Frame.
		private class Pending
		{
			public UIMethod method_;
			public object result_;
			public ManualResetEventSlim done_ = new ManualResetEventSlim(false);
		}

		private static IApplication current_;
		private Thread uiThread_;
		private List<Pending> queue_ = new List<Pending>();

		protected Canvas canvas_;
		protected FormManager formMan_;
		protected Graphics g_ = new Graphics();
		protected int width_ = 240;
		protected int height_ = 240;

		protected IApplication()
		{
			current_ = this;
		}

		public static IApplication GetCurrentApp()
		{
			return current_;
		}

		public Canvas GetCanvas() { return canvas_; }
		public FormManager GetFormManager() { return formMan_; }
		public Graphics GetGraphics() { return g_; }
		public int GetWidth() { return width_; }
		public int GetHeight() { return height_; }
		public string GetPackageName() { return "app"; }
		public void ResetOrientation() { }
		public int GetOrientation() { return 0; }

		public virtual bool Frame(int keys)
		{
			uiThread_ = Thread.CurrentThread;
			Pending[] pending;
			lock (queue_) {
				pending = queue_.ToArray();
				queue_.Clear();
			}
			for (int i = 0; i < pending.Length; i++) {
				try {
					pending[i].result_ = pending[i].method_();
				} finally {
					pending[i].done_.Set();
				}
			}
			canvas_.SetKeys(keys);
			formMan_.Update();
			R.Library.Kairolib.Clear();
			formMan_.DrawAllForms();
			return formMan_.GetFormCount() > 0;
		}

		public virtual void Touch(int x, int y)
		{
			FormBase top = formMan_.GetTopForm();
			if (!R.Library.Kairolib.Touch(x, y) && top != null) {
				top.OnTouchEvent(new TouchEvent(x, y));
			}
		}

		public void RunOnUiThread(ThreadStart method, bool wait)
		{
			RunOnUiThread(new UIMethod(delegate { method(); return null; }), wait);
		}

		public object RunOnUiThread(UIMethod method, bool wait)
		{
			if (uiThread_ == null || uiThread_ == Thread.CurrentThread) {
				return method();
			}
			Pending p = new Pending();
			p.method_ = method;
			lock (queue_) {
				queue_.Add(p);
			}
			if (!wait) {
				return null;
			}
			p.done_.Wait();
			return p.result_;
		}
	}
}
