// Stand-in for SLua's generated binder of the Wwise plug-in's AkInitializer, which BindCustom lists (src/SLua/BindCustom.cs): it registers the type by reflection.
using System;
using SLua;

public class Lua_AkInitializer : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(AkInitializer), "AkInitializer");
	}
}
