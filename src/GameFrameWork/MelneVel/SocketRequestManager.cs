/*
 * Keeps pending requests in one locked dictionary keyed by sequence number, destination and
 * command; AddRequest stores a deadline and RemoveRequest drops the entry again.
 */
using System;
using System.Collections.Generic;

namespace GameFrameWork.MelneVel
{
	/// <summary>
	/// 记录已发出、尚未收到返回的请求（主线程添加，接收线程移除）
	/// </summary>
	public class SocketRequestManager
	{
		public static readonly SocketRequestManager instance = new SocketRequestManager();

		private Dictionary<string, RequestData> _requests = new Dictionary<string, RequestData>();

		//duration 秒后为超时时间
		public void AddRequest(int sn, int dest, int cmd, int duration)
		{
			RequestData data = new RequestData();
			data.sn = sn;
			data.duration = duration;
			// Deadline in seconds of system uptime: 123456 ms of ticks and duration 5 give
			// 128.456.
			data.targetTime = (float)(Environment.TickCount64 / 1000.0) + duration;
			lock (_requests)
			{
				// The same triple overwrites an earlier entry.
				_requests[sn + "_" + dest + "_" + cmd] = data;
			}
		}

		public void RemoveRequest(int sn, int dest, int cmd)
		{
			lock (_requests)
			{
				_requests.Remove(sn + "_" + dest + "_" + cmd);
			}
		}
	}
}
