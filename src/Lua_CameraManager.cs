using System;
using SLua;

// SLua binder of CameraManager: registers its public members by reflection.
public class Lua_CameraManager : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(CameraManager), "CameraManager");
	}
}
