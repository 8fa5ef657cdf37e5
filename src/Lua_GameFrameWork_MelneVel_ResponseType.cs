/*
 * Registers GameFrameWork.MelneVel.ResponseType with an SLua state so that scripts can read its
 * twelve constants and build an instance of the type. reg opens the type table with getTypeTable
 * and binds each constant name to one getter. It then closes the table with createTypeMetatable,
 * which attaches constructor. Every callback here is static and keeps no state of its own. Each
 * reads its value directly from the CLR type at the moment Lua asks for it.
 */
using System;
using LuaInterface;
using SLua;
/// <summary>
/// Exposes the constants of GameFrameWork.MelneVel.ResponseType to Lua as read-only static fields.
/// Every getter below follows the same stack protocol.
/// </summary>
public class Lua_GameFrameWork_MelneVel_ResponseType : LuaObject {
	/// <summary>
	/// Bound as the type's constructor by createTypeMetatable in reg. It reads nothing from the Lua
	/// stack, so any arguments a script passes are ignored.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int constructor(System.IntPtr l) {
		try {
			GameFrameWork.MelneVel.ResponseType o;
			o=new GameFrameWork.MelneVel.ResponseType();
			// The leading true is the success flag, and the returned 2 counts it together with the
			// new object; the count must match the number of values pushed.
			pushValue(l,true);
			pushValue(l,o);
			return 2;
		}
		catch(Exception e) {
			// The exception is turned into a script-visible failure result by error, so it does
			// not escape through the native callback that Lua invoked.
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int get_PACKET_HEAD_ID(IntPtr l) {
		try {
			pushValue(l,true);
			pushValue(l,GameFrameWork.MelneVel.ResponseType.PACKET_HEAD_ID);
			return 2;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int get_PACKET_HEAD_ID_LENGTH(IntPtr l) {
		try {
			pushValue(l,true);
			pushValue(l,GameFrameWork.MelneVel.ResponseType.PACKET_HEAD_ID_LENGTH);
			return 2;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int get_RESPONSE_CODE_ERROR(IntPtr l) {
		try {
			pushValue(l,true);
			pushValue(l,GameFrameWork.MelneVel.ResponseType.RESPONSE_CODE_ERROR);
			return 2;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int get_RESPONSE_CODE_SUCCESS(IntPtr l) {
		try {
			pushValue(l,true);
			pushValue(l,GameFrameWork.MelneVel.ResponseType.RESPONSE_CODE_SUCCESS);
			return 2;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int get_RESPONSE_CODE_RESOLVE_ERROR(IntPtr l) {
		try {
			pushValue(l,true);
			pushValue(l,GameFrameWork.MelneVel.ResponseType.RESPONSE_CODE_RESOLVE_ERROR);
			return 2;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int get_RESPONSE_CODE_NO_RIGHT(IntPtr l) {
		try {
			pushValue(l,true);
			pushValue(l,GameFrameWork.MelneVel.ResponseType.RESPONSE_CODE_NO_RIGHT);
			return 2;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int get_RESPONSE_CODE_AUTH_CODE_ERROR(IntPtr l) {
		try {
			pushValue(l,true);
			pushValue(l,GameFrameWork.MelneVel.ResponseType.RESPONSE_CODE_AUTH_CODE_ERROR);
			return 2;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int get_RESPONSE_CODE_SERVER_CLOSED(IntPtr l) {
		try {
			pushValue(l,true);
			pushValue(l,GameFrameWork.MelneVel.ResponseType.RESPONSE_CODE_SERVER_CLOSED);
			return 2;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int get_RESPONSE_CODE_TIME_OUT(IntPtr l) {
		try {
			pushValue(l,true);
			pushValue(l,GameFrameWork.MelneVel.ResponseType.RESPONSE_CODE_TIME_OUT);
			return 2;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int get_UNKNOWN_CMD(IntPtr l) {
		try {
			pushValue(l,true);
			pushValue(l,GameFrameWork.MelneVel.ResponseType.UNKNOWN_CMD);
			return 2;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int get_UNKNOWN_SERVER(IntPtr l) {
		try {
			pushValue(l,true);
			pushValue(l,GameFrameWork.MelneVel.ResponseType.UNKNOWN_SERVER);
			return 2;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int get_NETWORK_ERROR(IntPtr l) {
		try {
			pushValue(l,true);
			pushValue(l,GameFrameWork.MelneVel.ResponseType.NETWORK_ERROR);
			return 2;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	static public void reg(IntPtr l) {
		// Scripts reach this type as GameFrameWork.ResponseType, without the MelneVel segment.
		// Changing this name changes the lookup every script uses.
		getTypeTable(l,"GameFrameWork.ResponseType");
		// Each getter is paired with a null setter, so a script can read the constant but has no
		// way to assign it; the trailing false registers it as a static member of the type table
		// rather than a per-instance one.
		addMember(l,"PACKET_HEAD_ID",get_PACKET_HEAD_ID, null, false);
		addMember(l,"PACKET_HEAD_ID_LENGTH",get_PACKET_HEAD_ID_LENGTH, null, false);
		addMember(l,"RESPONSE_CODE_ERROR",get_RESPONSE_CODE_ERROR, null, false);
		addMember(l,"RESPONSE_CODE_SUCCESS",get_RESPONSE_CODE_SUCCESS, null, false);
		addMember(l,"RESPONSE_CODE_RESOLVE_ERROR",get_RESPONSE_CODE_RESOLVE_ERROR, null, false);
		addMember(l,"RESPONSE_CODE_NO_RIGHT",get_RESPONSE_CODE_NO_RIGHT, null, false);
		addMember(l,"RESPONSE_CODE_AUTH_CODE_ERROR",get_RESPONSE_CODE_AUTH_CODE_ERROR, null, false);
		addMember(l,"RESPONSE_CODE_SERVER_CLOSED",get_RESPONSE_CODE_SERVER_CLOSED, null, false);
		addMember(l,"RESPONSE_CODE_TIME_OUT",get_RESPONSE_CODE_TIME_OUT, null, false);
		addMember(l,"UNKNOWN_CMD",get_UNKNOWN_CMD, null, false);
		addMember(l,"UNKNOWN_SERVER",get_UNKNOWN_SERVER, null, false);
		addMember(l,"NETWORK_ERROR",get_NETWORK_ERROR, null, false);
		// Runs last, after every constant has been added to the table opened by getTypeTable, and
		// links that table to constructor and to the CLR type.
		createTypeMetatable(l,constructor, typeof(GameFrameWork.MelneVel.ResponseType));
	}
}
