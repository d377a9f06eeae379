using kairo.unity.form;
using kairo.unity.ui;
using form;

namespace main {
	/// <summary>
	/// Base of the game's forms: the shared AppData, the view, the form's dialog and the text
	/// helpers.
	/// </summary>
	public class MyFormBase : FormBase {
		protected AppData apdat_;
		protected surface.GameView view_;
		protected SubForm dialog_;

		public MyFormBase(int formId) {
			MainApp app = (MainApp)IApplication.GetCurrentApp();
			apdat_ = app.apdat_;
			view_ = app.view_;
		}

		public static bool Jp() {
			return Language.GetLanguageCode().StartsWith("ja");
		}

		public static string LT(string text) {
			return Language.LT(text, "");
		}

		public static string LT(string text, string rep) {
			return Language.LT(text, rep);
		}

		/// <summary>Money with thousands separators and its unit, e.g. 1,200Ｇ.</summary>
		public static string YEN(string unit, long value) {
			return AppData.CommaSeparate(value) + unit;
		}

		/// <summary>Parses a text format such as "10,,+2": the first field is the font size.</summary>
		public TextFormat LF(string format) {
			return new TextFormat(int.Parse(format.Split(',')[0]));
		}

		/// <summary>Draws items one a row from (x, y), step pixels apart, the row at cursor marked.</summary>
		protected void DrawMenu(Graphics g, string[] items, int x, int y, int step, int cursor) {
			for (int i = 0; i < items.Length; i++) {
				g.SetColor(i == cursor ? AppData.COLOR_FONT_BLUE : AppData.COLOR_FONT_BLACK);
				g.DrawString((i == cursor ? "▶" : "　") + items[i], x, y + i * step);
			}
		}

		/// <summary>Fills a rectangle with a vertical gradient from top to bottom colour.</summary>
		public void FillRect(Graphics g, int x, int y, int w, int h, int[] top, int[] bottom, int what) {
			for (int i = 0; i < h; i++) {
				g.SetColor(top[0] + (bottom[0] - top[0]) * i / h, top[1] + (bottom[1] - top[1]) * i / h, top[2] + (bottom[2] - top[2]) * i / h);
				g.FillRect(x, y + i, w, 1);
			}
		}
	}
}
