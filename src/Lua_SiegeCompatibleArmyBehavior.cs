using System;
using SLua;

// SLua binder of SiegeCompatibleArmyBehavior: registers its public members by reflection.
public class Lua_SiegeCompatibleArmyBehavior : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(SiegeCompatibleArmyBehavior), "SiegeCompatibleArmyBehavior");
	}
}
