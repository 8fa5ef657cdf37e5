using System;
using SLua;

// SLua binder of UIQuadSprite: registers its public members by reflection.
public class Lua_UIQuadSprite : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(UIQuadSprite), "UIQuadSprite");
	}
}
