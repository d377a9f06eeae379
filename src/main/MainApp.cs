using kairo.unity.form;
using kairo.unity.ui;
using surface;

namespace main {
	/// <summary>
	/// The game's application: creates the view, the canvas, the form manager and AppData, then
	/// pushes the boot form. The engine's player creates it and calls Frame once a frame.
	/// </summary>
	public class MainApp : IApplication {
		public GameView view_;
		public AppData apdat_;

		public MainApp() : this(240, 240) {
		}

		public MainApp(int width, int height) {
			width_ = width;
			height_ = height;
			view_ = new GameView(width, height);
			canvas_ = new Canvas();
			formMan_ = new FormManager(g_);
			apdat_ = new AppData();
			apdat_.frmBoot_ = new BootForm();
			formMan_.Push(apdat_.frmBoot_);
		}

		public override bool Frame(int keys) {
			GameView.ClearTouch();
			return base.Frame(keys);
		}

		public override void Touch(int x, int y) {
			view_.Touch(formMan_.GetTopForm(), canvas_, x, y);
			base.Touch(x, y);
		}
	}
}
