// Stand-in for NGUI's UIEventListener with the project's owner form: Get(go).onClick..., and Add(target, owner).addClick/addPress/addDrag, which pass the owner first.
using UnityEngine;

public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);
	public delegate void BoolDelegate(GameObject go, bool state);
	public delegate void FloatDelegate(GameObject go, float delta);
	public delegate void VectorDelegate(GameObject go, Vector2 delta);
	public delegate void ObjectDelegate(GameObject go, GameObject obj);
	public delegate void OwnerVoidDelegate(object owner, GameObject go);
	public delegate void OwnerBoolDelegate(object owner, GameObject go, bool state);
	public delegate void OwnerVectorDelegate(object owner, GameObject go, Vector2 delta);

	public object parameter;
	[System.NonSerialized] public object owner;
	[System.NonSerialized] public VoidDelegate onSubmit, onClick, onDoubleClick, onDragStart, onDragEnd;
	[System.NonSerialized] public BoolDelegate onHover, onPress, onSelect, onTooltip;
	[System.NonSerialized] public FloatDelegate onScroll;
	[System.NonSerialized] public VectorDelegate onDrag;
	[System.NonSerialized] public ObjectDelegate onDrop;
	[System.NonSerialized] public OwnerVoidDelegate addClick;
	[System.NonSerialized] public OwnerBoolDelegate addPress;
	[System.NonSerialized] public OwnerVectorDelegate addDrag;

	void OnSubmit() { if (onSubmit != null) onSubmit(gameObject); }
	/// <summary>
	/// Handlers run here even when the collider is off. NGUI's UIEventListener calls them only
	/// while the object's collider is enabled.
	/// </summary>
	void OnClick() { if (onClick != null) onClick(gameObject); if (addClick != null) addClick(owner, gameObject); }
	void OnDoubleClick() { if (onDoubleClick != null) onDoubleClick(gameObject); }
	void OnHover(bool isOver) { if (onHover != null) onHover(gameObject, isOver); }
	void OnPress(bool isPressed) { if (onPress != null) onPress(gameObject, isPressed); if (addPress != null) addPress(owner, gameObject, isPressed); }
	void OnSelect(bool selected) { if (onSelect != null) onSelect(gameObject, selected); }
	void OnScroll(float delta) { if (onScroll != null) onScroll(gameObject, delta); }
	void OnDragStart() { if (onDragStart != null) onDragStart(gameObject); }
	void OnDrag(Vector2 delta) { if (onDrag != null) onDrag(gameObject, delta); if (addDrag != null) addDrag(owner, gameObject, delta); }
	void OnDragEnd() { if (onDragEnd != null) onDragEnd(gameObject); }
	void OnDrop(GameObject go) { if (onDrop != null) onDrop(gameObject, go); }
	void OnTooltip(bool show) { if (onTooltip != null) onTooltip(gameObject, show); }

	// The object's own listener (the one with no owner), added when missing.
	public static UIEventListener Get(GameObject go)
	{
		return Find(go, null);
	}

	// The listener that owner keeps on target (one an owner), added when missing.
	public static UIEventListener Add(GameObject target, GameObject owner)
	{
		return Find(target, owner);
	}

	static UIEventListener Find(GameObject go, object owner)
	{
		foreach (UIEventListener l in go.GetComponents<UIEventListener>())
		{
			if (Equals(l.owner, owner))
				return l;
		}
		UIEventListener added = go.AddComponent<UIEventListener>();
		added.owner = owner;
		return added;
	}
}
