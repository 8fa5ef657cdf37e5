/*
 * Computes 32-bit FNV-1a over the bytes; the uint multiply wraps, and the final cast may give a
 * negative int.
 */
namespace GameFrameWork.GameResourceManage
{
	/// <summary>
	/// 哈希算法
	/// </summary>
	public class HashAlgorithms
	{
		//32 位 FNV-1a 哈希，用作发送数据包的校验码
		public static int fnvHash(byte[] data)
		{
			uint hash = 2166136261;
			for (int i = 0; i < data.Length; i++)
			{
				hash = (hash ^ data[i]) * 16777619u;
			}
			return (int)hash;
		}
	}
}
