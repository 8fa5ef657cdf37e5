using System;

namespace GameFrameWork
{
	/// <summary>
	/// 多包压缩文件（.bigzip）头信息里的一项，用BinaryFormatter读写（LZCompresser.ObjectToBytes/BytesToObject）
	/// </summary>
	[Serializable]
	public class CompressData
	{
		// 包路径（不含.assetbundles），写到可读写目录 ABAsset/path.assetbundles
		public string path;
		// 包的字节长度，包数据按数组顺序紧接在头信息后面
		public int byteLen;
		// 包的版本数据
		public ResVO resVO;
	}
}
