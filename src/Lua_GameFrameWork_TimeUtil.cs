using System;
using SLua;
using LuaInterface;
public class Lua_GameFrameWork_TimeUtil : LuaObject {
	/// <summary>
	/// Every wrapper follows the same convention: on success it pushes true and then the result,
	/// and returns 2 so that Lua receives both values. Any exception is handed to error, and
	/// error's return value becomes the count of returned values.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int constructor(IntPtr l) {
		try{
			{
				
				GameFrameWork.TimeUtil o;
				o=new GameFrameWork.TimeUtil();
				pushValue(l,true);
				pushValue(l,o);
				return 2;
			}
			
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int CurTimeSeconds_s(IntPtr l) {
		try {
			System.DateTime a1;
			// The arguments of these static wrappers start at stack index 1. DateTime is a struct,
			// so it is read with checkValueType instead of checkType.
			checkValueType<System.DateTime>(l,1,out a1);
			var ret=GameFrameWork.TimeUtil.CurTimeSeconds(a1);
			pushValue(l,true);
			pushValue(l,ret);
			return 2;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int CreatServerTime_s(IntPtr l) {
		try {
			long a1;
			checkType(l,1,out a1);
			var ret=GameFrameWork.TimeUtil.CreatServerTime(a1);
			pushValue(l,true);
			// Casting ret to object selects the object overload of pushValue rather than a typed
			// one.
			pushValue(l,(object)ret);
			return 2;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int CreatUtcServerTime_s(IntPtr l) {
		try {
			// The argument count picks the overload. One argument reads a long, and three
			// arguments read three ints, for example CreatUtcServerTime(a, b, c). Any other count,
			// such as 2, throws nothing: it returns false and a message string as its two values.
			int argc = LuaDLL.lua_gettop(l);
			if(argc==1){
				long a1;
				checkType(l,1,out a1);
				var ret=GameFrameWork.TimeUtil.CreatUtcServerTime(a1);
				pushValue(l,true);
				// The one-argument result is pushed as an object, while the three-argument result
				// below goes through the typed overload.
				pushValue(l,(object)ret);
				return 2;
			}
			else if(argc==3){
				int a1;
				checkType(l,1,out a1);
				int a2;
				checkType(l,2,out a2);
				int a3;
				checkType(l,3,out a3);
				var ret=GameFrameWork.TimeUtil.CreatUtcServerTime(a1,a2,a3);
				pushValue(l,true);
				pushValue(l,ret);
				return 2;
			}
			pushValue(l,false);
			LuaDLL.lua_pushstring(l,"No matched override function to call");
			return 2;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int TimeToHHMMSS_s(IntPtr l) {
		try {
			long a1;
			checkType(l,1,out a1);
			string a2;
			// The second argument is read as a string and passed along unchanged with the long
			// from index 1.
			checkType(l,2,out a2);
			var ret=GameFrameWork.TimeUtil.TimeToHHMMSS(a1,a2);
			pushValue(l,true);
			pushValue(l,ret);
			return 2;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int TimeToMMSS_s(IntPtr l) {
		try {
			long a1;
			checkType(l,1,out a1);
			string a2;
			checkType(l,2,out a2);
			var ret=GameFrameWork.TimeUtil.TimeToMMSS(a1,a2);
			pushValue(l,true);
			pushValue(l,ret);
			return 2;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int TimeToDDHHMMSS_s(IntPtr l) {
		try {
			long a1;
			checkType(l,1,out a1);
			string a2;
			checkType(l,2,out a2);
			var ret=GameFrameWork.TimeUtil.TimeToDDHHMMSS(a1,a2);
			pushValue(l,true);
			pushValue(l,ret);
			return 2;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int TimeToDHMS_s(IntPtr l) {
		try {
			long a1;
			checkType(l,1,out a1);
			var ret=GameFrameWork.TimeUtil.TimeToDHMS(a1);
			pushValue(l,true);
			pushValue(l,ret);
			return 2;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int TimeToYMDHMS_s(IntPtr l) {
		try {
			long a1;
			checkType(l,1,out a1);
			bool a2;
			// The second argument here is a bool instead of a format string.
			checkType(l,2,out a2);
			var ret=GameFrameWork.TimeUtil.TimeToYMDHMS(a1,a2);
			pushValue(l,true);
			pushValue(l,ret);
			return 2;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int get_unscaledTime(IntPtr l) {
		try {
			pushValue(l,true);
			pushValue(l,GameFrameWork.TimeUtil.unscaledTime);
			return 2;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int set_unscaledTime(IntPtr l) {
		try {
			float v;
			// The setter reads the new value from index 2, not index 1. It pushes only true and
			// returns 1, because an assignment gives back no value.
			checkType(l,2,out v);
			GameFrameWork.TimeUtil.unscaledTime=v;
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int get_timeScale(IntPtr l) {
		try {
			pushValue(l,true);
			pushValue(l,GameFrameWork.TimeUtil.timeScale);
			return 2;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int set_timeScale(IntPtr l) {
		try {
			float v;
			checkType(l,2,out v);
			GameFrameWork.TimeUtil.timeScale=v;
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	/// <summary>
	/// Registers the wrappers with Lua under the name "GameFrameWork.TimeUtil". The addMember calls
	/// sit between getTypeTable and createTypeMetatable, and the constructor is attached in that
	/// last call.
	/// </summary>
	static public void reg(IntPtr l) {
		getTypeTable(l,"GameFrameWork.TimeUtil");
		addMember(l,CurTimeSeconds_s);
		addMember(l,CreatServerTime_s);
		addMember(l,CreatUtcServerTime_s);
		addMember(l,TimeToHHMMSS_s);
		addMember(l,TimeToMMSS_s);
		addMember(l,TimeToDDHHMMSS_s);
		addMember(l,TimeToDHMS_s);
		addMember(l,TimeToYMDHMS_s);
		// Each property is registered by name with its getter and setter pair, and false is passed
		// as the last argument.
		addMember(l,"unscaledTime", get_unscaledTime, set_unscaledTime, false);
		addMember(l,"timeScale", get_timeScale, set_timeScale, false);
		createTypeMetatable(l,constructor, typeof(GameFrameWork.TimeUtil));
	}
}
