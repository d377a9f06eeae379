/*
 * Checks the info screens reached from the game list: the money table, island info, the rebuild
 * book, trophies and chip info. Graphics keeps each drawn string prefixed with its x,y position
 * after the origin is added. An assertion such as "30,58 今月" therefore pins both what is drawn and
 * where it is drawn. Lines reads those kept strings, while Text is used where it only matters that
 * a text appears somewhere. Open counts DOWN presses from the cursor's current row, which is row 0
 * only on a fresh game screen.
 */
using System.Collections.Generic;
using game;
using kairo.unity.ui;
using main;
using Xunit;

public class InfoScreenTest {
	// Rows of the game list: 0 北の森, 1 東の洞窟, 2 畑, 3 家, 4 戦闘編成, 5 島の情報, 6 収支情報, 7 改築条件図鑑, 8 トロフィー.
	private static Play Open(Play p, int row) {
		for (int i = 0; i < row; i++) p.Key(InputDevice.KEY_DOWN);
		p.Ok();
		return p;
	}

	private static List<string> Lines(Play p) {
		return p.app_.GetGraphics().GetTexts();
	}

	[Fact]
	public void MoneyTableShowsTheBookedSumsInTheirCells() {
		Play p = new Play().NewGame("タロウ");
		Player pl = p.Ap().player_;
		// The BUY booking of -300 shows as 300Ｇ in the column at x 212, and the GAME booking of
		// +200 shows as 200Ｇ at x 137. The sign is not drawn.
		pl.AddMoney((int)Player.MONEY.BUY, -300);
		// The food bookings of +3 and -5 land in the row at y 109, in the same two columns, as 3
		// and 5.
		pl.AddResearchPoint((int)Player.INVEST.BUY, Player.POINT.FOOD, 3, GET_COIN_TYPE.IN_GAME);
		pl.AddResearchPoint(1, Player.POINT.FOOD, -5, GET_COIN_TYPE.IN_GAME);
		pl.AddMoney((int)Player.MONEY.GAME, 200);
		pl.moneyTable_[(int)Player.MONEY.GAME][0][0] += 1000; // earned in this year's earlier months
		// Page 1 of 2 is this month, so only the 200 booked now counts.
		Open(p, 6);
		List<string> t = Lines(p);
		Assert.Contains("30,58 今月", t);
		Assert.Contains("223,39 1/2", t);
		Assert.Contains("137,85 200Ｇ", t);
		Assert.Contains("212,85 300Ｇ", t);
		Assert.Contains("136,109 3", t);
		Assert.Contains("211,109 5", t);
		Assert.Contains("136,133 0", t);

		// RIGHT turns to the year page, where 200 + 1000 shows as 1,200Ｇ while the 300Ｇ spent is
		// unchanged.
		p.Key(InputDevice.KEY_RIGHT);
		t = Lines(p);
		Assert.Contains("30,58 今年", t);
		Assert.Contains("223,39 2/2", t);
		Assert.Contains("137,85 1,200Ｇ", t);
		Assert.Contains("212,85 300Ｇ", t);

		// DOWN scrolls the rows: 観光 and 収穫 take the first two rows, and the 5 spent food is no
		// longer drawn at 211,109.
		p.Key(InputDevice.KEY_DOWN);
		t = Lines(p);
		Assert.Contains("23,84 観光", t);
		Assert.Contains("23,110 収穫", t);
		Assert.Contains("137,85 0Ｇ", t);
		Assert.Contains("136,109 3", t);
		Assert.DoesNotContain("211,109 5", t);
	}

	[Fact]
	public void IslandInfoShowsNameTimeAlliesAndResidents() {
		Play p = new Play().NewGame("ハナ");
		// playTime_ shows as hours and minutes: 125 becomes 2時間5分, since 125 = 2 × 60 + 5.
		p.Ap().player_.playTime_ = 125;
		p.Ap().player_.destroyTeam_ = 2;
		Open(p, 5);
		List<string> t = Lines(p);
		Assert.Contains("119,39 島の情報", t);
		Assert.Contains("21,59 ハナ", t);
		Assert.Contains("125,59 ﾌﾟﾚｲ 2時間5分", t);
		Assert.Contains("126,82 仲間", t);
		Assert.Contains("189,82 1/45", t);
		Assert.Contains("189,98 2回", t);
		Assert.Contains("19,188 住民3人", t);
		// SOFT2 closes the screen, and its title is no longer among the kept strings.
		p.Key(InputDevice.KEY_SOFT2);
		Assert.DoesNotContain("119,39 島の情報", Lines(p));
	}

