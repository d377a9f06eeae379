/*
 * Draws and runs SubForm's money table, home island summary, rebuild picture book and trophy rows,
 * and makes the master-list form. Each screen is an Init/Pro/Draw group that the type_ switch in
 * SubForm.Main calls. Init prepares state once, Pro runs once a frame on input and returns Pop()
 * or Push() to leave or stack a form, and Draw repaints from the same fields. The shared fields
 * value1_, selectY_, page_, scrollValue_, processStep_, frame_ and ary1_ mean something different
 * on each screen. All game state is read through apdat_, with its player_, lists and resource
 * sheets.
 */
using System.IO;
using kairo.unity;

using kairo.unity.plat;
using kairo.unity.surface;
using kairo.unity.ui;
using kairo.unity.util;

using java.io;
using java.lang;
using java.util;

using main;
using surface;
using form;
using game;
using data;

namespace form
{
	public partial class SubForm : MyFormBase, JRunnable
    {

        /// <summary>
        /// Draws one trophy row at (x, y): an icon frame on the left, the name, and a right panel
        /// with the clear date or dashes. focus puts the command highlight behind the name. Colours
        /// come from a warm or a gray set, chosen by tr.IsClear(), which is read once into isClear.
        /// </summary>
        private void DrawTrophyBox(kairo.unity.ui.Graphics g, data.Trophy tr, int x, int y, bool focus)
        {
        	g.SetColor(206, 204, 192);
        	g.DrawRect(x, y, 191, 29);

        	bool isClear = tr.IsClear();

        	// Three nested outlines, each one pixel inside the last, and then a filled square make
        	// the icon frame; each shade comes from the cleared or the uncleared set.
        	g.SetColor(isClear ? Graphics.GetColorOfRGB(255, 197, 98) : Graphics.GetColorOfRGB(209, 209, 209));
        	g.DrawRect(x + 1, y + 1, 27, 27);
        	g.SetColor(isClear ? Graphics.GetColorOfRGB(255, 207, 122) : Graphics.GetColorOfRGB(216, 216, 216));
        	g.DrawRect(x + 1 + 1, y + 1 + 1, 25, 25);
        	g.SetColor(isClear ? Graphics.GetColorOfRGB(255, 216, 151) : Graphics.GetColorOfRGB(224, 224, 224));
        	g.DrawRect(x + 2 + 1, y + 2 + 1, 23, 23);
        	g.SetColor(isClear ? Graphics.GetColorOfRGB(255, 244, 127) : Graphics.GetColorOfRGB(205, 205, 205));
        	g.FillRect(x + 3 + 1, y + 3 + 1, 22, 22);
        	
        	// 右側
        	g.SetColor(227, 227, 227);
        	g.FillRect(x + 123, y + 1, 68, 28);

        	if (focus)
        	{
        		g.SetColor(AppData.COLOR_COMMAND_BG);
        		// The highlight starts at x + 29, right of the icon frame, so the icon keeps its
        		// own colours.
        		g.FillRect(x + 29, y + 2, 162, 26);
        	}

        	// The trophy picture is drawn over the frame fill and the highlight, so it has to come
        	// after them.
        	tr.Draw(g, x + 8, y + 8);

        	// 要素名
        	if (tr.find_ == 0)
        	{
        		g.SetColor(AppData.COLOR_FONT_BLACK);
        		// English text gets a 10-point font; each PushFont is matched by a PopFont under
        		// the same test, so the font stack is back as it was for the next row.
        		if (Language.English())
        		{
        			g.PushFont(10);
        		}
        		g.DrawString(tr.name_, x + 31, y + 4);
        		if (Language.English())
        		{
        			g.PopFont();
        		}

        	}
        	else
        	{
        		g.SetColor(AppData.COLOR_FONT_GRAY);
        		// A find_ other than 0 hides the name behind question marks; the icon and the date
        		// area still follow isClear.
        		g.DrawString("?  ?  ?  ?", x + 31, y + 4);
        	}

        	if (isClear)
        	{
        		// 新規
        		if (tr.new_ == 0)
        		{
        			// A new_ of 0 puts the marker over the icon's top-left corner, offset by (-2,
        			// -6) from the icon position.
        			apdat_.resCom_.DrawSeb(g, x + 8 - 2, y + 8 - 6, 20); // 新
        		}

        		// 達成
        		g.SetColor(247, 247, 247);
        		// The badge is 43 pixels wide in English and 29 otherwise; its fill sits one pixel
        		// inside the outline.
        		g.DrawRect(x + 144, y + 2, (Language.English() ? 43 : 29) - 1, 14);
        		g.SetColor(239, 239, 239);
        		g.FillRect(x + 144 + 1, y + 2 + 1, (Language.English() ? 43 : 29) - 2, 13);
        		g.SetColor(166, 166, 166);
        		if (Language.English())
        		{
        			g.PushFont(8);
        		}
        		g.DrawString("達成", x + 147, y + 4);
        		if (Language.English())
        		{
        			g.PopFont();
        		}

        		// 達成年月
        		apdat_.DrawNumImage(g, 49, tr.GetClearYear(), x + 152, y + 18, 0, 4);
        		// The year is drawn at x + 152 and the month at x + 179, and each is followed by
        		// frame 0 or frame 1 of resGame_ sheet 2.
        		apdat_.resGame_.DrawSeb(g, x + 154, y + 18, 2, 0);
        		apdat_.DrawNumImage(g, 49, tr.GetClearMonth(), x + 179, y + 18, 0, 4);
        		apdat_.resGame_.DrawSeb(g, x + 182, y + 18, 2, 1);
        	}
        	else
        	{
        		// 未達成
        		apdat_.resCom_.DrawSeb(g, x + 137 - 1, y + 19, 49, 15); // －
        		apdat_.resCom_.DrawSeb(g, x + 146 - 1, y + 19, 49, 15); // －
        		// The separators sit at the same x as in the cleared branch, with two dash images
        		// for each number, so the dashes and the date share one layout.
        		apdat_.resGame_.DrawSeb(g, x + 154, y + 18, 2, 0);
        		apdat_.resCom_.DrawSeb(g, x + 165 - 1, y + 19, 49, 15); // －
        		apdat_.resCom_.DrawSeb(g, x + 174 - 1, y + 19, 49, 15); // －
        		apdat_.resGame_.DrawSeb(g, x + 182, y + 18, 2, 1);
        	}

        	g.SetColor(218, 214, 196);
        	// A one-pixel line under the row closes it off from the next row.
        	g.FillRect(x + 1, y + 29, 190, 1);
        }

