/*
 * Holds SubForm's shared fields and constants, the per-type dispatch, and the simpler screens:
 * message dialogs, slot menu, new-game setup, high scores, area selection, battle formation, chip
 * info, trophies and event pages. A form is made with one TYPE_ constant, usually through a static
 * factory that fills fields by initializer. Init, Update and Draw then switch on type_ to the
 * matching methods. Update returns Pop() or Push() to close or stack forms, and the caller reads
 * result_ afterwards: Init resets it to -1 and OK sets it. The helpers at the end (page marks,
 * scrolling, boxes, touch areas, fading) are used by every part.
 */
using java.util;
using kairo.unity.graph;
using kairo.unity.ui;
using main;
using data;
using game;
using surface;

namespace form {
	/// <summary>
	/// The part of SubForm that the other parts share: its fields and constants, the dispatcher on
	/// type_, the message dialog and the screens whose code is not in the other parts.
	/// </summary>
	public partial class SubForm {
		public const int WINDOW_OFFSET_Y = 0;
		/// <summary>
		/// The two labels are joined by a tab that MakeDialog splits on, so index 0 is the first
		/// button.
		/// </summary>
		public const string BUTTONSTR_HAI_IIE = "はい\tいいえ";
		/// <summary>
		/// The price in money of one point, used by GetDialogExchangeMoney and ProDialog: 3 points
		/// cost 300.
		/// </summary>
		public const int MONEY_BY_ONE_COIN = 100;
		/// <summary>
		/// Values of type_; each one picks a branch in Init, Update and Draw.
		/// </summary>
		public const int TYPE_DIALOG = 1;
		public const int TYPE_SLOT_MENU = 13;
		public const int TYPE_NEW_GAME = 14;
		public const int TYPE_AREA_SELECT = 30;
		public const int TYPE_BATTLE_EDIT = 31;
		public const int TYPE_CHIP_INFO = 32;
		public const int TYPE_MY_ISLAND_INFO = 33;
		public const int TYPE_TROPHY = 34;
		public const int TYPE_OPEN_ROAD = 53;
		public const int TYPE_MONEY_TABLE = 60;
		public const int TYPE_REBUILD_PICTURE_BOOK = 63;
		public const int TYPE_MASTER_LIST = 64;
		public const int TYPE_GAME_EVENT = 80;
		public const int TYPE_TOTAL_RANK = 87;
		/// <summary>Message dialogs (type_ 1) that act when closed: buying points, going home.</summary>
		private const int MODE_EXCHANGE = 3;
		private const int MODE_RETURN_HOME = 4;
		/// <summary>Touch id of a plain click: the OK key's number.</summary>
		private const int TOUCH_OK = 20;
		private static readonly string[] SLOT_MENU = { "ロード", "はじめから", "削除" };

		/// <summary>
		/// General fields whose meaning depends on type_. For example, value1_ is the side toggle
		/// on the money table, the list index in the rebuild book and the row cursor in the battle
		/// edit.
		/// </summary>
		public int type_, mode_, result_ = -1, value1_, value2_, value3_, processStep_, frame_, fadeFrame_;
		public int selectX_, selectY_, scrollValue_, page_, eventID_, targetEnemy_, arg1_;
		public bool takeData_;
		public string text_;
		public string[] textAry_;
		public int[][] qlist1_;
		public ResourceManager resEvent_;
		public Chip chip_;
		/// <summary>
		/// ary1_ holds the rebuild list for both the rebuild book and the chip info.
		/// </summary>
		public Vector ary1_, ary2_;
		public SubForm dialogExchangeMoney_;
		/// <summary>
		/// Top-left corner of a popup; only the slot menu reads it.
		/// </summary>
		private int posX_, posY_;

		public SubForm(int type) : base(type) {
			type_ = type;
		}

		/// <summary>A popup at (x, y) of the 240-pixel layout.</summary>
		public SubForm(int type, int x, int y) : this(type) {
			posX_ = x;
			posY_ = y;
		}

