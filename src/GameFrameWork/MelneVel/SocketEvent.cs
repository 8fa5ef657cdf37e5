/*
 * Carries a connection event's type string and error code; IsDisconnect treats disconnect, connect
 * failure and reconnect failure types alike.
 */
namespace GameFrameWork.MelneVel
{
	/// <summary>
	/// Socket 连接事件：CONNECT、CONNECT_FAIL、RE_CONECT_FAIL、DISCONNECT、SEND_ERROR
	/// </summary>
	public class SocketEvent
	{
		// 事件类型
		public string type;
		// 错误码
		public int errorCodeId;

		public SocketEvent(string type)
		{
			this.type = type;
		}

		//是否为连接断开（或连接失败）类事件
		public bool IsDisconnect()
		{
			return type == "DISCONNECT" || type == "CONNECT_FAIL" || type == "RE_CONECT_FAIL";
		}
	}
}
