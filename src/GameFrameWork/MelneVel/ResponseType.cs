namespace GameFrameWork.MelneVel
{
	/// <summary>
	/// 服务器返回状态码
	/// </summary>
	public class ResponseType
	{
		// 数据包报头
		public const int PACKET_HEAD_ID = -1860168940;
		// 报头字节数
		public const int PACKET_HEAD_ID_LENGTH = 4;
		// 程序异常
		public const int RESPONSE_CODE_ERROR = -1;
		// 正常
		public const int RESPONSE_CODE_SUCCESS = 0;
		// 命令解析错误
		public const int RESPONSE_CODE_RESOLVE_ERROR = 2;
		// 没有权限
		public const int RESPONSE_CODE_NO_RIGHT = 3;
		// 验证码错
		public const int RESPONSE_CODE_AUTH_CODE_ERROR = 4;
		// 服务器维护（被顶号）
		public const int RESPONSE_CODE_SERVER_CLOSED = 5;
		// 超时
		public const int RESPONSE_CODE_TIME_OUT = 6;
		// 命令未定义
		public const int UNKNOWN_CMD = 7;
		// 找不到服务器
		public const int UNKNOWN_SERVER = 8;
		// 网络异常
		public const int NETWORK_ERROR = 9;

		public ResponseType()
		{
		}
	}
}
