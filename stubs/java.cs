// Replacement of java.lang, java.util.Vector and java.io byte streams written from their callers.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace java.lang
{
	public interface JRunnable
	{
	}

	public class JSystem
	{
		public static long CurrentTimeMillis()
		{
			return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
		}
	}

	public class JString
	{
		public static string ValueOf(object value)
		{
			if (value == null) {
				return "null";
			}
			if (value is bool) {
				return (bool)value ? "true" : "false";
			}
			return value.ToString();
		}
	}

	public class JLong
	{
		public static long ParseLong(string s)
		{
			if (s == null) {
				throw new FormatException("null");
			}
			try {
				return long.Parse(s, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture);
			} catch (OverflowException) {
				throw new FormatException(s);
			}
		}
	}
}

namespace java.util
{
	public class Vector
	{
		/// <summary>
		/// Unlike java.util.Vector, whose methods are synchronized, this stub takes no lock.
		/// </summary>
		private List<object> list_ = new List<object>();

		public Vector()
		{
		}

		public void AddElement(object obj)
		{
			list_.Add(obj);
		}

		public void RemoveAllElements()
		{
			list_.Clear();
		}

		public int Size()
		{
			return list_.Count;
		}

		public object ElementAt(int index)
		{
			return list_[index];
		}

		public void SetElementAt(object obj, int index)
		{
			list_[index] = obj;
		}

		public object FirstElement()
		{
			if (list_.Count == 0) {
				throw new InvalidOperationException("empty");
			}
			return list_[0];
		}

		public object LastElement()
		{
			if (list_.Count == 0) {
				throw new InvalidOperationException("empty");
			}
			return list_[list_.Count - 1];
		}
	}
}

namespace java.io
{
	public class ByteArrayInputStream
	{
		private byte[] buf_;
		private int pos_;

		public ByteArrayInputStream(byte[] buf)
		{
			// A null buffer gives an empty stream here; Java's constructor throws
			// NullPointerException.
			buf_ = buf == null ? new byte[0] : buf;
		}

		public int Read()
		{
			return pos_ < buf_.Length ? buf_[pos_++] : -1;
		}

		public int Available()
		{
			return buf_.Length - pos_;
		}
	}

	public class ByteArrayOutputStream
	{
		private List<byte> buf_ = new List<byte>();

		public ByteArrayOutputStream()
		{
		}

		public void Write(int b)
		{
			buf_.Add((byte)b);
		}

		public void Write(byte[] b)
		{
			buf_.AddRange(b);
		}

		public byte[] ToByteArray()
		{
			return buf_.ToArray();
		}
	}

	public class IOException : Exception
	{
		public IOException(string msg) : base(msg)
		{
		}
	}
}