	[Fact]
	public void UnlockingABookEntrySpendsFiveGoldAndShowsItsRecipe() {
		Play p = Open(new Play().NewGame("ハナ"), 7);
		// DOWN moves to the second book entry, shown as ???? while it is locked.
		p.Key(InputDevice.KEY_DOWN);
		Assert.Contains("119,81 ????", Lines(p));
		p.Ok();
		Assert.Contains("120,96 金5個を使用して", Lines(p));
		p.Ok();
		// A new game holds exactly 5 gold in point_[2], so unlocking leaves 0.
		Assert.Equal(0, p.Ap().player_.point_[2]);
		Assert.Contains("70,109 畑", Lines(p));
		Assert.Contains("167,109 広い畑", Lines(p));
		Assert.Contains("172,169 住民の誰か", Lines(p));
		// Ok on the recipe opens the entry's detail page.
		p.Ok();
		Assert.Contains("27,81 広い畑の作り方", Lines(p));
	}

	[Fact]
	public void UnlockingWithTooLittleGoldOpensThePointCheck() {
		Play p = new Play().NewGame("ハナ");
		p.Ap().player_.point_[2] = 4;
		Open(p, 7);
		p.Key(InputDevice.KEY_DOWN);
		// 4 gold is one short of the cost. Choosing and confirming shows the shortage instead of
		// spending.
		p.Ok(2);
		Assert.Contains("120,103 金が足りません", Lines(p));
		p.Ok();
		Assert.Equal(4, p.Ap().player_.point_[2]);
		Assert.Contains("119,81 ????", Lines(p));
	}

	[Fact]
	public void LeavingTheDetailPageReturnsToTheEntrysPage() {
		Play p = new Play().NewGame("ハナ");
		p.Ap().rebuildList_[6].find_ = 0;
		Open(p, 7);
		Assert.Contains("223,39 1/2", Lines(p));
		// Six entries fit on a page, so the entry at index 6 is the first one on page 2.
		p.Key(InputDevice.KEY_RIGHT);
		Assert.Contains("27,64 小屋の作り方", Lines(p));
		p.Ok();
		Assert.Contains("167,109 小屋", Lines(p));
		// Closing the detail page returns to page 2/2, where the entry is, not to page 1.
		p.Ok();
		Assert.Contains("223,39 2/2", Lines(p));
		Assert.Contains("27,64 小屋の作り方", Lines(p));
	}

	[Fact]
	public void TrophyListShowsNamesHidesUnfoundAndPages() {
		Play p = Open(new Play().NewGame("ハナ"), 8);
		List<string> t = Lines(p);
		Assert.Contains("119,39 トロフィー", t);
		// Trophy rows are 36 apart in y: 61, 97, 133.
		Assert.Contains("55,61 はじめての探検", t);
		Assert.Contains("171,61 達成", t);
		Assert.Contains("55,97 島の開拓者", t);
		// Unfound trophies show as spaced question marks, and their names, such as 大金持ち, are drawn
		// nowhere.
		Assert.Contains("55,133 ?  ?  ?  ?", t);
		Assert.DoesNotContain("大金持ち", p.Text());
		// UP from the first page shows 道路開通 on the top row, and DOWN brings back the first page.
		p.Key(InputDevice.KEY_UP);
		Assert.Contains("55,61 道路開通", Lines(p));
		p.Key(InputDevice.KEY_DOWN);
		Assert.Contains("55,61 はじめての探検", Lines(p));
		p.Key(InputDevice.KEY_SOFT2);
		Assert.DoesNotContain("119,39 トロフィー", Lines(p));
	}

