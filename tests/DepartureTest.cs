/*
 * Drives the departure flow of the game screen with key presses and checks both the drawn text and
 * the Player fields it changes. It covers the food cost, the refusals, resuming or restarting a
 * search in progress, losing reserved caskets and the battle edit. Every test starts a fresh game.
 * The helpers A and C reach the areas and open courses of AppData, so a test can start a search
 * with GoSearchArea or edit fields before it opens a screen. A new game holds 10 food, and the
 * numbers below are traced from that.
 */
using data;
using form;
using game;
using kairo.unity.ui;
using Xunit;

public class DepartureTest {
	/// <summary>
	/// Short names for the arrow key masks that the tests pass to Key.
	/// </summary>
	private const int L = InputDevice.KEY_LEFT, R = InputDevice.KEY_RIGHT, D = InputDevice.KEY_DOWN;

	/// <summary>Opens the area chip of the game screen's row (0 北の森, 1 東の洞窟) and closes event 535 when it shows.</summary>
	private static Play Open(Play p, int row) {
		for (int i = 0; i < row; i++) p.Key(D);
		p.Ok();
		// Opening an area may first push an event form. One extra Ok closes it, so the helper
		// leaves the area's own screen on top whether or not the event showed.
		if (Top(p) is SubForm f && f.type_ == SubForm.TYPE_GAME_EVENT) p.Ok();
		return p;
	}

	private static Area A(Play p, int area) {
		return p.Ap().areaList_[area];
	}

	private static Course C(Play p, int area, int i) {
		// GetOpenCourse lists only the courses open now, so i counts among those and not among all
		// courses of the area.
		return (Course)A(p, area).GetOpenCourse().ElementAt(i);
	}

	private static object Top(Play p) {
		return p.app_.GetFormManager().GetTopForm();
	}

	[Fact]
	public void DepartureOnACourseTakesTheFoodOnce() {
		Play p = new Play().NewGame("タロウ");
		p.Ok();
		Assert.Contains("エリアを選んで探検に出発しましょう", p.Text());
		// The second Ok opens the departure screen of area 0, which weighs the cost of 5 food
		// against the 10 held.
		p.Ok();
		Assert.Contains("出発に必要な食料：5（所持 10）", p.Text());
		Assert.Contains("▶出発", p.Text());
		p.Ok();
		Assert.Contains("森の小道", p.Text());
		// DOWN picks the second course in the list, 森の奥, instead of 森の小道.
		p.Key(D);
		p.Ok();
		p.Wait(1);
		Player pl = p.Ap().player_;
		Assert.Contains("森の奥へ出発しました", p.Text());
		Assert.Equal("森の奥", pl.searchCourse_.GetCourse().name_);
		Assert.Equal(1, A(p, 0).new_);
		Assert.Equal(2, pl.state_);
		p.Wait(5);
		p.Ok();
		// 10 held minus the cost of 5 leaves 5 after the wait and the closing Ok. A second
		// deduction would leave 0.
		Assert.Equal(5, pl.point_[0]);
		Assert.Contains("食料5", p.Text());
	}

	[Fact]
	public void NoLivingFighterOrTooLittleFoodRefuses() {
		Play p = new Play().NewGame("タロウ");
		Player pl = p.Ap().player_;
		((Enemy)pl.enemyBox_.ElementAt(0)).battleHP_ = 0;
		Open(p, 0).Ok();
		Assert.Contains("戦える仲間がいません", p.Text());
		p.Ok();
		p.Key(InputDevice.KEY_SOFT2);
		((Enemy)pl.enemyBox_.ElementAt(0)).battleHP_ = 20;
		// 3 food is under the cost of 5, so departure offers to buy 5 more for 500Ｇ.
		pl.point_[0] = 3;
		Open(p, 1).Ok();
		Assert.Contains("出発するには食料が足りません", p.Text());
		Assert.Contains("食料を5個", p.Text());
		Assert.Contains("500Ｇで購入しますか", p.Text());
		p.Ok();
		// The purchase takes 500 of the 1,000Ｇ and gives 3 + 5 = 8 food, but it does not start the
		// search.
		Assert.Equal(500, pl.money_);
		Assert.Equal(8, pl.point_[0]);
		Assert.Null(pl.searchCourse_);
		p.Ok();
		pl.point_[0] = 3;
		// With 499Ｇ the 500Ｇ purchase can't be paid, so only the shortage is shown and the food
		// stays at 3.
		pl.money_ = 499;
		p.Ok();
		Assert.Contains("出発するには食料が足りません", p.Text());
		Assert.DoesNotContain("購入しますか", p.Text());
		Assert.Equal(3, pl.point_[0]);
	}

	[Fact]
	public void AnExpeditionElsewhereRefuses() {
		Play p = new Play().NewGame("タロウ");
		// A search already running in area 0 makes area 1 refuse and name the area being explored.
		// Ok goes back to the game screen.
		p.Ap().player_.GoSearchArea(C(p, 0, 0));
		Open(p, 1);
		Assert.Contains("北の森を", p.Text());
		Assert.Contains("探検中です", p.Text());
		p.Ok();
		Assert.IsType<GameForm>(Top(p));
	}

	[Fact]
	public void InTheSameAreaTheCancelPromptSuspends() {
		Play p = new Play().NewGame("タロウ");
		Player pl = p.Ap().player_;
		// After GoSearchArea the player is out on the course, so opening the same area asks
		// whether to come back, with いいえ chosen at first.
		pl.GoSearchArea(C(p, 0, 0));
		Open(p, 0).Ok();
		Assert.Contains("タロウに戻りますか", p.Text());
		Assert.Contains("▶いいえ", p.Text());
		// LEFT moves to the other answer. Choosing it sets state_ to 0 but keeps searchCourse_, so
		// the search is suspended, not dropped.
		p.Key(L);
		p.Ok();
		Assert.Equal(0, pl.state_);
		Assert.NotNull(pl.searchCourse_);
		Assert.IsType<GameForm>(Top(p));
	}

