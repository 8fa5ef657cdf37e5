using System;
using SLua;

// SLua binder of AndroidBright: registers its public members by reflection.
public class Lua_AndroidBright : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(AndroidBright), "AndroidBright");
	}
}