        private void InitMoneyTable()
        {
        }

        /// <summary>
        /// Runs the money table each frame. Up and down pick one of two scroll positions through
        /// ScrollControl(2, 1), left or right toggles value1_, and back closes the form.
        /// </summary>
        private bool ProMoneyTable()
        {
        	ScrollControl(2, 1);

        	if (canvas_.CheckKeyRepeat(InputDevice.KEY_LEFT) ||
        		canvas_.CheckKeyRepeat(InputDevice.KEY_RIGHT))
        	{
        		// Both keys share one test, so the toggle happens once a frame even when both keys
        		// repeat together: 0 → 1 → 0.
        		value1_ = (value1_ + 1) % 2;
        	}

        	if (apdat_.IsPushSoftLabel(AppData.BTN_BACK))
        	{
        		return Pop();
        	}
        	return true;
        }

        /// <summary>
        /// Draws the table from value1_ (0 or 1: the period label and which side of each table is
        /// read) and scrollValue_ (0 draws sums over every entry, 1 draws single rows).
        /// </summary>
        private void DrawMoneyTable(kairo.unity.ui.Graphics g)
        {
        	int sw = 223;
        	int sh = 174;
        	// Passing value1_ and 2 as page and page count puts a "1/2" or "2/2" mark in the title
        	// bar.
        	DrawWindow(g, sw, sh, WINDOW_OFFSET_Y, "収支情報", value1_, 2, true);

        	string[] dayOrMonth = { "今月", "今年" };
        	// value1_ indexes this two-entry array, so it has to stay 0 or 1, which the toggle in
        	// ProMoneyTable keeps.
        	TextLayout.Draw(g, dayOrMonth[value1_], 22, 25, 56, 12, Graphics.GetColorOfRGB(134, 92, 72), 4, TextLayout.COM_BAE);

        	g.SetColor(AppData.COLOR_FONT_BLUE);
        	g.DrawString("収入", 83, 25);
        	g.DrawString("支出", 159, 25);

        	// With 2 entries and 1 visible, the thumb is 50 pixels high and starts at y 42 for
        	// scrollValue_ 0 or at y 92 for 1.
        	DrawScroll(g, 215, 42, 100, 2, 1);

        	apdat_.DrawBox(g, 9, 41, 204, 109);

        	g.SetColor(177, 177, 177);
        	g.DrawRect(11, 45, 198, 97);
        	g.SetColor(141, 141, 141);
        	// A dark left column at x 12 to 56 carries the row labels; the value area starts at x
        	// 57.
        	g.FillRect(12, 46, 45, 96);
        	g.SetColor(255, 255, 255);

        	if (scrollValue_ == 0)
        	{
        		TextLayout.Draw(g, "全て", 15, 51, 24, 12, Graphics.GetColorOfRGB(255, 255, 255), 6, TextLayout.COM_JOYO);
        	}
        	else
        	{
        		TextLayout.Draw(g, "観光", 15, 51, 24, 12, Graphics.GetColorOfRGB(255, 255, 255), 6, TextLayout.COM_JOYO);
        		TextLayout.Draw(g, "収穫", 15, 77, 24, 12, Graphics.GetColorOfRGB(255, 255, 255), 6, TextLayout.COM_JOYO);
        	}

			// お金
			apdat_.resCom_.DrawSeb(g, 40, 51, 81);
        	for (int i = 0; i < 3; i++)
        	{
        		// The three lower rows, 24 pixels apart, get frames 0 to 2 of sheet 44, one for
        		// each point table summed below.
        		apdat_.resCom_.DrawSeb(g, 40, 75 + i * 24, 44, i);
        	}
        	for (int i = 0; i < 4; i++)
        	{
        		// Four stripes alternate two grays at the same 24-pixel pitch as the labels and
        		// values.
        		g.SetColor((i % 2 == 0) ? Graphics.GetColorOfRGB(239, 239, 239) : Graphics.GetColorOfRGB(254, 254, 254));
        		g.FillRect(57, 46 + i * 24, 152, 24);
        	}
        	g.SetColor(209, 209, 209);
        	// A 2-pixel divider at x 133 splits the two value columns; the values end at x 128 or
        	// 129 left of it and at x 203 or 204 right of it.
        	g.FillRect(133, 46, 2, 96);

        	// The middle index of every table: value1_ 0 reads I_IN (1) and value1_ 1 reads I_OUT
        	// (0).
        	int I_OUT = 0;
        	int I_IN = 1;
        	if (scrollValue_ == 0)
        	{
        		/* 全収入or支出を合算 */

        		long totalValue = 0;
        		long totalValueInMonth = 0;
        		int IN_ORDINARY = 0;
        		int IN_SPECIAL_ALLIES = 1;
        		// moneyTable_ is indexed [entry][side][column]. For value1_ 0, each
        		// moneyTable_[i][1][0] goes into totalValue (the black column) and each
        		// moneyTable_[i][1][1] into totalValueInMonth (the red column).
        		for (int i = 0; i < apdat_.player_.moneyTable_.Length; i++)
        		{
        			totalValue += apdat_.player_.moneyTable_[i][((value1_ == 0) ? I_IN : I_OUT)][IN_ORDINARY];
        			totalValueInMonth += apdat_.player_.moneyTable_[i][((value1_ == 0) ? I_IN : I_OUT)][IN_SPECIAL_ALLIES];
        		}
				// お金
				g.SetColor(AppData.COLOR_FONT_BLACK);
				// The black sum goes in the left value column and the red one in the right, both
				// with the Ｇ suffix.
				g.DrawString(AppData.CommaSeparate(totalValue) + "Ｇ", 129, 52, TextLayout.COM_USIRO);
				g.SetColor(255, 0, 0);
				g.DrawString(AppData.CommaSeparate(totalValueInMonth) + "Ｇ", 204, 52, TextLayout.COM_USIRO);
				
        		/* 収穫物 */

        		int[][][][] tables = { apdat_.player_.foodPointTable_, apdat_.player_.woodPointTable_, apdat_.player_.goldPointTable_ };
        		
        		// Sums each of the food, wood and gold point tables, which share moneyTable_'s
        		// shape, the same way, one row each at y 76, 100 and 124, without the Ｇ suffix.
        		for (int i = 0; i < tables.Length; i++)
        		{
        			int[][][] inOut = tables[i];
        			
        			int totalValueA = 0;
        			int totalValueInMonthA = 0;

        			for (int j = 0; j < inOut.Length; j++)
        			{
        				totalValueA += inOut[j][((value1_ == 0) ? I_IN : I_OUT)][IN_ORDINARY];
        				totalValueInMonthA += inOut[j][((value1_ == 0) ? I_IN : I_OUT)][IN_SPECIAL_ALLIES];
        			}
        			g.SetColor(AppData.COLOR_FONT_BLACK);
        			g.DrawString(AppData.CommaSeparate(totalValueA), 128, 76 + i * 24, TextLayout.COM_USIRO);
        			g.SetColor(255, 0, 0);
        			g.DrawString(AppData.CommaSeparate(totalValueInMonthA), 203, 76 + i * 24, TextLayout.COM_USIRO);
        		}
        	}
        	else
        	{
        		/* 観光としての投資 */

        		long totalValue = 0;
        		long totalValueInMonth = 0;

        		int IN_ORDINARY = 0;
        		int IN_SPECIAL_ALLIES = 1;

				// Reads single entries instead of sums: moneyTable_ row MONEY.BUY for the black
				// value and row MONEY.SELL for the red one.
				totalValue += apdat_.player_.moneyTable_[(int)Player.MONEY.BUY][((value1_ == 0) ? I_IN : I_OUT)][IN_ORDINARY];
				totalValueInMonth += apdat_.player_.moneyTable_[(int)Player.MONEY.SELL][((value1_ == 0) ? I_IN : I_OUT)][IN_SPECIAL_ALLIES];
				
				g.SetColor(AppData.COLOR_FONT_BLACK);
				g.DrawString(AppData.CommaSeparate(totalValue) + "Ｇ", 129, 52, TextLayout.COM_USIRO);
				g.SetColor(255, 0, 0);
				g.DrawString(AppData.CommaSeparate(totalValueInMonth) + "Ｇ", 204, 52, TextLayout.COM_USIRO);

        		/* 収穫物 */

        		int[][][][] tables = { apdat_.player_.foodPointTable_, apdat_.player_.woodPointTable_, apdat_.player_.goldPointTable_ };
        		
        		for (int i = 0; i < tables.Length; i++)
        		{
        			int[][][] inOut = tables[i];

					// Each point table gives only its INVEST.BUY row, and only the black column is
					// drawn.
					int totalValueA = inOut[(int)Player.INVEST.BUY][((value1_ == 0) ? I_IN : I_OUT)][IN_ORDINARY];
					
					g.SetColor(AppData.COLOR_FONT_BLACK);
					g.DrawString(AppData.CommaSeparate(totalValueA), 128, 76 + i * 24, TextLayout.COM_USIRO);
        		}
        	}

        	// 訪問者数
        	g.SetColor(134, 92, 72);
			g.DrawString("来客数", 25, 155);
        	// guestNum_ uses the same side index as the tables: element 1 for value1_ 0 and
        	// element 0 for value1_ 1.
        	g.DrawString(Language.LT("<0>人", AppData.CommaSeparate(apdat_.player_.guestNum_[(value1_ == 0) ? I_IN : I_OUT])), 203, 155, TextLayout.COM_USIRO);

        }

