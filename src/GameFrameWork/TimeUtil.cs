/*
 * Converts between DateTime and millisecond server timestamps counted from the UTC epoch, and
 * formats second counts as zero-padded clock strings; only CreatUtcServerTime(hour, minute,
 * second) reads ServerTimeManager.curTime.
 */
using System;

namespace GameFrameWork
{
    /// <summary>
    /// 时间工具（GameStart每帧写入unscaledTime和timeScale）
    /// </summary>
    public class TimeUtil
    {
        public static float unscaledTime = 0;

        public static float timeScale = 1;

        private static readonly DateTime _epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        /// <summary>
        /// 时间转为1970年起的秒数
        /// </summary>
        public static long CurTimeSeconds(DateTime time)
        {
            // ToUniversalTime treats an Unspecified kind as local; the cast drops fractions of a
            // second.
            return (long)(time.ToUniversalTime() - _epoch).TotalSeconds;
        }

        /// <summary>
        /// 服务器时间（毫秒）转为本地时间
        /// </summary>
        public static DateTime CreatServerTime(long time)
        {
            return _epoch.AddMilliseconds(time).ToLocalTime();
        }

        /// <summary>
        /// 服务器时间（毫秒）转为UTC时间
        /// </summary>
        public static DateTime CreatUtcServerTime(long time)
        {
            return _epoch.AddMilliseconds(time);
        }

        /// <summary>
        /// 服务器当天（UTC）某时某分某秒的时间（毫秒）
        /// </summary>
        public static long CreatUtcServerTime(int hour, int minute, int second)
        {
            // Date drops the time part, giving midnight UTC of the server's current day; hour 25
            // lands in the next day.
            DateTime day = CreatUtcServerTime((long)ServerTimeManager.instance.curTime).Date;
            return (long)(day.AddHours(hour).AddMinutes(minute).AddSeconds(second) - _epoch).TotalMilliseconds;
        }

        /// <summary>
        /// 秒数转为 时:分:秒
        /// </summary>
        public static string TimeToHHMMSS(long time, string split)
        {
            split = string.IsNullOrEmpty(split) ? ":" : split;
            // Hours are not wrapped: 90061 gives 25:01:01.
            return Two(time / 3600) + split + Two(time / 60 % 60) + split + Two(time % 60);
        }

        /// <summary>
        /// 秒数转为 分:秒
        /// </summary>
        public static string TimeToMMSS(long time, string split)
        {
            split = string.IsNullOrEmpty(split) ? ":" : split;
            // Minutes are not wrapped: 3725 gives 62:05.
            return Two(time / 60) + split + Two(time % 60);
        }

        /// <summary>
        /// 秒数转为 天:时:分:秒
        /// </summary>
        public static string TimeToDDHHMMSS(long time, string split)
        {
            split = string.IsNullOrEmpty(split) ? ":" : split;
            // 90061 gives 01:01:01:01; days are padded to at least two digits.
            return Two(time / 86400) + split + TimeToHHMMSS(time % 86400, split);
        }

        /// <summary>
        /// 秒数转为 1d 02:03:04（不足一天不显示天）
        /// </summary>
        public static string TimeToDHMS(long time)
        {
            string hms = TimeToHHMMSS(time % 86400, ":");
            // 90061 gives 1d 01:01:01, while 3600 gives 01:00:00.
            return time >= 86400 ? (time / 86400) + "d " + hms : hms;
        }

        /// <summary>
        /// 服务器时间（毫秒）转为 年-月-日 时:分:秒
        /// </summary>
        public static string TimeToYMDHMS(long time, bool isUtc)
        {
            DateTime date = isUtc ? CreatUtcServerTime(time) : CreatServerTime(time);
            return date.ToString("yyyy-MM-dd HH:mm:ss");
        }

        private static string Two(long value)
        {
            // Pads only single digits; 125 stays 125.
            return value < 10 ? "0" + value : value.ToString();
        }
    }
}
