using java.util;
using kairo.unity.ui;
using main;

namespace game {
	/// <summary>Kinds used across islands: area ground, kinds of inhabitants, area progress.</summary>
	public class Island {
		public enum AREA_WHAT { GRASS, FOREST, MOUNTAIN, SAND, WATER }
		public enum HUMAN_TYPE { RESIDENT, ALLIES }
		public enum AREA_PERFECT { NONE, FURNISH }
	}

	/// <summary>An inhabitant: a character, or (type_ KIND_ENEMY) an enemy that joined.</summary>
	public class Human {
		public const int KIND_CHARACTER = 0;
		public const int KIND_RESIDENT = 1;
		public const int KIND_ENEMY = 2;
		public const int KIND_ALLIES = 3;
		public int type_;
		public data.EnemyModel enemyModel_;
		private data.Character character_;

		public Human(int type, data.EnemyModel enemyModel, data.Character character) {
			type_ = type;
			enemyModel_ = enemyModel;
			character_ = character;
		}

		public data.Character GetCharacter() {
			return character_;
		}
	}

	/// <summary>A chip of an island map: an area entrance (GetArea) or a building.</summary>
	public class Chip {
		public enum TREE_STATE { TREE_NORMAL, TREE_TOUCH }
		private AppData ap_;
		private data.ChipModel model_;
		public Building building_;

		public Chip(AppData ap, data.ChipModel model) {
			ap_ = ap;
			SetModel(model);
		}

		public void SetModel(data.ChipModel model) {
			model_ = model;
			building_ = model.area_ < 0 ? new Building(this) : null;
		}

		public data.Area GetArea() {
			return model_.area_ < 0 ? null : ap_.areaList_[model_.area_];
		}

		public data.ChipModel GetModel() {
			return model_;
		}

		public string GetName() {
			return model_.name_;
		}
	}

	/// <summary>The building on a chip; its figures come from the chip model's data.</summary>
	public class Building {
		private Chip chip_;
		public int rebuild_;
		public Vector shopHarvest_ = new Vector();

		public Building(Chip chip) {
			chip_ = chip;
		}

		/// <summary>No character keeps house in this program's buildings.</summary>
		public Human GetHouseHuman() {
			return null;
		}

		public int GetWorkProgressRatio() {
			return 0;
		}

		public int GetGuestPrice() {
			return GetModel().guestPrice_;
		}

		public int GetOneMonthCost() {
			return GetModel().cost_;
		}

		public int GetParamRank(int type) {
			return GetModel().param_[type];
		}

		public int GetParam(int type) {
			return GetModel().param_[type];
		}

		public int GetParamRatio(int type) {
			return System.Math.Min(100, GetModel().param_[type] * 2);
		}

		public bool IsBuild() {
			return true;
		}

		public data.ChipModel GetModel() {
			return chip_.GetModel();
		}
	}

	/// <summary>An enemy in the player's box; forceId_ is its force cell, -1 when out of the force.</summary>
	public class Enemy {
		public int modelIndex_, Lv_ = 1, battleHP_, battleMP_, friend_, forceId_ = -1, seb_, frame_;
		public string name_;
		public data.EnemyModel model_;

		public Enemy(int modelIndex, data.EnemyModel model) {
			modelIndex_ = modelIndex;
			model_ = model;
			name_ = model.name_;
			battleHP_ = GetParam(0);
			battleMP_ = GetParam(2);
		}

		/// <summary>Parameters: 0 max HP, 1 attack, 2 max MP, 3 defence.</summary>
		public int GetParam(int index) {
			int[] p = { model_.hp_ + 2 * (Lv_ - 1), 5 + Lv_, model_.mp_ + Lv_ - 1, 5 + Lv_ };
			return p[index];
		}

		public bool IsDead() {
			return battleHP_ <= 0;
		}

		public int GetForceID() {
			return forceId_;
		}

		public void SetSeb(int seb) {
			seb_ = seb;
		}

		public void Frame() {
			frame_++;
		}

		public void Reset() {
			frame_ = 0;
		}

		public int GetSizeHeight(bool b) {
			return GetSizeHeight(model_.size_, b);
		}

		public static int GetSizeHeight(int size, bool b) {
			return 24 + size * 8;
		}

		/// <summary>The sprite art is not part of this program: nothing to draw.</summary>
		public void Draw(Graphics g, int x, int y, int dir) {
		}

		public void Draw(Graphics g, int x, int y, int dir, int seb, int frame) {
		}

		public void DrawAttribute(Graphics g, int x, int y) {
		}
	}

	/// <summary>The world map: rows of tiles from the master data and the routes opened on it.</summary>
	public class WorldMap {
		public static int[] heightList = { 0, 4, 8, 12 };
		public WorldChip[][] mapchips_;
		public bool roadOpen_, railOpen_;

		public WorldMap(data.WorldChipModel[] models, System.Collections.Generic.List<string[]> rows) {
			mapchips_ = new WorldChip[rows.Count][];
			for (int y = 0; y < rows.Count; y++) {
				string[] cells = rows[y][1].Split(',');
				mapchips_[y] = new WorldChip[cells.Length];
				for (int x = 0; x < cells.Length; x++) {
					string[] c = (cells[x] + ".0").Split('.');
					mapchips_[y][x] = new WorldChip(models[int.Parse(c[0])], x, y, int.Parse(c[1]));
				}
			}
		}
	}

	/// <summary>A tile of the world map, 16 pixels square, raised by height_.</summary>
	public class WorldChip {
		private data.WorldChipModel model_;
		private int x_, y_;
		public int height_;

		public WorldChip(data.WorldChipModel model, int x, int y, int height) {
			model_ = model;
			x_ = x;
			y_ = y;
			height_ = height;
		}

		public data.WorldChipModel GetModel() {
			return model_;
		}

		public int GetDrawX() {
			return x_ * 16;
		}

		public int GetDrawY() {
			return y_ * 16;
		}
	}
}
