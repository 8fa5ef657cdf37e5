using System;
using SLua;

// SLua binder of SiegeTroopBase: registers its public members by reflection.
public class Lua_SiegeTroopBase : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(SiegeTroopBase), "SiegeTroopBase");
	}
}
