// Stand-in for SLua's generated binders of the NGUI types that BindCustom lists (src/SLua/BindCustom.cs): each registers its type by reflection.
using System;
using SLua;

public class Lua_UIEventListener : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(UIEventListener), "UIEventListener");
	}
}

public class Lua_EventDelegate : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(EventDelegate), "EventDelegate");
	}
}

public class Lua_UIAtlas : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(UIAtlas), "UIAtlas");
	}
}

public class Lua_NGUITools : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(NGUITools), "NGUITools");
	}
}

public class Lua_NGUIMath : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(NGUIMath), "NGUIMath");
	}
}

public class Lua_UIRect : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(UIRect), "UIRect");
	}
}

public class Lua_UIWidget : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(UIWidget), "UIWidget");
	}
}

public class Lua_NGUIText : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(NGUIText), "NGUIText");
	}
}

public class Lua_UIFont : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(UIFont), "UIFont");
	}
}

public class Lua_UIRoot : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(UIRoot), "UIRoot");
	}
}

public class Lua_UIRect_AnchorPoint : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(UIRect.AnchorPoint), "UIRect.AnchorPoint");
	}
}

public class Lua_UIPanel : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(UIPanel), "UIPanel");
	}
}

public class Lua_UIBasicSprite : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(UIBasicSprite), "UIBasicSprite");
	}
}

public class Lua_UITexture : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(UITexture), "UITexture");
	}
}

public class Lua_UISprite : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(UISprite), "UISprite");
	}
}

public class Lua_UILabel : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(UILabel), "UILabel");
	}
}

public class Lua_UITable : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(UITable), "UITable");
	}
}

public class Lua_UITableSimple : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(UITableSimple), "UITableSimple");
	}
}

public class Lua_UIGrid : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(UIGrid), "UIGrid");
	}
}

public class Lua_UIProgressBar : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(UIProgressBar), "UIProgressBar");
	}
}

public class Lua_UISlider : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(UISlider), "UISlider");
	}
}

public class Lua_EventDelegate_Parameter : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(EventDelegate.Parameter), "EventDelegate.Parameter");
	}
}

public class Lua_SpringPanel : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(SpringPanel), "SpringPanel");
	}
}

public class Lua_UICamera : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(UICamera), "UICamera");
	}
}

public class Lua_UIToggle : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(UIToggle), "UIToggle");
	}
}

public class Lua_UIScrollView : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(UIScrollView), "UIScrollView");
	}
}

public class Lua_UICenterOnChild : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(UICenterOnChild), "UICenterOnChild");
	}
}

public class Lua_UIInput : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(UIInput), "UIInput");
	}
}

public class Lua_UIAnchor : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(UIAnchor), "UIAnchor");
	}
}

public class Lua_UIDragScrollView : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(UIDragScrollView), "UIDragScrollView");
	}
}

public class Lua_UIPlayTween : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(UIPlayTween), "UIPlayTween");
	}
}

public class Lua_UITweener : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(UITweener), "UITweener");
	}
}

public class Lua_TweenRotation : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(TweenRotation), "TweenRotation");
	}
}

public class Lua_TweenColor : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(TweenColor), "TweenColor");
	}
}

public class Lua_TweenAlpha : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(TweenAlpha), "TweenAlpha");
	}
}

public class Lua_TweenScale : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(TweenScale), "TweenScale");
	}
}

public class Lua_TweenPosition : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(TweenPosition), "TweenPosition");
	}
}

public class Lua_TweenFillAmount : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(TweenFillAmount), "TweenFillAmount");
	}
}

public class Lua_System_Collections_Generic_List_1_EventDelegate : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(System.Collections.Generic.List<EventDelegate>), "System.Collections.Generic.List_1_EventDelegate");
	}
}
