/*
 * Exposes DragTabEventHandler to Lua with a single write-only member, onDragTabEvent, whose setter
 * accepts a Lua function and stores it as a bool callback.
 */
using System;
using LuaInterface;
using SLua;


public class Lua_DragTabEventHandler : LuaObject {

	static public void reg(IntPtr l) {
		getTypeTable(l,"DragTabEventHandler");
		addMember(l,"onDragTabEvent",null,set_onDragTabEvent,true);
		createTypeMetatable(l,null, typeof(DragTabEventHandler),typeof(UnityEngine.MonoBehaviour));
	}
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int set_onDragTabEvent(IntPtr l) {
		try {
			DragTabEventHandler self=(DragTabEventHandler)checkSelf(l);
			System.Action<System.Boolean> v;
			// The returned op selects the change: 0 replaces the callback, 1 adds v to it, and 2
			// removes v from it.
			int op=LuaDelegation.checkDelegate(l,2,out v);
			if(op==0) self.onDragTabEvent=v;
			else if(op==1) self.onDragTabEvent+=v;
			else if(op==2) self.onDragTabEvent-=v;
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
}
