using kairo.unity.ui;
using main;

namespace data {
	/// <summary>An enemy of the master data; firstFriend_ 1 marks a possible starting partner.</summary>
	public class EnemyModel {
		public string name_;
		public int firstFriend_, hp_, mp_, size_;

		public EnemyModel(string[] f) {
			name_ = f[1];
			firstFriend_ = int.Parse(f[2]);
			hp_ = int.Parse(f[3]);
			mp_ = int.Parse(f[4]);
			size_ = int.Parse(f[5]);
		}

		/// <summary>The sprite art is not part of this program: nothing to draw.</summary>
		public void Draw(Graphics g, int x, int y, int dir, int seb, int frame) {
		}
	}

	public class Character {
		public string name_;
		public int occupationID_;

		public Character(string[] f) {
			name_ = f[1];
			occupationID_ = int.Parse(f[2]);
		}

		/// <summary>The sprite art is not part of this program: nothing to draw.</summary>
		public void Draw(Graphics g, int x, int y, int seb, int frame) {
		}
	}

	/// <summary>A harvest; type_ 0 food, 1 wood, 2 both.</summary>
	public class Harvest {
		public string name_;
		public int type_;

		public Harvest(string[] f) {
			name_ = f[1];
			type_ = int.Parse(f[2]);
		}

		/// <summary>The icon art is not part of this program: nothing to draw.</summary>
		public void DrawIcon(Graphics g, int x, int y) {
		}
	}

	/// <summary>A kind of map chip: a building, or the entrance of area area_ (-1 for none).</summary>
	public class ChipModel {
		public int id_, type_, area_, houseGrade_, circleEffect_, houseHealPow_, guestPrice_, cost_;
		public string name_, explain_;
		public int[][] harvest_;
		public int[] param_;

		public ChipModel(int id, string[] f) {
			id_ = id;
			name_ = f[1];
			explain_ = f[2];
			type_ = int.Parse(f[3]);
			area_ = int.Parse(f[4]);
			houseGrade_ = int.Parse(f[5]);
			circleEffect_ = int.Parse(f[6]);
			int[] harvests = AppData.Ints(f[7]);
			harvest_ = new int[harvests.Length][];
			for (int i = 0; i < harvests.Length; i++) {
				harvest_[i] = new int[] { 1, harvests[i] };
			}
			houseHealPow_ = int.Parse(f[8]);
			guestPrice_ = int.Parse(f[9]);
			cost_ = int.Parse(f[10]);
			param_ = AppData.Ints(f[11]);
		}

		/// <summary>The chip art is not part of this program: nothing to draw.</summary>
		public void Draw(Graphics g, int x, int y) {
		}

		public void Draw(Graphics g, int x, int y, int state) {
		}

		public bool IsHarvest() {
			return 0 < harvest_.Length;
		}

		/// <summary>Shops: tool (31), gold (30) and introduction (29) counters.</summary>
		public bool IsMenuShopChip() {
			return 29 <= type_ && type_ <= 31;
		}

		public bool CheckType(int type) {
			return type_ == type;
		}
	}

	/// <summary>How to rebuild chip model srcChip_ into dstChip_; find_ 1 while still unknown.</summary>
	public class Rebuild {
		public int find_, new_, dstChip_, srcChip_;
		public int[] useChar_, requireChips_, requirePoint_;

		public Rebuild(string[] f) {
			srcChip_ = int.Parse(f[1]);
			dstChip_ = int.Parse(f[2]);
			find_ = int.Parse(f[3]);
			useChar_ = AppData.Ints(f[4]);
			requireChips_ = AppData.Ints(f[5]);
			requirePoint_ = AppData.Ints(f[6]);
		}
	}

	public class Trophy {
		public int find_, new_;
		public string name_;
		private int clearYear_, clearMonth_;

		public Trophy(string[] f) {
			name_ = f[1];
			find_ = int.Parse(f[2]);
			clearYear_ = int.Parse(f[3]);
			clearMonth_ = int.Parse(f[4]);
		}

		public bool IsClear() {
			return 0 < clearYear_;
		}

		public int GetClearYear() {
			return clearYear_;
		}

		public int GetClearMonth() {
			return clearMonth_;
		}

		/// <summary>The trophy art is not part of this program: nothing to draw.</summary>
		public void Draw(Graphics g, int x, int y) {
		}
	}

	/// <summary>A world-map tile kind; road_/railroad_ 0 marks a tile of the road/railway route.</summary>
	public class WorldChipModel {
		public int id_, road_, railroad_, seb_;

		public WorldChipModel(int id, string[] f) {
			id_ = id;
			road_ = int.Parse(f[1]);
			railroad_ = int.Parse(f[2]);
			seb_ = int.Parse(f[3]);
		}
	}
}
