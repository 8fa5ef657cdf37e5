// Stand-in for zlib.net's ZOutputStream and zlibConst: zlib format (RFC 1950) through System.IO.Compression.ZLibStream.
// With a level it deflates what is written; without one it inflates it (the inflated bytes reach the output at finish()).
using System;
using System.IO;
using System.IO.Compression;

namespace zlib
{
	public sealed class zlibConst
	{
		public const int Z_DEFAULT_COMPRESSION = -1;
	}

	public class ZOutputStream : Stream
	{
		readonly Stream _out;
		readonly ZLibStream _deflater;
		readonly MemoryStream _compressed;
		bool _finished;

		public ZOutputStream(Stream output)
		{
			_out = output;
			_compressed = new MemoryStream();
		}

		public ZOutputStream(Stream output, int level)
		{
			_out = output;
			_deflater = new ZLibStream(output, new ZLibCompressionOptions { CompressionLevel = level }, true);
		}

		public override bool CanRead { get { return false; } }
		public override bool CanSeek { get { return false; } }
		public override bool CanWrite { get { return true; } }
		public override long Length { get { throw new NotSupportedException(); } }
		public override long Position { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }

		public override void Write(byte[] buffer, int offset, int count)
		{
			if (_deflater != null)
			{
				_deflater.Write(buffer, offset, count);
			}
			else
			{
				// Nothing is inflated until finish(), so corrupt input throws only from finish()
				// or Dispose. zlib.net inflates during Write and throws a ZStreamException there.
				_compressed.Write(buffer, offset, count);
			}
		}

		public void finish()
		{
			if (_finished)
			{
				return;
			}
			_finished = true;
			if (_deflater != null)
			{
				_deflater.Dispose();
			}
			else
			{
				_compressed.Position = 0;
				using (ZLibStream inflater = new ZLibStream(_compressed, CompressionMode.Decompress))
				{
					inflater.CopyTo(_out);
				}
			}
			_out.Flush();
		}

		public override void Flush()
		{
			_out.Flush();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				finish();
				_out.Dispose();
			}
			base.Dispose(disposing);
		}

		public override int Read(byte[] buffer, int offset, int count) { throw new NotSupportedException(); }
		public override long Seek(long offset, SeekOrigin origin) { throw new NotSupportedException(); }
		public override void SetLength(long value) { throw new NotSupportedException(); }
	}
}
