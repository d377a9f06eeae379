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

	public class Kairolib
	{
		public static void DrawPrivacyPolicy(Graphics g, int x, int y, int size, int anchor)
		{
			g.DrawString("プライバシーポリシー", x, y, anchor);
		}
	}
}
