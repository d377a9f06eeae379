using kairo.unity.ui;
using form;

namespace data {
	/// <summary>An event of the master data: its text, shown on the event screen.</summary>
	public class GameEvent {
		public int id_, done_;
		public string text_;

		public GameEvent(string[] f) {
			id_ = int.Parse(f[1]);
			text_ = f[2];
		}

		/// <summary>Shows the event the first time only; true when it was shown.</summary>
		public bool ExeEvent() {
			if (done_ != 0) {
				return false;
			}
			done_ = 1;
			return ExeEvent("");
		}

		public bool ExeEvent(string rep) {
			return IApplication.GetCurrentApp().GetFormManager().Push(SubForm.CreateOpenRoadEvent(id_, 1, rep));
		}

		/// <summary>Shows the event with the picture of mode (3: the client character index).</summary>
		public bool ExeEvent(int mode, int index, string rep) {
			SubForm form = SubForm.CreateOpenRoadEvent(id_, mode, rep);
			form.value1_ = index;
			return IApplication.GetCurrentApp().GetFormManager().Push(form);
		}
	}
}