	[Fact]
	public void ChipInfoOfAFieldShowsHarvestsAndOfAHouseItsFees() {
		Play p = Open(new Play().NewGame("ハナ"), 2);
		List<string> t = Lines(p);
		Assert.Contains("30,58 畑", t);
		Assert.Contains("138,58 収穫まで", t);
		Assert.Contains("157,80 獲れるもの", t);
		Assert.Contains("119,136 周辺への影響", t);
		p.Key(InputDevice.KEY_SOFT2);
		// SOFT2 leaves the cursor on row 2, so Open(p, 1) moves one row, to row 3, the house.
		Open(p, 1);
		t = Lines(p);
		Assert.Contains("30,58 家", t);
		// The fee block and the four params are drawn as sprites: none of the harvest texts show.
		foreach (string s in new[] { "収穫まで", "獲れるもの", "収穫できません", "周辺への影響" }) {
			Assert.DoesNotContain(s, p.Text());
		}
	}

	[Fact]
	public void RebuildingTheHouseMakesItABigHouse() {
		Play p = Open(new Play().NewGame("ハナ"), 3);
		// Keeping this chip object lets the test see the rebuild change it in place.
		Chip chip = (Chip)p.Ap().player_.GetHomeIsland().chips_.ElementAt(3);
		p.Ok();
		Assert.Contains("119,39 改築の選択", Lines(p));
		Assert.Contains("123,163 大きな家", Lines(p));
		p.Ok();
		// The 20 frames reach the end of the rebuild, whose last screen shows ▶了解.
		p.Wait(20);
		Assert.Contains("119,188 ▶了解", Lines(p));
		p.Ok();
		Assert.Equal("大きな家", chip.GetModel().name_);
		Assert.Equal(1, chip.building_.rebuild_);
		Assert.Contains("8,72 ▶大きな家", Lines(p));
	}

	[Fact]
	public void PageCountAndTheEntrysPage() {
		// GetPageMax rounds the count up to whole pages of 6 and gives 1 for 0, so 6 → 1, 7 → 2
		// and 13 → 3.
		Assert.Equal(1, AppData.GetPageMax(0, 6));
		Assert.Equal(1, AppData.GetPageMax(6, 6));
		Assert.Equal(2, AppData.GetPageMax(7, 6));
		Assert.Equal(3, AppData.GetPageMax(13, 6));
		// the page of entry index i is GetPageMax(i + 1, 6) - 1
		Assert.Equal(0, AppData.GetPageMax(5 + 1, 6) - 1);
		Assert.Equal(1, AppData.GetPageMax(6 + 1, 6) - 1);
	}

	[Fact]
	public void ARebuildIsOfferedOnlyWhenItsConditionsHold() {
		Play p = new Play().NewGame("ハナ");
		AppData ap = p.Ap();
		// chips_ is the home island's own list, so swapping element 3 changes what the rebuild
		// check sees.
		java.util.Vector chips = ap.player_.GetHomeIsland().chips_;
		object house = chips.ElementAt(3);
		chips.SetElementAt(new Chip(ap, ap.chipModel_[7]), 3); // 畑→広い畑 needs a 家 on the island
		Open(p, 2);
		// Without a house, the field's bottom row reads 作物が育つ instead of ▶改築する, and Ok opens no
		// rebuild choice.
		Assert.Contains("119,188 作物が育つ", Lines(p));
		p.Ok();
		Assert.DoesNotContain("改築の選択", p.Text());
		p.Key(InputDevice.KEY_SOFT2);

		chips.SetElementAt(house, 3);
		ap.chipModel_[2].param_[0] = 4; // and param 0 of at least 5
		// Ok alone reopens the field screen, since SOFT2 left the cursor on row 2.
		p.Ok();
		Assert.Contains("119,188 作物が育つ", Lines(p));
		p.Key(InputDevice.KEY_SOFT2);

		// 5 meets the bound, so the bottom row becomes ▶改築する.
		ap.chipModel_[2].param_[0] = 5;
		p.Ok();
		Assert.Contains("119,188 ▶改築する", Lines(p));
	}
}
