using System;
using SLua;

// SLua binder of GuideMask: registers its public members by reflection.
public class Lua_GuideMask : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(GuideMask), "GuideMask");
	}
}
