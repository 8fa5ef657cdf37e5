/*
 * Round-trips generated bytes through LZCompresser's LZ4 file and byte-array calls, through
 * CompressAgent's LZMA file calls, and through a binary-formatter object conversion, asserting
 * each time that the output equals the input. Sample builds the input deterministically, so
 * calling it again with the same size rebuilds the expected bytes.
 */
using System;
using System.IO;
using GameFrameWork;
using Xunit;

namespace Game.Tests
{
	public class CompressionTests
	{
		private static byte[] Sample(int size)
		{
			byte[] data = new byte[size];
			// The fixed seed 7 makes two calls to Sample with the same size return identical
			// arrays, which the later equality checks rely on.
			Random random = new Random(7);
			for (int i = 0; i < size; i++)
			{
				// In each block of 50 bytes, the first 30 are i % 7 and the last 20 are random.
				// For example, i = 51 gives 51 % 7 = 2, and i = 35 gives a random byte.
				data[i] = (byte)(i % 50 < 30 ? i % 7 : random.Next(256));
			}
			return data;
		}

		[Fact]
		public void Lz4FilesComeBackToTheirBytes()
		{
			string dir = Engine.NewWorld();
			// The sizes cover an empty file, a small one and one larger than 65,536 bytes.
			foreach (int size in new[] { 0, 100, 70000 })
			{
				string src = Path.Combine(dir, "in" + size), packed = src + ".lz", back = src + ".out";
				File.WriteAllBytes(src, Sample(size));
				LZCompresser.CompressFile(src, packed);
				LZCompresser.DecompressFilePath(packed, back);
				Assert.Equal(File.ReadAllBytes(src), File.ReadAllBytes(back));
				// Besides the file round trip, this also checks the in-memory path: compressed
				// bytes read from the source file must decompress back to the original sample.
				Assert.Equal(Sample(size), LZCompresser.DecompressForByte(LZCompresser.GetCompressData(src)));
			}
		}

		[Fact]
		public void LzmaFilesComeBackToTheirBytes()
		{
			string dir = Engine.NewWorld();
			string src = Path.Combine(dir, "in.bin"), packed = Path.Combine(dir, "in.lzma"), back = Path.Combine(dir, "out.bin");
			File.WriteAllBytes(src, Sample(200000));
			CompressAgent.CompressLzmaFile(src, packed);
			// Most of the data is short repeating runs, so the output must come out smaller than
			// the 200,000 input bytes.
			Assert.True(new FileInfo(packed).Length < 200000);
			CompressAgent.DecompressLzmaFilePath(packed, back);
			Assert.Equal(File.ReadAllBytes(src), File.ReadAllBytes(back));
			// This decompresses from an in-memory byte array and writes to a second file, so it is
			// checked separately from the file-path result.
			CompressAgent.DecompressLzmaFile(File.ReadAllBytes(packed), back + "2");
			Assert.Equal(File.ReadAllBytes(src), File.ReadAllBytes(back + "2"));
		}

		[Fact]
		public void BinaryFormatterRoundTripsAnObject()
		{
			Engine.NewWorld();
			byte[] bytes = LZCompresser.ObjectToBytes(new System.Collections.Generic.List<string> { "a", "b" });
			Assert.Equal(new[] { "a", "b" }, (System.Collections.Generic.List<string>)LZCompresser.BytesToObject(bytes));
		}
	}
}
