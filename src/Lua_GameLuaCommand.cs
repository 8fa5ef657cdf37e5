/// <summary>
/// Binds GameLuaCommand to Lua through SLua. Arguments are read from stack slots starting at 2, the
/// C# method is called on the object from slot 1, and a success flag plus any result is pushed.
/// Exceptions are routed to SLua.LuaObject.error.
/// </summary>
public class Lua_GameLuaCommand : SLua.LuaObject {
	public Lua_GameLuaCommand() {
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int constructor(System.IntPtr l) {
		try {
			GameLuaCommand o;
			System.Int32 a1;
			// The constructor's only argument, an int, is read from slot 2, and slot 1 is left
			// unread.
			SLua.LuaObject.checkType(l,2,out a1);
			o=new GameLuaCommand(a1);
			SLua.LuaObject.pushValue(l,true);
			SLua.LuaObject.pushValue(l,o);
			return 2;
		}
		catch(System.Exception e) {
			return SLua.LuaObject.error(l,e);
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int FlyErrorCode(System.IntPtr l) {
		try {
			GameLuaCommand self=(GameLuaCommand)SLua.LuaObject.checkSelf(l);
			System.Int32 a1;
			SLua.LuaObject.checkType(l,2,out a1);
			System.Boolean a2;
			SLua.LuaObject.checkType(l,3,out a2);
			var ret=self.FlyErrorCode(a1,a2);
			SLua.LuaObject.pushValue(l,true);
			SLua.LuaObject.pushValue(l,ret);
			return 2;
		}
		catch(System.Exception e) {
			return SLua.LuaObject.error(l,e);
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int FlyErrorCodeByCustomMid(System.IntPtr l) {
		try {
			GameLuaCommand self=(GameLuaCommand)SLua.LuaObject.checkSelf(l);
			System.Int32 a1;
			// Arguments follow FlyErrorCode's order, an int in slot 2 and a bool in slot 3, with
			// one extra int taken from slot 4.
			SLua.LuaObject.checkType(l,2,out a1);
			System.Boolean a2;
			SLua.LuaObject.checkType(l,3,out a2);
			System.Int32 a3;
			SLua.LuaObject.checkType(l,4,out a3);
			var ret=self.FlyErrorCodeByCustomMid(a1,a2,a3);
			SLua.LuaObject.pushValue(l,true);
			SLua.LuaObject.pushValue(l,ret);
			return 2;
		}
		catch(System.Exception e) {
			return SLua.LuaObject.error(l,e);
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int LuaRegisterHandler(System.IntPtr l) {
		try {
			GameLuaCommand self=(GameLuaCommand)SLua.LuaObject.checkSelf(l);
			System.Int32 a1;
			SLua.LuaObject.checkType(l,2,out a1);
			GameFrameWork.AppFrame.SendHandler a2;
			// checkDelegate turns the Lua functions in slots 3 and 5 into SendHandler delegates.
			// Together with the int from slot 2 and the string from slot 4, they are passed to
			// LuaRegisterHandler in stack order.
			SLua.LuaDelegation.checkDelegate(l,3,out a2);
			System.String a3;
			SLua.LuaObject.checkType(l,4,out a3);
			GameFrameWork.AppFrame.SendHandler a4;
			SLua.LuaDelegation.checkDelegate(l,5,out a4);
			self.LuaRegisterHandler(a1,a2,a3,a4);
			SLua.LuaObject.pushValue(l,true);
			return 1;
		}
		catch(System.Exception e) {
			return SLua.LuaObject.error(l,e);
		}
	}
	public static void reg(System.IntPtr l) {
		SLua.LuaObject.getTypeTable(l,"GameLuaCommand");
		SLua.LuaObject.addMember(l,FlyErrorCode);
		SLua.LuaObject.addMember(l,FlyErrorCodeByCustomMid);
		SLua.LuaObject.addMember(l,LuaRegisterHandler);
		// Passing typeof(GameCommandBase) as the last argument registers it as the base type of
		// the GameLuaCommand Lua type.
		SLua.LuaObject.createTypeMetatable(l,constructor, typeof(GameLuaCommand),typeof(GameCommandBase));
	}
}
