using System.Collections.Generic;
using kairo.unity.form;
using kairo.unity.surface;
using kairo.unity.ui;

namespace surface {
	/// <summary>
	/// The game's view: its size and the touch areas the forms register while they draw. An id
	/// below 65536 is a key number (1 &lt;&lt; id is pressed); any other id is group &lt;&lt; 16 | index.
	/// </summary>
	public class GameView {
		private const int ID_OK = 20;
		private static List<object[]> touches_ = new List<object[]>();
		private static int width_, height_;

		public GameView(int width, int height) {
			width_ = width;
			height_ = height;
		}

		public int GetGameWidth() {
			return width_;
		}

		public int GetGameHeight() {
			return height_;
		}

		public static void ClearTouch() {
			touches_.Clear();
		}

		/// <summary>The whole screen acts as OK.</summary>
		public static void AddTouch(int type) {
			touches_.Add(new object[] { IApplication.GetCurrentApp().GetFormManager().GetDrawingForm(), 0, 0, width_, height_, ID_OK });
		}

		public static void AddTouch(Graphics g, int type, int x, int y, int w, int h, int id) {
			AddTouch(g, type, x, y, w, h, id, TouchOption.Create());
		}

		public static void AddTouch(Graphics g, int type, int x, int y, int w, int h, int id, TouchOption option) {
			touches_.Add(new object[] { IApplication.GetCurrentApp().GetFormManager().GetDrawingForm(),
				g.GetOriginX() + x - option.left_, g.GetOriginY() + y - option.top_, w + option.left_ + option.right_, h + option.top_ + option.bottom_, id });
		}

		/// <summary>A sprite's touch area; the art is blank, so it takes a 16-pixel square.</summary>
		public static void AddTouch(Graphics g, int type, int x, int y, Seb seb, int frame, int id) {
			AddTouch(g, type, x, y, 16, 16, id);
		}

		/// <summary>
		/// A touch on an area of the top form: a key id presses that key; otherwise OK when the
		/// form's value already equals the area's index, else SetTouchValue.
		/// </summary>
		public void Touch(FormBase top, Canvas canvas, int x, int y) {
			for (int i = touches_.Count - 1; 0 <= i; i--) {
				object[] t = touches_[i];
				if (t[0] != top || x < (int)t[1] || y < (int)t[2] || (int)t[1] + (int)t[3] <= x || (int)t[2] + (int)t[4] <= y) {
					continue;
				}
				int id = (int)t[5];
				if (id < 65536) {
					canvas.PushKey(1 << id);
				}
				else if (top.GetTouchValue(id, id & 0xFFFF) == (id & 0xFFFF)) {
					canvas.PushKey(1 << ID_OK);
				}
				else {
					top.SetTouchValue(id, id & 0xFFFF);
				}
				return;
			}
		}
	}

	public class GamePad {
		public static bool versionVisible_;
	}
}
