/*
 * Buffers warning, error and info messages in memory, mirrors messages to the Unity console when
 * enabled, and saves the buffer into a Hashtable that LocalData holds under one key. Each saved
 * text is stored under a file name built from its creation time. Beside the texts, the Hashtable
 * keeps a comma-joined list of up to twenty such names and the newest name's creation ticks. The
 * constructor reloads the latest text if it is under two hours old, Log fills the buffer, and
 * WriteLog serialises it, rotates names and raises a LOG_WRITE event with the non-info lines
 * before clearing the buffer. LogVO is the per-entry record that both formats and CheckString
 * parses.
 */
using System;
using System.Text.RegularExpressions;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Analytics;
using SLua;

namespace GameFrameWork
{
    /// <summary>
    /// One log entry; oriMessage is only filled by CheckString, with the whole matched text of a
    /// saved entry.
    /// </summary>
    public class LogVO
    {

        public string version = string.Empty;
        public string time = string.Empty;
        public string logType = LogManager.NORMAL;
        public string message = string.Empty;
        public string oriMessage = string.Empty;

        public LogVO() { }

        public void Init(string time, string logType, string message)
        {
            this.time = time;
            this.logType = logType;
            this.message = message;
        }

        public void Init(string verson, string time, string logType, string message)
        {
            this.version = verson;
            this.time = time;
            this.logType = logType;
            this.message = message;
        }
        /// <summary>
        /// Format sent with the LOG_WRITE event: no time, and an ASCII colon after the type. The
        /// version printed is the current GameVersion value, not the version field.
        /// </summary>
        public string toString()
        {
            string str = string.Empty;
            str = "version:" + GameVersion.instance.curVersionTime + "," + logType + ":" + message;
            return str;
        }

        /// <summary>
        /// Format saved locally. The full-width colon after the type is what CheckString's regex
        /// splits on, so a change here must be mirrored there.
        /// </summary>
        public string toLocalString()
        {
            string str = string.Empty;
            str = "version:" + GameVersion.instance.curVersionTime +"   time:"+ time + "," + logType + "：" + message;
            return str;
        }


    }
    public class LogManager
    {

        public const string NORMAL = "NORMAL";
        public const string WARNING = "WARNING";
        public const string ERROR = "ERROR";
        public const string INFO = "INFO";

        public static readonly LogManager instance = new LogManager();

        /// <summary>
        /// The whole persisted store: saved texts keyed by file name, plus the index and time keys
        /// below; WriteLog assigns it back into LocalData on every save.
        /// </summary>
        private Hashtable _localLog;
        /// <summary>
        /// File names in creation order, oldest first; WriteLog evicts index 0 once it grows past
        /// twenty.
        /// </summary>
        public List<string> _logDataList;
        private const string ERROR_LOG_FILE_KEY = "ERROR_LOG_FILE_KEY";
        private const string ERROR_LOG_FILE_NUM_KEY = "ERROR_LOG_FILE_NUM_KEY";
        private const string ERROR_LOG_LAST_TIME_KEY = "ERROR_LOG_LAST_TIME_KEY";
        /// <summary>
        /// Counted in DateTime ticks of 100 ns: 2 × 60 × 60 × 1000 × 10000 = 72,000,000,000 ticks,
        /// the age after which WriteLog starts a new file name.
        /// </summary>
        private const long FILE_TIME = 2 * 1 * 60 * 60 * 1000 * 10000L; //2小时

        /// <summary>
        /// Ticks when _lastFileName was created; set to 0 after a forced or size-triggered send so
        /// the next WriteLog sees it as expired and starts a new name.
        /// </summary>
        private long _creatLogFileTime;
        private string _lastFileName;
        /// <summary>
        /// Pending entries, newest first because Log inserts at index 0; every save rewrites all of
        /// them until a send clears the list.
        /// </summary>
        private List<LogVO> _errorLogList;

        public List<string> logDataList { get { return _logDataList; } }


