// Stand-in for the maker's art, sound and input types (kairo.unity.ui): blank art, silent sound, key masks.
namespace kairo.unity.ui
{
	public class Image
	{
	}

	public class TouchEvent
	{
		private int x_, y_;

		public TouchEvent(int x, int y)
		{
			x_ = x;
			y_ = y;
		}

		public int GetX()
		{
			return x_;
		}

		public int GetY()
		{
			return y_;
		}
	}

	public class Anchor
	{
		public const int RIGHT = 4;
	}

	public class InputDevice
	{
		public const int KEY_LEFT = 65536, KEY_UP = 131072, KEY_RIGHT = 262144, KEY_DOWN = 524288, KEY_OK = 1048576;
		public const int KEY_SOFT1 = 2097152, KEY_SOFT2 = 4194304, KEY_POUND = 2048;
	}

	// A sprite set: one blank frame with one blank layout row.
	public class Seb
	{
		public int[][] GetSprites(int index)
		{
			return new int[][] { new int[] { 0, 0, 0, 0, 0, 0, 0, 0 } };
		}

		public void Frame()
		{
		}

		public int GetMaxFrame()
		{
			return 1;
		}

		public int GetCurFrame()
		{
			return 0;
		}

		public void Draw(Graphics g, int x, int y, Image[] img, int frame)
		{
		}
	}

	public class Sound
	{
		public int GetState()
		{
			return 3;
		}
	}

	public class ResourceManager
	{
		public Seb[] seb = new Seb[128];
		public Image[] img = new Image[128];
		public Sound[] sound = new Sound[128];

		public ResourceManager(string a, string b, string c, string d, string e, string f, string h)
		{
			for (int i = 0; i < 128; i++) {
				seb[i] = new Seb();
				img[i] = new Image();
				sound[i] = new Sound();
			}
		}

		public void Load(byte[] data, int mode) { }
		public void Dispose() { }
		public void DrawSeb(Graphics g, float x, float y, int seb) { }
		public void DrawSeb(Graphics g, float x, float y, int seb, int frame) { }
		public void DrawSebAnchor(Graphics g, float x, float y, int seb, int frame, int anchor) { }
	}

	public class SoundPlayer
	{
		private static SoundPlayer instance_;
		private int[] volume_ = new int[4];
		private bool[] mute_ = new bool[4];
		private int[] playing_ = { -1, -1, -1, -1 };

		public static SoundPlayer GetInstance()
		{
			if (instance_ == null) {
				instance_ = new SoundPlayer();
			}
			return instance_;
		}

		public void SetVolume(int ch, int vol)
		{
			volume_[ch] = vol;
		}

		public void SetMute(int ch, bool mute)
		{
			mute_[ch] = mute;
		}

		public void Play(int ch, int no)
		{
			playing_[ch] = no;
		}

		public void Stop(int ch)
		{
			playing_[ch] = -1;
		}

		public int GetPlaying(int ch)
		{
			return playing_[ch];
		}
	}
}
