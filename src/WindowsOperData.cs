using System;
using UnityEngine;

/// <summary>
/// One pending request to open or close a window, carrying its prefab, data and callback.
/// </summary>
public class WindowsOperData
{
    /// <summary>
    /// Values for state; they are static but not readonly, so they can be reassigned at runtime.
    /// </summary>
    public static int OPEN_STATE = 1;
    public static int DELAY_CLOSE_STATE = 2;
    public static int CLOSE_STATE = 3;

    //处理状态
    public int state;
    //是窗口
    public string prefab;
    //说明窗口 要直接立即 这样子退出
    public bool rightNowKill;
    //用于紧急处理 窗口的cd
    public object closeParam;
    //展示的数据，已经被赋值过的
    public object openData;
    //用于生成窗口的时候的参数
    public object openParam;
    //用于规定窗口展示数量的类型，如下boss 精英等等
    public GameObject layerType;
    //用于喊会调
    public Action<Windows> back;
}
