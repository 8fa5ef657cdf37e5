/*
 * Caches world-map cell data keyed by packed cell coordinates and batches requests for cells whose
 * data is missing or stale. Callers queue keys with addToWait, which skips keys already queued and
 * keys stamped within DATA_TIMEOUT_VALUE seconds of unscaled time. Init stores the request
 * callback, empties every cache and starts a vp_Timer whose handler passes the tail of the wait
 * list to that callback. The push methods stamp each cell's time and then store or clear its
 * element, so a pushed cell is not requested again until its stamp expires. A stamp of zero marks
 * a cell as stale.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Script.Game.Scene.WorldMapScene
{
    /// <summary>
    /// MapCellDataManager
    /// </summary>
    /// 
    class MapCellDataManager
    {

        /// <summary>
        /// Seconds of unscaled time a cell stays fresh after UpdateCellTimeout; addToWait skips
        /// cells younger than this.
        /// </summary>
        public static float DATA_TIMEOUT_VALUE = 20f; // time out
        public delegate void CELL_DATA_CHANGE(MapElementVO cellData);

        private static MapCellDataManager _instance;

        /// <summary>
        /// Keys queued for the next request, in insertion order; loopCheckHandler sends only the
        /// last 100.
        /// </summary>
        private List<int> _waitRequestList = null;
        /// <summary>
        /// Key to the Time.unscaledTime of the cell's last update; 0 or no entry means stale.
        /// </summary>
        private Dictionary<int, float> _cellTimeoutDict = null;
        /// <summary>
        /// Key to MapElementVO. A cleared cell keeps its key with a null value, so GetCellData
        /// returns null for both missing and cleared cells.
        /// </summary>
        private Hashtable _cellDataTable = null;
        private System.Action<List<int>> _reqMapCellInfo = null;
        vp_Timer.Handle VPTimerHandler;

        public MapCellDataManager()
        {
            _waitRequestList = new List<int>();
            _cellTimeoutDict = new Dictionary<int, float>();
            _cellDataTable = new Hashtable();
        }

        /// <summary>
        /// Lazily created shared instance; the push methods below write through it.
        /// </summary>
        public static MapCellDataManager GetInstance()
        {
            if (_instance == null)
            {
                _instance = new MapCellDataManager();
            }
            return _instance;
        }

        /// <summary>
        /// Order matters: the callback is stored and the caches are emptied before the timer
        /// starts, so its first tick sees a clean wait list.
        /// </summary>
        public void Init(System.Action<List<int>> reqMapCellInfo)
        {
            _reqMapCellInfo = reqMapCellInfo;
            ClearAllData();
            StartTimer();
        }

        public void ClearAllData()
        {
            _waitRequestList = new List<int>();
            _cellTimeoutDict = new Dictionary<int, float>();
            _cellDataTable = new Hashtable();
        }

        /// <summary>
        /// Keys are copied first because assigning through the indexer while enumerating Keys would
        /// invalidate the enumerator. With every stamp at 0, the next addToWait queues all known
        /// cells again.
        /// </summary>
        public void SetAllTimeOut()
        {
            foreach (int key in new List<int>(_cellTimeoutDict.Keys))
            {
                _cellTimeoutDict[key] = 0;
            }
        }

        public void addToWait(List<int> ptKeyList)
        {
            float curTime = Time.unscaledTime;
            {
                int pointKey;
                for (int i = 0; i < ptKeyList.Count; i++)
                {
                    pointKey = ptKeyList[i];
                    // Skips a key that is already queued; this also drops duplicates inside
                    // ptKeyList, since their earlier copies were just added.
                    if (_waitRequestList.IndexOf(pointKey) > -1) continue;
                    float timeOut;
                    _cellTimeoutDict.TryGetValue(pointKey, out timeOut);
                    // TryGetValue leaves timeOut at 0 for unknown keys, so they always pass.
                    // Example: a cell stamped at 100 s is skipped at 115 s (15 < 20) and queued at
                    // 121 s.
                    if (timeOut > 0 && curTime - timeOut < DATA_TIMEOUT_VALUE) continue;
                    _waitRequestList.Add(pointKey);
                }
            }
            if (_waitRequestList.Count == 0)
            {
                Debug.Log("当前没有格子需要获取");
            }
        }

        public void UpdateCellTimeout(int pointKey)
        {
            _cellTimeoutDict[pointKey] = Time.unscaledTime;
        }

        public void InvaldateTimeout(int pointKey)
        {
            _cellTimeoutDict[pointKey] = 0;
        }

        public float GetCellPrevUpdateTime(int pointKey)
        {
            // Throws KeyNotFoundException for a key that was never stamped or invalidated.
            return _cellTimeoutDict[pointKey];
        }

        public void ClearCellData(int pointKey)
        {
            _cellDataTable[pointKey] = null;
        }

        public void UpdateCellData(int pointKey, MapElementVO data)
        {
            // A null element counts as a clear rather than an error.
            if (data == null)
            {
                ClearCellData(pointKey);
                return;
            }
            _cellDataTable[pointKey] = data;
        }

        /// <summary>
        /// Accepts one MapElementVO or a List&lt;MapElementVO&gt;; any other type is ignored. Each
        /// element is keyed by its x and y, stamped fresh and then stored, so it is not requested
        /// again until DATA_TIMEOUT_VALUE passes.
        /// </summary>
        public void PushChangeCellData(object data)
        {
            if (data == null) return;
            MapElementVO elementVO;
            int pointKey;
            List<int> needUpdateList = new List<int>();
            if (data is MapElementVO)
            {
                elementVO = (MapElementVO)data;
                pointKey = GeomUtil.ConvertPointToKey(elementVO.x, elementVO.y);
                MapCellDataManager.GetInstance().UpdateCellTimeout(pointKey);
                MapCellDataManager.GetInstance().UpdateCellData(pointKey, elementVO);
                needUpdateList.Add(pointKey);
            }
            else if (data is List<MapElementVO>)
            {
                List<MapElementVO> elementVOList = (List<MapElementVO>)data;
                foreach (MapElementVO item in elementVOList)
                {
                    pointKey = GeomUtil.ConvertPointToKey(item.x, item.y);
                    MapCellDataManager.GetInstance().UpdateCellTimeout(pointKey);
                    MapCellDataManager.GetInstance().UpdateCellData(pointKey, item);
                    needUpdateList.Add(pointKey);
                }
            }
        }

        /// <summary>
        /// Same dispatch as PushChangeCellData, but the cell is cleared. It is still stamped, so a
        /// deleted cell is not re-requested for the timeout period.
        /// </summary>
        public void PushDeleteCellData(object data)
        {
            if (data == null) return;
            MapElementVO elementVO;
            int pointKey;
            List<int> needUpdateList = new List<int>();
            if (data is MapElementVO)
            {
                elementVO = (MapElementVO)data;
                pointKey = GeomUtil.ConvertPointToKey(elementVO.x, elementVO.y);
                MapCellDataManager.GetInstance().UpdateCellTimeout(pointKey);
                MapCellDataManager.GetInstance().ClearCellData(pointKey);
                needUpdateList.Add(pointKey);
            }
            else if (data is List<MapElementVO>)
            {
                List<MapElementVO> elementVOList = (List<MapElementVO>)data;
                foreach (MapElementVO item in elementVOList)
                {
                    pointKey = GeomUtil.ConvertPointToKey(item.x, item.y);
                    MapCellDataManager.GetInstance().UpdateCellTimeout(pointKey);
                    MapCellDataManager.GetInstance().ClearCellData(pointKey);
                    needUpdateList.Add(pointKey);
                }
            }
        }

        public void PushDeleteCellDataByPos(int xPos, int yPos)
        {
            int pointKey = GeomUtil.ConvertPointToKey(xPos, yPos);
            MapCellDataManager.GetInstance().UpdateCellTimeout(pointKey);
            MapCellDataManager.GetInstance().ClearCellData(pointKey);
        }

        public MapElementVO GetCellData(int pointKey)
        {
            // A Hashtable returns null for an absent key, so unknown cells yield null instead of
            // throwing.
            return (MapElementVO)_cellDataTable[pointKey];
        }

        public MapElementVO GetCellData(int xPos, int yPos)
        {
            int pointKey = GeomUtil.ConvertPointToKey(xPos, yPos);
            return GetCellData(pointKey);
        }

        private void StartTimer()
        {
            VPTimerHandler = new vp_Timer.Handle();
            // Schedules loopCheckHandler one second out through vp_Timer with an iteration count
            // of -1, keeping the handle so EndTimer can cancel it.
            vp_Timer.In(1f, loopCheckHandler, -1, VPTimerHandler, false);
        }

        private void EndTimer()
        {
            if (VPTimerHandler != null)
            {
                VPTimerHandler.Cancel();
            }
        }

        private void loopCheckHandler()
        {
            if (_waitRequestList == null || _waitRequestList.Count == 0 || _reqMapCellInfo == null) return;
            // Takes at most the last 100 keys. Example: 250 waiting gives startIndex 150 and sends
            // keys 150 to 249; 40 waiting gives startIndex 0 and sends all 40.
            int startIndex = Mathf.Max(0, _waitRequestList.Count - 100);
            List<int> inrangeList = _waitRequestList.GetRange(startIndex, _waitRequestList.Count - startIndex);
            _reqMapCellInfo(inrangeList);
            // Empties the whole list after the call, including keys in front of the sent range;
            // those are sent only if addToWait queues them again.
            _waitRequestList.Clear();
        }
    }
}