		public static SubForm MakeDialog(string text) {
			return MakeDialog(text, "", 0);
		}

		public static SubForm MakeDialog(string text, string buttons) {
			return MakeDialog(text, buttons, 0);
		}

		/// <summary>A message with tab-separated buttons, the cursor on defaultIndex; OK sets result_ to the button.</summary>
		public static SubForm MakeDialog(string text, string buttons, int defaultIndex) {
			// An empty buttons string gives no buttons rather than one empty label, so OK closes
			// the dialog with result_ 0; selectX_ is the starting choice.
			return new SubForm(TYPE_DIALOG) { text_ = text, textAry_ = buttons.Length == 0 ? new string[0] : buttons.Split('\t'), selectX_ = defaultIndex };
		}

		public SubForm CreateBattleEdit(int mode) {
			// The new form shares this form's resEvent_.
			return new SubForm(TYPE_BATTLE_EDIT) { mode_ = mode, resEvent_ = resEvent_ };
		}

		/// <summary>Going home from an expedition: closing it suspends the search (flag) or ends it.</summary>
		public static SubForm CreateReturnHome(bool flag) {
			SubForm form = MakeDialog("探検を中断して\n島に戻ります");
			form.mode_ = MODE_RETURN_HOME;
			form.value1_ = flag ? 1 : 0;
			return form;
		}

		public static SubForm CreateDepartureEvent(string courseName) {
			// An empty course name uses the plain message instead of the one that names the
			// course.
			return MakeDialog(courseName.Length == 0 ? "出発しました" : Language.LT("<0>へ出発しました", courseName));
		}

		public static SubForm CreatePointCheckDialog(Player.POINT point) {
			return MakeDialog(Language.LT("<0>が足りません", Player.GetPointName(point)));
		}

		/// <summary>Offers the shortfall of point for MONEY_BY_ONE_COIN a point; null when the money is short.</summary>
		public SubForm GetDialogExchangeMoney(int shortfall, Player.POINT point) {
			// The cost is shortfall × MONEY_BY_ONE_COIN, so 3 points cost 300; with less money
			// than that, no dialog is made and the caller gets null.
			int cost = shortfall * MONEY_BY_ONE_COIN;
			if (apdat_.player_.money_ < cost) {
				return null;
			}
			SubForm form = MakeDialog(Language.LT("<0>を<1>個\n<2>で購入しますか", Player.GetPointName(point) + "\t" + shortfall + "\t" + YEN("Ｇ", cost)), BUTTONSTR_HAI_IIE, 0);
			form.mode_ = MODE_EXCHANGE;
			// value1_ and value2_ carry the amount and the point kind to ProDialog, which makes
			// the purchase when the first button is chosen.
			form.value1_ = shortfall;
			form.value2_ = (int)point;
			return form;
		}

		public override bool Init() {
			// result_ goes back to -1, so a form closed with back reports no choice; forms other
			// than dialogs get the default soft labels before their own Init runs.
			base.Init();
			result_ = -1;
			if (type_ != TYPE_DIALOG) {
				SetSoftLabel(AppData.softLabels_[0], AppData.softLabels_[AppData.BTN_BACK], null, null);
			}
			// Only the types with state to prepare have a case here.
			switch (type_) {
				case TYPE_NEW_GAME: InitNewGame(); break;
				case TYPE_AREA_SELECT: InitAreaSelect(); break;
				case TYPE_BATTLE_EDIT: InitBattleEdit(); break;
				case TYPE_CHIP_INFO: InitChipInfo(); break;
				case TYPE_MONEY_TABLE: InitMoneyTable(); break;
				case TYPE_MY_ISLAND_INFO: InitMyIslandInfo(); break;
				case TYPE_REBUILD_PICTURE_BOOK: InitRebuildPictureBook(); break;
				case TYPE_MASTER_LIST: InitMasterList(); break;
				case TYPE_OPEN_ROAD: InitOpenRoad(); break;
			}
			return true;
		}

