// Replacement of the maker's framework helpers (kairo.unity.util, graph, io, surface) written from their callers.
using System;
using System.IO;
using System.Text;
using java.io;

namespace kairo.unity.util
{
	public class StringUtil
	{
		public static string FormatString(string s, int len, char pad)
		{
			return (s == null ? "" : s).PadLeft(len, pad);
		}

		public static string FormatString(string s, int len, char pad, bool flag)
		{
			return FormatString(s, len, pad);
		}
	}

	public class Log
	{
		public static void Info(object o)
		{
			Console.Error.WriteLine("log: " + o);
		}
	}
}

namespace kairo.unity.graph
{
	public class Graph
	{
		public static int Easing(int start, int end, int max, int frame, int type)
		{
			if (max <= 0) {
				return end;
			}
			if (frame < 0) {
				frame = 0;
			} else if (frame > max) {
				frame = max;
			}
			if (type == 0) {
				return (int)(start + (long)(end - start) * frame / max);
			}
			double t = (double)frame / max;
			return (int)Math.Round(start + (end - start) * (t * t * (3 - 2 * t)));
		}
	}
}

namespace kairo.unity.io
{
	public class RecordStore
	{
		private static string GetPath(int store, int record)
		{
			string dir = Environment.GetEnvironmentVariable("RECORD_STORE_DIR");
			if (string.IsNullOrEmpty(dir)) {
				dir = "records";
			}
			return Path.Combine(dir, store + "_" + record + ".rec");
		}

		public static byte[] ReadRecord(int store, int record)
		{
			string path = GetPath(store, record);
			return File.Exists(path) ? File.ReadAllBytes(path) : new byte[0];
		}

		public static void WriteRecord(int store, int record, byte[] data)
		{
			string path = GetPath(store, record);
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
			File.WriteAllBytes(path, data == null ? new byte[0] : data);
		}
	}

	public class StreamUtil
	{
		public static int ReadByte(ByteArrayInputStream s)
		{
			int b = s.Read();
			if (b < 0) {
				throw new java.io.IOException("EOF");
			}
			return b;
		}

		public static int ReadInt(ByteArrayInputStream s)
		{
			int v = 0;
			for (int i = 0; i < 4; i++) {
				v = (v << 8) | ReadByte(s);
			}
			return v;
		}

		public static long ReadLong(ByteArrayInputStream s)
		{
			long v = 0;
			for (int i = 0; i < 8; i++) {
				v = (v << 8) | (long)ReadByte(s);
			}
			return v;
		}

		public static byte[] ReadBytes(ByteArrayInputStream s)
		{
			int len = ReadInt(s);
			if (len < 0) {
				return null;
			}
			if (len > s.Available()) {
				throw new java.io.IOException("EOF");
			}
			byte[] b = new byte[len];
			for (int i = 0; i < len; i++) {
				b[i] = (byte)ReadByte(s);
			}
			return b;
		}

		public static string ReadString(ByteArrayInputStream s)
		{
			byte[] b = ReadBytes(s);
			return b == null ? null : Encoding.UTF8.GetString(b);
		}

		public static void WriteInt(ByteArrayOutputStream s, int v)
		{
			for (int i = 24; i >= 0; i -= 8) {
				s.Write(v >> i);
			}
		}

		public static void WriteLong(ByteArrayOutputStream s, long v)
		{
			for (int i = 56; i >= 0; i -= 8) {
				s.Write((int)(v >> i));
			}
		}

		public static void WriteBytes(ByteArrayOutputStream s, byte[] v)
		{
			if (v == null) {
				WriteInt(s, -1);
				return;
			}
			WriteInt(s, v.Length);
			s.Write(v);
		}

		public static void WriteString(ByteArrayOutputStream s, string v)
		{
			WriteBytes(s, v == null ? null : Encoding.UTF8.GetBytes(v));
		}
	}
}

namespace kairo.unity.surface
{
	public class TouchOption
	{
		public int flags_, left_, top_, right_, bottom_;

		public static TouchOption Create()
		{
			return Create(0);
		}

		public static TouchOption Create(int flags)
		{
			TouchOption o = new TouchOption();
			o.flags_ = flags;
			return o;
		}

		public TouchOption Margin(int l, int t, int r, int b)
		{
			left_ = l;
			top_ = t;
			right_ = r;
			bottom_ = b;
			return this;
		}
	}
}
