/*
 * Shows a shared alert popup with one or two buttons. Both Call methods create one GameAlert
 * prefab copy on first use and keep it in a static field. They pack the text, callback, click
 * parameter and button count into a Hashtable and hand it to WinsManager, which opens it on the
 * EFFECT layer. On open, OpenWins stores that table and InitData fills the labels, showing the
 * second button only in the two-button form. The main button invokes the stored callback with the
 * click parameter, and the second button closes the window without calling it.
 */
using UnityEngine;
using System.Collections;
using GameFrameWork;
using System;
using SLua;

public class GameAlert : Windows {
	/// <summary>
	/// One instance shared by both Call methods; DestoryAlertWindow sets it back to null so the
	/// next call instantiates a fresh copy.
	/// </summary>
	private static GameObject _alertWindows = null;

	public UILabel TxtContent;
	public UISprite Btn;
	public UISprite Btn1;
	public UIGrid Grid;
	public UILabel ButtonLabel;
	public UILabel ButtonLabel1;
	private Hashtable _data;
	private object _clickParam;

	/// <summary>
	/// 用于创建游戏提示，只有一个按钮
	/// </summary>
	/// <param name="content">提示内容</param>
	/// <param name="btnContent">按钮内容</param>
	/// <param name="clickAlertBtn">点击要处理的事件</param>
	/// <param name="clickParam">点击按钮要传的参数</param>
	public static void CallAlertWindow( string content , string btnContent , System.Action<object> clickAlertBtn , string clickParam = null){
		if (_alertWindows == null) {
			GameObject window = Resources.Load<GameObject> ("UI/Alert/GameAlert");
			_alertWindows = (GameObject)GameObject.Instantiate (window);
		}
		System.Action<object> action = clickAlertBtn;
		Hashtable gameData = new Hashtable ();
		gameData.Add ("content", content);
		gameData.Add ("btnContent",btnContent);
		gameData.Add ("action", action);
		gameData.Add ("clickParam",clickParam);
		// Type 1 makes InitData hide Btn1; CallAlertWindowTwo stores 2 instead, which shows it.
		gameData.Add ("type",1);
		WinsManager.instance.RealyOpenWin (GameAlert._alertWindows, "UI/Alert/GameAlert.prefab", LayerManager.instance.EFFECT, gameData);
	}

	/// <summary>
	/// 用于创建游戏提示，带有两个按钮
	/// </summary>
	/// <param name="content">提示内容</param>
	/// <param name="btnContent">第一个按钮内容</param>
	/// <param name="clickAlertBtn">点击要处理的事件</param>
	/// <param name="clickParam">点击按钮要传的参数</param>
	public static void CallAlertWindowTwo( string content , string btnContent , System.Action<object> clickAlertBtn , string clickParam = null){
		if (_alertWindows == null) {
			GameObject window = Resources.Load<GameObject> ("UI/Alert/GameAlert");
			_alertWindows = (GameObject)GameObject.Instantiate (window);
		}
		System.Action<object> action = clickAlertBtn;
		Hashtable gameData = new Hashtable ();
		gameData.Add ("content", content);
		gameData.Add ("btnContent",btnContent);
		gameData.Add ("action", action);
		gameData.Add ("clickParam",clickParam);
		gameData.Add ("type",2);
		WinsManager.instance.RealyOpenWin (GameAlert._alertWindows, "UI/Alert/GameAlert.prefab", LayerManager.instance.EFFECT, gameData);
	}

    public static void DestoryAlertWindow()
    {
        // Clearing the field before closing makes the next Call method load and instantiate the
        // prefab again rather than reuse the closed one.
        _alertWindows = null;
        WinsManager.instance.CloseWin("UI/Alert/GameAlert.prefab", true);
    }
	
    protected override void Start()
    {
        base.Start();
        
		// Cancel is bound once here, while the main button is rebound in OpenWins on every open
		// because its callback comes from the per-open data.
		UIEventListener.Get (Btn1.gameObject).onClick =  CancelHandler;

    }
    
    public override void OpenWins(object obj = null, object openParam = null)
    {
    	base.OpenWins (obj, openParam);
    	_data = obj as Hashtable;
    	UIEventListener.Get (Btn.gameObject).onClick = ClickHandler;
    	InitData();
    }

	private void ClickHandler(GameObject obj)
	{
		// The main button does not close the window; any closing is left to the supplied callback.
		if (_data ["action"] != null) {
			(_data ["action"] as System.Action<object>).Invoke (_clickParam);
		}
	}

	private void CancelHandler(GameObject obj){
		WinsManager.instance.CloseWin ("UI/Alert/GameAlert.prefab", false);
	}
    
	private void InitData()
	{
		string content = _data ["content"] as string;
		string btnContent = _data ["btnContent"] as string;
		_clickParam = null;
		if (_data.ContainsKey("clickParam")) {
			_clickParam = _data ["clickParam"];
		}
		this.TxtContent.text = content;
		this.ButtonLabel.text = btnContent;
		// The unboxing cast assumes "type" holds an int, as both Call methods store it.
		int type = (int)_data["type"];
		if (type == 1) {
			this.Btn1.gameObject.SetActive(false);
		}else{
			this.Btn1.gameObject.SetActive(true);
			// The second button's label comes from the localization key loading10 rather than from
			// the caller.
			this.ButtonLabel1.text = XLocalizationManager.instance.GetResourcesLanguage("loading10");
		}
		this.Grid.Reposition ();
	}

}
