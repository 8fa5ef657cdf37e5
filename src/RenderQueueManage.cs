/*
 * Keeps the render queue of materials not drawn by NGUI just above one draw call of the enclosing
 * UIPanel. Start locates the panel, and LateUpdate re-applies the queue whenever the chosen draw
 * call's queue differs from _lastQueue. The public setters re-apply immediately. Materials given
 * to SetRenderMaterials take precedence over the materials of child renderers.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 渲染队列管理：让特效、模型等非NGUI的材质排到所在NGUI面板的某个DrawCall之上
/// renderQueue = DrawCall的renderQueue + depth（drawCallID小于0或越界时取面板最后一个DrawCall）
/// </summary>
public class RenderQueueManage : MonoBehaviour
{
	//所在的面板（RefreshPanel时向上查找）
	public UIPanel panel;
	//相对DrawCall的队列偏移
	public int depth = 1;
	//参照的DrawCall序号
	public int drawCallID = -1;
	//修改共享材质（否则修改Renderer自己的材质实例）
	public bool isSharedMaterial = false;

	//指定的材质 为空时使用子节点所有Renderer的材质
	private Material[] _materials;
	private int _lastQueue = -1;

	void Start()
	{
		RefreshPanel();
	}

	//面板的DrawCall每帧可能变化 队列变了就重新设置
	void LateUpdate()
	{
		if (GetRenderQueue() != _lastQueue)
		{
			refreshRenderQueue();
		}
	}

	//重新查找所在面板并刷新队列
	public void RefreshPanel()
	{
		panel = UIPanel.Find(transform);
		refreshRenderQueue();
	}

	//排到指定序号的DrawCall之上
	public void FillDrawCall(int id)
	{
		drawCallID = id;
		refreshRenderQueue();
	}

	//指定要管理的材质
	public void SetRenderMaterials(Material[] materials)
	{
		_materials = materials;
		refreshRenderQueue();
	}

	public void refreshRenderQueue()
	{
		_lastQueue = GetRenderQueue();
		int queue = _lastQueue + depth;
		if (_materials != null)
		{
			foreach (Material material in _materials)
			{
				if (material != null)
				{
					material.renderQueue = queue;
				}
			}
			return;
		}
		// Passing true includes inactive children. The non-shared branch changes each renderer's
		// own material instance, not the shared asset.
		foreach (Renderer render in GetComponentsInChildren<Renderer>(true))
		{
			Material material = isSharedMaterial ? render.sharedMaterial : render.material;
			if (material != null)
			{
				material.renderQueue = queue;
			}
		}
	}

	private int GetRenderQueue()
	{
		if (panel == null)
		{
			// Without a panel the base is 3000, so the default depth of 1 gives 3001.
			return 3000;
		}
		List<UIDrawCall> drawCalls = panel.drawCalls;
		if (drawCalls.Count == 0)
		{
			return panel.startingRenderQueue;
		}
		// An out-of-range id falls back to the last draw call. drawCallID 5 with 3 draw calls uses
		// index 2.
		int id = (drawCallID < 0 || drawCallID >= drawCalls.Count) ? drawCalls.Count - 1 : drawCallID;
		return drawCalls[id].renderQueue;
	}
}
