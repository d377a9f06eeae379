// Stand-in for the maker's renderer (kairo.unity.ui.Graphics, Font, TextLayout): draws no pixels, keeps the text of the frame.
using System.Collections.Generic;
using System.Text;

namespace kairo.unity.ui
{
	public class Font
	{
		private int size_;

		public Font(int size)
		{
			size_ = size;
		}

		public int GetHeight()
		{
			return size_;
		}

		public int StringWidth(string s)
		{
			int w = 0;
			if (s == null) {
				return 0;
			}
			for (int i = 0; i < s.Length; i++) {
				char c = s[i];
				w += (c < 0x80 || (c >= 0xFF61 && c <= 0xFF9F)) ? size_ / 2 : size_;
			}
			return w;
		}
	}

	public class TextFormat
	{
		public int size_;

		public TextFormat(int size)
		{
			size_ = size;
		}
	}

	public class Graphics
	{
		private List<string> texts_ = new List<string>();
		private int color_;
		private float originX_, originY_;
		private Stack<float[]> origins_ = new Stack<float[]>();
		private float[] clip_;
		private Font font_ = new Font(12);
		private Stack<Font> fonts_ = new Stack<Font>();

		public static int GetColorOfRGB(int r, int g, int b)
		{
			return (r << 16) | (g << 8) | b;
		}

		public static bool CheckAlphaRectEnable()
		{
			return true;
		}

		public static void SetAutoTextLayout(bool enable)
		{
		}

		public void Clear()
		{
			texts_.Clear();
		}

		public List<string> GetTexts()
		{
			return texts_;
		}

		public void SetColor(int color)
		{
			color_ = color;
		}

		public void SetColor(int r, int g, int b)
		{
			color_ = GetColorOfRGB(r, g, b);
		}

		public void SetColor(int r, int g, int b, int a)
		{
			color_ = (a << 24) | GetColorOfRGB(r, g, b);
		}

		public void FillRect(float x, float y, float w, float h) { }
		public void DrawRect(float x, float y, float w, float h) { }
		public void DrawLine(int x1, int y1, int x2, int y2, int width) { }
		public void FillArc(int x, int y, int w, int h, int start, int angle) { }
		public void DrawImage(Image image, int x, int y, int sx, int sy, int w, int h) { }
		public void DrawScaledImage(Image image, int x, int y, int w, int h, int sx, int sy, int sw, int sh) { }
		public void SetRenderMode() { }
		public void SetRenderMode(int mode, int src) { }
		public void SetRenderMode(int mode, int src, int dst) { }

		public void SetOrigin(float x, float y)
		{
			originX_ = x;
			originY_ = y;
		}

		public int GetOriginX()
		{
			return (int)originX_;
		}

		public int GetOriginY()
		{
			return (int)originY_;
		}

		public void PushOrigin(int x, int y, bool add)
		{
			origins_.Push(new float[] { originX_, originY_ });
			if (add) {
				SetOrigin(originX_ + x, originY_ + y);
			} else {
				SetOrigin(x, y);
			}
		}

		public void PopOrigin()
		{
			if (origins_.Count > 0) {
				float[] o = origins_.Pop();
				SetOrigin(o[0], o[1]);
			}
		}

		public void SetClip(float x, float y, float w, float h)
		{
			clip_ = new float[] { x, y, w, h };
		}

		public void ClearClip()
		{
			clip_ = null;
		}

		public void PushFont(int size)
		{
			fonts_.Push(font_);
			font_ = new Font(size);
		}

		public void PopFont()
		{
			if (fonts_.Count > 0) {
				font_ = fonts_.Pop();
			}
		}

		public Font GetFont()
		{
			return font_;
		}

		public Font GetFont(string name)
		{
			return font_;
		}

		public int StringWidth(string s)
		{
			return font_.StringWidth(s);
		}

		public void DrawString(string s, float x, float y)
		{
			Keep(s, x, y);
		}

		public void DrawString(string s, float x, float y, int anchor)
		{
			Keep(s, x, y);
		}

		public void DrawString(TextFormat format, string s, int x, int y)
		{
			Keep(s, x, y);
		}

		public void DrawString2(string s, int x, int y, int anchor)
		{
			Keep(s, x, y);
		}

		public void DrawStringBold(string s, float x, float y, int edgeColor, int anchor)
		{
			Keep(s, x, y);
		}

		// Keeps "x,y text": markup tags such as <co=255,0,0> and </co> removed, line breaks as spaces.
		private void Keep(string s, float x, float y)
		{
			if (string.IsNullOrEmpty(s)) {
				return;
			}
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++) {
				char c = s[i];
				if (c == '<' && i + 1 < s.Length && (char.IsAsciiLetter(s[i + 1]) || s[i + 1] == '/')) {
					int end = s.IndexOf('>', i + 1);
					if (end > 0) {
						i = end;
						continue;
					}
				}
				if (c == '\\' && i + 1 < s.Length && s[i + 1] == 'n') {
					sb.Append(' ');
					i++;
				} else if (c == '\n') {
					sb.Append(' ');
				} else if (c != '\r') {
					sb.Append(c);
				}
			}
			if (sb.Length > 0) {
				texts_.Add((int)(x + originX_) + "," + (int)(y + originY_) + " " + sb);
			}
		}
	}

	public class TextLayout
	{
		public const int COM_BAE = 0x20, COM_JOYO = 0x22, COM_USIRO = 4, BAKE_CENTER = 6;

		public static void Draw(Graphics g, string text, float x, float y, float w, float h, int color, int align, int flags)
		{
			g.DrawString(text, x, y);
		}

		public static void Draw(TextFormat format, Graphics g, string text, float x, float y, float w, float h, int color, int align, int flags)
		{
			g.DrawString(text, x, y);
		}
	}
}
