using System;
using SLua;

// SLua binder of AnimatorPlayControl: registers its public members by reflection.
public class Lua_AnimatorPlayControl : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(AnimatorPlayControl), "AnimatorPlayControl");
	}
}
