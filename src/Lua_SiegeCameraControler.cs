using System;
using SLua;

// SLua binder of SiegeCameraControler: registers its public members by reflection.
public class Lua_SiegeCameraControler : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(SiegeCameraControler), "SiegeCameraControler");
	}
}