	[Fact]
	public void InTheSameAreaAtHomeTheSearchResumes() {
		Play p = new Play().NewGame("タロウ");
		Player pl = p.Ap().player_;
		pl.GoSearchArea(C(p, 0, 1));
		// state_ 0 puts the player at home while searchCourse_ still holds the search, and this is
		// what makes the area offer つづきから and はじめから.
		pl.state_ = 0;
		SearchCourse sc = pl.searchCourse_;
		Open(p, 0).Ok();
		Assert.Contains("現在0%地点にいます", p.Text());
		Assert.Contains("▶つづきから", p.Text());
		Assert.Contains("はじめから", p.Text());
		p.Ok();
		p.Wait(2);
		Assert.Contains("森の奥へ出発しました", p.Text());
		// Resuming reuses the same SearchCourse object and still charges the food: 10 becomes 5.
		Assert.Same(sc, pl.searchCourse_);
		Assert.Equal(5, pl.point_[0]);
	}

	[Fact]
	public void RestartingInTheSameAreaChoosesTheCourseAgain() {
		Play p = new Play().NewGame("タロウ");
		Player pl = p.Ap().player_;
		pl.GoSearchArea(C(p, 0, 1));
		pl.state_ = 0;
		Open(p, 0).Ok();
		// RIGHT picks はじめから, which drops the suspended search and returns to the course list.
		p.Key(R);
		p.Ok();
		Assert.Null(pl.searchCourse_);
		Assert.Contains("コースを選んでください", p.Text());
	}

	[Fact]
	public void AnotherCourseLosesTheReservedCaskets() {
		Play p = new Play().NewGame("タロウ");
		Player pl = p.Ap().player_;
		pl.GoSearchArea(C(p, 1, 0));
		pl.state_ = 0;
		// A casket held back on the course of area 1 is lost once a course in another area is
		// chosen.
		pl.reserveCasket_.AddElement(1);
		Open(p, 0).Ok();
		p.Key(D);
		p.Ok();
		Assert.Contains("洞窟入口の宝箱1個を失います", p.Text());
		Assert.Contains("宝箱を失いますが", p.Text());
		Assert.Contains("▶いいえ", p.Text());
		// Declining with the default いいえ keeps the casket and brings back the departure screen,
		// with the cursor on 戦闘編成.
		p.Ok(2);
		Assert.Equal(1, pl.reserveCasket_.Size());
		Assert.Contains("▶戦闘編成", p.Text());
		// This key path chooses 森の奥 again and moves to the answer that accepts the loss, so the
		// caskets are emptied when the party sets out.
		p.Key(R);
		p.Ok();
		p.Key(D);
		p.Ok();
		p.Key(L);
		p.Ok(2);
		p.Wait(1);
		Assert.Contains("森の奥へ出発しました", p.Text());
		Assert.Equal(0, pl.reserveCasket_.Size());
	}

	[Fact]
	public void BattleEditShowsThePartyAndSwapsTwoMembers() {
		Play p = new Play().NewGame("タロウ");
		Player pl = p.Ap().player_;
		// AddEnemy(2) adds a second member, so the edit screen lists two rows whose HP read 20/20
		// and 5/5.
		Enemy bat = pl.AddEnemy(2);
		Enemy first = (Enemy)pl.enemyBox_.ElementAt(0);
		Open(p, 0).Key(L);
		p.Ok();
		Assert.Contains("戦闘編成", p.Text());
		Assert.Contains(first.name_, p.Text());
		Assert.Contains("HP", p.Text());
		Assert.Contains("20/20", p.Text());
		Assert.Contains("5/5", p.Text());
		// Choosing the first member, moving RIGHT and choosing the second swaps their forceId_
		// values, leaving the first at 1 and the added one at 0.
		p.Ok();
		p.Key(R);
		p.Ok();
		Assert.Equal(1, first.forceId_);
		Assert.Equal(0, bat.forceId_);
		// SOFT2 closes the edit and returns to the departure screen, where the party rows are no
		// longer drawn.
		p.Key(InputDevice.KEY_SOFT2);
		Assert.Contains("出発に必要な食料", p.Text());
		Assert.DoesNotContain("20/20", p.Text());
	}

	[Fact]
	public void OneCourseDepartsDirectlyAndAnEndedAreaOmitsTheName() {
		Play p = new Play().NewGame("タロウ");
		// With searchEnd_ set, the departure message leaves out the course name. With a single
		// open course, the course list is skipped.
		A(p, 1).searchEnd_ = 1;
		Open(p, 1).Ok();
		p.Wait(1);
		Assert.Contains("出発しました", p.Text());
		Assert.DoesNotContain("洞窟入口", p.Text());
		Assert.Equal("洞窟入口", p.Ap().player_.searchCourse_.GetCourse().name_);
		// Departing from area 1 here takes the food from 10 down to 2.
		Assert.Equal(2, p.Ap().player_.point_[0]);
	}

	[Fact]
	public void BackClosesTheCourseListAndAnAreaWithoutCourses() {
		Play p = new Play().NewGame("タロウ");
		Open(p, 0).Ok();
		p.Key(InputDevice.KEY_SOFT2);
		Assert.IsType<GameForm>(Top(p));
		// Closing the only open course of area 1 leaves that area nothing to offer, so choosing it
		// opens no screen and starts no search.
		C(p, 1, 0).open_ = 0;
		p.Key(D);
		p.Ok();
		Assert.IsType<GameForm>(Top(p));
		Assert.Null(p.Ap().player_.searchCourse_);
	}
}
