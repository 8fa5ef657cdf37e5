/*
 * Turns a UI widget into a click target that opens a Lua tooltip. Start sizes a BoxCollider to the
 * widget and hooks the click. On each click the localized title and content are joined with a
 * newline and sent to the Lua OpenCommonToolTip as a table with desc and parent.
 */
using System;
using GameFrameWork;
using SLua;
using UnityEngine;

public class LuaToolTips : MonoBehaviour
{
	public string titleFile = string.Empty;
	public string titleKey = string.Empty;
	public string contentFile = string.Empty;
	public string contentKey = string.Empty;

	private BoxCollider _boxCollider;

	private string _titleValue = string.Empty;
	private string _contentValue = string.Empty;
	private string _targetValue = string.Empty;

	private void Start()
	{
		UIWidget uiWidget = gameObject.GetComponent<UIWidget>();
		// A widget is required; without one, no collider or click handler is set up.
		if(uiWidget == null)
			return;
		this._boxCollider = gameObject.GetComponent<BoxCollider>();
		if(this._boxCollider == null)
		{
			this._boxCollider = gameObject.AddComponent<BoxCollider>();
		}
		this._boxCollider.size = new Vector2(uiWidget.width,uiWidget.height);
	    UIEventListener.Get(gameObject).onClick = ClickHandler;
	}
	
	private void ClickHandler(GameObject gameObject)
	{
		// Each value is cached after the first lookup and fetched again only while it is still
		// empty.
		if(String.IsNullOrEmpty(this._titleValue))
		{
			this._titleValue = XLocalizationManager.instance.GetValue(titleFile, titleKey);
		}
		if(String.IsNullOrEmpty(this._contentValue))
		{
			this._contentValue = XLocalizationManager.instance.GetValue(contentFile, contentKey);
		}
		if(String.IsNullOrEmpty(this._targetValue))
		{
			this._targetValue = this._titleValue + "\n" + this._contentValue;
		}
		LuaTable dataTable = LuaManager.CreatLuaTable();
		dataTable["desc"] = this._targetValue;
		// The parameter shadows the component's own gameObject, so parent is the object passed in
		// by the click listener.
		dataTable["parent"] = gameObject;
		LuaTable tt = LuaManager.GetLuaGamePublicManager();
		LuaFunction luaFunction = tt["OpenCommonToolTip"] as LuaFunction;
		luaFunction.call(tt, dataTable);
	}
}
