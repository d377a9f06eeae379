/*
 * Saves and restores the whole game state of one slot through one field-by-field walk. Write runs
 * Sync with an Io that has no input, so each value is appended to a byte buffer. Read runs the
 * same Sync with an Io over the stored bytes, so each call returns the stored value and assigns it
 * back. The record layout is therefore exactly the order of the Io calls in Sync, and adding,
 * removing or reordering one misaligns every value read from an existing record. Read installs a
 * fresh Player first, and lists that are shorter than the stored counts are grown during the walk.
 */
using java.io;
using kairo.unity.io;
using main;

namespace game {
	/// <summary>
	/// The save of one slot: record 1+slot holds the save data, record 3+slot the suspended data
	/// (record store 0). Sync writes the game state, or reads it back in the same order.
	/// </summary>
	public class Save {
		/// <summary>
		/// Added to the record ids and system-save indices by Write; Read takes its own slot
		/// argument instead.
		/// </summary>
		public int slot_;

		public Save(int slot) {
			slot_ = slot;
		}

		/// <summary>Writes the state and the slot's entries of the system save (ints, names, money).</summary>
		public void Write(AppData ap, bool suspend) {
			Io io = new Io(null);
			Sync(ap, io);
			// For slot 1 a normal save goes to record 2 and a suspended save to record 4.
			RecordStore.WriteRecord(0, (suspend ? 3 : 1) + slot_, io.out_.ToByteArray());
			SysSave s = ap.sysSave_;
			// For slot 1 a normal save sets ints[7], strs[3] and strs[5], and a suspended save
			// sets ints[9], strs[7] and strs[9].
			s.ints[(suspend ? 8 : 6) + slot_] = ap.PackSaveTime();
			s.strs[(suspend ? 6 : 2) + slot_] = ap.player_.name_;
			s.strs[(suspend ? 8 : 4) + slot_] = ap.player_.money_.ToString();
			// Holds the slot last written, for both kinds of save.
			s.ints[10] = slot_;
			ap.SaveSystem();
		}

		/// <summary>Restores the state of slot; throws when the record is missing or broken.</summary>
		public static void Read(AppData ap, int slot, bool suspend) {
			byte[] data = RecordStore.ReadRecord(0, (suspend ? 3 : 1) + slot);
			// An empty record counts as missing.
			if (data.Length == 0) {
				throw new IOException("no record");
			}
			// Player fields are read into this new object, and the previous player is dropped; the
			// area, island, rebuild and event lists on ap are overwritten in place.
			ap.player_ = new Player(ap, "");
			Sync(ap, new Io(new ByteArrayInputStream(data)));
		}

