using System;
using SLua;

// SLua binder of ShaderMotionControl: registers its public members by reflection.
public class Lua_ShaderMotionControl : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(ShaderMotionControl), "ShaderMotionControl");
	}
}
