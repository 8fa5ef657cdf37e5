using System;
using System.Text;

namespace GameFrameWork.GameResourceManage
{
	/// <summary>
	/// Base64 编解码
	/// </summary>
	public class Base64
	{
		//Base64 文本解码为 UTF-8 字符串
		public static string DecodeBase64(string code)
		{
			return Encoding.UTF8.GetString(Convert.FromBase64String(code));
		}
	}
}
