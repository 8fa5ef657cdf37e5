using System;
using SLua;

// SLua binder of WorldMapController: registers its public members by reflection.
public class Lua_WorldMapController : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(WorldMapController), "WorldMapController");
	}
}