		public override bool Update() {
			switch (type_) {
				case TYPE_DIALOG: return ProDialog();
				case TYPE_SLOT_MENU: return ProSlotMenu();
				case TYPE_NEW_GAME: return ProNewGame();
				case TYPE_AREA_SELECT: return ProAreaSelect();
				case TYPE_BATTLE_EDIT: return ProBattleEdit();
				case TYPE_CHIP_INFO: return ProChipInfo();
				case TYPE_MONEY_TABLE: return ProMoneyTable();
				case TYPE_MY_ISLAND_INFO: return ProMyIslandInfo();
				case TYPE_REBUILD_PICTURE_BOOK: return ProRebuildPictureBook();
				case TYPE_OPEN_ROAD: return ProOpenRoad();
				// Event pages close on OK only, not on back.
				case TYPE_GAME_EVENT: return canvas_.CheckKeyPulse(InputDevice.KEY_OK) ? Pop() : true;
				// The trophy cursor moves and then falls through to the back test below.
				case TYPE_TROPHY: selectY_ = MoveCursor(selectY_, apdat_.trophyList_.Length, InputDevice.KEY_UP, InputDevice.KEY_DOWN); break;
			}
			// The trophies, the high scores and the master list close with back.
			return apdat_.IsPushSoftLabel(AppData.BTN_BACK) ? Pop() : true;
		}

		public override void Draw(Graphics g) {
			switch (type_) {
				case TYPE_DIALOG: DrawDialog(g); break;
				case TYPE_SLOT_MENU: DrawSlotMenu(g); break;
				case TYPE_NEW_GAME: DrawNewGame(g); break;
				case TYPE_AREA_SELECT: DrawAreaSelect(g); break;
				case TYPE_BATTLE_EDIT: DrawBattleEdit(g); break;
				case TYPE_CHIP_INFO: DrawChipInfo(g); break;
				case TYPE_MONEY_TABLE: DrawMoneyTable(g); break;
				case TYPE_MY_ISLAND_INFO: DrawMyIslandInfo(g); break;
				case TYPE_REBUILD_PICTURE_BOOK: DrawRebuildPictureBook(g); break;
				case TYPE_OPEN_ROAD: DrawOpenRoad(g); break;
				case TYPE_GAME_EVENT: DrawGameEvent(g); break;
				case TYPE_TROPHY: DrawTrophy(g); break;
				case TYPE_TOTAL_RANK: DrawTotalRank(g); break;
				case TYPE_MASTER_LIST: apdat_.DrawWindow(g, 223, 174, WINDOW_OFFSET_Y, "", true); break;
			}
		}

		/// <summary>
		/// type carries a group in its upper 16 bits; groups 13, 17, 18 and 19 read this form's
		/// cursors, and every other group goes to the base class.
		/// </summary>
		public override int GetTouchValue(int type, int index) {
			switch (type >> 16) {
				case 13: return value2_;
				case 17: return selectX_;
				case 18: return selectY_;
				// Group 19 packs two values: value1_ 1 and value2_ 2 give 102, and SetTouchValue
				// splits 102 back by 100, so value2_ has to stay under 100.
				case 19: return value1_ * 100 + value2_;
			}
			return base.GetTouchValue(type, index);
		}

		public override void SetTouchValue(int type, int value) {
			switch (type >> 16) {
				case 13: value2_ = value; break;
				case 17: selectX_ = value; break;
				case 18: selectY_ = value; break;
				case 19: value1_ = value / 100; value2_ = value % 100; break;
			}
		}

		/// <summary>Moves cursor over count entries with the two keys, wrapping around.</summary>
		private int MoveCursor(int cursor, int count, int prevKey, int nextKey) {
			// Adding count before subtracting keeps the result non-negative: cursor 0 over 3
			// entries goes to 2 on prevKey. Both keys in the same frame cancel out (0 → 2 → 0).
			if (canvas_.CheckKeyRepeat(prevKey)) cursor = (cursor + count - 1) % count;
			if (canvas_.CheckKeyRepeat(nextKey)) cursor = (cursor + 1) % count;
			return cursor;
		}

