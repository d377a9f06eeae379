// Stand-in of the maker's library (R.Library): no sign-in service, a plain privacy-policy link.
using kairo.unity.ui;

namespace R.Library
{
	public class KairoService
	{
		public static KairoService GetInstance()
		{
			return null;
		}

		public string GetUserId()
		{
			return null;
		}
	}

	// The privacy-policy link: drawn x, y from the screen's corner (Anchor.RIGHT: its right edge);
	// a touch on it opens the policy's URL in the browser.
	public class Kairolib
	{
		public const string URL_PRIVACY_POLICY = "https://www.example.com/privacy/";
		private const string TEXT = "プライバシーポリシー";
		private static int[] link_;

		public static void DrawPrivacyPolicy(Graphics g, int x, int y, int size, int anchor)
		{
			int w = g.StringWidth(TEXT);
			if (anchor == Anchor.RIGHT) {
				x = IApplication.GetCurrentApp().GetWidth() - x - w;
			}
			link_ = new int[] { x, y, w, 14 };
			g.DrawString(TEXT, x - g.GetOriginX(), y - g.GetOriginY());
		}

		// Called by the frame loop: forgets the link before a frame is drawn, and takes a touch on it.
		public static void Clear()
		{
			link_ = null;
		}

		public static bool Touch(int x, int y)
		{
			if (link_ == null || x < link_[0] || y < link_[1] || link_[0] + link_[2] <= x || link_[1] + link_[3] <= y) {
				return false;
			}
			Canvas.OpenBrowser(URL_PRIVACY_POLICY);
			return true;
		}
	}
}
