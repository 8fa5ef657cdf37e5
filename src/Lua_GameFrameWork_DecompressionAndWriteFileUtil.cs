using System;
using SLua;

// SLua binder of GameFrameWork.DecompressionAndWriteFileUtil: registers its public members by reflection.
public class Lua_GameFrameWork_DecompressionAndWriteFileUtil : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(GameFrameWork.DecompressionAndWriteFileUtil), "GameFrameWork.DecompressionAndWriteFileUtil");
	}
}
