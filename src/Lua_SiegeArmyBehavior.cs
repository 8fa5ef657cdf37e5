using System;
using SLua;

// SLua binder of SiegeArmyBehavior: registers its public members by reflection.
public class Lua_SiegeArmyBehavior : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(SiegeArmyBehavior), "SiegeArmyBehavior");
	}
}