		private bool ProDialog() {
			// With no buttons, MoveCursor is skipped; otherwise left or up moves to the previous
			// button and right or down to the next.
			if (0 < textAry_.Length) {
				selectX_ = MoveCursor(selectX_, textAry_.Length, InputDevice.KEY_LEFT | InputDevice.KEY_UP, InputDevice.KEY_RIGHT | InputDevice.KEY_DOWN);
			}
			if (!canvas_.CheckKeyPulse(InputDevice.KEY_OK)) {
				return true;
			}
			// Any OK closes the dialog with the chosen button in result_; the two modes below act
			// on that choice before Pop().
			result_ = selectX_;
			Player p = apdat_.player_;
			if (mode_ == MODE_EXCHANGE && result_ == 0) {
				// Money falls by value1_ × 100 and points of kind value2_ rise by value1_, and
				// only when the first button is chosen.
				p.AddMoney((int)Player.MONEY.BUY, -value1_ * MONEY_BY_ONE_COIN);
				p.AddResearchPoint((int)Player.INVEST.BUY, (Player.POINT)value2_, value1_, GET_COIN_TYPE.IN_GAME);
			}
			// A return-home dialog with no active searchCourse_ changes nothing, but it still
			// closes.
			if (mode_ == MODE_RETURN_HOME && p.searchCourse_ != null) {
				if (value1_ == 1) {
					p.searchCourse_.AddCommandSuspend();
				}
				else {
					p.ResetSearch();
				}
			}
			return Pop();
		}

		private void DrawDialog(Graphics g) {
			string[] lines = text_.Split('\n');
			// The window grows 14 pixels for each text line, so two lines give a height of 64.
			apdat_.DrawWindow(g, 200, 36 + lines.Length * 14, 0, "", false);
			g.SetColor(AppData.COLOR_FONT_BLACK);
			for (int i = 0; i < lines.Length; i++) {
				g.DrawString(lines[i], 100, 8 + i * 14, 2);
			}
			for (int i = 0; i < textAry_.Length; i++) {
				g.SetColor(i == selectX_ ? AppData.COLOR_FONT_BLUE : AppData.COLOR_FONT_GRAY);
				// Buttons are centred on x 100 and spaced 80 apart: one button at 100, two at 60
				// and 140, three at 20, 100 and 180.
				g.DrawString((i == selectX_ ? "▶" : "") + textAry_[i], 100 + (2 * i + 1 - textAry_.Length) * 40, 14 + lines.Length * 14, 2);
			}
		}

		private bool ProSlotMenu() {
			selectY_ = MoveCursor(selectY_, SLOT_MENU.Length, InputDevice.KEY_UP, InputDevice.KEY_DOWN);
			if (canvas_.CheckKeyPulse(InputDevice.KEY_OK)) {
				// result_ is the chosen row of SLOT_MENU; closing with back leaves it at -1.
				result_ = selectY_;
				return Pop();
			}
			return apdat_.IsPushSoftLabel(AppData.BTN_BACK) ? Pop() : true;
		}

		private void DrawSlotMenu(Graphics g) {
			// Centres the 240-pixel layout in the game area; a 320-wide game gets an origin x of
			// 40.
			g.SetOrigin((view_.GetGameWidth() - 240) / 2, (view_.GetGameHeight() - 240) / 2);
			apdat_.DrawBox(g, posX_, posY_, 84, 48);
			DrawMenu(g, SLOT_MENU, posX_ + 4, posY_ + 3, 14, selectY_);
		}

		/// <summary>The new-game dialog: the name (from the phone's text input), the partner and the tutorial choice.</summary>
		private void InitNewGame() {
			textAry_ = new string[] { "プレイヤー" };
			selectY_ = 0;
			value2_ = 0;
			// targetEnemy_ starts on the first possible partner, checking from index 0.
			targetEnemy_ = NextPartner(-1, 1);
		}

