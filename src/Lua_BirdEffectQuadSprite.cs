using System;
using SLua;

// SLua binder of BirdEffectQuadSprite: registers its public members by reflection.
public class Lua_BirdEffectQuadSprite : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(BirdEffectQuadSprite), "BirdEffectQuadSprite");
	}
}
