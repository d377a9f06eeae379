// Replacement of the maker's form stack (kairo.unity.form.FormBase, FormManager) written from its callers.
using System.Collections.Generic;
using kairo.unity.ui;

namespace kairo.unity.form
{
	public class FormBase
	{
		protected Canvas canvas_;
		protected IApplication app_;
		protected FormManager formMan_;
		public string[] labels_;

		public FormBase()
		{
			app_ = IApplication.GetCurrentApp();
			if (app_ != null) {
				canvas_ = app_.GetCanvas();
				formMan_ = app_.GetFormManager();
			}
		}

		public virtual bool Init() { return true; }
		public virtual bool Update() { return true; }
		public virtual void Draw(Graphics g) { }
		public virtual bool Resume() { return true; }
		public virtual bool Finish() { return true; }
		public virtual int GetTouchValue(int type, int index) { return -1; }
		public virtual void SetTouchValue(int type, int value) { }
		public virtual bool OnTouchEvent(TouchEvent e) { return true; }

		public bool Active()
		{
			return formMan_ != null && formMan_.GetTopForm() == this;
		}

		public bool Push(FormBase form)
		{
			return formMan_.Push(form);
		}

		public bool Pop()
		{
			return formMan_.Remove(this);
		}

		public void SetSoftLabel(string l1, string l2, string l3, string l4)
		{
			labels_ = new string[] { l1, l2, l3, l4 };
			if (canvas_ != null) {
				canvas_.SetSoftLabel(l1, l2, l3, l4);
			}
		}
	}

	public class FormManager
	{
		private Graphics g_;
		private List<FormBase> forms_ = new List<FormBase>();
		private FormBase drawing_;

		public FormManager(Graphics g)
		{
			g_ = g;
		}

		public bool Push(FormBase form)
		{
			forms_.Add(form);
			form.Init();
			return true;
		}

		public bool Remove(FormBase form)
		{
			FormBase top = GetTopForm();
			if (!forms_.Remove(form)) {
				return true;
			}
			form.Finish();
			FormBase next = GetTopForm();
			if (next != null && next != top) {
				next.Resume();
				IApplication app = IApplication.GetCurrentApp();
				if (next.labels_ != null && app != null && app.GetCanvas() != null) {
					string[] l = next.labels_;
					app.GetCanvas().SetSoftLabel(l[0], l[1], l[2], l[3]);
				}
			}
			return true;
		}

		public bool ChangeCurrentForm(FormBase form, bool flag)
		{
			FormBase top = GetTopForm();
			if (top != null) {
				forms_.RemoveAt(forms_.Count - 1);
				top.Finish();
			}
			return Push(form);
		}

		public bool RemoveAllForms()
		{
			for (int i = forms_.Count - 1; i >= 0; i--) {
				forms_[i].Finish();
			}
			forms_.Clear();
			return true;
		}

		public void Update()
		{
			FormBase top = GetTopForm();
			if (top != null) {
				top.Update();
			}
		}

		public void DrawAllForms()
		{
			g_.Clear();
			FormBase[] forms = forms_.ToArray();
			for (int i = 0; i < forms.Length; i++) {
				g_.SetOrigin(0, 0);
				g_.ClearClip();
				drawing_ = forms[i];
				try {
					forms[i].Draw(g_);
				} finally {
					drawing_ = null;
				}
			}
		}

		public FormBase GetTopForm() { return forms_.Count == 0 ? null : forms_[forms_.Count - 1]; }
		public FormBase GetDrawingForm() { return drawing_; }
		public int GetFormCount() { return forms_.Count; }
		public bool IsCapturing() { return false; }
	}
}
