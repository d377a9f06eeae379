using System;
using System.Collections.Generic;
using System.IO;
using java.io;
using java.util;
using kairo.unity.form;
using kairo.unity.io;
using kairo.unity.ui;
using data;
using game;
using form;

namespace main {
	/// <summary>
	/// The system save, one record: ints[3]/[4] volumes, ints[6+slot] save and ints[8+slot]
	/// suspended timestamps (-1 empty), ints[10] last slot, bins[0] intro candidates, bins[6]
	/// carry-over data, strs[2..9] the slots' names and money.
	/// </summary>
	public class SysSave {
		public int[] ints = new int[32];
		public byte[][] bins = new byte[8][];
		public string[] strs = new string[16];
	}

	/// <summary>The game's shared data: resources, master data, the system save and the game state.</summary>
	public class AppData {
		public const int COLOR_FONT_BLUE = 0x3C64C8;
		public const int COLOR_FONT_GRAY = 0x505050;
		public const int COLOR_FONT_BLACK = 0x1E1E1E;
		public const int COLOR_COMMAND_BG = 0xFFE6B4;
		public const int BTN_BACK = 3;
		public static string[] softLabels_;
		public static string[] BalloonTexts;
		private static Random rand_ = new Random();

		public ResourceManager resTitle_, resCom_ = Res(), resSound_ = Res(), resBody_ = Res(), resEnemy_ = Res(),
			resWindowItem_ = Res(), resGame_ = Res(), resEffect_ = Res(), resWorldChip_ = Res();
		public SysSave sysSave_;
		public EnemyModel[] enemyList_;
		public Character[] charList_;
		public string[] occupationList_;
		public GameEvent[] eventList_;
		public Harvest[] harvestList_;
		public ChipModel[] chipModel_;
		public Area[] areaList_;
		public data.Island[] islandList_;
		public Rebuild[] rebuildList_;
		public Trophy[] trophyList_;
		public WorldChipModel[] worldChipModelList_;
		public WorldMap worldMap_;
		public Save save_;
		public GameForm frmGame_;
		public FormBase frmBoot_;
		public Player player_;
		public Vector[] humans_;

		private static ResourceManager Res() {
			return new ResourceManager(null, null, null, null, null, null, null);
		}

		public static int GetRandInt(int max) {
			return rand_.Next(max);
		}

		public static int ClampMin(int value, int min) {
			return Math.Max(value, min);
		}

		public static string CommaSeparate(long value) {
			return value.ToString("#,0", System.Globalization.CultureInfo.InvariantCulture);
		}

		/// <summary>Pages needed for count entries, perPage a page; at least one.</summary>
		public static int GetPageMax(int count, int perPage) {
			return Math.Max(1, (count + perPage - 1) / perPage);
		}

		public static int[] Ints(string list) {
			if (list.Length == 0) {
				return new int[0];
			}
			string[] s = list.Split(',');
			int[] v = new int[s.Length];
			for (int i = 0; i < s.Length; i++) {
				v[i] = int.Parse(s[i]);
			}
			return v;
		}

		/// <summary>One object an entry, made from its number and fields.</summary>
		private static T[] Make<T>(List<string[]> entries, Func<int, string[], T> make) {
			T[] a = new T[entries.Count];
			for (int i = 0; i < a.Length; i++) {
				a[i] = make(i, entries[i]);
			}
			return a;
		}

