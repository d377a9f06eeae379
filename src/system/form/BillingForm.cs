using kairo.unity.ui;
using main;
using system.billing;

namespace system.form {
	/// <summary>The purchase form of one item: its name and price, a buy button and the store's answer.</summary>
	public class BillingForm : MyFormBase {
		public BillingItem item_;
		private string message_ = "";

		public BillingForm(int type, bool b) : base(type) {
		}

		public override bool Init() {
			SetSoftLabel(AppData.softLabels_[0], AppData.softLabels_[AppData.BTN_BACK], null, null);
			return true;
		}

		public override bool Update() {
			if (canvas_.CheckKeyPulse(InputDevice.KEY_OK)) {
				message_ = item_.Buy() ? "購入しました" : "購入されませんでした";
			}
			if (apdat_.IsPushSoftLabel(AppData.BTN_BACK)) {
				return Pop();
			}
			return true;
		}

		public override void Draw(Graphics g) {
			apdat_.DrawWindow(g, 200, 120, 0, "ショップ", true);
			g.SetColor(AppData.COLOR_FONT_BLACK);
			g.DrawString(item_.name_ + "  " + MyFormBase.YEN("円", item_.price_), 100, 30, 2);
			surface.GameView.AddTouch(g, 3, 60, 58, 80, 16, 20);
			g.DrawString("▶購入する", 100, 60, 2);
			g.DrawString(message_, 100, 90, 2);
		}

		/// <summary>Draws the remove-ads button and returns its bounds (x, y, w, h).</summary>
		public static int[] DrawAdOffButton(Graphics g, int x, int y, int w, int h, int frame) {
			g.SetColor(frame == 0 ? Graphics.GetColorOfRGB(255, 120, 80) : Graphics.GetColorOfRGB(255, 150, 110));
			g.FillRect(x, y, w, h);
			g.SetColor(255, 255, 255);
			g.DrawString("広告を消す", x + w / 2, y + 3, 2);
			return new int[] { x, y, w, h };
		}
	}
}
