using System;
using SLua;

// SLua binder of KeyboardTest: registers its public members by reflection.
public class Lua_KeyboardTest : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(KeyboardTest), "KeyboardTest");
	}
}
