/*
 * xUnit tests that drive the title screen through a Play harness. Each test builds a fresh Play,
 * runs frames or sends keys and touches, then checks the rendered text, the soft-key labels, sound
 * channel 0 and console output. One test writes system save data and reopens from the same
 * directory, then reads TitleForm's private objects_ field by reflection.
 */
using System.Reflection;
using form;
using java.util;
using kairo.unity.io;
using kairo.unity.ui;
using native;
using Xunit;

public class TitleTest {
	[Fact]
	public void IntroFadesPansAndStartsBgmThenTheMenu() {
		Play p = new Play();
		// Channel 0 starts idle at -1. Sound 5 starts within 11 frames, and the menu appears only
		// after 101 frames in all, when sound 6 replaces it.
		Assert.Equal(-1, SoundPlayer.GetInstance().GetPlaying(0));
		p.Wait(11);
		Assert.Equal(5, SoundPlayer.GetInstance().GetPlaying(0));
		p.Wait(60);
		Assert.DoesNotContain("スタート", p.Text());
		p.Wait(30);
		Assert.Contains("スタート", p.Text());
		Assert.Equal(6, SoundPlayer.GetInstance().GetPlaying(0));
		Assert.Equal("サイト", p.app_.GetCanvas().GetSoftLabel(0));
	}

	[Fact]
	public void OkOrATouchSkipsTheIntro() {
		Play p = new Play();
		p.Ok();
		Assert.Contains("スタート", p.Text());
		p = new Play();
		p.app_.Touch(100, 100);
		// Unlike Ok, the touch is checked only after one more frame has run.
		p.Wait(1);
		Assert.Contains("スタート", p.Text());
	}

	[Fact]
	public void IntroWalksInTheTwoSavedCandidates() {
		Play p = new Play();
		// bins[0]: enemies 3 and 5 are the only candidates (the fallback would take 2 and 3)
		p.Ap().sysSave_.bins[0] = new byte[] { 0, 0, 0, 6, 1, 1, 1, 0, 1, 0 };
		p.Ap().SaveSystem();
		// Reopening from the same p.dir_ loads the saved system data, so the intro picks its
		// candidates from bins[0].
		p = new Play(p.dir_);
		p.Wait(1);
		Vector objects = (Vector)typeof(TitleForm).GetField("objects_", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(p.app_.GetFormManager().GetTopForm());
		// Index 11 of the int arrays at positions 1 and 2 holds the enemy number. Sorting makes
		// the check independent of which slot holds which enemy.
		int[] enemies = { ((int[])objects.ElementAt(1))[11], ((int[])objects.ElementAt(2))[11] };
		System.Array.Sort(enemies);
		Assert.Equal(new int[] { 3, 5 }, enemies);
	}

	[Fact]
	public void StartOpensTheSlotsAndBackReturns() {
		Play p = new Play();
		p.Ok();
		// Two KEY_DOWN presses from the default entry reach the one that opens the save slots.
		p.Key(InputDevice.KEY_DOWN);
		p.Key(InputDevice.KEY_DOWN);
		p.Ok();
		Assert.Contains("セーブスロット 1/2", p.Text());
		Assert.Equal("戻る", p.app_.GetCanvas().GetSoftLabel(1));
		p.Key(InputDevice.KEY_SOFT2);
		Assert.DoesNotContain("セーブスロット", p.Text());
		Assert.Equal("終了", p.app_.GetCanvas().GetSoftLabel(1));
	}

	[Fact]
	public void QuitAsksAndYesEndsTheProgram() {
		Play p = new Play();
		p.Ok();
		p.Key(InputDevice.KEY_SOFT2);
		Assert.Contains("ゲームを終了します", p.Text());
		// Key returns true while the program keeps running. OK on the default choice closes the
		// dialog and returns to the menu.
		Assert.True(p.Key(InputDevice.KEY_OK));
		Assert.Contains("スタート", p.Text());
		p.Key(InputDevice.KEY_SOFT2);
		// LEFT moves to the other choice, so OK now ends the program and Key returns false.
		p.Key(InputDevice.KEY_LEFT);
		Assert.False(p.Key(InputDevice.KEY_OK));
	}

	[Fact]
	public void Soft1OpensTheSite() {
		Play p = new Play();
		p.Ok();
		Assert.Contains("browser: " + kairo.common.cfg.Config.URL_SITE, Play.Out(() => p.Key(InputDevice.KEY_SOFT1)));
	}

	[Fact]
	public void HoldingPoundDrawsAStar() {
		Play p = new Play();
		p.Ok();
		// 40 held frames draw no star, and the 41st does.
		for (int i = 0; i < 40; i++) p.app_.Frame(InputDevice.KEY_POUND);
		Assert.DoesNotContain("☆", p.Text());
		p.app_.Frame(InputDevice.KEY_POUND);
		Assert.Contains("☆", p.Text());
	}

	[Fact]
	public void AppPluginCallsTheJavaSide() {
		new Play();
		// Play.Out captures console output. Each AppPlugin call prints a "java:" line with the
		// Java class, method and arguments, with booleans printed as True or False.
		string printed = Play.Out(() => {
			AppPlugin.Init(1, false, null);
			Assert.Equal(0, AppPlugin.ShowPurchaseLog("t", 2, "x", true));
			AppPlugin.LaunchMailer("s", "b");
			AppPlugin.Finish();
		});
		Assert.Contains("java: plugin.Config.init(1, False, null)", printed);
		Assert.Contains("java: plugin.Utility.showPurchaseLog(t, 2, x, True)", printed);
		Assert.Contains("java: plugin.Utility.launchMailer(s, b)", printed);
		Assert.Contains("java: plugin.Config.finish()", printed);
	}
}
