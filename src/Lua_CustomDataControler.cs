using System;
using SLua;

// SLua binder of CustomDataControler: registers its public members by reflection.
public class Lua_CustomDataControler : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(CustomDataControler), "CustomDataControler");
	}
}
