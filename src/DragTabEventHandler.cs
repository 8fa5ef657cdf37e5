/*
 * Turns this object's drag start and end messages into onDragTabEvent(true) and
 * onDragTabEvent(false); with no listener set, both do nothing.
 */
using UnityEngine;

/// <summary>
/// 标签页拖动事件：NGUI开始拖动时回调onDragTabEvent(true)，结束拖动时回调onDragTabEvent(false)
/// </summary>
public class DragTabEventHandler : MonoBehaviour
{
	public System.Action<bool> onDragTabEvent;

	void OnDragStart()
	{
		if (onDragTabEvent != null)
		{
			onDragTabEvent(true);
		}
	}

	void OnDragEnd()
	{
		if (onDragTabEvent != null)
		{
			onDragTabEvent(false);
		}
	}
}