		/// <summary>The next enemy after from, step by step, that the data marks as a possible partner.</summary>
		private int NextPartner(int from, int step) {
			int n = apdat_.enemyList_.Length;
			for (int i = 1; i <= n; i++) {
				// The double modulo keeps k within 0 to n-1 for negative steps: from 0 with step
				// -1 and n 5 gives 4. After n steps the search has come back to from itself.
				int k = ((from + step * i) % n + n) % n;
				if (apdat_.enemyList_[k].firstFriend_ == 1) {
					return k;
				}
			}
			// Enemy 0 is the fallback when no enemy is marked as a possible partner.
			return 0;
		}

		private bool ProNewGame() {
			// The text input is read every frame; a null or blank text keeps the previous name.
			string name = canvas_.GetInputText();
			if (name != null && 0 < name.Trim().Length) {
				textAry_[0] = name.Trim();
			}
			selectY_ = MoveCursor(selectY_, 3, InputDevice.KEY_UP, InputDevice.KEY_DOWN);
			// Left wins when both keys repeat. Row 1 steps the partner, row 2 flips value2_
			// between 0 and 1, and row 0 ignores the step.
			int step = canvas_.CheckKeyRepeat(InputDevice.KEY_LEFT) ? -1 : canvas_.CheckKeyRepeat(InputDevice.KEY_RIGHT) ? 1 : 0;
			if (step != 0 && selectY_ == 1) {
				targetEnemy_ = NextPartner(targetEnemy_, step);
			}
			if (step != 0 && selectY_ == 2) {
				value2_ ^= 1;
			}
			if (canvas_.CheckKeyPulse(InputDevice.KEY_OK)) {
				// OK confirms with result_ 1; back closes with result_ still -1.
				result_ = 1;
				return Pop();
			}
			return apdat_.IsPushSoftLabel(AppData.BTN_BACK) ? Pop() : true;
		}

		private void DrawNewGame(Graphics g) {
			apdat_.DrawWindow(g, 210, 100, 0, takeData_ ? "新しいゲーム（引継あり）" : "新しいゲーム", true);
			DrawMenu(g, new string[] { "名前：" + textAry_[0], "パートナー：◀" + apdat_.enemyList_[targetEnemy_].name_ + "▶", "チュートリアル：◀" + (value2_ == 1 ? "省略" : "見る") + "▶" }, 12, 26, 16, selectY_);
			g.DrawString("決定キーで開始", 105, 80, 2);
		}

		/// <summary>High scores: names strs[10..12] and scores ints[11..13] of the system save (0 = none).</summary>
		private void DrawTotalRank(Graphics g) {
			apdat_.DrawWindow(g, 200, 100, 0, "ハイスコア", true);
			g.SetColor(AppData.COLOR_FONT_BLACK);
			int n = 0;
			for (int i = 0; i < 3; i++) {
				// Only ranks with a score above 0 are listed. n packs them upward, but each keeps
				// its rank number, so with only rank 2 scored, "2位" goes on the first line.
				if (0 < apdat_.sysSave_.ints[11 + i]) {
					g.DrawString((i + 1) + "位 " + apdat_.sysSave_.strs[10 + i] + " " + AppData.CommaSeparate(apdat_.sysSave_.ints[11 + i]), 20, 26 + n++ * 16);
				}
			}
			if (n == 0) {
				g.DrawString("記録がありません", 100, 44, 2);
			}
		}

