/*
 * Wraps a byte array with one shared cursor used for both reading and writing. CopyIn fills the
 * buffer and leaves position after the copied bytes, while each Read or Write call takes its fixed
 * width at position and advances it. GetData copies a range without moving the cursor.
 */
using System;
using System.Buffers.Binary;
using System.Text;

namespace GameFrameWork.MelneVel
{
	/// <summary>
	/// Socket 读写用的字节流，整数与浮点均为大端序（网络字节序），字符串为 UTF-8
	/// </summary>
	public class SocketStream
	{
		public byte[] srcBuf;

		private int _position;

		public int position
		{
			get { return _position; }
			set { _position = value; }
		}

		public int Length
		{
			// Buffer capacity, not the number of bytes copied in or read so far.
			get { return srcBuf == null ? 0 : srcBuf.Length; }
		}

		public SocketStream()
		{
		}

		//size<=0 时不分配缓存，srcBuf 为 null
		public void InitStream(int size)
		{
			srcBuf = size > 0 ? new byte[size] : null;
			_position = 0;
		}

		//从 index 开始拷入，最多拷到缓存尾部；位置移到拷入数据之后
		public void CopyIn(byte[] data, int index)
		{
			if (srcBuf == null)
			{
				srcBuf = new byte[index + data.Length];
			}
			// Clamps to the room left: a 10-byte buffer, index 8 and 5 bytes of data copy 2 bytes
			// and set position to 10.
			int count = Math.Max(0, Math.Min(data.Length, srcBuf.Length - index));
			Buffer.BlockCopy(data, 0, srcBuf, index, count);
			_position = index + count;
		}

		public byte[] GetData(int pos, int len)
		{
			byte[] data = new byte[len];
			Buffer.BlockCopy(srcBuf, pos, data, 0, len);
			return data;
		}

		public int ReadInt()
		{
			// The span constructor throws when fewer than 4 bytes remain, so a short buffer fails
			// before the cursor moves.
			int value = BinaryPrimitives.ReadInt32BigEndian(new ReadOnlySpan<byte>(srcBuf, _position, 4));
			_position += 4;
			return value;
		}

		public void WriteInt(int value)
		{
			BinaryPrimitives.WriteInt32BigEndian(new Span<byte>(srcBuf, _position, 4), value);
			_position += 4;
		}

		public byte ReadByte()
		{
			return srcBuf[_position++];
		}

		public void WriteByte(byte value)
		{
			srcBuf[_position++] = value;
		}

		public sbyte ReadSByte()
		{
			return (sbyte)srcBuf[_position++];
		}

		public bool ReadBoolean()
		{
			return srcBuf[_position++] != 0;
		}

		public double ReadDoubld()
		{
			double value = BinaryPrimitives.ReadDoubleBigEndian(new ReadOnlySpan<byte>(srcBuf, _position, 8));
			_position += 8;
			return value;
		}

		/// <summary>
		/// len counts bytes, not characters.
		/// </summary>
		public string ReadString(int len)
		{
			string value = Encoding.UTF8.GetString(srcBuf, _position, len);
			_position += len;
			return value;
		}
	}
}
