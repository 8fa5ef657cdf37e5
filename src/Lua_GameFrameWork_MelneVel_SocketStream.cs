using System;
using SLua;

// SLua binder of GameFrameWork.MelneVel.SocketStream: registers its public members by reflection.
public class Lua_GameFrameWork_MelneVel_SocketStream : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(GameFrameWork.MelneVel.SocketStream), "GameFrameWork.SocketStream");
	}
}