        private void InitMyIslandInfo()
        {
        }

        /// <summary>
        /// Only back does anything; this screen has no cursor.
        /// </summary>
        private bool ProMyIslandInfo()
        {
        	if (apdat_.IsPushSoftLabel(AppData.BTN_BACK))
        	{
        		return Pop();
        	}

        	return true;
        }

        /// <summary>
        /// Draws the home island summary: the name and play time, a portrait frame with the player
        /// and the first ally over a water background, ally and counter values, found islands,
        /// furnished areas, and a row of resident figures.
        /// </summary>
        private void DrawMyIslandInfo(kairo.unity.ui.Graphics g)
        {
        	int sw = 223;
        	int sh = 174;
        	apdat_.DrawWindow(g, sw, sh, WINDOW_OFFSET_Y, "島の情報", true);

        	data.Island island = apdat_.player_.GetHomeIsland();
        	TextLayout.Draw(g, island.GetName(), 13, 26, 96, 12, Graphics.GetColorOfRGB(134, 92, 72), 6, TextLayout.COM_BAE);
        	g.SetColor(AppData.COLOR_FONT_BLUE);
        	// playTime_ is split by 60 into the two placeholders, passed tab-joined: 135 gives 2
        	// and 15.
        	TextLayout.Draw(g, Language.LT("ﾌﾟﾚｲ <0>時間<1>分", apdat_.player_.playTime_ / 60 + "\t" + apdat_.player_.playTime_ % 60), 117, 26, 96, 12, AppData.COLOR_FONT_BLUE, 6, TextLayout.COM_USIRO);

        	apdat_.DrawBox(g, 9, 41, 204, 109);

        	// プレイヤーの情報
        	g.SetColor(181, 126, 34);
        	g.DrawRect(14, 44, 76, 53);
        	g.SetColor(242, 227, 205);
        	g.DrawRect(15, 45, 74, 51);

        	// The clip keeps base.FillRect's background inside the portrait frame; ClearClip has
        	// to follow before anything else is drawn.
        	g.SetClip(16, 46, 73, 50);
        	// 背景はアイランドのエリアから取る
        	base.FillRect(g, 16, 46,
        		73,
        		50,
        		new int[] { 172, 207, 207 }, 
        		new int[] { 132, 161, 177 }, 
        		(int)game.Island.AREA_WHAT.WATER);
        	g.ClearClip();
        	apdat_.resGame_.DrawSeb(g, 40, 50, 21, 0);

        	apdat_.player_.Draw(g, 29, 92, 50, 0);

        	// 絡んでくるやつの表示
        	if (0 < apdat_.humans_[(int)game.Island.HUMAN_TYPE.ALLIES].Size()) {
        		// ElementAt(0) needs at least one ally, which the size test ensures; only the
        		// first ally is shown.
        		Human ally = (Human)apdat_.humans_[(int)game.Island.HUMAN_TYPE.ALLIES].ElementAt(0);
        		ally.enemyModel_.Draw(g, 61, 91, 0, 3, 0);
        	}

        	// 名前のボックス
        	DrawExBox(g, 92, 44, 115, 53);

        	// 島の特徴
        	g.SetColor(134, 92, 72);

        	// English labels start further left (95 instead of 118), and further down their values
        	// end further right (200 instead of 181).
        	int left = Language.English() ? 95 : 118;

        	g.DrawString("仲間", left, 49);
        	TextLayout.Draw(g, "全滅", left, 65, 72, 12, Graphics.GetColorOfRGB(134, 92, 72), 6, TextLayout.COM_BAE);
        	TextLayout.Draw(g, "確保", left, 81, 72, 12, Graphics.GetColorOfRGB(134, 92, 72), 6, TextLayout.COM_BAE);
        	// The ally count is shown against a fixed 45.
        	g.DrawString(apdat_.humans_[(int)game.Island.HUMAN_TYPE.ALLIES].Size() + "/" + 45, 181, 49, TextLayout.COM_USIRO);
        		
        	left = Language.English() ? 200 : 181;
        	string value = Language.LT("<0>回", apdat_.player_.destroyTeam_);
        	g.DrawString(value, left, 65, TextLayout.COM_USIRO);
        	value = Language.LT("<0>回", apdat_.player_.allCaptureNum_);
        	g.DrawString(value, left, 81, TextLayout.COM_USIRO);

        	// おすすめボックス
        	DrawExBox(g, 14, 100, 193, 46);


        	// この島の統計から
        	
        	g.SetColor(134, 92, 72);

        	// 島数
        	int islandCount = 0;
        	// Counts only the islands whose IsFindIsland() is true.
        	for (int i = 0; i < apdat_.islandList_.Length; i++) {
        		if (apdat_.islandList_[i].IsFindIsland()) {
        			islandCount += 1;
        		}
        	}
        	g.DrawString(Language.LT("", islandCount), sw / 2, 110, 2);

        	int perfectAreaCount = 0;
        	// areaList_ can hold null entries, which are skipped; only areas whose perfect_ equals
        	// AREA_PERFECT.FURNISH are counted.
        	for (int i = 0; i < apdat_.areaList_.Length; i++) {
        		if (apdat_.areaList_[i] == null) {
        			continue;
        		}
        		if (apdat_.areaList_[i].perfect_ == (int)game.Island.AREA_PERFECT.FURNISH) {
        			perfectAreaCount += 1;
        		}
        	}
        	g.DrawString(Language.LT("", perfectAreaCount), sw / 2, 126, 2);

			// 住民
			TextLayout.Draw(g, Language.LT("住民<0>人", apdat_.humans_[(int)game.Island.HUMAN_TYPE.RESIDENT].Size() - 1), 11, 155, 48, 12, Graphics.GetColorOfRGB(134, 92, 72), 4, TextLayout.COM_BAE);
        	// Resident entry 0 is left out of both the count and the figures. The others stand 13
        	// pixels apart from x 67, so residents 1, 2 and 3 go at 67, 80 and 93.
        	for (int i = 1; i < apdat_.humans_[(int)game.Island.HUMAN_TYPE.RESIDENT].Size(); i++) {
        		Human human = (Human)apdat_.humans_[(int)game.Island.HUMAN_TYPE.RESIDENT].ElementAt(i);
        		human.GetCharacter().Draw(g, 67 + (i - 1) * 13, 169, 37, 0);
        	}
        }

