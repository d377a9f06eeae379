/*
 * Checks the save slot screen reached from the title: its rows, a new game, carry-over data,
 * loading, restarting, deleting, suspending and failed loads. A second Play built on p.dir_ reads
 * the records the first one wrote, which is how a test sees what was saved. Slots skips the intro
 * with two Oks, so a freshly built Play lands on the slot screen.
 */
using System.IO;
using game;
using kairo.unity.ui;
using Xunit;

public class SaveSlotTest {
	/// <summary>Skips the intro and opens the save slots.</summary>
	private static Play Slots(Play p) {
		p.Ok(2);
		return p;
	}

	[Fact]
	public void SlotScreenShowsBothRowsAndMoves() {
		Play p = Slots(new Play());
		// A fresh directory has no suspended data and an empty slot. UP from the slot row reaches
		// the suspended row.
		Assert.Contains("中断データなし", p.Text());
		Assert.Contains("空きスロット", p.Text());
		Assert.Contains("セーブデータを読込", p.Text());
		p.Key(InputDevice.KEY_UP);
		Assert.Contains("中断データから再開", p.Text());
		p.Key(InputDevice.KEY_RIGHT);
		Assert.Contains("セーブスロット 2/2", p.Text());
	}

	[Fact]
	public void NewGameStartsTheGameAndTheSlotShowsIt() {
		Play p = new Play().NewGame("タロウ");
		Assert.Contains("タロウ", p.Text());
		Assert.Contains("食料10", p.Text());
		Player player = p.Ap().player_;
		Assert.Equal(1, player.enemyBox_.Size());
		// The slot shows the game's name, its money and a date of year 1, month 4 followed by a
		// time.
		p = Slots(new Play(p.dir_));
		Assert.Contains("タロウ", p.Text());
		Assert.Contains("1,000Ｇ", p.Text());
		Assert.Matches(" 1年 4月 \\d\\d:\\d\\d", p.Text());
	}

	[Fact]
	public void CarryOverDataIsAskedForAndFillsTheBox() {
		Play p = new Play();
		// The bytes are stored as system data and saved before a new Play loads them, and the slot
		// then asks whether to use them.
		p.Ap().sysSave_.bins[6] = new byte[] { 0, 0, 0, 3, 0, 0, 1 };
		p.Ap().SaveSystem();
		p = Slots(new Play(p.dir_));
		p.Ok();
		Assert.Contains("引継データを使用しますか", p.Text());
		p.Ok(2);
		// Accepting adds a second member to the one a new game starts with.
		Assert.Equal(2, p.Ap().player_.enemyBox_.Size());
		Assert.Equal("バット", ((Enemy)p.Ap().player_.enemyBox_.ElementAt(1)).name_);
	}

	[Fact]
	public void SavedDataLoadsRestartsOrDeletes() {
		Play p = new Play().NewGame("ハナコ");
		p.Ap().player_.money_ = 4321;
		// Eleven DOWNs from row 0 reach ▶セーブ on the game list. Ok(2) chooses it and answers the
		// prompt that follows.
		for (int i = 0; i < 11; i++) p.Key(InputDevice.KEY_DOWN);
		Assert.Contains("▶セーブ", p.Text());
		p.Ok(2);
		p = Slots(new Play(p.dir_));
		p.Ok();
		Assert.Contains("ロード", p.Text());
		p.Ok();
		Assert.Equal(4321, p.Ap().player_.money_);
		Assert.Contains("4,321Ｇ", p.Text());

		p = Slots(new Play(p.dir_));
		p.Ok();
		// The second choice of the slot menu restarts and shows the new-game prompt, which SOFT2
		// backs out of.
		p.Key(InputDevice.KEY_DOWN);
		p.Ok();
		Assert.Contains("新しいゲーム", p.Text());
		p.Key(InputDevice.KEY_SOFT2);

		p.Ok();
		// UP reaches the delete choice. After it the slot is empty, and a newly loaded Play sees
		// -1 in sysSave_.ints[6].
		p.Key(InputDevice.KEY_UP);
		p.Ok();
		Assert.Contains("空きスロット", p.Text());
		Assert.Equal(-1, new Play(p.dir_).Ap().sysSave_.ints[6]);
	}

	[Fact]
	public void SuspendedDataResumesDirectly() {
		Play p = new Play().NewGame("ジロウ");
		p.Ap().player_.point_[1] = 77;
		// UP from row 0 reaches ▶中断, which stores the game and returns to the title.
		p.Key(InputDevice.KEY_UP);
		Assert.Contains("▶中断", p.Text());
		p.Ok();
		Assert.IsType<form.TitleForm>(p.app_.GetFormManager().GetTopForm());
		p.Ok(2);
		// Resuming from the suspended row brings back the wood count of 77.
		p.Key(InputDevice.KEY_UP);
		p.Ok();
		Assert.Equal(77, p.Ap().player_.point_[1]);
		Assert.Contains("木材77", p.Text());
	}

	[Fact]
	public void MissingOrBrokenRecordFailsToLoad() {
		Play p = new Play().NewGame("サブロウ");
		// 0_1.rec is the file RecordStore uses for store 0, record 1. The save is overwritten with
		// a few bytes that the load rejects.
		File.WriteAllBytes(Path.Combine(p.dir_, "0_1.rec"), new byte[] { 0, 0, 0, 9, 65 });
		p = Slots(new Play(p.dir_));
		p.Ok(2);
		Assert.Contains("ロードに失敗しました", p.Text());
		// Without the file, ReadRecord returns no bytes, and the load fails the same way.
		File.Delete(Path.Combine(p.dir_, "0_1.rec"));
		p = Slots(new Play(p.dir_));
		p.Ok(2);
		Assert.Contains("ロードに失敗しました", p.Text());
	}
}
