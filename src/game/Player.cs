using java.util;
using kairo.unity.ui;
using main;

namespace game {
	public enum GET_COIN_TYPE { IN_GAME }

	/// <summary>
	/// The player: money, research points, the enemy box and its force, the search course, event
	/// flags, the home island and the money and point tables (kind, then 1 this month / 0 this
	/// year, then 0 income / 1 expense).
	/// </summary>
	public class Player {
		public enum POINT { FOOD, WOOD, GOLD }
		public enum MONEY { BUY, SELL, GAME }
		public enum INVEST { BUY, GAME }
		private static readonly string[] POINT_NAMES = { "食料", "木材", "金" };
		private AppData ap_;
		public string name_;
		public long money_ = 1000;
		public int[] point_ = { 10, 5, 5 };
		public int year_ = 1, month_ = 4, state_, forceMax_ = 3, playTime_, destroyTeam_, allCaptureNum_;
		public int[] eventFlag_ = new int[16];
		public Vector enemyBox_ = new Vector(), reserveCasket_ = new Vector();
		public SearchCourse searchCourse_;
		public data.Island homeIsland_;
		public long[][][] moneyTable_ = { Table(), Table(), Table() };
		public int[][][] foodPointTable_ = { IntTable(), IntTable() }, woodPointTable_ = { IntTable(), IntTable() }, goldPointTable_ = { IntTable(), IntTable() };
		public long[] guestNum_ = new long[2];

		private static long[][] Table() {
			return new long[][] { new long[2], new long[2] };
		}

		private static int[][] IntTable() {
			return new int[][] { new int[2], new int[2] };
		}

		/// <summary>A fresh player on home island 0, which takes the player's name; every character lives there.</summary>
		public Player(AppData ap, string name) {
			ap_ = ap;
			name_ = name;
			homeIsland_ = ap.islandList_[0];
			homeIsland_.name_ = name;
			ap.humans_ = new Vector[] { new Vector(), new Vector() };
			for (int i = 0; i < ap.charList_.Length; i++) {
				ap.humans_[(int)Island.HUMAN_TYPE.RESIDENT].AddElement(new Human(Human.KIND_CHARACTER, null, ap.charList_[i]));
			}
		}

		/// <summary>Puts a new enemy of model index into the box, in the force while it has room.</summary>
		public Enemy AddEnemy(int model) {
			Enemy e = new Enemy(model, ap_.enemyList_[model]);
			e.forceId_ = GetForce().Size() < forceMax_ ? GetForce().Size() : -1;
			enemyBox_.AddElement(e);
			ap_.humans_[(int)Island.HUMAN_TYPE.ALLIES].AddElement(new Human(Human.KIND_ENEMY, e.model_, null));
			return e;
		}

		public int GetForceMax() {
			return forceMax_;
		}

		public Vector GetForce() {
			Vector force = new Vector();
			for (int i = 0; i < enemyBox_.Size(); i++) {
				if (0 <= ((Enemy)enemyBox_.ElementAt(i)).forceId_) force.AddElement(enemyBox_.ElementAt(i));
			}
			return force;
		}

		/// <summary>True while the player is out on an expedition.</summary>
		public bool IsCharSearchMap() {
			return state_ != 0;
		}

		public data.Island GetHomeIsland() {
			return homeIsland_;
		}

		public int GetResearchPoint(POINT p) {
			return point_[(int)p];
		}

		public static string GetPointName(POINT p) {
			return POINT_NAMES[(int)p];
		}

		/// <summary>Adds value points of p and books them under kind (Player.INVEST) in its table.</summary>
		public void AddResearchPoint(int kind, POINT p, int value, GET_COIN_TYPE type) {
			point_[(int)p] += value;
			int[][] t = (p == POINT.FOOD ? foodPointTable_ : p == POINT.WOOD ? woodPointTable_ : goldPointTable_)[kind];
			for (int period = 0; period < 2; period++) {
				t[period][value < 0 ? 1 : 0] += System.Math.Abs(value);
			}
		}

		/// <summary>Adds value money and books it under kind (Player.MONEY).</summary>
		public void AddMoney(int kind, long value) {
			money_ += value;
			for (int period = 0; period < 2; period++) {
				moneyTable_[kind][period][value < 0 ? 1 : 0] += System.Math.Abs(value);
			}
		}

		public void ResetSearch() {
			searchCourse_ = null;
			state_ = 0;
		}

		/// <summary>Sets out on course; another course than the current one loses the reserved caskets.</summary>
		public void GoSearchArea(data.Course course) {
			if (searchCourse_ == null || searchCourse_.GetCourse() != course) {
				searchCourse_ = new SearchCourse(this, course);
				reserveCasket_.RemoveAllElements();
			}
			state_ = 2;
		}

		/// <summary>The sprite art is not part of this program: nothing to draw.</summary>
		public void Draw(Graphics g, int x, int y, int seb, int frame) {
		}

		public bool CheckEventFlag(int flag) {
			return eventFlag_[flag] != 0;
		}

		public void EventFlagOn(int flag) {
			eventFlag_[flag] = 1;
		}

		/// <summary>Brings the world map's opened routes in line with the event flags.</summary>
		public void UpdateMapInfo() {
			ap_.worldMap_.roadOpen_ = CheckEventFlag(2);
			ap_.worldMap_.railOpen_ = CheckEventFlag(3);
		}
	}

	/// <summary>The course being explored and how far (percent).</summary>
	public class SearchCourse {
		private Player player_;
		private data.Course course_;
		public int ratio_;

		public SearchCourse(Player player, data.Course course) {
			player_ = player;
			course_ = course;
		}

		public data.Course GetCourse() {
			return course_;
		}

		/// <summary>Suspends the expedition: the player is home, the course is kept to resume.</summary>
		public void AddCommandSuspend() {
			player_.state_ = 0;
		}

		public int GetSearchRatio() {
			return ratio_;
		}
	}
}