        /// <summary>
        /// Refills ary1_ on each Init from apdat_.rebuildList_, in list order. It leaves out every
        /// hidden entry (find_ 1) whose first useChar_ kind is KIND_CHARACTER; hidden entries of
        /// other kinds stay in and are drawn as "????".
        /// </summary>
        private void InitRebuildPictureBook()
        {
        	ary1_ = new java.util.Vector();

        	// 改造ブロック
        	for (int i = 0; i < apdat_.rebuildList_.Length; i++)
        	{
        		Rebuild rebuild = apdat_.rebuildList_[i];

        		if (rebuild.find_ == 1 &&
        			0 < rebuild.useChar_.Length &&
        			rebuild.useChar_[0] == Human.KIND_CHARACTER)
        		{
        			continue;
        		}
        		ary1_.AddElement(rebuild);
        	}
        }

        /// <summary>
        /// Step 0 is the paged list and step 1 the detail page of value1_. Unlocking an entry costs
        /// 5 GOLD points through a yes/no dialog pushed over this form; the answer is read on a
        /// later Update, after that dialog has closed.
        /// </summary>
        private bool ProRebuildPictureBook()
        {
        	if (processStep_ == 0)
        	{
        		if (dialog_ != null)
        		{
        			// dialog_ is cleared as soon as its result is read, so the answer is acted on
        			// only once; result 0 is the first button of BUTTONSTR_HAI_IIE.
        			int result = dialog_.result_;
        			dialog_ = null;
        			
        			if (0 == result)
        			{
        				// The points are checked again when the answer comes, not only when the
        				// dialog was offered; a shortfall pushes the point-check dialog instead.
        				if (5 <= apdat_.player_.GetResearchPoint(Player.POINT.GOLD))
        				{
        					// 記録する
        					((Rebuild)ary1_.ElementAt(value1_)).find_ = 0;
        					// 研究ポイント消費
        					apdat_.player_.AddResearchPoint(1, Player.POINT.GOLD, -5, GET_COIN_TYPE.IN_GAME);
        					// 再描画
        					apdat_.frmGame_.refreshTopBar_ = true;
        					// refreshTopBar_ and DrawAllForms redraw the forms below this one so
        					// the new point count shows, and then the detail page of the unlocked
        					// entry opens.
        					formMan_.DrawAllForms();
        					processStep_ = 1;
        					return true;
        				}
        				else
        				{
        					// 必要なアイテムの数の不足
        					return Push(CreatePointCheckDialog(Player.POINT.GOLD));
        				}
        			}
        		}
        			
        		int yoko = 1;
        		int tate = 6;
        		// Six rows a page in one column; wMax is the page count of ary1_ from
        		// AppData.GetPageMax.
        		int wMax = AppData.GetPageMax(ary1_.Size(), yoko * tate);

        		if (canvas_.CheckKeyRepeat(InputDevice.KEY_LEFT))
        			page_ = (page_ + wMax - 1) % wMax;
        		if (canvas_.CheckKeyRepeat(InputDevice.KEY_RIGHT))
        			page_ = (page_ + wMax + 1) % wMax;

        		if (canvas_.CheckKeyRepeat(InputDevice.KEY_UP))
        			selectY_ = (selectY_ + tate - 1) % tate;
        		if (canvas_.CheckKeyRepeat(InputDevice.KEY_DOWN))
        			selectY_ = (selectY_ + tate + 1) % tate;

        		if (canvas_.CheckKeyPulse(InputDevice.KEY_OK))
        		{
        			// The list index comes from page and row, so page 2, row 3 gives 15; an index
        			// past the end of the list makes the press do nothing.
        			value1_ = (page_ * tate + selectY_);
        			if (ary1_.Size() <= value1_)
        			{
        				return true;
        			}
        			// A hidden entry asks to be unlocked; a found one opens its detail page
        			// straight away.
        			if (((Rebuild)ary1_.ElementAt(value1_)).find_ == 1)
        			{
        				dialog_ = MakeDialog(
        					Language.LT("<0><1>個を使用して\n条件を解禁します",
        						Player.GetPointName(Player.POINT.GOLD) + "\t" + 5),
        					SubForm.BUTTONSTR_HAI_IIE);

        				return Push(dialog_);
        			}
        			else
        			{
        				processStep_ = 1;
        			}
        		}

        		/* 入力 */
				else if (apdat_.IsPushSoftLabel(AppData.BTN_BACK))
				{
					// Back is only tested when OK was not pressed this frame.
					return Pop();
				}
        	}
        	else if (processStep_ == 1)
        	{
        		// frame_ drives the detail animation; the modulo turns int.MaxValue into 0, so the
        		// counter wraps before it can overflow.
        		frame_ = (frame_ + 1) % int.MaxValue;
        		int oldValue = value1_;
        		
        		if (canvas_.CheckKeyRepeat(InputDevice.KEY_LEFT))
        		{
	        		// Steps left through the list, wrapping, until it reaches a found entry (find_
	        		// 0). There are at most Size() steps, so with only one found entry it comes
	        		// back to that same entry.
	        		for (int i = 0 ; i < ary1_.Size() ; i++)
	        		{
	        			value1_ = (value1_ - 1 + ary1_.Size()) % ary1_.Size();
	        			if (((Rebuild)ary1_.ElementAt(value1_)).find_ == 0)
	        			{
	        				break;
	        			}
	        		}
        		}
        		if (canvas_.CheckKeyRepeat(InputDevice.KEY_RIGHT))
        		{
	        		for (int i = 0 ; i < ary1_.Size() ; i++)
        			{
        				// The same search to the right; adding Size() has no effect on the result
        				// here.
        				value1_ = (value1_ + 1 + ary1_.Size()) % ary1_.Size();
        				if (((Rebuild)ary1_.ElementAt(value1_)).find_ == 0)
        				{
        					break;
        				}
        			}
        		}

        		if (oldValue != value1_)
        		{
        			// Moving to another entry restarts the animation at frame 0.
        			frame_ = 0;
        		}

        		if (canvas_.CheckKeyPulse(InputDevice.KEY_OK) || apdat_.IsPushSoftLabel(AppData.BTN_BACK))
        		{
        			// Leaving the detail page sets page_ and selectY_ from value1_, so the list
        			// opens on the last entry viewed.
        			page_ = AppData.GetPageMax(value1_ + 1, 6) - 1;
        			selectY_ = (value1_ - page_ * 6) % 6;
        			processStep_ = 0;
        		}
        	}

        	return true;
        }

