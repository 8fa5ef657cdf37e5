/*
 * Carries one module command. Public fields hold the outgoing or returned server data and its
 * timing, while clientData, clientSendTime and the loading settings live in a SocketClientVO that
 * the constructor creates and fills.
 */
using GameFrameWork.MelneVel;

namespace GameFrameWork
{
	/// <summary>
	/// 模块指令：发送给服务器与服务器返回的数据载体
	/// </summary>
	public class Instruction
	{
		public int moduleId;
		public int cmd;
		// 发送给服务器或服务器返回的数据
		public object serverData;
		public string socketName;
		public double requestServerTime;
		public double serverDoTime;
		// 大于 0 时同步服务器时间
		public double sysTime;
		// 是否为后台消息
		public bool backType;
		public bool sended;
		public string type;

		// 只留在客户端的数据（按 sn 随返回带回），不为 null
		private SocketClientVO _socketClientVO;
		public SocketClientVO socketClientVO
		{
			get { return _socketClientVO; }
			// Assigning null installs a fresh SocketClientVO, so clientData and clientSendTime can
			// read through it without a null check.
			set { _socketClientVO = value ?? new SocketClientVO(); }
		}

		public object clientData
		{
			get { return _socketClientVO.clientData; }
			set { _socketClientVO.clientData = value; }
		}

		public double clientSendTime
		{
			get { return _socketClientVO.clientSendTime; }
			set { _socketClientVO.clientSendTime = value; }
		}

		public Instruction(int moduleId, int cmd, object serverData, string socketName, double clientSendTime, object clientData, bool isShowLoading, int duration, string type)
		{
			this.moduleId = moduleId;
			this.cmd = cmd;
			this.serverData = serverData;
			this.socketName = socketName;
			this.type = type;
			// isShowLoading and duration are kept only in the SocketClientVO; Instruction has no
			// properties for them.
			_socketClientVO = new SocketClientVO();
			_socketClientVO.clientData = clientData;
			_socketClientVO.clientSendTime = clientSendTime;
			_socketClientVO.isShowLoading = isShowLoading;
			_socketClientVO.duration = duration;
		}
	}
}