		private void DrawAreaSelect(Graphics g) {
			Area area = chip_.GetArea();
			apdat_.DrawWindow(g, 223, 174, WINDOW_OFFSET_Y, area.name_, true);
			g.SetColor(AppData.COLOR_FONT_BLACK);
			// Step 1 lists the area's open courses with value1_ as the cursor; any other step
			// shows the departure cost and two choices with value2_ as the cursor.
			if (processStep_ == 1) {
				Vector list = area.GetOpenCourse();
				string[] names = new string[list.Size()];
				for (int i = 0; i < names.Length; i++) {
					names[i] = ((Course)list.ElementAt(i)).name_;
				}
				g.DrawString("コースを選んでください", 12, 24);
				DrawMenu(g, names, 16, 42, 16, value1_);
				return;
			}
			Player.POINT food = Player.POINT.FOOD;
			g.DrawString(Language.LT("出発に必要な<0>：<1>（所持 <2>）", Player.GetPointName(food) + "\t" + area.GetDepartureCost() + "\t" + apdat_.player_.GetResearchPoint(food)), 12, 30);
			// The first choice's label depends on IsCharSearchMap().
			string[] choices = { apdat_.player_.IsCharSearchMap() ? "島に戻る" : "戦闘編成", "出発" };
			for (int i = 0; i < 2; i++) {
				g.SetColor(i == value2_ ? AppData.COLOR_FONT_BLUE : AppData.COLOR_FONT_GRAY);
				g.DrawString((i == value2_ ? "▶" : "　") + choices[i], 60 + i * 100, 120, 2);
			}
		}

		/// <summary>qlist1_: the force's cells, force id = row * 3 + column; -1 for an empty cell.</summary>
		private void InitBattleEdit() {
			// One row of three cells when GetForceMax() is below 4, two rows otherwise.
			qlist1_ = new int[apdat_.player_.GetForceMax() < 4 ? 1 : 2][];
			for (int i = 0; i < qlist1_.Length; i++) {
				qlist1_[i] = new int[] { -1, -1, -1 };
			}
			Vector box = apdat_.player_.enemyBox_;
			for (int i = 0; i < box.Size(); i++) {
				int id = ((Enemy)box.ElementAt(i)).GetForceID();
				// A force id outside the grid leaves that enemy out. For example, id 4 lands in
				// row 1, column 1, but only when there are two rows.
				if (0 <= id && id < qlist1_.Length * 3) {
					qlist1_[id / 3][id % 3] = i;
				}
			}
			// value3_ counts down from 60, by one each frame, in ProBattleEdit.
			value3_ = 60;
		}

		private bool ProBattleEdit() {
			frame_ = (frame_ + 1) % int.MaxValue;
			if (0 < value3_) {
				value3_--;
			}
			// value1_ and value2_ are the moving cursor; selectY_ and selectX_ hold the cell
			// picked by the first OK.
			value1_ = MoveCursor(value1_, qlist1_.Length, InputDevice.KEY_UP, InputDevice.KEY_DOWN);
			value2_ = MoveCursor(value2_, 3, InputDevice.KEY_LEFT, InputDevice.KEY_RIGHT);
			if (canvas_.CheckKeyPulse(InputDevice.KEY_OK)) {
				if (processStep_ == 3) {
					// The second OK swaps the two cells, empty ones included. It then rewrites
					// forceId_ of every placed enemy from its cell as row × 3 + column, so row 1,
					// column 2 gives 5.
					int a = qlist1_[selectY_][selectX_];
					qlist1_[selectY_][selectX_] = qlist1_[value1_][value2_];
					qlist1_[value1_][value2_] = a;
					for (int i = 0; i < qlist1_.Length; i++) {
						for (int j = 0; j < 3; j++) {
							if (0 <= qlist1_[i][j]) ((Enemy)apdat_.player_.enemyBox_.ElementAt(qlist1_[i][j])).forceId_ = i * 3 + j;
						}
					}
					processStep_ = 0;
				}
				else {
					selectX_ = value2_;
					selectY_ = value1_;
					processStep_ = 3;
				}
			}
			else if (apdat_.IsPushSoftLabel(AppData.BTN_BACK)) {
				// Back during a pick only cancels the pick; otherwise it closes the form.
				if (processStep_ != 3) {
					return Pop();
				}
				processStep_ = 0;
			}
			return true;
		}

		/// <summary>ary1_: the rebuilds of this chip's model whose conditions hold.</summary>
		private void InitChipInfo() {
			// Filled only in Init; the list is not rebuilt while the screen stays open.
			ary1_ = new Vector();
			for (int i = 0; i < apdat_.rebuildList_.Length; i++) {
				if (apdat_.rebuildList_[i].srcChip_ == chip_.GetModel().id_ && CanRebuild(apdat_.rebuildList_[i])) {
					ary1_.AddElement(apdat_.rebuildList_[i]);
				}
			}
		}

