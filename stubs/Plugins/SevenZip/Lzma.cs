// Stand-in for the LZMA SDK's SevenZip.ICodeProgress and SevenZip.Compression.LZMA Encoder/Decoder:
// real LZMA coding through SharpCompress (same stream as the SDK: the caller writes/reads the 5 property bytes and the size).
using System;
using System.IO;
using Sc = SharpCompress.Compressors.LZMA;

namespace SevenZip
{
	public interface ICodeProgress
	{
		void SetProgress(long inSize, long outSize);
	}
}

namespace SevenZip.Compression.LZMA
{
	public class Encoder
	{
		static readonly Sc.LzmaEncoderProperties Props = new Sc.LzmaEncoderProperties(false, 1 << 22);

		public void WriteCoderProperties(Stream outStream)
		{
			using (Sc.LzmaStream probe = new Sc.LzmaStream(Props, false, Stream.Null))
			{
				outStream.Write(probe.Properties, 0, 5);
			}
		}

		// inSize < 0: until the end of inStream; outSize is not needed (the caller stores the size).
		public void Code(Stream inStream, Stream outStream, long inSize, long outSize, ICodeProgress progress)
		{
			byte[] buffer = new byte[1 << 16];
			long done = 0;
			using (Sc.LzmaStream lzma = new Sc.LzmaStream(Props, false, new ProgressStream(outStream, () => done, progress)))
			{
				while (inSize < 0 || done < inSize)
				{
					int n = inStream.Read(buffer, 0, inSize < 0 ? buffer.Length : (int)Math.Min(buffer.Length, inSize - done));
					if (n <= 0)
					{
						break;
					}
					lzma.Write(buffer, 0, n);
					done += n;
				}
			}
		}
	}

	public class Decoder
	{
		readonly Sc.Decoder _decoder = new Sc.Decoder();

		public void SetDecoderProperties(byte[] properties)
		{
			_decoder.SetDecoderProperties(properties);
		}

		public void Code(Stream inStream, Stream outStream, long inSize, long outSize, ICodeProgress progress)
		{
			long start = inStream.CanSeek ? inStream.Position : 0;
			Func<long> consumed = () => inStream.CanSeek ? inStream.Position - start : 0;
			_decoder.Code(inStream, new ProgressStream(outStream, consumed, progress), inSize, outSize, null);
		}
	}

	// Passes writes on to the caller's stream (which the caller closes itself) and reports (bytes in, bytes out).
	class ProgressStream : Stream
	{
		readonly Stream _s;
		readonly Func<long> _inPos;
		readonly ICodeProgress _progress;
		long _written;

		public ProgressStream(Stream s, Func<long> inPos, ICodeProgress progress)
		{
			_s = s;
			_inPos = inPos;
			_progress = progress;
		}

		public override void Write(byte[] buffer, int offset, int count)
		{
			_s.Write(buffer, offset, count);
			_written += count;
			if (_progress != null)
			{
				_progress.SetProgress(_inPos(), _written);
			}
		}

		public override bool CanRead { get { return false; } }
		public override bool CanSeek { get { return false; } }
		public override bool CanWrite { get { return true; } }
		public override long Length { get { return _written; } }
		public override long Position { get { return _written; } set { throw new NotSupportedException(); } }
		public override void Flush() { _s.Flush(); }
		public override int Read(byte[] buffer, int offset, int count) { throw new NotSupportedException(); }
		public override long Seek(long offset, SeekOrigin origin) { throw new NotSupportedException(); }
		public override void SetLength(long value) { throw new NotSupportedException(); }
	}
}
