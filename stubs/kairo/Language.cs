// Replacement of the maker's text lookup (kairo.unity.ui.Language): no translations exist, so LT keeps
// the text as written and only fills its <0>, <1> ... with the tab-separated values.
namespace kairo.unity.ui
{
	public class Language
	{
		private static string code_ = "ja";

		public static string LT(string text, object rep)
		{
			string[] values = (rep == null ? "" : rep.ToString()).Split('\t');
			for (int i = 0; i < values.Length; i++) {
				text = text.Replace("<" + i + ">", values[i]);
			}
			return text;
		}

		public static string GetLanguageCode() { return code_; }
		public static void SetLanguageCode(string code) { code_ = code; }
		public static bool English() { return code_ == "en-US"; }
	}
}
