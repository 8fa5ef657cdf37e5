using System;
using SLua;

// SLua binder of MeshUtils: registers its public members by reflection.
public class Lua_MeshUtils : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(MeshUtils), "MeshUtils");
	}
}
