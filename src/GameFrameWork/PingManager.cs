/*
 * Measures round-trip times to a server with Unity's Ping and reports them as an event.
 * PingManager resolves the host once in StartGetIp, picks the first IPv4 address and keeps a
 * "|"-joined list of all addresses. Its Update, throttled by updateTime, creates a CustomPing,
 * polls it, and rebuilds it after each result or timeout until a series is complete. CustomPing
 * then joins its PingVO results, where -1 marks a timeout, sends them through EventManager and is
 * dropped, and a fresh series starts on a later Update.
 */
using UnityEngine;
using System;
using System.Net;
using System.Net.Sockets;
using System.Collections.Generic;

namespace GameFrameWork
{
    public class PingVO
    {
        public int time;    //时间，-1表示超时
        public string ip = string.Empty; //域名IP
        public PingVO()
        {

        }

        /// <summary>
        /// 数据上报的时候的格式
        /// </summary>
        /// <returns></returns>
        public string ToUploadString()
        {
            return time.ToString();
        }

        /// <summary>
        /// 是否超时
        /// </summary>
        /// <returns></returns>
        public bool isPingOut()
        {
            if (time == -1)
            {
                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// 重写Ping类，原生Ping类无法获取超时
    /// </summary>
    public class CustomPing
    {
        private Ping ping;//UNITY原生Ping对象
        /// <summary>
        /// Stored in DateTime ticks, which are 100-nanosecond units.
        /// </summary>
        private double _startTime;//Ping开始时间，用于计算超时
        public int pingTime;//发送ping的次数
        private string _ip = string.Empty;
        public List<PingVO> list = new List<PingVO>();//ping的结果列表

        public CustomPing(string remoteIp)
        {
            _ip = remoteIp;
            ping = new Ping(remoteIp);
            // The start time is set here and reset in ReCreate, so TimeSinceCreation measures only
            // the current ping.
            this._startTime = DateTime.Now.Ticks;
        }

        /// <summary>
        /// 获取ping的结果
        /// </summary>
        public int RoundTripTime
        {
            get { return ping.time; }
        }

        /// <summary>
        /// ping返回
        /// </summary>
        public bool IsDone
        {
            get { return ping.isDone; }
        }

        /// <summary>
        /// 从创建对象开始到现在经过的时间
        /// </summary>
        public double TimeSinceCreation
        {
            get
            {
                double ticksNow = DateTime.Now.Ticks;
                double timeSinceCreation = ticksNow - this._startTime;
                return timeSinceCreation;
            }
        }

        /// <summary>
        /// 对象销毁
        /// </summary>
        public void Destroy()
        {
            // Joins the results in order, for example times 35, -1 and 42 give "35|-1|42", and
            // takes the ip of the first entry that has one. The event is sent only if at least one
            // entry is not a timeout, so a series of pure timeouts is cleared without being
            // uploaded.
            if (list != null && list.Count > 0)
            {
                string str = string.Empty;
                string ip = string.Empty;
                bool isUpload = false;
                for (int i = 0; i < list.Count; i++)
                {
                    PingVO vo = list[i];
                    if (str != string.Empty)
                    {
                        str = str + "|" + vo.ToUploadString();
                    }
                    else
                    {
                        str = vo.ToUploadString();
                    }
                    if (string.IsNullOrEmpty(ip) == true)
                    {
                        ip = vo.ip;
                    }

                    if (vo.isPingOut() == false)
                    {
                        isUpload = true;
                    }
                }

                if (str != string.Empty && isUpload == true)
                {
                    EventManager.instance.SendEvent("UPLOAD_INFO", null, BigDataType.PING_TIME, str, PingManager.instance.ipAllString, ip);
                }
                list.Clear();
            }
            if (this.ping != null)
            {
                this.ping.DestroyPing();
            }
        }

        /// <summary>
        /// 销毁重建
        /// </summary>
        public void ReCreate()
        {
            // The count rises even when there is no ping to rebuild.
            this.pingTime = this.pingTime + 1;
			if (this.ping != null)
			{
				this.ping.DestroyPing();
				this.ping = null;
				// A new Unity Ping starts as soon as it is constructed, so the start time is reset
				// together with it.
				this.ping = new Ping(_ip);
				this._startTime = DateTime.Now.Ticks;
			}
        }

        /// <summary>
        /// 检查ping结果，得到结果或超时返回true
        /// </summary>
        public bool UpdatePing()
        {
            if (this.ping == null)
            {
                return false;
            }

            // Either a finished ping or an elapsed timeout appends exactly one PingVO and returns
            // true; the caller then rebuilds the ping or ends the series.
            if (this.ping.isDone)
            {
                //记录一次结果
                PingVO vo = new PingVO();
                vo.ip = _ip;
                vo.time = this.ping.time;
                list.Add(vo);
                return true;
            }
            else
            {
                if (this.TimeSinceCreation >= PingManager.TIMEOUT)
                {
                    //记录一次超时
                    PingVO vo = new PingVO();
                    vo.ip = _ip;
                    vo.time = -1;
                    list.Add(vo);
                    return true;
                }
            }
            return false;
        }
    }

    /// <summary>
    /// ping管理器
    /// </summary>
    public class PingManager : MonoBehaviour
    {
        public static PingManager instance;
        /// <summary>
        /// 50,000,000 ticks is 5 seconds, compared with TimeSinceCreation, which is also in ticks;
        /// 987's updateTime of 30,000,000 ticks is 3 seconds.
        /// </summary>
        public static double TIMEOUT = 50000000;//ping的最大时间，超过这个数表示超时
        private CustomPing _ping;//自定义Ping对象
        private double preTime;//间隔时间
        private string _ip = string.Empty;//域名IP
        private List<string> _ipList = new List<string>();//收录的域名IP
        private string _ipAllString = string.Empty;//用于数据统计的IP列表
        public double updateTime = 30000000;//更新时间间隔

        public string ipAllString
        {
            get
            {
                return _ipAllString;
            }
        }

        void Awake()
        {
            // CustomPing.Destroy reads PingManager.instance.ipAllString, so this instance must be
            // assigned before a series ends.
            instance = this;
        }

        /// <summary>
        /// 开始获取ip，每次启动游戏只获取一次，IP不会变
        /// </summary>
        /// <param name="serverIp"></param>
        public void StartGetIp(string serverIp)
        {            
            // Setting preTime to zero lets the next Update pass the interval check at once.
            this.preTime = 0;
            // Once an address is known, later calls return here and only reset the timer.
            if(this._ip != string.Empty)
            {
                return;
            }
            _ipList.Clear();
            _ip = string.Empty;
            _ipAllString = string.Empty;
            // Dns.GetHostAddresses blocks and throws a SocketException if the lookup fails. Every
            // address is added to _ipAllString, but only the first IPv4 one becomes the ping
            // target; if there is none, _ip stays empty, Update never pings, and a later call
            // resolves the host again.
            IPAddress[] ipList = Dns.GetHostAddresses(serverIp);
            foreach (IPAddress ipItem in ipList)
            {
                string val = ipItem.ToString();
                _ipList.Add(val);
                if(ipItem.AddressFamily == AddressFamily.InterNetwork)
                {
                    if (_ip == string.Empty || _ip == null)
                    {
                        _ip = val;
                    }
                }

                if (_ipAllString == string.Empty)
                {
                    _ipAllString = val;
                }
                else
                {
                    _ipAllString = _ipAllString + "|" + val;
                }
            }
        }

        void Update()
        {
            // Work is done only once every updateTime ticks (3 seconds). Because ticks count from
            // year 1, the first call after preTime is zero always passes.
            double ticks = DateTime.Now.Ticks;
            double elapsedTime = ticks - this.preTime;
            if (elapsedTime < updateTime)
            {
				return;
			}
			this.preTime = ticks;


            if (this._ping != null)
            {
                bool isDone = this._ping.UpdatePing();
                if (isDone)
                {
                    // Results are recorded at pingTime 0 through 90, so 91 entries are sent before
                    // the ping is dropped. With 3-second polling and a 5-second timeout, an
                    // unanswered ping is recorded as -1 at the second poll after it starts, about
                    // 6 seconds.
                    if (this._ping.pingTime >= 90)
                    {
                        this._ping.Destroy();
                        this._ping = null;
                    }
                    else
                    {
                        this._ping.ReCreate();
                    }
                }
            }
            else
            {
                // With no current ping and a known address, a new series begins.
                if (string.IsNullOrEmpty(_ip) == false)
                {
                    this._ping = new CustomPing(this._ip);
                }
            }
        }
    }
}
