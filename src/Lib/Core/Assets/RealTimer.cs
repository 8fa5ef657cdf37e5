/*
 * Wraps one vp_Timer handle: Init cancels any pending run and clears the callback, useTimer
 * schedules Complete after delayMillis, and Complete passes the delay and the timer itself to
 * OnComplete.
 */
using System;

namespace Lib.Core.Assets
{
	/// <summary>
	/// 一次性计时器（真实时间 不受timeScale影响），由TimerOnceFactory取出和回收
	/// </summary>
	public class RealTimer
	{
		//计时完成回调（计时毫秒数，计时器自身）
		public Action<int, object> OnComplete;

		//计时毫秒数
		private int delayMillis;

		private vp_Timer.Handle _handle = new vp_Timer.Handle();

		public void Init(int millis)
		{
			Stop();
			delayMillis = millis;
			OnComplete = null;
		}

		//开始计时
		public void useTimer()
		{
			// 1500 ms becomes 1.5 s.
			vp_Timer.In(delayMillis / 1000f, Complete, _handle, true);
		}

		public void Stop()
		{
			_handle.Cancel();
		}

		private void Complete()
		{
			if (OnComplete != null)
			{
				OnComplete(delayMillis, this);
			}
		}
	}
}
