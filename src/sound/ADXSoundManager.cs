namespace sound {
	public class ADXSoundManager {
		public enum CancelSelect { NONE }
	}
}
