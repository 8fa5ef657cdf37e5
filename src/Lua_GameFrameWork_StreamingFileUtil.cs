using System;
using SLua;

// SLua binder of GameFrameWork.StreamingFileUtil: registers its public members by reflection.
public class Lua_GameFrameWork_StreamingFileUtil : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(GameFrameWork.StreamingFileUtil), "GameFrameWork.StreamingFileUtil");
	}
}