		/// <summary>
		/// Reads res/master.txt: one entry a line, its kind first, then tab-separated fields; the
		/// entries of a kind are numbered in file order.
		/// </summary>
		public void LoadMaster() {
			var kinds = new Dictionary<string, List<string[]>>();
			foreach (string line in File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "res", "master.txt"))) {
				if (line.Length == 0 || line[0] == '#') {
					continue;
				}
				string[] f = (line + "\t").Replace("\\n", "\n").Split('\t');
				if (!kinds.ContainsKey(f[0])) {
					kinds[f[0]] = new List<string[]>();
				}
				kinds[f[0]].Add(f);
			}
			softLabels_ = Make(kinds["label"], (i, f) => f[1]);
			BalloonTexts = Make(kinds["balloon"], (i, f) => f[1]);
			occupationList_ = Make(kinds["occupation"], (i, f) => f[1]);
			enemyList_ = Make(kinds["enemy"], (i, f) => new EnemyModel(f));
			charList_ = Make(kinds["char"], (i, f) => new Character(f));
			List<string[]> k = kinds["event"];
			eventList_ = new GameEvent[int.Parse(k[k.Count - 1][1]) + 1];
			for (int i = 0; i < k.Count; i++) eventList_[int.Parse(k[i][1])] = new GameEvent(k[i]);
			harvestList_ = Make(kinds["harvest"], (i, f) => new Harvest(f));
			chipModel_ = Make(kinds["chip"], (i, f) => new ChipModel(i, f));
			areaList_ = Make(kinds["area"], (i, f) => new Area(f));
			Make(kinds["course"], (i, f) => new Course(i, areaList_[int.Parse(f[1])], f));
			islandList_ = Make(kinds["island"], (i, f) => new data.Island(this, f));
			rebuildList_ = Make(kinds["rebuild"], (i, f) => new Rebuild(f));
			trophyList_ = Make(kinds["trophy"], (i, f) => new Trophy(f));
			worldChipModelList_ = Make(kinds["worldchip"], (i, f) => new WorldChipModel(i, f));
			worldMap_ = new WorldMap(worldChipModelList_, kinds["map"]);
		}

		/// <summary>Reads the system save; defaults when there is none or it is unreadable.</summary>
		public void LoadSystem() {
			sysSave_ = new SysSave();
			sysSave_.ints[3] = 3;
			sysSave_.ints[4] = 3;
			for (int i = 6; i < 10; i++) sysSave_.ints[i] = -1;
			for (int i = 0; i < sysSave_.bins.Length; i++) sysSave_.bins[i] = new byte[0];
			for (int i = 0; i < sysSave_.strs.Length; i++) sysSave_.strs[i] = "0";
			byte[] data = RecordStore.ReadRecord(0, 0);
			if (data.Length == 0) {
				return;
			}
			try {
				SysSave s = new SysSave();
				ByteArrayInputStream st = new ByteArrayInputStream(data);
				s.ints = new int[StreamUtil.ReadInt(st)];
				for (int i = 0; i < s.ints.Length; i++) s.ints[i] = StreamUtil.ReadInt(st);
				s.bins = new byte[StreamUtil.ReadInt(st)][];
				for (int i = 0; i < s.bins.Length; i++) s.bins[i] = StreamUtil.ReadBytes(st);
				s.strs = new string[StreamUtil.ReadInt(st)];
				for (int i = 0; i < s.strs.Length; i++) s.strs[i] = StreamUtil.ReadString(st);
				sysSave_ = s;
			}
			catch (System.Exception e) {
				kairo.unity.util.Log.Info(e);
			}
		}

		public void SaveSystem() {
			ByteArrayOutputStream st = new ByteArrayOutputStream();
			StreamUtil.WriteInt(st, sysSave_.ints.Length);
			for (int i = 0; i < sysSave_.ints.Length; i++) StreamUtil.WriteInt(st, sysSave_.ints[i]);
			StreamUtil.WriteInt(st, sysSave_.bins.Length);
			for (int i = 0; i < sysSave_.bins.Length; i++) StreamUtil.WriteBytes(st, sysSave_.bins[i]);
			StreamUtil.WriteInt(st, sysSave_.strs.Length);
			for (int i = 0; i < sysSave_.strs.Length; i++) StreamUtil.WriteString(st, sysSave_.strs[i]);
			RecordStore.WriteRecord(0, 0, st.ToByteArray());
		}

		/// <summary>
		/// Starts a game in slot: a fresh state, the partner targetEnemy in the box and the force,
		/// with takeData the enemies of the carry-over data, with skipTutorial every once-only
		/// event already seen; then the slot's first save.
		/// </summary>
		public void NewGame(int slot, int targetEnemy, string name, bool takeData, bool skipTutorial) {
			LoadMaster();
			player_ = new Player(this, name);
			player_.AddEnemy(targetEnemy);
			if (takeData) {
				ByteArrayInputStream st = new ByteArrayInputStream(sysSave_.bins[6]);
				int length = StreamUtil.ReadInt(st);
				for (int i = 0; i < length; i++) {
					if (StreamUtil.ReadByte(st) != 0 && i != targetEnemy) {
						player_.AddEnemy(i);
					}
				}
			}
			for (int i = 0; skipTutorial && i < eventList_.Length; i++) {
				if (eventList_[i] != null) eventList_[i].done_ = 1;
			}
			save_ = new Save(slot);
			save_.Write(this, false);
		}

		/// <summary>Restores the game of slot from its save or suspended record; throws when missing or broken.</summary>
		public void LoadGame(int slot, bool suspend) {
			LoadMaster();
			Save.Read(this, slot, suspend);
			save_ = new Save(slot);
		}

		/// <summary>Packs {in-game year, in-game month, hhmm of the wall clock} as SplitSaveTime reads it.</summary>
		public int PackSaveTime() {
			return (player_.year_ * 100 + player_.month_) * 10000 + DateTime.Now.Hour * 100 + DateTime.Now.Minute;
		}

		public int[] SplitSaveTime(int time) {
			return new int[] { time / 1000000, time / 10000 % 100, time % 10000 };
		}

		public void PlayBgm(int no) {
			if (no < 0) {
				SoundPlayer.GetInstance().Stop(0);
			}
			else {
				SoundPlayer.GetInstance().Play(0, no);
			}
		}

		public void PlaySe(int no) {
			SoundPlayer.GetInstance().Play(1, no);
		}

		/// <summary>True when the soft key showing softLabels_[label] was pushed this frame.</summary>
		public bool IsPushSoftLabel(int label) {
			Canvas c = IApplication.GetCurrentApp().GetCanvas();
			return (c.CheckKeyPulse(InputDevice.KEY_SOFT1) && softLabels_[label] == c.GetSoftLabel(0))
				|| (c.CheckKeyPulse(InputDevice.KEY_SOFT2) && softLabels_[label] == c.GetSoftLabel(1));
		}

		public bool IsTopForm(FormBase form) {
			return IApplication.GetCurrentApp().GetFormManager().GetTopForm() == form;
		}

		/// <summary>Draws a w by h window centred on the screen and moves the origin to its corner.</summary>
		public void DrawWindow(Graphics g, int w, int h, int offsetY, string title, bool flag) {
			MainApp app = (MainApp)IApplication.GetCurrentApp();
			g.SetOrigin((app.view_.GetGameWidth() - w) / 2, (app.view_.GetGameHeight() - h) / 2 + offsetY);
			g.SetColor(255, 250, 240);
			g.FillRect(0, 0, w, h);
			g.SetColor(COLOR_FONT_BLUE);
			g.DrawString(title, w / 2, 6, 2);
		}

		public void DrawBox(Graphics g, int x, int y, int w, int h) {
			g.SetColor(222, 210, 194);
			g.DrawRect(x, y, w, h);
			g.SetColor(250, 245, 235);
			g.FillRect(x + 1, y + 1, w - 2, h - 2);
		}

		public void DrawNumImage(Graphics g, int seb, long value, int x, int y) {
			DrawNumImage(g, seb, value, x, y, 0, 0);
		}

		/// <summary>Draws value with the number font seb, one frame a digit, anchored left, centre (2) or right (4).</summary>
		public void DrawNumImage(Graphics g, int seb, long value, int x, int y, int option, int anchor) {
			string s = value.ToString();
			int w = 5;
			if (anchor == 2) x -= s.Length * w / 2;
			if (anchor == 4) x -= s.Length * w;
			for (int i = 0; i < s.Length; i++) {
				resCom_.DrawSeb(g, x + i * w, y, seb, s[i] == '-' ? 10 : s[i] - '0');
			}
		}

		public void DrawBalloon(Graphics g, int type, int x, int y) {
			DrawBalloon(g, type, x, y, 12, 0);
		}

		public void DrawBalloon(Graphics g, int type, int x, int y, int w, int a) {
			resCom_.DrawSeb(g, x, y, 7, type);
			g.SetColor(COLOR_FONT_BLACK);
			g.DrawString(BalloonTexts[type], x, y - w, 2);
		}

		/// <summary>Repeats the frame of seb from x until endX.</summary>
		public void DrawRepeat(Graphics g, ResourceManager res, int seb, int frame, int x, int y, int a, int endX) {
			for (int i = x; res != null && i < endX; i += 16) {
				res.DrawSeb(g, i, y, seb, frame);
			}
		}

		/// <summary>A 32-pixel gauge filled to ratio percent.</summary>
		public void DrawMeter(Graphics g, int kind, int x, int y, int ratio) {
			g.SetColor(40, 40, 40);
			g.FillRect(x, y, 32, 3);
			g.SetColor(0, 218, 157);
			g.FillRect(x, y, 32 * ratio / 100, 3);
		}
	}
}
