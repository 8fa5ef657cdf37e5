using System;
using System.Threading;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GameFrameWork;

/// <summary>
/// 线程Mono视图
/// </summary>
public class ThreadMonoBehavior : MonoBehaviour
{
    /// <summary>
    /// One worker thread serves every instance. It starts on SetUpdateFun or a queued update when
    /// none runs, and stops once nothing is enabled and the queue is empty.
    /// </summary>
    private static Thread _thread;
    private static List<ThreadMonoBehavior> _monos = new List<ThreadMonoBehavior>();
    private static Queue _updateList = Queue.Synchronized(new Queue());
    private Action<float, float> _onUpdateFun;                          //线程更新方法
    private static bool _isThreadRun = false;

    /// <summary>
    /// 静态线程更新器
    /// </summary>
    public static void StaticUpdate()
    {
        if (_monos.Count <= 0)
        {
            return;
        }

        // Loops over a copy, so an update that enables or disables a component does not change the
        // list being looped over.
        ThreadMonoBehavior[] ps = _monos.ToArray();
        for (int i = 0; i < ps.Length; i++)
        {
            ThreadMonoBehavior mono = ps[i];
            mono.CustomUpdate();
        }
    }

    /// <summary>
    /// 销毁线程
    /// </summary>
    public static void DestroyThread()
    {
        _updateList.Clear();
        _isThreadRun = false;

        if (_thread != null)
        {
            // The field is cleared and the loop flag is off, so the worker's loop returns and a
            // later SetUpdateFun or queued update starts a fresh thread.
            _thread = null;
        }
    }

    /// <summary>
    /// 初始化线程
    /// </summary>
    private static void InitThread()
    {
        if (_thread == null)
        {
            _isThreadRun = true;  //线程循环
            
            _thread = new Thread(ThreadExecuteUpdate);
            _thread.Start();
        }
    }

    /// <summary>
    /// 线程循环执行更新方法
    /// </summary>
    private static void ThreadExecuteUpdate()
    {
        while (_isThreadRun && _thread == Thread.CurrentThread)
        {
            if (_updateList.Count > 0)
            {
                try
                {
                    ThreadUpdateData curData = (ThreadUpdateData)_updateList.Dequeue();
                    if (curData.target != null)
                    {
                        // Runs on the worker thread, not Unity's main thread, using the frame
                        // times captured when the item was queued.
                        curData.onUpdateFun(curData.deltaTime, curData.unscaledDeltaTime);
                    }
                }
                catch (Exception e)
                {
                    if (_isThreadRun && !(e is ThreadAbortException))
                    {
						LogManager.instance.LogNormal("ThreadMonoBehavior异常：" + e.Message);
						LogManager.instance.LogNormal("ThreadMonoBehavior异常：" + e.StackTrace);
                    }
                    else
                    {
						LogManager.instance.LogNormal("ThreadMonoBehavior异常：" + e.Message);
						LogManager.instance.LogNormal("ThreadMonoBehavior异常：" + e.StackTrace);
                    }
                }
            }
            else
            {
                if (_monos.Count > 0)
                {
                    // About 30 polls per second while components are registered but nothing is
                    // queued.
                    Thread.Sleep(33);
                }
                else
                {
                    // Nothing is enabled, so this clears the queue and ends the loop.
                    DestroyThread();
                }
            }
        }
    }

    /// <summary>
    /// 添加更新方法
    /// </summary>
    protected void SetUpdateFun(Action<float, float> updateFun)
    {
        _onUpdateFun = updateFun;
        InitThread();
    }

    /// <summary>
    /// 清除更新方法
    /// </summary>
    protected void ClearUpdateFun()
    {
        _onUpdateFun = null;
    }

    protected virtual void Start()
    {
    }

    protected virtual void OnEnable()
    {
        _monos.Add(this);
    }

    protected virtual void OnDisable()
    {
        _monos.Remove(this);
    }

    /// <summary>
    /// 静态线程更新器
    /// </summary>
	virtual public void CustomUpdate()
    {
        AddUpdateToThread();
    }

    protected virtual void OnDestroy()
    {
        _monos.Remove(this);
        ClearUpdateFun();
    }
    /// <summary>
    /// 添加线程更新任务
    /// </summary>
    private void AddUpdateToThread()
    {
        // A component that never set an update function, or has cleared it, queues nothing.
        if (_onUpdateFun == null)
        {
            return;
        }

        InitThread();
        ThreadUpdateData item = new ThreadUpdateData();
        // Time values are read here on the main thread and passed along, because the worker thread
        // cannot read Unity's Time itself.
        item.deltaTime = Time.deltaTime;
        item.unscaledDeltaTime = Time.unscaledDeltaTime;
        item.onUpdateFun = _onUpdateFun;
        item.target = this;
        _updateList.Enqueue(item);
    }
}

/// <summary>
/// 线程更新数据
/// </summary>
class ThreadUpdateData
{
    public ThreadMonoBehavior target;
    public float deltaTime;
    public float unscaledDeltaTime;
    public Action<float, float> onUpdateFun;
}