        public LogManager()
        {
            // Reload the state saved by earlier sessions.
            _localLog = LocalData.data.GetData(ERROR_LOG_FILE_KEY) as Hashtable;
            if (_localLog == null)
            {
                _localLog = new Hashtable();
            }
            string loglistStr = _localLog[ERROR_LOG_FILE_NUM_KEY] as string;
            if (string.IsNullOrEmpty(loglistStr))
            {
                _logDataList = new List<string>();
            }
            else
            {
                // The index is stored as one comma-joined string, so file names must not contain
                // commas.
                _logDataList = new List<string>(loglistStr.Split(",".ToCharArray()));
            }


            DateTime nowTime = System.DateTime.Now;
            // LocalData reads the stored ticks back as a double; a missing time is 0.
            _creatLogFileTime = Convert.ToInt64(_localLog[ERROR_LOG_LAST_TIME_KEY]);

            // Resume the newest file only if it is within FILE_TIME, parsing its entries back into
            // the buffer so the next save keeps them. Example: saved 90 minutes ago gives a
            // resume; saved 3 hours ago, or no stored time (0), gives an empty buffer and a new
            // name on the next save.
            if (_logDataList.Count > 0 && nowTime.Ticks - _creatLogFileTime <= FILE_TIME)
            {
                _lastFileName = _logDataList[_logDataList.Count - 1];
                string data = GetLogByDataKey(_lastFileName);
                _errorLogList = CheckString(data);
            }
            else
            {
                _lastFileName = string.Empty;
                _creatLogFileTime = 0;
                _errorLogList = new List<LogVO>();
            }

        }

        /// <summary>
        /// Returns null when the key is absent or its value is not a string.
        /// </summary>
        public string GetLogByDataKey(string dataKey)
        {
            string datas = _localLog[dataKey] as string;
            return datas;
        }


        /// <summary>
        /// Splits on the " [END]\n" terminator that WriteLog appends, then matches each piece
        /// against the toLocalString layout; pieces that don't match are dropped. Text in the
        /// toString layout does not parse, since it has no time part and uses an ASCII colon.
        /// </summary>
        public List<LogVO> CheckString(string logContent)
        {
            Regex c_r = new Regex(@"version:(\d+.\d+.\d)\s+time:([^,]+),([^：]+)：(.+)");
            List<LogVO> result = new List<LogVO>();
            string[] strSpli = logContent.Split(new string[] { " [END]\n" }, StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < strSpli.Length; i++)
            {
                if (c_r.IsMatch(strSpli[i]))
                {
                    Match match = c_r.Match(strSpli[i]);
                    GroupCollection group = match.Groups;
                    if (group.Count >= 5)
                    {
                        string oriMessage = group[0].Value;
                        string version = group[1].Value;
                        string time = group[2].Value;
                        string logType = group[3].Value;
                        string content =group[4].Value;
                        LogVO logVO = new LogVO();
                        logVO.Init(version, time, logType, content);
                        logVO.oriMessage = oriMessage;
                        result.Add(logVO);
                    }
                }
            }
            return result;
        }


        /// <summary>
        /// A null message is ignored. NORMAL and unknown types are never buffered; WARNING, ERROR
        /// and INFO are buffered and flag a pending save. Console output depends only on
        /// OpenAllLog, separately from buffering.
        /// </summary>
        public void Log(object logMsg, string logType)
        {
            if (logMsg == null)
            {
                return;
            }
            if (logType == WARNING || logType == ERROR || logType == INFO)
            {
                LogVO logVO = new LogVO();
                logVO.Init(DateTime.Now.ToString(), logType, logMsg.ToString());
                _errorLogList.Insert(0, logVO);
                isNeedWriteLog = true;
            }
            if (OpenAllLog)
            {
                switch (logType)
                {
                    case NORMAL:
                        UnityEngine.Debug.Log(logMsg);
                        break;
                    case WARNING:
                        UnityEngine.Debug.LogWarning(logMsg);
                        break;
                    case ERROR:
                        UnityEngine.Debug.LogError(logMsg);
                        break;
                    case INFO:
                        UnityEngine.Debug.Log(logMsg);
                        break;
                    default:
                        UnityEngine.Debug.Log(logMsg);
                        break;
                }
            }
        }


        /// <summary>
        /// Copies a Lua table into a dictionary for a Unity Analytics custom event. Every key is
        /// cast to string, so a non-string key throws before the try block. A failure in the send
        /// becomes an INFO entry, which is saved locally but left out of LOG_WRITE text.
        /// </summary>
        public void AnalyticsData(string dataType,LuaTable data)
        {
            Dictionary<string, object> analyticsData = new Dictionary<string, object>();
            foreach(LuaTable.TablePair kv in data)
            {
                analyticsData.Add((string)kv.key, kv.value);
            }
            try
            {
                Analytics.CustomEvent(dataType, analyticsData);
            }
            catch (Exception e)
            {
                instance.LogInfo("LogManager.AnalyticsData,error:" + e.Message);
            }
        }

