/*
 * Exposes ExtendButton to Lua scripts through SLua. Each static function reads its arguments from
 * the Lua stack, calls or sets the matching member, then pushes a leading true followed by any
 * result, so the returned count includes that status flag. Exceptions are handed to error instead
 * of escaping into native code. reg binds these functions into the "ExtendButton" type table, and
 * the calls are reachable from Lua only after it runs.
 */
using System;
using LuaInterface;
using SLua;
using UnityEngine;
public class Lua_ExtendButton : LuaObject {
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int constructor(IntPtr l) {
		try {
			ExtendButton o;
			o=new ExtendButton();
			// A leading true marks success, and the new instance follows it, which is why two
			// values are returned.
			pushValue(l,true);
			pushValue(l,o);
			return 2;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int SetButtonEnable(IntPtr l) {
		try {
			ExtendButton self=(ExtendButton)checkSelf(l);
			System.Boolean a1;
			// Argument 2 is read because index 1 holds the instance that checkSelf reads.
			checkType(l,2,out a1);
			self.SetButtonEnable(a1);
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int SetColor(IntPtr l) {
		try {
			ExtendButton self=(ExtendButton)checkSelf(l);
			UnityEngine.Color a1;
			checkType(l,2,out a1);
			self.SetColor(a1);
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int set_onPublicPressEvent(IntPtr l) {
		try {
			System.Action<UnityEngine.GameObject,System.Boolean,System.String> v;
			// op chooses how the Lua value combines with the static delegate: 0 replaces it, 1
			// adds a handler and 2 removes one. Any other value changes nothing but still reports
			// success.
			int op=LuaDelegation.checkDelegate(l,2,out v);
			if(op==0) {
				ExtendButton.onPublicPressEvent=v;
			}else if(op==1) {
				ExtendButton.onPublicPressEvent+=v;
			}else if(op==2) {
				ExtendButton.onPublicPressEvent-=v;
			}
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int get_isEnablePublicEvent(IntPtr l) {
		try {
			ExtendButton self=(ExtendButton)checkSelf(l);
			pushValue(l,true);
			pushValue(l,self.isEnablePublicEvent);
			return 2;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int set_isEnablePublicEvent(IntPtr l) {
		try {
			ExtendButton self=(ExtendButton)checkSelf(l);
			System.Boolean v;
			checkType(l,2,out v);
			self.isEnablePublicEvent=v;
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int get_publicEventType(IntPtr l) {
		try {
			ExtendButton self=(ExtendButton)checkSelf(l);
			pushValue(l,true);
			pushValue(l,self.publicEventType);
			return 2;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int set_publicEventType(IntPtr l) {
		try {
			ExtendButton self=(ExtendButton)checkSelf(l);
			System.String v;
			checkType(l,2,out v);
			self.publicEventType=v;
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	static public void reg(IntPtr l) {
		getTypeTable(l,"ExtendButton");
		addMember(l,SetButtonEnable);
		addMember(l,SetColor);
		// Registered with no getter and false as the last flag, matching the static, write-only
		// delegate handled by set_onPublicPressEvent.
		addMember(l,"onPublicPressEvent",null,set_onPublicPressEvent,false);
		addMember(l,"isEnablePublicEvent",get_isEnablePublicEvent,set_isEnablePublicEvent,true);
		addMember(l,"publicEventType",get_publicEventType,set_publicEventType,true);
		// Binds constructor and links the metatable to BaseUI, so inherited members resolve from
		// Lua.
		createTypeMetatable(l,constructor, typeof(ExtendButton),typeof(BaseUI));
	}
}
