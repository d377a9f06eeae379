/*
 * Plays the road and railway openings from the game list and checks them frame by frame. The
 * checks cover the map shown, the sound channels, event flags 2 and 3, the island's vehicles and
 * where the map cursor ends. The last test then checks each event screen on its own. An opening
 * takes 120 frames in all: after 25 the world map still shows the route unopened, and by 120 the
 * event text is up and the flag is set. Choose finds a row by its label rather than by its
 * position, because the rows of the list change once a route is opened.
 */
using form;
using game;
using kairo.unity.ui;
using Xunit;

public class OpenRoadTest {
	/// <summary>Moves the game screen's cursor down to the row label and chooses it.</summary>
	private static void Choose(Play p, string label) {
		// At most 20 presses are made, then the assert fails on the missing label instead of
		// looping on.
		for (int i = 0; i < 20 && !p.Text().Contains("▶" + label); i++) p.Key(InputDevice.KEY_DOWN);
		Assert.Contains("▶" + label, p.Text());
		p.Ok();
	}

	private static object[] Vehicles(Play p) {
		// Copies the vehicles into an array so that Assert.Equal compares them as a sequence of
		// values.
		object[] v = new object[p.Ap().islandList_[0].vehicles_.Size()];
		for (int i = 0; i < v.Length; i++) v[i] = p.Ap().islandList_[0].vehicles_.ElementAt(i);
		return v;
	}

	[Fact]
	public void OpeningTheRoadFadesDropsTheTilesAndShowsEvent36() {
		Play p = new Play().NewGame("タロウ");
		// SoundPlayer is one static instance shared by all tests. Stopping channel 1 first keeps a
		// sound 27 left by an earlier test from passing the check below.
		SoundPlayer.GetInstance().Stop(1);
		Choose(p, "道路を開通する");
		p.Wait(25);
		Assert.Contains("ワールドマップ", p.Text());
		Assert.Contains("道路：未開通", p.Text());
		// By frame 25, channel 0 is stopped and sound 27 has not yet started on channel 1.
		Assert.Equal(-1, SoundPlayer.GetInstance().GetPlaying(0));
		Assert.NotEqual(27, SoundPlayer.GetInstance().GetPlaying(1));
		Assert.False(p.Ap().player_.CheckEventFlag(2));
		p.Wait(95);
		Assert.Equal(27, SoundPlayer.GetInstance().GetPlaying(1));
		Assert.Contains("道路が開通しました！", p.Text());
		Assert.Contains("【村長】", p.Text());
		Assert.Contains("道路：開通", p.Text());
		Assert.True(p.Ap().player_.CheckEventFlag(2));
		Assert.False(p.Ap().player_.CheckEventFlag(3));
		// Opening the road adds vehicle 1 to island 0.
		Assert.Equal(new object[] { 1 }, Vehicles(p));
		// the road drops from its last tile back: the cursor ends on the first tile, (2, 1)
		Assert.Equal(32, p.Ap().frmGame_.mapCursorX_);
		Assert.Equal(16, p.Ap().frmGame_.mapCursorY_);
		// The event form sits over the game screen, two forms in all, until Ok closes it.
		Assert.Equal(2, p.app_.GetFormManager().GetFormCount());
		p.Ok();
		Assert.IsType<GameForm>(p.app_.GetFormManager().GetTopForm());
		Assert.DoesNotContain("道路を開通する", p.Text());
		// Once the road is open, its row leaves the list and the railway row takes its place.
		Assert.Contains("鉄道を開通する", p.Text());
		Assert.Contains("北の森", p.Text());
	}

