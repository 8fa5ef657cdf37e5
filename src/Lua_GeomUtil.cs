using System;
using SLua;

// SLua binder of GeomUtil: registers its public members by reflection.
public class Lua_GeomUtil : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(GeomUtil), "GeomUtil");
	}
}
