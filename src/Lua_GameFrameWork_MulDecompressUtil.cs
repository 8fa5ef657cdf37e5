using System;
using SLua;

// SLua binder of GameFrameWork.MulDecompressUtil: registers its public members by reflection.
public class Lua_GameFrameWork_MulDecompressUtil : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(GameFrameWork.MulDecompressUtil), "GameFrameWork.MulDecompressUtil");
	}
}