	[Fact]
	public void OpeningTheRailwayAfterTheRoadShowsEvent38AndAddsATrain() {
		Play p = new Play().NewGame("ハナコ");
		Choose(p, "道路を開通する");
		// Waits out the whole road opening and closes its event before the railway is chosen.
		p.Wait(120);
		p.Ok();
		Choose(p, "鉄道を開通する");
		p.Wait(25);
		Assert.Contains("道路：開通　鉄道：未開通", p.Text());
		p.Wait(95);
		Assert.Contains("鉄道が開通しました！", p.Text());
		Assert.Contains("汽車が使えるようになりました", p.Text());
		Assert.True(p.Ap().player_.CheckEventFlag(3));
		// The railway adds vehicle 2 after the 1 from the road.
		Assert.Equal(new object[] { 1, 2 }, Vehicles(p));
		// the railway drops from its first tile on: the cursor ends on the last tile, (3, 3)
		Assert.Equal(48, p.Ap().frmGame_.mapCursorX_);
		Assert.Equal(48, p.Ap().frmGame_.mapCursorY_);
		p.Ok();
		Assert.IsType<GameForm>(p.app_.GetFormManager().GetTopForm());
		Assert.DoesNotContain("開通する", p.Text());
		Assert.Contains("セーブ", p.Text());
	}

	[Fact]
	public void AOneTileRouteStillFinishes() {
		Play p = new Play().NewGame("ジロウ");
		// Replaces the world map with a grid of one chip, so the route has a single tile. The
		// opening must still set the flag and end.
		p.Ap().worldMap_.mapchips_ = new WorldChip[][] { new WorldChip[] { new WorldChip(p.Ap().worldChipModelList_[2], 1, 1, 0) } };
		Choose(p, "道路を開通する");
		p.Wait(120);
		Assert.True(p.Ap().player_.CheckEventFlag(2));
		Assert.Contains("道路が開通しました！", p.Text());
		Assert.Equal(new object[] { 1 }, Vehicles(p));
		p.Ok();
		Assert.Equal(1, p.app_.GetFormManager().GetFormCount());
		Assert.IsType<GameForm>(p.app_.GetFormManager().GetTopForm());
		Assert.DoesNotContain("道路を開通する", p.Text());
	}

	[Fact]
	public void EachEventScreenShowsItsTextAndPictureAndClosesOnOk() {
		Play p = new Play();
		// Leaves the title form on top, which the form stack must return to after each pushed
		// event.
		p.Ok();
		// Each case holds the event form, a text it must show, and its bracketed label, or null
		// where no 【 may be drawn at all.
		object[][] cases = {
			new object[] { SubForm.CreateRescueEvent(100, 1), "仲間を助けました", "【村長】" },
			new object[] { SubForm.CreateFindGuest(101, 2), "お客さんがやってきました", "【大工】" },
			new object[] { SubForm.CreateFindChip(102, 2), "新しい施設を見つけました", "【畑】" },
			new object[] { SubForm.CreateGetEvent(103, 0, 1, 3), "収穫がありました", "【木の実 ×3】" },
			new object[] { SubForm.CreateMoneyGetEvent(104, 500), "お金を手に入れました", "【500Ｇ】" },
			new object[] { SubForm.CreateVehicleLvup(105, 1, "馬車"), "馬車が強くなりました", "【馬車】" },
			new object[] { SubForm.CreateOpenRoadEvent(36, 1, ""), "馬車が使えるようになりました", null },
		};
		foreach (object[] c in cases) {
			p.app_.GetFormManager().Push((SubForm)c[0]);
			// One frame draws the pushed form before its text is read.
			p.Wait(1);
			Assert.Contains((string)c[1], p.Text());
			if (c[2] == null) {
				Assert.DoesNotContain("【", p.Text());
			}
			else {
				Assert.Contains((string)c[2], p.Text());
			}
			// DOWN must leave the form open; only Ok closes it.
			p.Key(InputDevice.KEY_DOWN);
			Assert.Same(c[0], p.app_.GetFormManager().GetTopForm());
			p.Ok();
			Assert.IsType<TitleForm>(p.app_.GetFormManager().GetTopForm());
			Assert.DoesNotContain((string)c[1], p.Text());
		}
	}
}
