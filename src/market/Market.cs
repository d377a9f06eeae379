namespace market {
	/// <summary>Seconds left before the store's purchases are checked again; no check is pending here.</summary>
	public class Market {
		public static long checkRestoreTime_;
		public static long checkOrderRestoreTime_;
	}
}
