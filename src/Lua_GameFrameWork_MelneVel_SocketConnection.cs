/*
 * Binds GameFrameWork.MelneVel.SocketConnection to Lua so scripts can create connections, call its
 * connect, send, parse, dispatch and disconnect methods, reach the static instance, and read its
 * state. Each method wrapper takes the receiver from stack slot 1 through checkSelf and reads
 * further arguments from slot 2 onward in parameter order. It then calls the real method and
 * pushes true plus any return value. The two event handlers are write-only and accept replace, add
 * or remove operations. reg registers all of this under GameFrameWork.SocketConnection, a name
 * without the MelneVel segment.
 */
using System;
using LuaInterface;
using SLua;
public class Lua_GameFrameWork_MelneVel_SocketConnection : LuaObject {
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int constructor(System.IntPtr l) {
		try {
			GameFrameWork.MelneVel.SocketConnection o;
			o=new GameFrameWork.MelneVel.SocketConnection();
			pushValue(l,true);
			pushValue(l,o);
			return 2;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int ClearEvent(IntPtr l) {
		try {
			// If checkSelf throws because slot 1 is not a usable SocketConnection, the catch below
			// reports it and ClearEvent never runs.
			GameFrameWork.MelneVel.SocketConnection self=(GameFrameWork.MelneVel.SocketConnection)checkSelf(l);
			self.ClearEvent();
			pushValue(l,true);
			// Void methods return only the success flag, so the count is 1 rather than 2.
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int Connect(IntPtr l) {
		try {
			GameFrameWork.MelneVel.SocketConnection self=(GameFrameWork.MelneVel.SocketConnection)checkSelf(l);
			System.String a1;
			// Arguments start at slot 2 because slot 1 holds the receiver. If a checkType call
			// throws, control goes to the catch before Connect is reached.
			checkType(l,2,out a1);
			System.Int32 a2;
			checkType(l,3,out a2);
			self.Connect(a1,a2);
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int OnResponse(IntPtr l) {
		try {
			GameFrameWork.MelneVel.SocketConnection self=(GameFrameWork.MelneVel.SocketConnection)checkSelf(l);
			GameFrameWork.MelneVel.SocketStream a1;
			// The generic checkType is used for the class-typed argument, so the script must pass
			// a wrapped SocketStream object in slot 2.
			checkType<GameFrameWork.MelneVel.SocketStream>(l,2,out a1);
			var ret=self.OnResponse(a1);
			pushValue(l,true);
			pushValue(l,ret);
			return 2;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int DecompressCustomObjectByString(IntPtr l) {
		try {
			GameFrameWork.MelneVel.SocketConnection self=(GameFrameWork.MelneVel.SocketConnection)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			System.Int32 a2;
			checkType(l,3,out a2);
			System.Int32 a3;
			checkType(l,4,out a3);
			// Slots 2, 3 and 4 feed the three parameters in order, and the result is pushed after
			// the success flag, giving two return values.
			var ret=self.DecompressCustomObjectByString(a1,a2,a3);
			pushValue(l,true);
			pushValue(l,ret);
			return 2;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int ParseJsonString(IntPtr l) {
		try {
			GameFrameWork.MelneVel.SocketConnection self=(GameFrameWork.MelneVel.SocketConnection)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			System.Int32 a2;
			checkType(l,3,out a2);
			System.Int32 a3;
			checkType(l,4,out a3);
			var ret=self.ParseJsonString(a1,a2,a3);
			pushValue(l,true);
			pushValue(l,ret);
			return 2;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int DispatchResponse(IntPtr l) {
		try {
			GameFrameWork.MelneVel.SocketConnection self=(GameFrameWork.MelneVel.SocketConnection)checkSelf(l);
			self.DispatchResponse();
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int SendMsg(IntPtr l) {
		try {
			GameFrameWork.MelneVel.SocketConnection self=(GameFrameWork.MelneVel.SocketConnection)checkSelf(l);
			GameFrameWork.Instruction a1;
			// The Instruction must already exist as a wrapped object on the Lua side; this wrapper
			// does not build one from a table.
			checkType<GameFrameWork.Instruction>(l,2,out a1);
			self.SendMsg(a1);
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int SocketSendError(IntPtr l) {
		try {
			GameFrameWork.MelneVel.SocketConnection self=(GameFrameWork.MelneVel.SocketConnection)checkSelf(l);
			System.Int32 a1;
			checkType(l,2,out a1);
			self.SocketSendError(a1);
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int CheckSendState(IntPtr l) {
		try {
			GameFrameWork.MelneVel.SocketConnection self=(GameFrameWork.MelneVel.SocketConnection)checkSelf(l);
			self.CheckSendState();
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int Disconnect(IntPtr l) {
		try {
			GameFrameWork.MelneVel.SocketConnection self=(GameFrameWork.MelneVel.SocketConnection)checkSelf(l);
			System.Boolean a1;
			// Two booleans and an Int32 are read from slots 2 to 4, matching Disconnect's
			// parameter order.
			checkType(l,2,out a1);
			System.Boolean a2;
			checkType(l,3,out a2);
			System.Int32 a3;
			checkType(l,4,out a3);
			self.Disconnect(a1,a2,a3);
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int get_instance(IntPtr l) {
		try {
			pushValue(l,true);
			pushValue(l,GameFrameWork.MelneVel.SocketConnection.instance);
			return 2;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int set_protocolEventHandler(IntPtr l) {
		try {
			GameFrameWork.MelneVel.SocketConnection self=(GameFrameWork.MelneVel.SocketConnection)checkSelf(l);
			GameFrameWork.MelneVel.SocketConnection.ProtocolEventHandler v;
			// checkDelegate reports which operation the script asked for. Op 0 replaces the
			// handler, 1 adds to it and 2 removes from it. Any other value leaves it unchanged,
			// yet the setter still returns success.
			int op=LuaDelegation.checkDelegate(l,2,out v);
			if(op==0) self.protocolEventHandler=v;
			else if(op==1) self.protocolEventHandler+=v;
			else if(op==2) self.protocolEventHandler-=v;
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int set_socketEventHandler(IntPtr l) {
		try {
			GameFrameWork.MelneVel.SocketConnection self=(GameFrameWork.MelneVel.SocketConnection)checkSelf(l);
			GameFrameWork.MelneVel.SocketConnection.SocketEventHandler v;
			// Uses the same op mapping as set_protocolEventHandler, applied to socketEventHandler.
			int op=LuaDelegation.checkDelegate(l,2,out v);
			if(op==0) self.socketEventHandler=v;
			else if(op==1) self.socketEventHandler+=v;
			else if(op==2) self.socketEventHandler-=v;
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int get_socket(IntPtr l) {
		try {
			// Instance getters check the receiver first, so calling one on the wrong object fails
			// instead of reading state.
			GameFrameWork.MelneVel.SocketConnection self=(GameFrameWork.MelneVel.SocketConnection)checkSelf(l);
			pushValue(l,true);
			pushValue(l,self.socket);
			return 2;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int get_connected(IntPtr l) {
		try {
			GameFrameWork.MelneVel.SocketConnection self=(GameFrameWork.MelneVel.SocketConnection)checkSelf(l);
			pushValue(l,true);
			pushValue(l,self.connected);
			return 2;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int get_responese(IntPtr l) {
		try {
			GameFrameWork.MelneVel.SocketConnection self=(GameFrameWork.MelneVel.SocketConnection)checkSelf(l);
			pushValue(l,true);
			pushValue(l,self.responese);
			return 2;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int get_GetResponsesCount(IntPtr l) {
		try {
			GameFrameWork.MelneVel.SocketConnection self=(GameFrameWork.MelneVel.SocketConnection)checkSelf(l);
			pushValue(l,true);
			// GetResponsesCount is read without parentheses, so it is a member value, sampled at
			// the moment the script reads it.
			pushValue(l,self.GetResponsesCount);
			return 2;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	static public void reg(IntPtr l) {
		getTypeTable(l,"GameFrameWork.SocketConnection");
		addMember(l,ClearEvent);
		addMember(l,Connect);
		addMember(l,OnResponse);
		addMember(l,DecompressCustomObjectByString);
		addMember(l,ParseJsonString);
		addMember(l,DispatchResponse);
		addMember(l,SendMsg);
		addMember(l,SocketSendError);
		addMember(l,CheckSendState);
		addMember(l,Disconnect);
		// instance is registered with false, so it sits on the type table as a static member; the
		// remaining fields use true and are read from individual connections.
		addMember(l,"instance",get_instance,null,false);
		// The null getter makes both handlers write-only. A script can set, add or remove a
		// delegate but cannot read back the current one.
		addMember(l,"protocolEventHandler",null,set_protocolEventHandler,true);
		addMember(l,"socketEventHandler",null,set_socketEventHandler,true);
		// These four getters come with null setters, so scripts can observe the socket, connection
		// flag and response data but not replace them.
		addMember(l,"socket",get_socket,null,true);
		addMember(l,"connected",get_connected,null,true);
		addMember(l,"responese",get_responese,null,true);
		addMember(l,"GetResponsesCount",get_GetResponsesCount,null,true);
		// Closes the registration opened by getTypeTable, attaching constructor and the CLR type
		// after all members are in place.
		createTypeMetatable(l,constructor, typeof(GameFrameWork.MelneVel.SocketConnection));
	}
}
