/*
 * Shows the current language as a globe label at the right edge of the screen. A touch inside that
 * area pushes a list form, where up and down move a wrapping cursor and OK stores the chosen code.
 * DrawButton has to run before touches are handled, because it records the hit rectangle and the
 * callback in static fields that OnTouchEvent and Update read.
 */
using kairo.unity.ui;
using main;

namespace system.form {
	/// <summary>
	/// The language button and the list it opens; choosing a language sets it and calls the
	/// button's onChanged.
	/// </summary>
	public class LanguageForm : MyFormBase {
		/// <summary>
		/// Parallel to CODES: the same index names the same language in both arrays.
		/// </summary>
		private static readonly string[] NAMES = { "日本語", "English", "中文" };
		private static readonly string[] CODES = { "ja", "en-US", "zh-CN" };
		private static int[] button_;
		private static System.Action onChanged_;
		private int cursor_;

		public LanguageForm() : base(5) {
		}

		private static int Current() {
			return System.Array.IndexOf(CODES, Language.GetLanguageCode());
		}

		public static void DrawButton(Graphics g, System.Action onChanged, int y) {
			onChanged_ = onChanged;
			int x = IApplication.GetCurrentApp().GetWidth() - 64;
			// The rectangle is x, y, width and height in screen coordinates, with the origin Y
			// added; on a 240-wide screen it covers x from 176 to 235.
			button_ = new int[] { x, y + g.GetOriginY(), 60, 16 };
			g.SetColor(255, 255, 255);
			g.DrawString("🌐" + NAMES[Current()], x - g.GetOriginX() + 30, y + 2, 2);
		}

		/// <summary>Opens the language list on a touch of the button; false when the touch was taken.</summary>
		public static new bool OnTouchEvent(TouchEvent e) {
			// Returns true when the touch falls outside the rectangle, or when no button has been
			// drawn yet.
			if (button_ == null || e.GetX() < button_[0] || e.GetY() < button_[1] || button_[0] + button_[2] <= e.GetX() || button_[1] + button_[3] <= e.GetY()) {
				return true;
			}
			IApplication.GetCurrentApp().GetFormManager().Push(new LanguageForm());
			return false;
		}

		public override bool Init() {
			cursor_ = Current();
			SetSoftLabel(AppData.softLabels_[0], AppData.softLabels_[AppData.BTN_BACK], null, null);
			return true;
		}

		public override bool Update() {
			// The cursor wraps: from 0 with three names it moves to (0+2)%3 = 2.
			if (canvas_.CheckKeyRepeat(InputDevice.KEY_UP)) cursor_ = (cursor_ + NAMES.Length - 1) % NAMES.Length;
			if (canvas_.CheckKeyRepeat(InputDevice.KEY_DOWN)) cursor_ = (cursor_ + 1) % NAMES.Length;
			if (canvas_.CheckKeyPulse(InputDevice.KEY_OK)) {
				Language.SetLanguageCode(CODES[cursor_]);
				// The list is popped before onChanged_ runs.
				Pop();
				onChanged_();
				return true;
			}
			if (apdat_.IsPushSoftLabel(AppData.BTN_BACK)) {
				return Pop();
			}
			return true;
		}

		public override void Draw(Graphics g) {
			apdat_.DrawWindow(g, 120, 90, 0, "Language", true);
			DrawMenu(g, NAMES, 30, 26, 18, cursor_);
		}
	}
}
