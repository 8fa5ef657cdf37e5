/*
 * Moves an NGUI anchor up so that a focused text input stays above the on-screen keyboard. Start
 * gathers the UIInput children of targetObject (or of this object) and prepares a disabled
 * UIAnchor. Every tenth frame, Update checks whether one of those inputs has focus and measures
 * the keyboard for the platform. It subtracts the focused label's screen height and either writes
 * the result to the anchor's pixelOffset.y or hands it, with the anchor, to the Lua callback set
 * by SetLuaF. isNew and lastHeight carry state from one poll to the next.
 */
using UnityEngine;
using System;
using SLua;

public class KeyboardTest : MonoBehaviour {

	/// <summary>
	/// Collected once in Start, so inputs created later are not checked for focus.
	/// </summary>
	private UIInput[]						list;
	public UIAnchor							anchor;
	public UIAnchor							inputAnchor;
	/// <summary>
	/// Screen position of the focused label, captured on the first poll after focus is gained and
	/// kept until focus is lost.
	/// </summary>
	private Vector3							oriV3 = new Vector3(0, 0, 0);
	private float							height = 0;
	private float							frameCount = 0;
	private LuaFunction luaF;
	private float							lastHeight;
	private int								textHeight = 0;
	public bool								CalTextHeight = true;
	public GameObject						targetObject = null;
	private bool							isNew = false;
		
	/// <summary>
	/// Android handles are created on the first keyboard query and reused after that.
	/// </summary>
	private AndroidJavaClass				UnityClass;
	private AndroidJavaObject				View;
	private AndroidJavaObject				Rct;

	void onDestroy()
	{
		luaF = null;
	}

	public void SetLuaF(LuaFunction fun)
	{
		luaF = fun;
	}

	void Start () {
        GameObject obj = gameObject;
        if (targetObject != null)
        {
            obj = targetObject;
        }
		list = obj.GetComponentsInChildren<UIInput>();

		anchor = gameObject.GetComponent<UIAnchor>();
		if (anchor == null)
		{
			anchor = gameObject.AddComponent<UIAnchor>();
		}
		// Lets the anchor reapply pixelOffset whenever it changes.
		anchor.runOnlyOnce = false;

		// 如果不判断enable会报错(UI刷新相关)
		anchor.enabled = false;
	}

	bool GetIsFcous()
	{
		if (UIInput.selection != null) {
			for (int i = 0; i < list.Length; i++) {
				if (list[i] == UIInput.selection) {
					return true;
				}
			}
			return false;
		}

		return false;
	}

	

	void Update ()
	{
        frameCount += 1;
		// Polls only on frames 10, 20, 30 and so on.
		if (frameCount % 10 != 0)
		{
			return;
		}

		if (anchor == null)
		{
			return;
		}
			
		if (GetIsFcous()) {
			float temphight = lastHeight;

			// worldCorners[0] is the label's bottom-left corner, so its y is the label's bottom
			// edge in screen pixels.
			var worldPos = CameraManager.instance.ui_camera.WorldToScreenPoint (UIInput.selection.label.worldCorners [0]);
			if (!isNew)
			{
				oriV3 = worldPos;
				isNew = true;
			}
			
			if (Application.platform == RuntimePlatform.Android)
			{
				float CheckHeight = AndroidGetKeyboardHeight();

				// The raw height is scaled by Screen.height over PlatformManager's screenHeight,
				// so a ratio of 1 leaves it unchanged.
				height = CheckHeight;
				//当屏幕不是1:1的情况下 height容易报错
				//计算一下屏幕比例
				height = height * ((float)Screen.height / (float)PlatformManager.instance.screenHeight);
			}
			else if (Application.platform == RuntimePlatform.IPhonePlayer)
			{
				float CheckHeight = IOSGetKeyboardHeight();
				height = CheckHeight;
			}
			else
			{
				height = 0;
			}

			//偏移超过原UI坐标高度 则 直接设置为0
			if (oriV3.y > height)
			{
				// A label already above the keyboard needs no offset. For example, a label at y
				// 700 with a keyboard of 600 gives 0.
				height = 0;
			}
			else
			{
				// The offset is the gap between keyboard top and label. For example, a label at
				// 200 with a keyboard of 600 gives 400.
				height = Math.Abs(oriV3.y - height);
			}

			//处理从输入切其他输入框（相当于隐藏键盘）
			if (temphight > height)
			{
				// Drops of 50 or less are ignored. For example, going from 400 to 370 keeps 400,
				// so small changes while switching inputs do not move the UI.
				var changetHeight = temphight - height;
				if (changetHeight <= 50)
				{
					height = temphight;
				}
			}
		}
		else
		{
			height = 0;

			isNew = false;
		}
			

		if (luaF == null) {
			// The anchor is written only when the value changes.
			if (height != anchor.pixelOffset.y)
			{
				if (height == 0)
				{
					anchor.pixelOffset.y = 0;
				}
				anchor.pixelOffset.y = height;
				lastHeight = height;
			}
			
			if (!anchor.enabled)
			{
				//设置在第一帧会出问题
				anchor.enabled = true;
			}
		} else {
			// With a Lua callback set, the anchor is not changed here; the callback receives the
			// height and the anchor.
			lastHeight = height;
			luaF.call (height,anchor);
    	}
	}

	public int AndroidGetKeyboardHeight()
	{
		if (UnityClass == null)
		{
			UnityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			View = UnityClass.GetStatic<AndroidJavaObject>("currentActivity").Get<AndroidJavaObject>("mUnityPlayer").Call<AndroidJavaObject>("getView");
			Rct = new AndroidJavaObject("android.graphics.Rect");
		}
			
		// The visible frame excludes the keyboard, so screen height minus frame height gives the
		// keyboard height.
		View.Call("getWindowVisibleDisplayFrame", Rct);
		int ViewHight = Rct.Call<int>("height");

		int CheckHeight = PlatformManager.instance.screenHeight - ViewHight;
		textHeight = AndroidBright.instance.androidCall.CallStatic<int>("GetTextViewHeight");
		textHeight = textHeight + 10;
		AndroidBright.instance.androidCall.CallStatic("hideBottomUIMenu");
		if (CalTextHeight)
		{
            // Adds the Java-side text view height plus 10 pixels of margin.
            return CheckHeight + textHeight;
        }
		return CheckHeight;
        
    }

	public float IOSGetKeyboardHeight()
	{
        return 0;
    }
}
