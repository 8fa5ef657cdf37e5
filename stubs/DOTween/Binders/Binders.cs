// Stand-in for SLua's generated binders of the DOTween types that BindCustom lists (src/SLua/BindCustom.cs): each registers its type by reflection.
using System;
using SLua;

public class Lua_DG_Tweening_ShortcutExtensions : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(DG.Tweening.ShortcutExtensions), "DG.Tweening.ShortcutExtensions");
	}
}

public class Lua_DG_Tweening_TweenSettingsExtensions : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(DG.Tweening.TweenSettingsExtensions), "DG.Tweening.TweenSettingsExtensions");
	}
}

public class Lua_DG_Tweening_PathType : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(DG.Tweening.PathType), "DG.Tweening.PathType");
	}
}

public class Lua_DG_Tweening_PathMode : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(DG.Tweening.PathMode), "DG.Tweening.PathMode");
	}
}

public class Lua_DG_Tweening_Ease : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(DG.Tweening.Ease), "DG.Tweening.Ease");
	}
}

public class Lua_DG_Tweening_Core_ABSAnimationComponent : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(DG.Tweening.Core.ABSAnimationComponent), "DG.Tweening.Core.ABSAnimationComponent");
	}
}

public class Lua_DG_Tweening_DOTweenPath : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(DG.Tweening.DOTweenPath), "DG.Tweening.DOTweenPath");
	}
}

public class Lua_DG_Tweening_DOTween : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(DG.Tweening.DOTween), "DG.Tweening.DOTween");
	}
}

public class Lua_DG_Tweening_DOTweenAnimation : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(DG.Tweening.DOTweenAnimation), "DG.Tweening.DOTweenAnimation");
	}
}

public class Lua_DG_Tweening_Tween : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(DG.Tweening.Tween), "DG.Tweening.Tween");
	}
}

public class Lua_DG_Tweening_Sequence : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(DG.Tweening.Sequence), "DG.Tweening.Sequence");
	}
}

public class Lua_DG_Tweening_TweenExtensions : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(DG.Tweening.TweenExtensions), "DG.Tweening.TweenExtensions");
	}
}
