/*
 * Holds one compile-time flag, SOUND_LOAD_OK, set to true.
 */
namespace cfg {
	public class MyConfig {
		public const bool SOUND_LOAD_OK = true;
	}
}
