using java.util;
using kairo.unity.ui;
using main;
using game;

namespace form {
	/// <summary>
	/// The game screen: a top bar (name, money, food/wood/gold) and one list the cursor walks: the
	/// home island's chips, then the commands that open the sub-screens, then save and suspend.
	/// State 4 is the world-map view that the road opening pans over.
	/// </summary>
	public class GameForm : MyFormBase {
		public const int VIEW_X = 0;
		public const int VIEW_Y = 28;
		public const int VIEW_W = 240;
		public const int VIEW_H = 212;
		private const int CMD_CHIP = 0;
		private const int CMD_OPEN_ROAD = 6;
		private const int CMD_OPEN_RAILWAY = 7;
		private const int CMD_SAVE = 8;
		private const int CMD_SUSPEND = 9;
		/// <summary>The character who asks for the road and the railway (charList_ index).</summary>
		private const int CLIENT = 1;
		private static readonly string[] COMMANDS = { "", "戦闘編成", "島の情報", "収支情報", "改築条件図鑑", "トロフィー", "道路を開通する", "鉄道を開通する", "セーブ", "中断" };
		private static readonly int[] SCREENS = { 0, SubForm.TYPE_BATTLE_EDIT, SubForm.TYPE_MY_ISLAND_INFO, SubForm.TYPE_MONEY_TABLE, SubForm.TYPE_REBUILD_PICTURE_BOOK, SubForm.TYPE_TROPHY };
		public int mode_, mapCursorX_, mapCursorY_, camX_, camY_;
		public bool refreshTopBar_;
		private int state_, cursor_;
		private Vector rows_;
		/// <summary>The time up to which play has been counted into whole minutes.</summary>
		private long countedMillis_;

		public GameForm() : base(2) {
		}

		public override bool Init() {
			state_ = 0;
			cursor_ = 0;
			countedMillis_ = java.lang.JSystem.CurrentTimeMillis();
			MakeRows();
			SetSoftLabel(AppData.softLabels_[0], AppData.softLabels_[0], null, null);
			return true;
		}

		public override bool Resume() {
			state_ = 0;
			return true;
		}

		public void ChangeState(int state) {
			state_ = state;
		}

		/// <summary>Moves the map cursor and centres the camera on it.</summary>
		public void SetCursor(int x, int y, bool b) {
			mapCursorX_ = x;
			mapCursorY_ = y;
			camX_ = x - VIEW_W / 2;
			camY_ = y - VIEW_H / 2;
		}

		/// <summary>Rows {command, chip index}: the chips, then the commands; an opening only while its flag is off.</summary>
		private void MakeRows() {
			Player p = apdat_.player_;
			rows_ = new Vector();
			for (int i = 0; i < p.GetHomeIsland().chips_.Size(); i++) {
				rows_.AddElement(new int[] { CMD_CHIP, i });
			}
			for (int c = 1; c < COMMANDS.Length; c++) {
				if ((c == CMD_OPEN_ROAD && p.CheckEventFlag(2)) || (c == CMD_OPEN_RAILWAY && p.CheckEventFlag(3))) {
					continue;
				}
				rows_.AddElement(new int[] { c, 0 });
			}
		}

		public override bool Update() {
			int minutes = (int)((java.lang.JSystem.CurrentTimeMillis() - countedMillis_) / 60000);
			apdat_.player_.playTime_ += minutes;
			countedMillis_ += minutes * 60000L;
			MakeRows();
			if (canvas_.CheckKeyRepeat(InputDevice.KEY_UP)) cursor_ = (cursor_ + rows_.Size() - 1) % rows_.Size();
			if (canvas_.CheckKeyRepeat(InputDevice.KEY_DOWN)) cursor_ = (cursor_ + 1) % rows_.Size();
			cursor_ = System.Math.Min(cursor_, rows_.Size() - 1);
			if (!canvas_.CheckKeyPulse(InputDevice.KEY_OK)) {
				return true;
			}
			int[] row = (int[])rows_.ElementAt(cursor_);
			if (row[0] == CMD_CHIP) {
				Chip chip = (Chip)apdat_.player_.GetHomeIsland().chips_.ElementAt(row[1]);
				return Push(new SubForm(chip.GetArea() != null ? SubForm.TYPE_AREA_SELECT : SubForm.TYPE_CHIP_INFO) { chip_ = chip });
			}
			if (row[0] < SCREENS.Length) {
				return Push(new SubForm(SCREENS[row[0]]) { mode_ = 1 });
			}
			if (row[0] == CMD_OPEN_ROAD || row[0] == CMD_OPEN_RAILWAY) {
				return Push(SubForm.CreateOpenRoad(row[0] - CMD_OPEN_ROAD, CLIENT, 0));
			}
			apdat_.save_.Write(apdat_, row[0] == CMD_SUSPEND);
			if (row[0] == CMD_SAVE) {
				return Push(SubForm.MakeDialog("セーブしました"));
			}
			return formMan_.ChangeCurrentForm(new TitleForm(), false);
		}

		public override void Draw(Graphics g) {
			Player p = apdat_.player_;
			g.SetColor(0, 0, 0);
			g.FillRect(0, 0, view_.GetGameWidth(), view_.GetGameHeight());
			g.SetColor(255, 255, 255);
			g.DrawString(p.GetHomeIsland().GetName(), 4, 2);
			g.DrawString(YEN("Ｇ", p.money_), view_.GetGameWidth() - 4, 2, 4);
			string points = "";
			for (int i = 0; i < 3; i++) {
				points += Player.GetPointName((Player.POINT)i) + p.point_[i] + " ";
			}
			g.DrawString(points.Trim(), 4, 14);
			refreshTopBar_ = false;
			if (state_ == 4) {
				g.DrawString("ワールドマップ", VIEW_X + VIEW_W / 2, VIEW_Y + 4, 2);
				g.DrawString("道路：" + (apdat_.worldMap_.roadOpen_ ? "開通" : "未開通") + "　鉄道：" + (apdat_.worldMap_.railOpen_ ? "開通" : "未開通"), VIEW_X + VIEW_W / 2, VIEW_Y + 20, 2);
				g.DrawString("カーソル " + mapCursorX_ + "," + mapCursorY_, VIEW_X + VIEW_W / 2, VIEW_Y + 36, 2);
				return;
			}
			string[] labels = new string[rows_.Size()];
			for (int i = 0; i < labels.Length; i++) {
				int[] row = (int[])rows_.ElementAt(i);
				labels[i] = row[0] == CMD_CHIP ? ((Chip)p.GetHomeIsland().chips_.ElementAt(row[1])).GetName() : COMMANDS[row[0]];
			}
			g.SetOrigin(VIEW_X, VIEW_Y);
			DrawMenu(g, labels, 8, 2, 14, cursor_);
		}
	}
}
