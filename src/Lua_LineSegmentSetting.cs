using System;
using SLua;

// SLua binder of LineSegmentSetting: registers its public members by reflection.
public class Lua_LineSegmentSetting : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(LineSegmentSetting), "LineSegmentSetting");
	}
}
