using java.util;
using main;

namespace data {
	/// <summary>An island: its name, whether it is found, its map chips and its vehicles.</summary>
	public class Island {
		public static readonly string[] VEHICLE_NAMES = { "", "馬車", "汽車" };
		public string name_;
		public int find_;
		public Vector chips_ = new Vector();
		public Vector vehicles_ = new Vector();

		public Island(AppData ap, string[] f) {
			name_ = f[1];
			find_ = int.Parse(f[2]);
			int[] chips = AppData.Ints(f[3]);
			for (int i = 0; i < chips.Length; i++) {
				chips_.AddElement(new game.Chip(ap, ap.chipModel_[chips[i]]));
			}
		}

		public string GetName() {
			return name_;
		}

		public bool IsFindIsland() {
			return find_ != 0;
		}

		/// <summary>Adds a vehicle of type (1 road, 2 railway).</summary>
		public void AddNewVehicle(int type) {
			vehicles_.AddElement(type);
		}
	}
}
