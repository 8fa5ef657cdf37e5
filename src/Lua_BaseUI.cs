using System;
using SLua;

// SLua binder of BaseUI: registers its public members by reflection.
public class Lua_BaseUI : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(BaseUI), "BaseUI");
	}
}