		/// <summary>A rebuild's conditions: each required chip stands on the home island and the building reaches each parameter required (above 0).</summary>
		private bool CanRebuild(Rebuild rebuild) {
			// Each required chip id only has to appear somewhere among the home island's chips.
			Vector chips = apdat_.player_.GetHomeIsland().chips_;
			for (int i = 0; i < rebuild.requireChips_.Length; i++) {
				bool found = false;
				for (int j = 0; j < chips.Size(); j++) {
					found |= ((Chip)chips.ElementAt(j)).GetModel().id_ == rebuild.requireChips_[i];
				}
				if (!found) {
					return false;
				}
			}
			for (int i = 0; i < rebuild.requirePoint_.Length; i++) {
				// Requirement i is compared with building parameter i; a requirement of 0 or less
				// means none.
				if (0 < rebuild.requirePoint_[i] && chip_.building_.GetParam(i) < rebuild.requirePoint_[i]) {
					return false;
				}
			}
			return true;
		}

		/// <summary>Step 0 the info and the rebuild command, 1 the choice of rebuild, 2 the slide, then 了解 rebuilds.</summary>
		private bool ProChipInfo() {
			bool back = apdat_.IsPushSoftLabel(AppData.BTN_BACK);
			bool ok = canvas_.CheckKeyPulse(InputDevice.KEY_OK);
			if (processStep_ == 0) {
				// The rebuild choice opens only when this building has not been rebuilt yet and at
				// least one rebuild qualifies.
				if (ok && chip_.building_.rebuild_ == 0 && 0 < ary1_.Size()) {
					value1_ = 0;
					processStep_ = 1;
				}
				else if (back) {
					return Pop();
				}
			}
			else if (processStep_ == 1) {
				value1_ = MoveCursor(value1_, ary1_.Size(), InputDevice.KEY_LEFT, InputDevice.KEY_RIGHT);
				if (ok) {
					frame_ = 0;
					processStep_ = 2;
				}
				else if (back) {
					processStep_ = 0;
				}
			}
			else if (frame_ < 20) {
				// Step 2 ignores keys for its first 20 frames; after that, OK applies value1_'s
				// rebuild.
				frame_++;
			}
			else if (ok) {
				// The chip takes the target model, and rebuild_ 1 then stops step 0 from offering
				// another rebuild.
				chip_.SetModel(apdat_.chipModel_[((Rebuild)ary1_.ElementAt(value1_)).dstChip_]);
				if (chip_.building_ != null) {
					chip_.building_.rebuild_ = 1;
				}
				return Pop();
			}
			return true;
		}

		private void DrawTrophy(Graphics g) {
			apdat_.DrawWindow(g, 223, 174, WINDOW_OFFSET_Y, "トロフィー", true);
			// Four trophies per page, with the page taken from the cursor: selectY_ 6 shows
			// trophies 4 to 7 with row 6 focused.
			int top = selectY_ / 4 * 4;
			for (int i = top; i < top + 4 && i < apdat_.trophyList_.Length; i++) {
				DrawTrophyBox(g, apdat_.trophyList_[i], 16, 24 + (i - top) * 36, i == selectY_);
			}
		}

