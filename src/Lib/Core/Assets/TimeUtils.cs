/*
 * Offers a millisecond clock and the unscaled frame delta.
 */
using System;
using UnityEngine;

namespace Lib.Core.Assets
{
	/// <summary>
	/// 时间工具（真实时间 不受timeScale影响）
	/// </summary>
	public class TimeUtils
	{
		public static readonly TimeUtils Instance = new TimeUtils();

		//启动时的系统时间（毫秒）
		private readonly long _startMillis = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();

		//当前时间（毫秒） 启动时的系统时间加上运行时间
		public long CurrentMillis
		{
			// Later system clock changes do not affect it: a 1000 ms start plus 2.5 s of runtime
			// gives 3500.
			get { return _startMillis + (long)(Time.realtimeSinceStartup * 1000d); }
		}

		//上一帧的时间间隔（秒）
		public float LastDelatTime
		{
			get { return Time.unscaledDeltaTime; }
		}
	}
}
