using System;
using SLua;

// SLua binder of RenderTexureUtils: registers its public members by reflection.
public class Lua_RenderTexureUtils : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(RenderTexureUtils), "RenderTexureUtils");
	}
}
