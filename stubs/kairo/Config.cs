// Stand-in for the maker's build configuration (kairo.common.cfg.Config).
namespace kairo.common.cfg
{
	public class Config
	{
		public const bool TRIAL_VERSION = false;
		public const bool ADMOB_ENABLE = false;
		public const bool PRINT = true;
		public const bool DEBUG = false;
		public const bool SHOW_DEBUG = false;
		public const string URL_SITE = "https://www.example.com/";
	}
}
