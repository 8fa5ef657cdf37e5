/*
 * Owns every UI window, keyed in _winDepot by a serial number from SnManager and looked up by
 * prefab path through winName. Open and close calls only queue WindowsOperData requests. Update,
 * called once per frame, runs at most one request when _forzenTime has passed. An open request is
 * parked in _nextFrameOpen and executed on the following Update by RealyOpenWin, which reuses the
 * window or starts an asset load tracked in _loadingSn and finished by LoadWinComplete. Closing
 * hides the window and stamps removeTime, CheckDispose destroys windows dead longer than keepTime,
 * and every open, show, hide or close re-sorts the layer's depths by activeTime.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using GameFrameWork;

/// <summary>
/// 窗口执行管理器
/// 做法与总结：一个窗口只会实例化一次（只有加载资源和初始化这一块比较慢）
/// 窗口关闭只做隐藏 超时后销毁
/// 所有窗口创建都用manager创建
/// manager创建的窗口 都要用manager来销毁
/// ServerTimeManager时间服务器进行间隔销毁的检测
/// </summary>
public class WinsManager {
    //单件模式
    public static readonly WinsManager instance = new WinsManager();
    //窗口仓库   索引与窗口id
    private Dictionary<int, Windows> _winDepot;
    //add登记 过滤一帧不重复
    private Dictionary<int, bool> _tempHash;
    /// <summary>
    /// Prefab paths whose asset load is in flight; only key presence matters. It blocks duplicate
    /// loads, lets close calls cancel a load, and makes isWindowShowing answer true.
    /// </summary>
    private Hashtable _loadingSn;
    //处理窗口的一些间隔
    private List<WindowsOperData> _openList = new List<WindowsOperData>();
    /// <summary>
    /// An open request taken off the queue and run on the next Update call. While it is set,
    /// WinIsTopInLayer and isWindowShowing already treat that prefab as open and on top.
    /// </summary>
    private WindowsOperData _nextFrameOpen;
    public WinsManager()
    {
        _winDepot = new Dictionary<int, Windows>();

        _tempHash = new Dictionary<int, bool>();
        
        _loadingSn = new Hashtable();
    }

    /// <summary>
    /// 打开窗口
    /// </summary>
    /// <param name="prefab"></param>
    /// <param name="layerType"></param>
    public void OpenWin(string prefab, GameObject layerType)
    {
        OpenWin(prefab, layerType, null);
    }

    public void OpenWin(string prefab, GameObject layerType, object data)
    {
        OpenWin(prefab, layerType, data, null);
    }

    public void OpenWin(string prefab, GameObject layerType, object data, Action<Windows> back)
    {
        OpenWin(prefab, layerType, data, back, null);
    }

    /// <summary>
    /// Nothing is created here; the request is appended to _openList, and Update handles requests
    /// in FIFO order, one per frame, once the freeze time has passed.
    /// </summary>
    public void OpenWin(string prefab, GameObject layerType, object data, Action<Windows> back, System.Object openParam)
    {
        //一次性的属性设置
        WindowsOperData win = new WindowsOperData();
        win.prefab = prefab;
        win.layerType = layerType;
        win.openData = data;
        win.openParam = openParam;
        win.back = back;

        win.state = WindowsOperData.OPEN_STATE;
        _openList.Add(win);
    }

    /// <summary>
    /// 真正执行打开操作
    /// </summary>
    /// <param name="gameObj"></param>
    /// <param name="prefab"></param>
    /// <param name="layerType"></param>
    /// <param name="data"></param>
    /// <param name="openParam"></param>
    public void RealyOpenWin(GameObject gameObj, string prefab, GameObject layerType, object data, System.Object openParam = null)
    {
        //查看窗口是否已经存在
        Windows winRef = GetWin(prefab);

        // GetWin matches winName against the prefab path, so each prefab has at most one instance,
        // and reopening reuses it.
        if (winRef != null)
        {
            //由于不能在WIN中引用挂载完成自己新的层级 所以这里初始化新层级
            winRef.layerType = layerType;

            // Only a window without a parent is attached to the layer. Setting Transform.parent
            // keeps the world transform, so local position and scale are saved first and restored
            // afterwards.
            if (winRef.transform.parent == null)
            {
                Vector3 position = winRef.transform.localPosition;
                Vector3 scale = winRef.transform.localScale;
                winRef.transform.parent = layerType.transform;
                winRef.transform.localScale = scale;
                winRef.transform.localPosition = position;
            }

            //设置窗口活跃时间
            winRef.activeTime = TimeUtil.unscaledTime;

            // Set only when a dead window (isAlive false) is revived; reopening a live window just
            // calls OpenWins again and sends no WINDOW_OPEN event.
            bool isPanelOpen = false;  // 面板是否已经打开
            
            if (!winRef.isAlive)
            {
                //窗口初始化
                winRef.RealShowWin();
                //win的初始化接口统一顺序
                winRef.OpenWins(data, openParam);
                //hier改变与可能有事件监听
                if (winRef.gameObject && winRef.isActiveAndEnabled)
                {
                    winRef.AddEvent();
                }
                isPanelOpen = true;
            }
            else
            {
                if (winRef.isShow == false)
                {
                    winRef.RealShowWin();
                }
                winRef.OpenWins(data, openParam);
            }
                                 
            // activeTime was refreshed above, so sorting by activeTime puts this window last, at
            // the highest depth of its layer.
            SortActiveWin(layerType);

            if (isPanelOpen)
            {
                EventManager.instance.SendEvent("WINDOW_OPEN", null, prefab);
            }
            //全屏窗口打开后冻结一段时间
            if (layerType == LayerManager.instance.UI || layerType == LayerManager.instance.TOP_UI)
            {
                 // Full-screen layers (UI, TOP_UI) freeze the request queue for the window's
                 // openForzen seconds; on other layers the freeze is cleared at once.
                 _forzenTime = TimeUtil.unscaledTime + winRef.openForzen;
            }
            else
            {
                _forzenTime = TimeUtil.unscaledTime;
            }     
        }
        else
        {
            //没有窗口 创建窗口
            winRef = gameObj.GetComponent<Windows>();
            // This overload wraps an already instantiated gameObj instead of loading one; gameObj
            // must carry a Windows component.
            winRef.winName = prefab;
            // The serial number is both winId and the _winDepot key; KillWin gives it back to
            // SnManager.
            int sn = SnManager.instance.GetSn();
            //写入唯一id
            winRef.winId = sn;
            //窗口ui基类内部初始化
            winRef.InitWins();
            //添加到管理器仓库
            _winDepot[sn] = winRef;
            //由于窗口中无法获取层级节点 建议层级在每个窗口预设过程中挂载到父节点 否则销毁不会释放资源
            //由于不能在WIN中引用挂载完成自己新的层级 所以这里初始化新层级
            winRef.layerType = layerType;
            if (winRef.transform.parent == null)
            {
                Vector3 position = winRef.transform.localPosition;
                Vector3 scale = winRef.transform.localScale;
                winRef.transform.parent = layerType.transform;
                winRef.transform.localScale = scale;
                winRef.transform.localPosition = position;
            }

            if (layerType == LayerManager.instance.UI || layerType == LayerManager.instance.TOP_UI)
            {
                _forzenTime = TimeUtil.unscaledTime + winRef.openForzen;
            }
            else
            {
                _forzenTime = TimeUtil.unscaledTime;
            }     

            //设置窗口活跃时间
            winRef.activeTime = TimeUtil.unscaledTime;
            
            if (!winRef.isAlive)
            {
                //窗口初始化
                winRef.RealShowWin();
                //win的初始化接口统一顺序
                winRef.OpenWins(data, openParam);
                //hier改变与可能有事件监听
                if (winRef.gameObject && winRef.isActiveAndEnabled)
                {
                    winRef.AddEvent();
                }
            }
            else
            {
                winRef.OpenWins(data, openParam);
            }

            //内部重排 实现在窗口之前创建了特效 可以与之交互 即特效在下面 主要是由于窗口支持特效接口 但特效并不支持窗口接口
            SortActiveWin(layerType);

            // A newly created window always sends WINDOW_OPEN, unlike the reuse branch above.
            EventManager.instance.SendEvent("WINDOW_OPEN", null, prefab);
        }
    }



    /// <summary>
    /// 直接加载并打开窗口   
    /// </summary>
    /// <param name="prefab"></param>
    /// <param name="layerType"></param>
    /// <param name="data"></param>
    /// <param name="back"></param>
    /// <param name="openParam"></param>
    public void RealyOpenWin(string prefab, GameObject layerType, object data, Action<Windows> back, System.Object openParam = null)
    {
        //优先直接读取
        Windows winRef = GetWin(prefab);
        if (winRef != null)
        {
            //由于不能在WIN中引用挂载完成自己新的层级 所以这里初始化新层级
            winRef.layerType = layerType;

            if (winRef.transform.parent == null)
            {
                Vector3 position = winRef.transform.localPosition;
                Vector3 scale = winRef.transform.localScale;
                winRef.transform.parent = layerType.transform;
                winRef.transform.localScale = scale;
                winRef.transform.localPosition = position;
            }

            //设置窗口活跃时间
            winRef.activeTime = TimeUtil.unscaledTime;

            bool isPanelOpen = false;  // 面板是否已经打开

            if (!winRef.isAlive)
            {
                //窗口初始化
                winRef.RealShowWin();
                //win的初始化接口统一顺序
                winRef.OpenWins(data, openParam);
                //hier改变与可能有事件监听
                if (winRef.gameObject && winRef.isActiveAndEnabled)
                {
                    winRef.AddEvent();
                }
                isPanelOpen = true;
            }
            else
            {
                if (winRef.isShow == false)
                {
                    winRef.RealShowWin();
                }
                winRef.OpenWins(data, openParam);
            }
            
            //内部重排 实现在窗口之前创建了特效 可以与之交互 即特效在下面 主要是由于窗口支持特效接口 但特效并不支持窗口接口
            SortActiveWin(layerType);

            // The callback gets the window after OpenWins and sorting, and before the WINDOW_OPEN
            // event.
            if (back != null)
            {
                back(winRef);
            }

            if (isPanelOpen)
            {
                EventManager.instance.SendEvent("WINDOW_OPEN", null, prefab);
            }

            //全屏窗口打开后冻结一段时间
            if (layerType == LayerManager.instance.UI || layerType == LayerManager.instance.TOP_UI)
            {
                _forzenTime = TimeUtil.unscaledTime + winRef.openForzen;
            } else
            {
                _forzenTime = TimeUtil.unscaledTime;
            }     
        }
        else
        {

            // Before the asset is even loaded, full-screen layers block the queue for a fixed 2
            // seconds; LoadWinComplete later replaces this with the window's own openForzen.
            if (layerType == LayerManager.instance.UI  ||  layerType == LayerManager.instance.TOP_UI)
            {
                _forzenTime = TimeUtil.unscaledTime + 2f;//默认打开两秒内什么都不做
            }
            else
            {
                _forzenTime = TimeUtil.unscaledTime;
            }     
            
            //loading中
            if (_loadingSn.ContainsKey(prefab))
            {
                return;
            }

            _loadingSn.Add(prefab, true);

            // The open arguments travel through AssetManager.LoadAsset as user data, and
            // LoadWinComplete reads them back under these same keys.
            Hashtable hash = new Hashtable();
            hash.Add("prefab", prefab);
            hash.Add("layer", layerType);
            hash.Add("data", data);
            hash.Add("back", back);
            hash.Add("openParam", openParam);

            AssetManager.LoadAsset(prefab, LoadWinComplete, hash);
        }
    }

    /// <summary>
    /// 加载窗口完成回调
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="obj2"></param>
    private void LoadWinComplete(UnityEngine.Object obj, System.Object obj2)
    {
        // The packed arguments are required; without them the prefab is unknown, so the loaded
        // asset is ignored.
        if (obj2 == null)
        {
            GameFrameWork.LogManager.instance.LogWarning("WinsManager.LoadWinComplete 回调的obj2的参数有异常 请检查");
            return;
        }

        Hashtable hash = obj2 as Hashtable;
        if (hash == null)
        {
            GameFrameWork.LogManager.instance.LogWarning("WinsManager.LoadWinComplete 回调的obj2的参数有异常 请检查");
            return;
        } 
        
        string prefab        = hash["prefab"] as string;
        GameObject layerType = hash["layer"] as GameObject;
        
        object data = null;
        Action<Windows> back = null;
        System.Object openParam = null;

        if (hash.ContainsKey("data") && hash["data"] != null)
        {
            data = hash["data"];
        }
        if (hash.ContainsKey("back") && hash["back"] != null)
        {
            back = hash["back"] as Action<Windows>;
        }
        if (hash.ContainsKey("openParam") && hash["openParam"] != null)
        {
            openParam = hash["openParam"];
        }


        Windows baseWin = null;

        // CloseWinDelayControl, RealyCloseWin and KillAllWin remove the key to cancel a load, so a
        // missing key means the result is thrown away; Hashtable.Remove on a missing key does
        // nothing.
        if (!_loadingSn.ContainsKey(prefab))//终止已经取消
        {
            _loadingSn.Remove(prefab);
            return ;
        }
        else
        {
            _loadingSn.Remove(prefab);
        }

        // The loading entry has already been cleared above, so a failed load can be requested
        // again later.
        if (obj == null)
        {
            GameFrameWork.LogManager.instance.LogWarning("WinsManager open的回调 加载结果为null 请检查 prefab：" + prefab);
            return ;
        }

        //实例化预设
        try
        {
            // If anything throws here, RealyCloseWin is called with rightNowKill true. If the
            // window was already in _winDepot it is hidden with removeTime 0; otherwise GetWin
            // finds nothing and only the load is stopped.
            GameObject cloneObj = GameObject.Instantiate(obj as GameObject);

            baseWin = cloneObj.GetComponent<Windows>();

            //唯一标识
            baseWin.winName = prefab;

            int sn = SnManager.instance.GetSn();
            //写入唯一id
            baseWin.winId = sn;
            //窗口ui基类内部初始化
            baseWin.InitWins();
            //添加到管理器仓库
            _winDepot[sn] = baseWin;
            //由于窗口中无法获取层级节点 建议层级在每个窗口预设过程中挂载到父节点 否则销毁不会释放资源
            //由于不能在WIN中引用挂载完成自己新的层级 所以这里初始化新层级
            baseWin.layerType = layerType;
            //如果父节点没有挂载那么设置进去
            if (baseWin.transform.parent == null)
            {
                Vector3 position = baseWin.transform.localPosition;
                Vector3 scale = baseWin.transform.localScale;
                baseWin.transform.parent = layerType.transform;
                baseWin.transform.localScale = scale;
                baseWin.transform.localPosition = position;
            }
        }
        catch (Exception ex)
        {
            GameFrameWork.LogManager.instance.LogWarning("WinsManager.instance:ReadyOpen加载回调出错--prefab:" + prefab + "\n" + ex.Message + "," + ex.StackTrace);
            WinsManager.instance.RealyCloseWin(prefab, true);
            return ;
        }
        
        // This overwrites the fixed 2 second freeze set before loading with the window's
        // configured openForzen.
        if (layerType == LayerManager.instance.UI || layerType == LayerManager.instance.TOP_UI)
        {
            _forzenTime = TimeUtil.unscaledTime + baseWin.openForzen;
        }
        else
        {
            _forzenTime = TimeUtil.unscaledTime;
        }
        //写入活跃时间
        baseWin.activeTime = TimeUtil.unscaledTime;

        if (!baseWin.isAlive)
        {
            baseWin.RealShowWin();
            baseWin.OpenWins(data, openParam);
            if (baseWin.gameObject && baseWin.isActiveAndEnabled)
            {
                baseWin.AddEvent();
            }
        }
        else
        {
            baseWin.OpenWins(data, openParam);
        }

        //内部重排
        SortActiveWin(layerType);

        // For loaded windows the callback runs only after the window has been opened, had its
        // events added and been sorted.
        if (back != null)
        {
            back(baseWin);
        }

        //直接使用窗口的名字
        EventManager.instance.SendEvent("WINDOW_OPEN", null, prefab);
    }


    /// <summary>
    /// 隐藏窗口
    /// </summary>
    /// <param name="prefab"></param>
    public void HideWin(string prefab, System.Object param = null)
    {
        // Hiding is immediate and not queued. Unlike RealyCloseWin it does not remove events or
        // stamp removeTime, so CheckDispose does not start counting.
        Windows winRef = GetWin(prefab);
        if (winRef == null)
        {
            return;
        }

        winRef.HideWin(param);

        SortActiveWin(winRef.layerType);

        EventManager.instance.SendEvent("WINDOW_HIDE", null, prefab);
       
    }

    /// <summary>
    /// 显示窗口
    /// </summary>
    /// <param name="prefab"></param>
    public void ShowWin(string prefab, System.Object param = null)
    {
        Windows winRef = GetWin(prefab);
        if (winRef == null)
        {
            return;
        }

        winRef.activeTime = TimeUtil.unscaledTime;
        
        // Showing a dead window revives it with SetAliveTrue and AddEvent before ShowWin, and the
        // activeTime refresh above moves it to the top when the layer is sorted.
        if (!winRef.isAlive)
        {
            winRef.SetAliveTrue();
            winRef.AddEvent();
        }
        
        winRef.ShowWin(param);
        
        // The extra event argument tells listeners whether this window needs a background, as
        // decided by CheckNeedWindowBg.
        EventManager.instance.SendEvent("WINDOW_SHOW", null, prefab, CheckNeedWindowBg(prefab, winRef.layerType));

        SortActiveWin(winRef.layerType);

    }

    /// <summary>
    /// Queues two requests, a delay close and then a real close. When the delay step runs, Update
    /// sets _forzenTime from delayClose, so the real close waits that long; for example, delayClose
    /// 0.5 puts at least 0.5 seconds between the two.
    /// </summary>
    public void CloseWin(string prefab, bool rightNowKill = false, System.Object closeParam = null)
    {    
        if (string.IsNullOrEmpty(prefab))
        {
            return;
        }

        Windows winRef = GetWin(prefab);
        if (rightNowKill && winRef)
        {
            //立刻销毁 把销毁时间设置成0  下一帧的检测就会销毁窗口
            winRef.removeTime = 0;
        }

        WindowsOperData win = new WindowsOperData();
        win.prefab = prefab;
        win.rightNowKill = rightNowKill;
        win.closeParam = closeParam;

        win.state = WindowsOperData.DELAY_CLOSE_STATE;
        _openList.Add(win);

        WindowsOperData win2       = new WindowsOperData();
        win2.prefab        = prefab;
        win2.rightNowKill  = rightNowKill;
        win2.closeParam = closeParam;

        win2.state = WindowsOperData.CLOSE_STATE;
        _openList.Add(win2);
    }

    public void CloseWin(string prefab, bool rightNowKill = false)
    {
        CloseWin(prefab, rightNowKill, null);
    }

    /// <summary>
    /// 关闭窗口延迟控制
    /// </summary>
    /// <param name="prefab"></param>
    /// <param name="closeParam"></param>
    private void CloseWinDelayControl(string prefab, System.Object closeParam = null)
    {
        // No instance yet means the window may still be loading, so the load is stopped and its
        // _loadingSn key removed; LoadWinComplete then discards the result.
        Windows winRef = GetWin(prefab);
        if (winRef == null)//如果窗口还没创建出来 停止加载
        {
            AssetManager.StopLoadAsset(prefab);

            if (_loadingSn.ContainsKey(prefab))
            {
                _loadingSn.Remove(prefab);
            }
            return;
        }

        // A positive delayClose freezes the queue for that many seconds and calls DelayRemove;
        // otherwise the freeze is cleared so the queued real close can run on the next frame.
        if (winRef.delayClose > 0)
        {
            _forzenTime = TimeUtil.unscaledTime + winRef.delayClose;
            
            winRef.DelayRemove(closeParam);
        }
        else
        {
            _forzenTime = TimeUtil.unscaledTime;
        }

        EventManager.instance.SendEvent("WINDOW_LIEF_READY_CLOSE", null, prefab);
    }
    
    /// <summary>
    /// 关闭窗口
    /// </summary>
    /// <param name="prefab"></param>
    public void  RealyCloseWin(string prefab, bool rightNowKill, System.Object closeParam = null)
    {
        Windows winRef = GetWin(prefab);
        if (winRef == null)
        {  
            //如果没有创建出来这里停止加载
            AssetManager.StopLoadAsset(prefab);
            
            if (_loadingSn.ContainsKey(prefab))
            {                             
                _loadingSn.Remove(prefab);
            }
            return;
        }
        
        // Only a live window removes its events, calls Remove, stamps removeTime and sends
        // WINDOW_CLOSE. Closing an already dead window only hides it again.
        if (winRef.isAlive)
        {
            //注销事件
            winRef.RemoveEvent();
            winRef.Remove(closeParam);
            // removeTime uses ServerTimeManager.curTime, the same clock CheckDispose compares
            // against, while activeTime uses TimeUtil.unscaledTime.
            winRef.removeTime = ServerTimeManager.instance.curTime;

            EventManager.instance.SendEvent("WINDOW_CLOSE", null, prefab);
        }
        // A removeTime of 0 makes curTime minus removeTime exceed any keepTime, so the next
        // CheckDispose destroys the window unless keepTime is -1.
        if (rightNowKill)//rightNowKill的处理 
        {
            winRef.removeTime = 0;
        }
        //隐藏窗口
        winRef.RealHideWin();
        // An activeTime of 0 sorts the window first, to the lowest depth, if it becomes visible
        // again.
        winRef.activeTime = 0;
        SortActiveWin(winRef.layerType);
    }

    /// <summary>
    /// Skips windows whose winName is in exceptList and counts only windows active in the
    /// hierarchy.
    /// </summary>
    public bool HasWinOpenInLayer(GameObject layer, ArrayList exceptList)
    {
        ArrayList winList = new ArrayList(_winDepot.Values);

        foreach (var item in winList)
        {
            var winRef = item as Windows;
            bool isExcept = false;
            if (exceptList != null)
            {
                foreach (var name in exceptList)
                {
                    var nameStr = name as string;
                    if (winRef.winName == nameStr)
                    {
                        isExcept = true;
                        break;
                    }
                }
            }
            
            if (isExcept)
            {
                continue;
            }

            if (winRef.layerType == layer && winRef.gameObject.activeInHierarchy)
            {
                return true;
            }
        }
        return false;
    }
    
    /// <summary>
    /// A window is on top when no other hierarchy-active window in its layer has a greater
    /// winDepth; a request parked in _nextFrameOpen counts as on top before it exists.
    /// </summary>
    public bool WinIsTopInLayer(string prefab)
    {
        if (_nextFrameOpen!=null && _nextFrameOpen.prefab == prefab)
        {
            return true;
        }

        Windows winRef = GetWin(prefab);

        if (winRef == null || !winRef.gameObject.activeInHierarchy)
        {
            return false;
        }

        //在该层级中是否是最顶层启动的窗口
        ArrayList winList = new ArrayList(_winDepot.Values);
        foreach (var item in winList)
        {
            var win = item as Windows;
            // The window is skipped by name, so it is never compared with itself.
            if (winRef.winName == win.winName)
            {
                continue;
            }

            if (win.layerType == winRef.layerType && win.gameObject.activeInHierarchy && win.winDepth > winRef.winDepth)
            {
                return false;
            }
        }
        return true;
    }
    /// <summary>
    /// 关闭窗口类型
    /// </summary>
    /// <param name="layer"></param>
    /// <param name="extraArray"></param>
    public ArrayList CloseWinType(GameObject layer, ArrayList extraArray = null)
    {
        // Closes each window at once through RealyCloseWin, bypassing the queue and delayClose.
        // The returned list also holds windows that were already hidden, because onlyOpening is
        // left false.
        ArrayList arrayList = GetWindowsByLayer(layer, extraArray);

        int len = arrayList.Count;

        if (len <= 0)
        {
            return arrayList;
        }

        for (int i = 0; i < len; i++)
        {
            RealyCloseWin((arrayList[i] as Windows).winName, false);
        }

        return arrayList;
    }

    /// <summary>
    /// 根据层级 得到窗口
    /// </summary>
    /// <param name="layer"></param>
    /// <param name="extraArray"></param>
    /// <returns></returns>
    public ArrayList GetWindowsByLayer(GameObject layer, ArrayList extraArray = null, bool onlyOpening = false)
    {
        ArrayList arrayList = new ArrayList();

        if (extraArray == null)
        {
            extraArray = new ArrayList();
        }

        ArrayList winList = new ArrayList(_winDepot.Values);

        for (int i = 0; i < winList.Count; i++)
        {
            Windows winClass = winList[i] as Windows;

            // extraArray holds winName values to leave out; a null argument has been replaced
            // above by an empty list, so nothing is excluded.
            if (winClass.layerType == layer && extraArray.IndexOf(winClass.winName) < 0)
            {
                if (onlyOpening)
                {
                    if (winClass.gameObject.activeInHierarchy)
                    {
                        arrayList.Add(winClass);
                    }
                }
                else
                {
                    arrayList.Add(winClass);
                }
            }
        }

        return arrayList;
    }

    /// <summary>
    /// 根据名字 得到窗口
    /// </summary>
    /// <param name="prefab"></param>
    /// <returns></returns>
    public Windows GetWin(string prefab)
    {
        // A linear scan over a copy of the depot; the first window whose winName equals prefab is
        // returned.
        ArrayList winList = new ArrayList(_winDepot.Values);

        for (int i = 0; i < winList.Count; i++)
        {
            Windows winClass = winList[i] as Windows;
            string winName = winClass.winName;//--prefab的路径         
            if (winName == prefab)
            {
                return winClass;
            }
        }
        return null;
    }

    /// <summary>
    /// 根据名字 判断窗口是否存在
    /// </summary>
    /// <param name="prefab"></param>
    /// <returns></returns>
    public bool HasInstance(string prefab)
    {
        ArrayList winList = new ArrayList(_winDepot.Values);

        for (int i = 0; i < winList.Count; i++)
        {
            Windows winClass = winList[i] as Windows;
            string winName   = winClass.winName;//--prefab的路径
            if (winName == prefab)
            {
                return true;
            }
        }
        return false;
    }
    
    /// <summary>
    /// 判断窗口是否在显示
    /// </summary>
    /// <param name="prefab"></param>
    /// <returns></returns>
    public bool isWindowShowing(string prefab)
    {
        // Counts a window as showing while its asset loads, while it is parked for the next frame,
        // or while any request for it, close requests included, waits in the queue.
        if (_loadingSn.ContainsKey(prefab))
        {
            return true;
        }

        if (_nextFrameOpen!=null && _nextFrameOpen.prefab == prefab)
        {
            return true;
        }

        if (_openList != null)
        {
            foreach (var item in _openList)
            {
                if (item.prefab == prefab)
                {
                    return true;
                }
            }
        }

        Windows winClass = GetWin(prefab);
        if (winClass == null)
        {
            return false;
        }
        return winClass.gameObject.activeInHierarchy;
    }


    /// <summary>
    /// 窗口传一个参数用于控制 呼叫窗口直接销毁用
    /// </summary>
    /// <param name="baseWin"></param>
    public void KillWin(Windows baseWin)
    {
        // Removes the window from the depot and returns its serial number before destroying the
        // component's GameObject and releasing the asset loaded under winName.
        int winId = baseWin.winId;
        //删除窗口仓库索引
        _winDepot.Remove(winId);
        //回收sn
        SnManager.instance.DisposeSn(winId);
        baseWin.Dispose();
        //销毁实列化物体
        GameObject.Destroy(baseWin.gameObject);
        //销毁asset
        AssetManager.DestroyAsset(baseWin.winName);
    }

    /// <summary>
    /// 销毁全部窗口
    /// </summary>
    public void KillAllWin()
    {
        //清除一次性列表
        _nextFrameOpen = null;
        // Pending requests are dropped first, so Update cannot reopen anything after the teardown.
        _openList.Clear();

        foreach (var key in new ArrayList(_loadingSn.Keys))
        {
            AssetManager.StopLoadAsset(key as string);
        }
        _loadingSn.Clear();

        ArrayList winList = new ArrayList(_winDepot.Values);

        for (int i = 0; i < winList.Count; i++)
        {
            // RealyCloseWin with rightNowKill sets removeTime to 0, so CheckDispose below kills
            // these windows straight away if they are dead and their keepTime is not -1. Windows
            // with keepTime -1 only leave _winDepot through the Clear below.
            Windows winClass = winList[i] as Windows;

            //立即销毁了该窗口了
            RealyCloseWin(winClass.winName, true);
        }

        //检测是否需要销毁一次 如果没有会等到下一次update才会执行
        CheckDispose();

        _winDepot.Clear();
    }

    /// <summary>
    /// 更新所有窗口
    /// </summary>
    public void updateAllWin(string updateType, System.Object obj)
    {        
        // The loop runs over a copy of the values, so window callbacks may change _winDepot
        // without breaking it; _tempHash skips a winId seen twice.
        _tempHash.Clear();

        ArrayList winList = new ArrayList(_winDepot.Values);

        for (int i = 0; i < winList.Count; i++)
        {
            Windows winClass = winList[i] as Windows;

            int winId = winClass.winId;

            //重复处理
            if (_tempHash.ContainsKey(winId))
            {
                continue;
            }
            _tempHash.Add(winId, true);
            // Dead (closed) windows receive no broadcast updates.
            if (winClass.isAlive == false)
            {
                continue;
            }

            winClass.GUpdateWins(updateType, obj);
        }

        _tempHash.Clear();
    }

    /// <summary>
    /// 更新窗口
    /// </summary>
    public void UpdateOneWins(int winUpdateId, int cmd, System.Object obj)
    {
        _tempHash.Clear();

        ArrayList winList = new ArrayList(_winDepot.Values);

        for (int i = 0; i < winList.Count; i++)
        {
            Windows winClass = winList[i] as Windows;

            int winId = winClass.winId;

            //重复处理
            if (_tempHash.ContainsKey(winId))
            {
                continue;
            }
            _tempHash.Add(winId, true);
            if (winClass.isAlive == false)
            {
                continue;
            }

            // Only live windows whose WinUpdateId equals the requested id receive the command.
            if (winClass.WinUpdateId == winUpdateId)
            {
                winClass.UpdateWins(winUpdateId, cmd, obj);
            }


        }

        _tempHash.Clear();
    }


    /// <summary>
    /// 将全部打开的窗口按照指定的层级深度排好序
    /// </summary>
    /// <param name="layer"></param>
    private void SortActiveWin(GameObject layer)
    {
        // Takes the layer's live, shown and self-active windows, sorts them by activeTime, and
        // gives window i the depth rootDepth + 1000 * i. For example, rootDepth 100 and three
        // windows give 100, 1100 and 2100, with the most recently activated window highest.
        ArrayList winList = this.GetWindowsByLayer(layer);

        List<Windows> activeWinList = new List<Windows>();

        int rootDepth = LayerManager.instance.GetDepth(layer);


        for (int i = 0; i < winList.Count; i++)
        {
            Windows win = winList[i] as Windows;

            if (win.isAlive == false || win.isShow == false || win.gameObject == null || win.gameObject.activeSelf == false)
            {
                continue;
            }
            activeWinList.Add(win);
        }

        if (activeWinList.Count <= 0)
        {
            return;
        }

        // A single window already at or above the layer root depth keeps its depth unless
        // needReshDepth asks for a refresh.
        if (activeWinList.Count == 1 && activeWinList[0].winDepth >= rootDepth && activeWinList[0].needReshDepth == false)
        {
            return;
        }

        if (activeWinList.Count >= 2)
        {
            activeWinList.Sort(sortHandler);
        }

        int len = activeWinList.Count;

        for (int i = 0; i < len; i++)
        {
            var win = activeWinList[i];
            win.SortWin(rootDepth + 1000 * i);
        }
    }

    /// <summary>
    /// 窗口排序回调处理
    /// </summary>
    /// <param name="win1"></param>
    /// <param name="win2"></param>
    /// <returns></returns>
    private int sortHandler(Windows win1, Windows win2)
    {
        // Windows are ordered by activeTime ascending; equal times return 0, and List.Sort does
        // not keep their previous order.
        double tt1 = win1.activeTime;
        double tt2 = win2.activeTime;

        if (tt1 > tt2)
        {
            return 1;
        }
        else if (tt1 < tt2)
        {
            return -1;
        }

        return 0;
    }


    /// <summary>
    /// 检测窗口是否需要被销毁
    /// </summary>
    public void CheckDispose()
    {
        _tempHash.Clear();

        ArrayList winRemoveList = new ArrayList();
        // Server time, matching the removeTime stamped in RealyCloseWin.
        double ct = ServerTimeManager.instance.curTime;

        double removeTime = 0;

        ArrayList winList = new ArrayList(_winDepot.Values);

        for (int i = 0; i < winList.Count; i++)
        {        
            Windows winClass = winList[i] as Windows;

            int winId = winClass.winId;

            //重复处理
            if (_tempHash.ContainsKey(winId))
            {
                continue;
            }
            _tempHash.Add(winId, true);

            //not active 
            if (winClass.isAlive == false)
            {
                removeTime = ct - winClass.removeTime;

                // A keepTime of -1 exempts a dead window from destruction here, whatever the
                // elapsed time or device.
                if (winClass.keepTime != -1)
                {
                   
                    // For example, removeTime 100, current time 130 and keepTime 20 give 30 > 20,
                    // so the window is destroyed; at keepTime 40 it survives.
                    if (removeTime > winClass.keepTime)//玩家有些脑残的行为频繁开关窗口 配置表中的keepTime就需要注意了
                    {
                        winRemoveList.Add(winClass);
                    }
                    else if (PlatformManager.instance.IsLowIphone())  //低配手机显存优化
                    {
                        // On low-end iPhones every dead window with a keepTime other than -1 is
                        // destroyed without waiting for keepTime.
                        winRemoveList.Add(winClass);
                    }
                }             
            }              
        }

        _tempHash.Clear();


        if (winRemoveList.Count <= 0)
        {
            return ;
        }

        // Windows are collected first and killed afterwards, so the scan above is finished before
        // KillWin removes entries from _winDepot.
        for (int i = 0, Lenth = winRemoveList.Count; i < Lenth;i++ )
        {
            var winClass = winRemoveList[i] as Windows;

            KillWin(winClass);
        }

        winRemoveList.Clear();
    }

    /// <summary>
    /// True as soon as any listed prefab has a live instance; names without an instance are
    /// skipped.
    /// </summary>
    public bool CheckHasViewShow(System.String[] strList)
    {
        for (int i = 0, Lenth = strList.Length; i < Lenth; i++)
        {
            Windows winClass = GetWin(strList[i]);

            if (winClass != null && winClass.isAlive)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// A one-shot flag: the next Update sends FULL_SCREEN_WIN_CHANGE with true once and then clears
    /// it.
    /// </summary>
    public bool closeCamera = false;

    public void CheckCamera()
    {
        if (closeCamera == true)
        {
            closeCamera = false;

            EventManager.instance.SendEvent("FULL_SCREEN_WIN_CHANGE", null, true);
        }
    }

    /// <summary>
    /// 延迟控制
    /// </summary>
    private float _forzenTime = 0f;

	/// <summary>
	/// 窗口控值系统
	/// </summary>
	public void Update()
    {
        CheckCamera();

        // A parked open request runs before the queue and returns early, so no queued request is
        // handled in that frame; it also ignores _forzenTime.
        if (_nextFrameOpen!=null)
        {
            GameObject layerType = _nextFrameOpen.layerType;
            System.Object data = _nextFrameOpen.openData;
            Action<Windows> back = _nextFrameOpen.back;
            System.Object openParam = _nextFrameOpen.openParam;
            string openPrefab = _nextFrameOpen.prefab;
            _nextFrameOpen = null;
            instance.RealyOpenWin(openPrefab, layerType, data, back, openParam);
            return;
        }
        
        if (_openList.Count <= 0)
        {
            return ;
        }

        float updateTime = TimeUtil.unscaledTime;

        // While frozen by an open, delayClose or load, queued requests wait, which is what spaces
        // out the two halves of a close.
        if (updateTime < _forzenTime)
        {
            return ;
        }

        // Exactly one request is taken per frame, from the front of the queue.
        WindowsOperData win = _openList[0];
        _openList.RemoveAt(0);

        int state = win.state;
        string prefab = win.prefab;

        if (state == WindowsOperData.OPEN_STATE)
        {
            //转移到下一帧创建面板，解决打开窗口等待时间太长的问题
            _nextFrameOpen = win;
            // WINDOW_LIFE_READY_OPEN is sent one frame before the window is created, together with
            // the background flag.
            EventManager.instance.SendEvent("WINDOW_LIFE_READY_OPEN", null, prefab, CheckNeedWindowBg(prefab, win.layerType));
        }
        else if (state == WindowsOperData.DELAY_CLOSE_STATE)
        {
            instance.CloseWinDelayControl(prefab, win.closeParam);
        }
        else if (state == WindowsOperData.CLOSE_STATE)
        {
            instance.RealyCloseWin(prefab, win.rightNowKill, win.closeParam);
            // After a real close the freeze is cleared, so the next queued request can run on the
            // following frame.
            _forzenTime = TimeUtil.unscaledTime;
        }

        win = null;
    }

    /// <summary>
    /// Decides whether a window needs a background. UI and TOP_UI always do, EFFECT only for
    /// ConfirmBoxPanel, and TIPS for everything except the three listed tooltip panels, matched as
    /// substrings of the prefab path. Any other layer, and an empty prefab, get false.
    /// </summary>
    private bool CheckNeedWindowBg(string prefab, GameObject layerType)
    {
        if(string.IsNullOrEmpty(prefab))
        {
            return false;
        }

        if(layerType == LayerManager.instance.UI || layerType == LayerManager.instance.TOP_UI)
        {
            return true;
        }

        if (layerType == LayerManager.instance.EFFECT && prefab.Contains("ConfirmBoxPanel.prefab"))
        {
            return true;
        }

        if (layerType == LayerManager.instance.TIPS)
        {
            if (prefab.Contains("UIFlyWordPanel.prefab"))
            {
                return false;
            }
            if (prefab.Contains("ItemGridTooltip.prefab"))
            {
                return false;
            }
            if (prefab.Contains("CommonToolTip.prefab"))
            {
                return false;
            }
            return true;
        }

        return false;
    }
}
