using System;
using SLua;

// SLua binder of IosBright: registers its public members by reflection.
public class Lua_IosBright : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(IosBright), "IosBright");
	}
}
