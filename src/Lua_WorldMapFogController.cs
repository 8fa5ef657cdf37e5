using System;
using SLua;

// SLua binder of WorldMapFogController: registers its public members by reflection.
public class Lua_WorldMapFogController : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(WorldMapFogController), "WorldMapFogController");
	}
}