		/// <summary>The event screen: event eventID_'s text with &lt;0&gt; replaced by text_, and the picture of mode_.</summary>
		private void DrawGameEvent(Graphics g) {
			string[] lines = Language.LT(apdat_.eventList_[eventID_].text_, text_).Split('\n');
			apdat_.DrawWindow(g, 223, 60 + lines.Length * 14, 0, "", true);
			string picture = null;
			// A mode_ not listed here leaves picture null, so no bracketed line is drawn.
			switch (mode_) {
				case 0: case 3: case 4: picture = apdat_.charList_[value1_].name_; break;
				case 5: picture = apdat_.chipModel_[value1_].name_; break;
				case 6: picture = apdat_.harvestList_[value2_].name_ + " ×" + value3_; break;
				case 7: picture = YEN("Ｇ", value1_); break;
				case 8: picture = data.Island.VEHICLE_NAMES[value1_]; break;
			}
			g.SetColor(AppData.COLOR_FONT_BLACK);
			if (picture != null) {
				g.DrawString("【" + picture + "】", 111, 8, 2);
			}
			for (int i = 0; i < lines.Length; i++) {
				g.DrawString(lines[i], 111, 28 + i * 14, 2);
			}
		}

		public void DrawWindow(Graphics g, int w, int h, int offsetY, string title, int page, int pageCount, bool flag) {
			apdat_.DrawWindow(g, w, h, offsetY, title, flag);
			// The page mark appears only with more than one page; page 0 of 2 reads "1/2".
			if (1 < pageCount) {
				g.DrawString((page + 1) + "/" + pageCount, w - 8, 6, 4);
			}
		}

		/// <summary>Up and down scroll scrollValue_ over the count - visible + 1 positions.</summary>
		public void ScrollControl(int count, int visible) {
			// For example, 2 entries with 1 visible give two positions, 0 and 1, as on the money
			// table.
			scrollValue_ = MoveCursor(scrollValue_, count - visible + 1, InputDevice.KEY_UP, InputDevice.KEY_DOWN);
		}

		public void DrawScroll(Graphics g, int x, int y, int h, int count, int visible) {
			g.SetColor(200, 200, 200);
			g.FillRect(x, y, 4, h);
			g.SetColor(120, 120, 120);
			// The thumb starts at y + h × scrollValue_ / count and is h × visible / count high.
			g.FillRect(x, y + h * scrollValue_ / count, 4, h * visible / count);
		}

		public void DrawExBox(Graphics g, int x, int y, int w, int h) {
			g.SetColor(231, 186, 95);
			g.DrawRect(x, y, w, h);
			g.SetColor(255, 250, 235);
			g.FillRect(x + 1, y + 1, w - 2, h - 2);
		}

		public void DrawCommand(Graphics g, string text, int x, int y, int anchor, bool selected, bool enabled, int touch) {
			// The touch area is 80 by 16, centred on x and starting 2 pixels above y.
			GameView.AddTouch(g, 3, x - 40, y - 2, 80, 16, touch);
			g.SetColor(enabled ? AppData.COLOR_FONT_BLACK : AppData.COLOR_FONT_GRAY);
			g.DrawString((selected ? "▶" : "") + text, x, y, anchor);
		}

		/// <summary>A command's touch id (group &lt;&lt; 16 | index).</summary>
		public int Drug(int id) {
			return id;
		}

		public int Click() {
			return TOUCH_OK;
		}

		public void AddFillTouch(Graphics g, int x, int y, int w, int h) {
			GameView.AddTouch(g, 3, x, y, w, h, TOUCH_OK);
		}

		/// <summary>Left and right arrows at both ends of a w-wide row: the keys' numbers 16 and 18.</summary>
		public void AddTouchLRPress(Graphics g, int x, int y, int w) {
			GameView.AddTouch(g, 3, x, y, 16, 16, 16);
			GameView.AddTouch(g, 3, x + w - 16, y, 16, 16, 18);
		}

		public void FadeEffect(Graphics g, bool fadeOut, int frame) {
			// Graph.Easing moves alpha between 0 and 255 by frame, starting from 0 when fading out
			// and from 255 when fading in; SetRenderMode() afterwards restores normal drawing.
			int alpha = Graph.Easing(fadeOut ? 0 : 255, fadeOut ? 255 : 0, 10, frame, 0);
			g.SetRenderMode(1, alpha, 255 - alpha);
			g.SetColor(0, 0, 0);
			g.FillRect(0, 0, view_.GetGameWidth(), view_.GetGameHeight());
			g.SetRenderMode();
		}
	}
}