		private static void Sync(AppData ap, Io io) {
			Player p = ap.player_;
			// Each assignment is a no-op when writing, because Io returns its argument unchanged.
			p.name_ = io.S(p.name_);
			p.homeIsland_.name_ = io.S(p.homeIsland_.name_);
			p.money_ = io.L(p.money_);
			for (int i = 0; i < p.point_.Length; i++) p.point_[i] = io.I(p.point_[i]);
			p.year_ = io.I(p.year_);
			p.month_ = io.I(p.month_);
			p.state_ = io.I(p.state_);
			p.forceMax_ = io.I(p.forceMax_);
			p.playTime_ = io.I(p.playTime_);
			p.destroyTeam_ = io.I(p.destroyTeam_);
			p.allCaptureNum_ = io.I(p.allCaptureNum_);
			for (int i = 0; i < p.eventFlag_.Length; i++) p.eventFlag_[i] = io.I(p.eventFlag_[i]);
			int n = io.I(p.enemyBox_.Size());
			for (int i = 0; i < n; i++) {
				// e is null only past the current size of the box, which happens when reading into
				// a fresh Player.
				Enemy e = i < p.enemyBox_.Size() ? (Enemy)p.enemyBox_.ElementAt(i) : null;
				// When an enemy already exists at i, the stored model index is read only to keep
				// the stream aligned and is not applied.
				int model = io.I(e == null ? 0 : e.modelIndex_);
				if (e == null) e = p.AddEnemy(model);
				e.Lv_ = io.I(e.Lv_);
				e.battleHP_ = io.I(e.battleHP_);
				e.battleMP_ = io.I(e.battleMP_);
				e.forceId_ = io.I(e.forceId_);
				e.friend_ = io.I(e.friend_);
			}
			for (int i = 0; i < ap.areaList_.Length; i++) {
				data.Area a = ap.areaList_[i];
				a.new_ = io.I(a.new_);
				a.searchEnd_ = io.I(a.searchEnd_);
				a.perfect_ = io.I(a.perfect_);
				for (int j = 0; j < a.courses_.Size(); j++) {
					data.Course c = (data.Course)a.courses_.ElementAt(j);
					c.open_ = io.I(c.open_);
					// One int per course: 1 for the current search course, else 0; when reading,
					// the first course read as 1 creates the SearchCourse if none exists yet.
					if (io.I(p.searchCourse_ != null && p.searchCourse_.GetCourse() == c ? 1 : 0) == 1 && p.searchCourse_ == null) {
						p.searchCourse_ = new SearchCourse(p, c);
					}
				}
			}
			// The ratio is written only when a search course exists, and it is read back only when
			// a course flag of 1 created one.
			if (p.searchCourse_ != null) p.searchCourse_.ratio_ = io.I(p.searchCourse_.ratio_);
			n = io.I(p.reserveCasket_.Size());
			// Only the count is stored; reading pads with index values, so size 2 with a stored 5
			// appends 2, 3 and 4. A longer list is not trimmed.
			for (int i = p.reserveCasket_.Size(); i < n; i++) p.reserveCasket_.AddElement(i);
			n = io.I(p.homeIsland_.chips_.Size());
			for (int i = 0; i < n; i++) {
				Chip c = (Chip)p.homeIsland_.chips_.ElementAt(i);
				// Each chip's model is stored as its id and restored by looking it up in
				// ap.chipModel_, so the chips at these indices must already exist.
				c.SetModel(ap.chipModel_[io.I(c.GetModel().id_)]);
				if (c.building_ != null) c.building_.rebuild_ = io.I(c.building_.rebuild_);
			}
			for (int i = 0; i < ap.islandList_.Length; i++) {
				java.util.Vector v = ap.islandList_[i].vehicles_;
				n = io.I(v.Size());
				for (int j = 0; j < n; j++) {
					// Reading keeps existing entries and appends only the rest, so size 1 with a
					// stored 3 appends the last two types.
					int type = io.I(j < v.Size() ? (int)v.ElementAt(j) : 0);
					if (v.Size() <= j) v.AddElement(type);
				}
			}
			for (int i = 0; i < ap.rebuildList_.Length; i++) {
				ap.rebuildList_[i].find_ = io.I(ap.rebuildList_[i].find_);
				ap.rebuildList_[i].new_ = io.I(ap.rebuildList_[i].new_);
			}
			for (int i = 0; i < ap.eventList_.Length; i++) {
				// Null events are skipped on both sides.
				if (ap.eventList_[i] != null) ap.eventList_[i].done_ = io.I(ap.eventList_[i].done_);
			}
			for (int k = 0; k < 3; k++) {
				int[][][] t = k == 0 ? p.foodPointTable_ : k == 1 ? p.woodPointTable_ : p.goldPointTable_;
				// With j from 0 to 3, the cells run [0][0], [0][1], [1][0], [1][1], so each k
				// stores 8 ints followed by 4 longs.
				for (int i = 0; i < 2; i++) for (int j = 0; j < 4; j++) t[i][j / 2][j % 2] = io.I(t[i][j / 2][j % 2]);
				for (int j = 0; j < 4; j++) p.moneyTable_[k][j / 2][j % 2] = io.L(p.moneyTable_[k][j / 2][j % 2]);
			}
			for (int i = 0; i < 2; i++) p.guestNum_[i] = io.L(p.guestNum_[i]);
		}

		/// <summary>Writes each value given, or (reading) returns the next value of the record instead.</summary>
		private class Io {
			/// <summary>
			/// A null stream means writing, and a non-null stream means the argument is ignored and
			/// the next value of in_ is returned.
			/// </summary>
			private ByteArrayInputStream in_;
			public ByteArrayOutputStream out_ = new ByteArrayOutputStream();

			public Io(ByteArrayInputStream input) {
				in_ = input;
			}

			public int I(int v) {
				if (in_ != null) return StreamUtil.ReadInt(in_);
				StreamUtil.WriteInt(out_, v);
				return v;
			}

			public long L(long v) {
				if (in_ != null) return StreamUtil.ReadLong(in_);
				StreamUtil.WriteLong(out_, v);
				return v;
			}

			public string S(string v) {
				if (in_ != null) return StreamUtil.ReadString(in_);
				StreamUtil.WriteString(out_, v);
				return v;
			}
		}
	}
}
