/*
 * Stores one sync point, a server time in milliseconds with the Time.realtimeSinceStartup it was
 * taken at, and curTime extrapolates from it. SetTime is the only writer, used by the constructor,
 * InitTime and UpdateTime.
 */
using System;
using UnityEngine;

namespace GameFrameWork
{
	/// <summary>
	/// 服务器时间管理
	/// curTime为服务器时间（1970年起的毫秒），两次同步之间按本地运行时间推进
	/// 同时每隔CHECK_DISPOSE_TIME秒检测一次关闭窗口的销毁（WinsManager.CheckDispose）
	/// </summary>
	public class ServerTimeManager
	{
		public static readonly ServerTimeManager instance = new ServerTimeManager();

		//窗口销毁检测间隔（秒）
		public static float CHECK_DISPOSE_TIME = 10f;

		private static readonly DateTime _epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

		//同步时的服务器时间（毫秒）
		private double _syncServerTime;
		//同步时的本地运行时间（秒）
		private double _syncRealTime;

		private vp_Timer.Handle _disposeHandle = new vp_Timer.Handle();

		public ServerTimeManager()
		{
			SetTime((DateTime.UtcNow - _epoch).TotalMilliseconds);
		}

		public double curTime
		{
			// Synced at 1000000 ms when realtime was 50 s, at realtime 52.5 s this gives 1002500;
			// negative elapsed time counts as zero.
			get { return _syncServerTime + Math.Max(0, Time.realtimeSinceStartup - _syncRealTime) * 1000d; }
		}

		//启动时用本地时间初始化 并开始窗口销毁检测
		public void InitTime()
		{
			SetTime((DateTime.UtcNow - _epoch).TotalMilliseconds);
			vp_Timer.In(CHECK_DISPOSE_TIME, CheckDispose, 0, CHECK_DISPOSE_TIME, _disposeHandle, true);
		}

		//服务器下发的系统时间（毫秒）
		public void UpdateTime(double sysTime)
		{
			SetTime(sysTime);
			// The event goes out after SetTime, so listeners reading curTime get the new value.
			EventManager.instance.SendEvent(GameEventType.GAME_SERVER_TIME_UPDATE, null, sysTime);
		}

		private void SetTime(double serverTime)
		{
			_syncServerTime = serverTime;
			_syncRealTime = Time.realtimeSinceStartup;
		}

		private void CheckDispose()
		{
			WinsManager.instance.CheckDispose();
		}
	}
}
