using System;
using SLua;

// SLua binder of GameFrameWork.MelneVel.SocketEvent: registers its public members by reflection.
public class Lua_GameFrameWork_MelneVel_SocketEvent : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(GameFrameWork.MelneVel.SocketEvent), "GameFrameWork.SocketEvent");
	}
}
