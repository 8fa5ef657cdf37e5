using System;
using SLua;

// SLua binder of CustomMediaPlayerCtrl: registers its public members by reflection.
public class Lua_CustomMediaPlayerCtrl : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(CustomMediaPlayerCtrl), "CustomMediaPlayerCtrl");
	}
}
