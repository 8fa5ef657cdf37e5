/*
 * Reuses RealTimer objects through a stack: UseAndInitTimer pops or creates one and resets it, and
 * PushBack stops it and returns it.
 */
using System.Collections.Generic;

namespace Lib.Core.Assets
{
	/// <summary>
	/// 一次性计时器池
	/// </summary>
	public static class TimerOnceFactory
	{
		private static Stack<RealTimer> _pool = new Stack<RealTimer>();

		//取出一个计时器并设置计时毫秒数 调用useTimer开始
		public static RealTimer UseAndInitTimer(int millis)
		{
			RealTimer timer = _pool.Count > 0 ? _pool.Pop() : new RealTimer();
			timer.Init(millis);
			return timer;
		}

		//停止并回收（可以在它自己的完成回调里回收）
		public static void PushBack(RealTimer timer)
		{
			// Contains keeps a timer from being pooled twice, which would hand it to two users.
			if (timer == null || _pool.Contains(timer))
			{
				return;
			}
			timer.Stop();
			timer.OnComplete = null;
			_pool.Push(timer);
		}
	}
}
