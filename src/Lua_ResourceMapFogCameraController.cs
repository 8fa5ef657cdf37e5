using System;
using SLua;

// SLua binder of ResourceMapFogCameraController: registers its public members by reflection.
public class Lua_ResourceMapFogCameraController : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(ResourceMapFogCameraController), "ResourceMapFogCameraController");
	}
}
