/*
 * Tracks the open, shown and event-registered flags of a UI window and lays out the depths of the
 * UIPanel components under it. RefreshPanelList records each panel's original depth as an offset.
 * SortWin then puts every panel at the window's base depth plus that offset, so the panels keep
 * their relative order whatever base depth the window gets. Recall and DelayRemoveComplete hand
 * closing back to WinsManager.instance. Dispose drops registered events, the Lua data and the
 * panel records.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 窗口基类
/// 生命周期由WinsManager驱动：InitWins(创建一次) -> RealShowWin/OpenWins/AddEvent(打开) -> HideWin/ShowWin(隐藏显示)
/// -> DelayRemove(关闭特效) -> RemoveEvent/Remove/RealHideWin(关闭) -> Dispose(超过keepTime后销毁)
/// </summary>
public class Windows : MonoBehaviour
{
	//关闭后保留的时间（ServerTimeManager时间 毫秒） -1为不自动销毁
	public double keepTime = 60000;
	//UI/TOP_UI层打开后冻结窗口队列的时间（秒）
	public float openForzen = 0;
	//关闭特效的时间（秒） 大于0时关闭前先调用DelayRemove
	public float delayClose = 0;

	//窗口是否处于打开状态
	protected bool _isAlive = false;
	private bool _isShow = false;
	//事件是否已注册
	private bool _isAddEvent = false;
	/// <summary>
	/// True until SortWin runs, and set again whenever RefreshPanelList finds a panel it has no
	/// offset for.
	/// </summary>
	private bool _needReshDepth = true;
	//面板相对窗口的原始深度
	private Dictionary<UIPanel, int> _panelDepth = new Dictionary<UIPanel, int>();

	//prefab路径 窗口的唯一标识
	public string winName { get; set; }
	//SnManager分配的唯一id
	public int winId { get; set; }
	//窗口所在的层级节点
	public GameObject layerType { get; set; }
	//活跃时间 用于排序
	public double activeTime { get; set; }
	//关闭时的服务器时间 0为下次检测时立即销毁
	public double removeTime { get; set; }
	/// <summary>
	/// Base depth last passed to SortWin; OpenWinsEffectComplete reuses it after collecting the
	/// panels again.
	/// </summary>
	public int winDepth { get; set; }
	public int WinUpdateId { get; set; }
	//窗口数据（供Lua存放）
	public Hashtable hash { get; set; } = new Hashtable();
	public List<UIPanel> panelList { get; set; } = new List<UIPanel>();

	public bool needReshDepth { get { return _needReshDepth; } }
	public bool isShow { get { return _isShow; } }
	public bool isAlive { get { return _isAlive; } }

	protected virtual void Awake()
	{
	}

	protected virtual void Start()
	{
	}

	//打开状态的窗口被重新激活时 补注册事件
	private void OnEnable()
	{
		if (_isAlive && !_isAddEvent)
		{
			AddEvent();
		}
	}

	//NGUI UIRoot.Broadcast("OnLocalize") 切换语言
	protected virtual void OnLocalize()
	{
	}

	//窗口创建后初始化一次
	public virtual void InitWins()
	{
		RefreshPanelList();
	}

	/// <summary>
	/// Marks the window open without running OpenWins or its overrides.
	/// </summary>
	public void SetAliveTrue()
	{
		_isAlive = true;
	}

	public virtual void OpenWins(object data = null, object openParam = null)
	{
		_isAlive = true;
	}

	//打开特效完成 重新收集面板并排序深度
	public void OpenWinsEffectComplete()
	{
		RefreshPanelList();
		SortWin(winDepth);
	}

	//全局更新（WinsManager.updateAllWin）
	public virtual void GUpdateWins(string updateType, object data)
	{
	}

	//按WinUpdateId更新（WinsManager.UpdateOneWins）
	public virtual void UpdateWins(int winUpdateId, int cmd, object data)
	{
	}

	public void RealShowWin()
	{
		_isShow = true;
		// SetActive(true) on an inactive object triggers OnEnable, which registers events again if
		// the window is open and unregistered.
		if (!gameObject.activeSelf)
		{
			gameObject.SetActive(true);
		}
	}

	public void RealHideWin()
	{
		_isShow = false;
		if (gameObject.activeSelf)
		{
			gameObject.SetActive(false);
		}
	}

	public virtual void ShowWin(object param = null)
	{
		RealShowWin();
	}

	public virtual void HideWin(object param = null)
	{
		RealHideWin();
	}

	public virtual void AddEvent()
	{
		// Overrides must call base.AddEvent and base.RemoveEvent so that _isAddEvent matches the
		// real registration; OnEnable and Dispose decide from this flag.
		_isAddEvent = true;
	}

	public virtual void RemoveEvent()
	{
		_isAddEvent = false;
	}

	//回收窗口：关闭并在下次检测时销毁
	public void Recall()
	{
		WinsManager.instance.CloseWin(winName, true);
	}

	//关闭特效开始
	public virtual void DelayRemove(object closeParam = null)
	{
	}

	//关闭特效完成 立即真正关闭
	public void DelayRemoveComplete(object closeParam)
	{
		WinsManager.instance.RealyCloseWin(winName, false, closeParam);
	}

	public virtual void Remove(object closeParam = null)
	{
		// Overrides must call the base so that isAlive turns false; OnEnable relies on it.
		_isAlive = false;
	}

	//销毁前释放
	public virtual void Dispose()
	{
		if (_isAddEvent)
		{
			RemoveEvent();
		}
		_isAlive = false;
		if (hash != null)
		{
			hash.Clear();
		}
		// A new list is assigned rather than the old one cleared, so a list handed out earlier
		// through panelList keeps its contents.
		panelList = new List<UIPanel>();
		_panelDepth.Clear();
	}

	//设置窗口深度 面板深度 = depth + 面板原始深度
	public void SortWin(int depth)
	{
		winDepth = depth;
		if (panelList == null)
		{
			return;
		}
		foreach (UIPanel panel in panelList)
		{
			if (panel == null)
			{
				continue;
			}
			int offset;
			// A panel with no recorded offset, for example one added to panelList from outside,
			// takes its current depth as its offset. Example: offsets 0 and 2 with SortWin(100)
			// give depths 100 and 102, and a later SortWin(200) gives 200 and 202.
			if (!_panelDepth.TryGetValue(panel, out offset))
			{
				offset = panel.depth;
				_panelDepth[panel] = offset;
			}
			panel.depth = depth + offset;
		}
		_needReshDepth = false;
	}

	//重新收集窗口下的所有面板（含未激活的） 有新面板时需要重排深度
	public void RefreshPanelList()
	{
		// Known panels keep their old offsets because their current depth already includes the
		// base depth. Reading it again would add the base twice on the next SortWin. Panels no
		// longer under the window are dropped.
		Dictionary<UIPanel, int> oldDepth = _panelDepth;
		_panelDepth = new Dictionary<UIPanel, int>();
		panelList = new List<UIPanel>(GetComponentsInChildren<UIPanel>(true));
		foreach (UIPanel panel in panelList)
		{
			int offset;
			if (!oldDepth.TryGetValue(panel, out offset))
			{
				offset = panel.depth;
				_needReshDepth = true;
			}
			_panelDepth[panel] = offset;
		}
	}

	//按名字查找子节点（先按路径 再深度优先） 找不到返回null
	public GameObject getChild(string name)
	{
		// With a plain name, transform.Find looks only at direct children; a slash-separated name
		// is read as a path below this window.
		Transform child = transform.Find(name);
		if (child == null)
		{
			// Otherwise a depth-first search over all descendants returns the first match in child
			// order.
			child = FindChild(transform, name);
		}
		return child != null ? child.gameObject : null;
	}

	private static Transform FindChild(Transform parent, string name)
	{
		for (int i = 0; i < parent.childCount; i++)
		{
			Transform child = parent.GetChild(i);
			if (child.name == name)
			{
				return child;
			}
			child = FindChild(child, name);
			if (child != null)
			{
				return child;
			}
		}
		return null;
	}
}
