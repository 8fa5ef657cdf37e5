using System;
using SLua;

// SLua binder of IgnoreTimeParticleSystem: registers its public members by reflection.
public class Lua_IgnoreTimeParticleSystem : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(IgnoreTimeParticleSystem), "IgnoreTimeParticleSystem");
	}
}