        /// <summary>
        /// Step 0 draws the six rows of the current page and a lower box for the selected row. Step
        /// 1 draws value1_'s detail: the chip before and after, the required chips, the character
        /// who must live there, and three required point values.
        /// </summary>
        private void DrawRebuildPictureBook(kairo.unity.ui.Graphics g)
        {
        	if (0 == processStep_)
        	{
        		int sw = 223;
        		int sh = 174;
        		DrawWindow(g, sw, sh, WINDOW_OFFSET_Y,
        			"改築条件図鑑", page_, AppData.GetPageMax(ary1_.Size(), 6), true);
        		apdat_.DrawBox(g, 9, 23, 204, 111);

        		for (int i = 0; i < 6; i++) {
        			int idx = (page_ * 6) + i;
        			if (ary1_.Size() <= idx) {
        				continue;
        			}
        			Rebuild rebuild =  (Rebuild)ary1_.ElementAt(idx);

        			int left = 19;
        			// Rows are 17 pixels apart from y 27, and each starts with two one-pixel
        			// lines.
        			int top = 27 + 17 * i;
        			g.SetColor(243, 231, 204);
        			g.FillRect(left, top, 183, 1);
        			g.SetColor(243, 236, 225);
        			g.FillRect(left, top + 1, 183, 1);
        			if (i == selectY_)
        			{
        				g.SetColor(AppData.COLOR_COMMAND_BG);
        				g.FillRect(left, top + 2, 183, 14);
        			}
        			// 1179648 is 18 << 16, with the row index in the low bits; GetTouchValue and
        			// SetTouchValue map group 18 to selectY_, so touching a row selects it.
        			GameView.AddTouch(g, 11, left, top + 2, 183, 14, 1179648 | i, TouchOption.Create(16).Margin(40, 40, 5, 5));

					// A found entry shows the built chip's name; a hidden row shows "????" on
					// gray, or on the highlight when it is selected.
					if (rebuild.find_ == 0) {
		        		g.SetColor(AppData.COLOR_FONT_BLACK);
		        		TextLayout.Draw(g, Language.LT("<0><co=128,120,120>の作り方</co>", apdat_.chipModel_[rebuild.dstChip_].name_), left, top + 4, 183, 12, AppData.COLOR_FONT_BLACK, TextLayout.BAKE_CENTER, 34);
					} else {
						if (i == selectY_) {
							g.SetColor(AppData.COLOR_FONT_BLACK);
						} else {
							g.SetColor(128, 128, 128);
							g.FillRect(left, top + 2, 183, 14);
							g.SetColor(255, 255, 255);
						}
						g.DrawString("????", sw / 2, top + 4, 2);
					}
        		}

        		g.SetColor(222, 202, 169);
        		g.DrawRect(16, 27, 191, 103);
        		g.SetColor(222, 202, 169);
        		g.DrawRect(18, 27, 186, 102);
        		g.SetColor(222, 210, 194);
        		g.DrawRect(19, 28, 185, 101);

        		// The pointer icon follows selectY_ at the same 17-pixel pitch, 9 pixels lower
        		// than the row top.
        		apdat_.resCom_.DrawSeb(g, 9, 27 + 17 * selectY_ + 9, 6);

        		// 下ボックス
        		apdat_.DrawBox(g, 9, 135, 204, 35);

        		// Nothing more is drawn when the cursor row is past the end of the list.
        		int idx2 = page_ * 6 + selectY_;
        		if (ary1_.Size() <= idx2) {
        			return;
        		}
        		
        		Rebuild rebuild2 =  (Rebuild)ary1_.ElementAt(idx2);
        		
        		if (rebuild2.find_ == 1) {
        			apdat_.resCom_.DrawSeb(g, 45, 136, 44, 2);
        			int resourceIndex = 45;
        			// The cost of 5 uses number image set 49 when the player holds 5 GOLD points
        			// or more and set 45 otherwise, the same test as the unlock.
        			if (5 <= apdat_.player_.GetResearchPoint(Player.POINT.GOLD))
        			{
        				resourceIndex = 49;
        			}
        			apdat_.DrawNumImage(g, resourceIndex, 5, 72, 139);
        			g.SetColor(AppData.COLOR_FONT_BLUE);
        			g.DrawString("個で条件を見る", 91, 139);

        			TextLayout.Draw(g, "※ｹﾞｰﾑを進めても発見できます。", 12, 156, 198, 12, AppData.COLOR_FONT_GRAY, TextLayout.BAKE_CENTER, 34);
        		} else {
        			// PushFont and PopFont bracket both names, so the English font is not left on
        			// the stack.
        			if (Language.English())
        			{
        				g.PushFont(10);
        			}
        			g.SetColor(AppData.COLOR_FONT_GRAY);
        			g.DrawString(apdat_.chipModel_[rebuild2.srcChip_].name_, 60, 146, 2);
        			for (int i = 0; i < 4; i++)
        			{
        				// Four copies of frame 1 of sheet 27, 5 pixels apart from x 105, stand
        				// between the two chip names.
        				apdat_.resCom_.DrawSeb(g, 99 + i * 5 + 6, 152, 27, 1);
        			}
        			TextLayout.Draw(g, apdat_.chipModel_[rebuild2.dstChip_].name_, 125, 146, 80, 12, AppData.COLOR_FONT_BLUE, TextLayout.BAKE_CENTER, 34);
        			if (Language.English())
        			{
        				g.PopFont();
        			}
        		}
        	}
        	else if (1 == processStep_)
        	{
        		int sw = 223;
        		int sh = 174;
        		DrawWindow(g, sw, sh, WINDOW_OFFSET_Y,
        			"改築条件図鑑", value1_, ary1_.Size(), true);
        		apdat_.DrawBox(g, 9, 23, 204, 147);

        		// value1_ is always a valid list index here: step 1 is entered only after the
        		// index check, and left and right keep it in range.
        		Rebuild rebuild = (Rebuild)ary1_.ElementAt(value1_);

        		// ディテールのページ
        		g.SetClip(12, 27, 198, 64);
        		ChipModel chipModelBefore = apdat_.chipModel_[rebuild.srcChip_];
        		chipModelBefore.Draw(g, 33, 57, (int)Chip.TREE_STATE.TREE_TOUCH);
        		g.SetColor(AppData.COLOR_FONT_GRAY);
        		g.DrawString(chipModelBefore.name_, 62, 76, 2);
        		for (int i = 0; i < 4; i++)
        		{
        			apdat_.resCom_.DrawSeb(g, 99 + i * 5 + 6, 61, 27, 1);
        		}

        		ChipModel chipModelAfter = apdat_.chipModel_[rebuild.dstChip_];
        		chipModelAfter.Draw(g, 129, 57, (int)Chip.TREE_STATE.TREE_TOUCH);
        		g.SetColor(AppData.COLOR_FONT_BLUE);
        		g.DrawString(chipModelAfter.name_, 159, 76, 2);
        		g.ClearClip();

        		// ディテールのページ
        		g.SetColor(206, 206, 206);
        		g.FillRect(12, 91, 198, 2);
        		g.SetColor(213, 213, 213);
        		g.FillRect(12, 93, 198, 59);
        		g.SetColor(159, 159, 159);
        		g.FillRect(12, 152, 198, 15);

        		g.SetColor(79, 79, 79);
        		g.DrawString("周囲に建築", 29, 94);

        		g.SetColor(233, 233, 233);
        		g.FillRect(27, 107, 62, 44);

        		g.SetClip(27, 107, 62, 44);
        		{
        			if (0 < rebuild.requireChips_.Length) {
        				if (1 < rebuild.requireChips_.Length) {
        					// With several required chips, each is shown for 40 frames in turn,
        					// and the picture alternates with "と" every 20 frames. At frame_ 50
        					// chip 1 is picked and drawn, since 50 / 20 is even; at frame_ 70 the
        					// text shows instead.
        					int number = rebuild.requireChips_[(frame_ / 40) % rebuild.requireChips_.Length];
        					if ((frame_ / 20 % 2) == 0) {
        						apdat_.chipModel_[number].Draw(g, 28, 124, (int)Chip.TREE_STATE.TREE_TOUCH);

        					} else {
        						g.SetColor(79, 79, 79);
        						g.DrawString("と", 54, 124);
        					}
        				} else {
        					// 変更しなくていいやつら
        					apdat_.chipModel_[rebuild.requireChips_[0]].Draw(g, 28, 124, (int)Chip.TREE_STATE.TREE_TOUCH);
        				}
        			} else {
        				// なし
        				g.SetColor(79, 79, 79);
        				g.DrawString("なし", 46, 124);
        			}
        		}
        		g.ClearClip();
				apdat_.resCom_.DrawSeb(g, 107, 127, 45, 14);

        		g.SetColor(79, 79, 79);
        		g.DrawString("住むｷｬﾗ", 143, 94);
        		g.SetColor(233, 233, 233);
        		g.FillRect(133, 107, 62, 44);

        		g.SetClip(133, 107, 62, 44);
        		if (0 < rebuild.useChar_.Length) {
        			// useChar_[0] is the kind and useChar_[1], when present, the id; -1 stands for
        			// a missing id.
        			int what = rebuild.useChar_[0];
        			int id = (1 < rebuild.useChar_.Length) ? rebuild.useChar_[1] : -1;
        			string name = "";
        			if (Human.KIND_CHARACTER == what) {
        				int index = -1;
        				// Finds the first character whose occupationID_ equals id; with no match,
        				// no figure is drawn but the occupation name still is.
        				for (int i = 0; i < apdat_.charList_.Length && index == -1; i++) {
        					if (apdat_.charList_[i].occupationID_ == id) {
        						index = i;
        					}
        				}
        				if (index != -1) {
        					apdat_.charList_[index].Draw(g, 165, 133, 37, 0);
        				}
        				name = apdat_.occupationList_[id];
        			} else if (Human.KIND_RESIDENT == what) {
        				// For any resident, the player's own figure is drawn.
        				apdat_.player_.Draw(g, 165, 133, 37, 0);
        				name = "住民の誰か";
        			} else if (Human.KIND_ENEMY == what) {
        				apdat_.enemyList_[id].Draw(g, 165, 133, 0, 3, 0);
        				name = apdat_.enemyList_[id].name_;
        			} else if (Human.KIND_ALLIES == what) {
        				// どれを使ってもいい。
        				if (0 < apdat_.humans_[(int)game.Island.HUMAN_TYPE.ALLIES].Size()) {
        					Human ally = (Human)apdat_.humans_[(int)game.Island.HUMAN_TYPE.ALLIES].ElementAt(0);
        					ally.enemyModel_.Draw(g, 165, 133, 0, 3, 0);
        				}
        				name = "仲間の誰か";
        			}
					g.SetColor(79, 79, 79);
					g.DrawString(name, 164, 136, 2);

        		} else {
        			// なし
        			g.SetColor(79, 79, 79);
        			g.DrawString("なし", 152, 124);
        		}
        		g.ClearClip();

        		// 研究値
        		int[][] points = { new int[]{0, 0},
        				new int[]{2, -4},
        				new int[]{3, 0} };
        		// Each pair in points is a requirePoint_ index and an x nudge for its icon.
        		// Indexes 0, 2 and 3 fill three panels 66 pixels apart, at x 14, 80 and 146; a
        		// value of 0 or less shows frame 10 of sheet 83 instead of a number.
        		for (int i = 0; i < points.Length; i++)
        		{
        			g.SetColor(236, 222, 222);
        			g.FillRect(14 + i * 66, 152, 31, 14);
        			apdat_.resCom_.DrawSeb(g, 19 + i * 66 + points[i][1], 154, 71, points[i][0]);
        			if (0 < rebuild.requirePoint_[points[i][0]])
        			{
        				apdat_.DrawNumImage(g, 83, rebuild.requirePoint_[points[i][0]], 14 + i * 66 + 2 + 45, 156, 0, 2);
        			}
        			else
        			{
        				apdat_.resCom_.DrawSeb(g, 14 + i * 66 + 45, 156, 83, 10);
        			}
        		}
        	}
        }

        /// <summary>
        /// mode_ is set by the object initializer, after the constructors have run.
        /// </summary>
        public static SubForm CreateMasterList(int mode)
        {
			return new SubForm(SubForm.TYPE_MASTER_LIST) {mode_ = mode};
        }

        private void InitMasterList()
        {
        }
    }
}
