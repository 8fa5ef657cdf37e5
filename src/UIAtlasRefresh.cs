/*
 * One-shot component: on Awake it refreshes the panel of the widget on its GameObject, if there is
 * one, then destroys only itself.
 */
using UnityEngine;

/// <summary>
/// 图集刷新：加到换了图集的UISprite上，刷新它所在的面板（重建DrawCall），完成后移除自己
/// </summary>
public class UIAtlasRefresh : MonoBehaviour
{
	void Awake()
	{
		UIWidget widget = GetComponent<UIWidget>();
		if (widget != null && widget.panel != null)
		{
			widget.panel.Refresh();
		}
		Destroy(this);
	}
}