        public void LogNormal(object logMsg)
        {
            Log(logMsg, NORMAL);
        }
        public void LogWarning(object logMsg)
        {
            Log(logMsg, WARNING);
        }
        public void LogError(object logMsg)
        {
            Log(logMsg, ERROR);
        }
        public void LogInfo(object logMsg)
        {
            Log(logMsg, INFO);
        }

        /// <summary>
        /// Set by Log for each buffered entry; WriteLog returns at once while it is false.
        /// </summary>
        public bool isNeedWriteLog = false;
        public bool OpenAllLog = false;
        /// <summary>
        /// Saves the whole buffer under the current file name, replacing that key's earlier text
        /// rather than appending to it. rightWrite forces a LOG_WRITE send and a clear.
        /// </summary>
        public void WriteLog(bool rightWrite = false)
        {
            if (!isNeedWriteLog) return;

            isNeedWriteLog = false;
            if (_localLog == null)
            {
                _localLog = new Hashtable();
            }

            DateTime nowTime = DateTime.Now;
            bool isReWriteFileName = false;
            if (string.IsNullOrEmpty(_lastFileName))
            {
                _creatLogFileTime = nowTime.Ticks;
                _lastFileName = nowTime.ToShortDateString() + " " + nowTime.ToLongTimeString();
                _localLog[ERROR_LOG_LAST_TIME_KEY] = _creatLogFileTime;
            }
            else if (nowTime.Ticks - _creatLogFileTime > FILE_TIME)
            {
                _creatLogFileTime = nowTime.Ticks;
                _lastFileName = nowTime.ToShortDateString() + " " + nowTime.ToLongTimeString();
                _localLog[ERROR_LOG_LAST_TIME_KEY] = _creatLogFileTime;
                
                isReWriteFileName = true;
            }
            StringBuilder StringBuilder = new StringBuilder();
            StringBuilder tmp_SendStrBuilder = new StringBuilder();
            LogVO[] logDataList = _errorLogList.ToArray();
            for (int i = 0; i < logDataList.Length; i++)
            {
                StringBuilder.Append(logDataList[i].toLocalString() + " " + "[END]" + "\n");
                // INFO entries go to local storage only; the outgoing text carries warnings and
                // errors.
                if (logDataList[i].logType != INFO)
                {
                    tmp_SendStrBuilder.Append(logDataList[i].toString() + " " + "[END]" + "\n");
                }
            }
            _localLog[_lastFileName] = StringBuilder.ToString();

            bool isWriteLogArray = false;
            if (_logDataList.IndexOf(_lastFileName) < 0)
            {
                _logDataList.Add(_lastFileName);
                isWriteLogArray = true;
            }
            // One name is evicted per call, which keeps the index at twenty because each call adds
            // at most one name. The evicted name's text is removed from the store too.
            if (_logDataList.Count > 20)
            {
                string _remveDataKey = _logDataList[0];
                _logDataList.RemoveAt(0);
                _localLog.Remove(_remveDataKey);
                isWriteLogArray = true;
            }

            if (isWriteLogArray)
            {
                _localLog[ERROR_LOG_FILE_NUM_KEY] = string.Join(",", _logDataList.ToArray());
            }
            LocalData.data[ERROR_LOG_FILE_KEY] = _localLog;

            // Three send triggers, checked in this order: caller request, rollover, or saved text
            // over 2000 characters. Only the first and third zero _creatLogFileTime so that the
            // next save starts a new name; after a rollover the name is kept and its text is later
            // replaced by newer entries alone.
            if (rightWrite)
            {
                EventManager.instance.SendEvent("LOG_WRITE", null, tmp_SendStrBuilder.ToString());
                _creatLogFileTime = 0;
                _errorLogList.Clear();
            }
            else if (isReWriteFileName)
            {
                EventManager.instance.SendEvent("LOG_WRITE", null, tmp_SendStrBuilder.ToString());
                _errorLogList.Clear();
            }
            else if (StringBuilder.Length > 2000)
            {
                EventManager.instance.SendEvent("LOG_WRITE", null, tmp_SendStrBuilder.ToString());
                _creatLogFileTime = 0;
                _errorLogList.Clear();
            }
        }
    }
}
