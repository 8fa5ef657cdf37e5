/*
 * Exposes vp_Timer's static scheduling calls and two of its properties to Lua as SLua stack
 * callbacks. Each callback reads its arguments from the Lua stack, calls the matching vp_Timer
 * member, and pushes true as a status flag, followed by any result. Exceptions are handed to
 * error, and its count is returned. reg builds the vp_Timer type table, binds the callbacks to it
 * and links it to MonoBehaviour as the parent type.
 */
using System;
using UnityEngine;
using LuaInterface;
using SLua;

public class Lua_vp_Timer : LuaObject {

	/// <summary>
	/// Dispatches to six vp_Timer.In overloads. A 4-argument or 6-argument call has only one
	/// candidate and is chosen by argument count alone. For 5 and 7 arguments there are two
	/// candidates each, which matchType separates by checking the argument types from stack slot 1
	/// against a type list of the same length.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int In_s(IntPtr l) {
		try{
			int argc = LuaDLL.lua_gettop(l);
			// A four-argument call is always read as float, Callback, Handle, bool, with no type
			// check before the reads.
			if(argc==4){
				float a1;
				checkType(l,1,out a1);
				vp_Timer.Callback a2;
				LuaDelegation.checkDelegate(l,2,out a2);
				vp_Timer.Handle a3;
				checkType(l,3,out a3);
				bool a4;
				checkType(l,4,out a4);
				vp_Timer.In(a1,a2,a3,a4);
				pushValue(l,true);
				return 1;
			}
			else if(matchType(l,argc,1,typeof(float),typeof(vp_Timer.ArgCallback),typeof(object),typeof(vp_Timer.Handle),typeof(bool))){
				float a1;
				checkType(l,1,out a1);
				vp_Timer.ArgCallback a2;
				LuaDelegation.checkDelegate(l,2,out a2);
				object a3;
				checkType(l,3,out a3);
				vp_Timer.Handle a4;
				checkType(l,4,out a4);
				bool a5;
				checkType(l,5,out a5);
				vp_Timer.In(a1,a2,a3,a4,a5);
				pushValue(l,true);
				return 1;
			}
			else if(matchType(l,argc,1,typeof(float),typeof(vp_Timer.Callback),typeof(int),typeof(vp_Timer.Handle),typeof(bool))){
				float a1;
				checkType(l,1,out a1);
				vp_Timer.Callback a2;
				LuaDelegation.checkDelegate(l,2,out a2);
				int a3;
				checkType(l,3,out a3);
				vp_Timer.Handle a4;
				checkType(l,4,out a4);
				bool a5;
				checkType(l,5,out a5);
				vp_Timer.In(a1,a2,a3,a4,a5);
				pushValue(l,true);
				return 1;
			}
			else if(argc==6){
				float a1;
				checkType(l,1,out a1);
				vp_Timer.ArgCallback a2;
				LuaDelegation.checkDelegate(l,2,out a2);
				object a3;
				checkType(l,3,out a3);
				int a4;
				checkType(l,4,out a4);
				vp_Timer.Handle a5;
				checkType(l,5,out a5);
				bool a6;
				checkType(l,6,out a6);
				vp_Timer.In(a1,a2,a3,a4,a5,a6);
				pushValue(l,true);
				return 1;
			}
			else if(matchType(l,argc,1,typeof(float),typeof(vp_Timer.ArgCallback),typeof(object),typeof(int),typeof(float),typeof(vp_Timer.Handle),typeof(bool))){
				float a1;
				checkType(l,1,out a1);
				vp_Timer.ArgCallback a2;
				LuaDelegation.checkDelegate(l,2,out a2);
				object a3;
				checkType(l,3,out a3);
				int a4;
				checkType(l,4,out a4);
				float a5;
				checkType(l,5,out a5);
				vp_Timer.Handle a6;
				checkType(l,6,out a6);
				bool a7;
				checkType(l,7,out a7);
				vp_Timer.In(a1,a2,a3,a4,a5,a6,a7);
				pushValue(l,true);
				return 1;
			}
			else if(matchType(l,argc,1,typeof(float),typeof(vp_Timer.Callback),typeof(int),typeof(float),typeof(vp_Timer.Handle),typeof(bool),typeof(bool))){
				float a1;
				checkType(l,1,out a1);
				vp_Timer.Callback a2;
				LuaDelegation.checkDelegate(l,2,out a2);
				int a3;
				checkType(l,3,out a3);
				float a4;
				checkType(l,4,out a4);
				vp_Timer.Handle a5;
				checkType(l,5,out a5);
				bool a6;
				checkType(l,6,out a6);
				bool a7;
				checkType(l,7,out a7);
				vp_Timer.In(a1,a2,a3,a4,a5,a6,a7);
				pushValue(l,true);
				return 1;
			}
			// Reached when no branch fits, for example on a three-argument call. Lua then gets
			// false plus a message as two values rather than an error.
			pushValue(l,false);
			LuaDLL.lua_pushstring(l,"No matched override function to call");
			return 2;
		}
		catch(Exception e){
			return error(l,e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int Start_s(IntPtr l) {
		try{
			vp_Timer.Handle a1;
			checkType(l,1,out a1);
			vp_Timer.Start(a1);
			pushValue(l,true);
			return 1;
		}
		catch(Exception e){
			return error(l,e);
		}
	}

	/// <summary>
	/// With zero arguments this calls the parameterless CancelAll. With one argument it reads a
	/// string and calls CancelAll(string). Any other count gets the false-plus-message result.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int CancelAll_s(IntPtr l) {
		try{
			int argc = LuaDLL.lua_gettop(l);
			if(argc==0){
				vp_Timer.CancelAll();
				pushValue(l,true);
				return 1;
			}
			else if(argc==1){
				string a1;
				checkType(l,1,out a1);
				vp_Timer.CancelAll(a1);
				pushValue(l,true);
				return 1;
			}
			pushValue(l,false);
			LuaDLL.lua_pushstring(l,"No matched override function to call");
			return 2;
		}
		catch(Exception e){
			return error(l,e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int DestroyAll_s(IntPtr l) {
		try{
			vp_Timer.DestroyAll();
			pushValue(l,true);
			return 1;
		}
		catch(Exception e){
			return error(l,e);
		}
	}

	/// <summary>
	/// Lua receives two values: true, then the Stats value returned by EditorGetStats.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int EditorGetStats_s(IntPtr l) {
		try{
				vp_Timer.Stats ret=vp_Timer.EditorGetStats();
				pushValue(l,true);
				pushValue(l,ret);
				return 2;
		}
		catch(Exception e){
			return error(l,e);
		}
	}

	/// <summary>
	/// The integer in slot 1 is forwarded unchanged, and the returned string becomes the second
	/// result.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int EditorGetMethodInfo_s(IntPtr l) {
		try{
				System.Int32 a1;
				checkType(l,1,out a1);
				string ret=vp_Timer.EditorGetMethodInfo(a1);
				pushValue(l,true);
				pushValue(l,ret);
				return 2;
		}
		catch(Exception e){
			return error(l,e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int EditorGetMethodId_s(IntPtr l) {
		try{
				System.Int32 a1;
				checkType(l,1,out a1);
				int ret=vp_Timer.EditorGetMethodId(a1);
				pushValue(l,true);
				pushValue(l,ret);
				return 2;
		}
		catch(Exception e){
			return error(l,e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int get_MaxEventsPerFrame(IntPtr l) {
		try{
			pushValue(l,true);
			pushValue(l,vp_Timer.MaxEventsPerFrame);
			return 2;
		}
		catch(Exception e){
			return error(l,e);
		}
	}

	/// <summary>
	/// The new value is read from slot 2, because slot 1 holds the target of the assignment.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int set_MaxEventsPerFrame(IntPtr l) {
		try{
			int v;
			checkType(l,2,out v);
			vp_Timer.MaxEventsPerFrame=v;
			pushValue(l,true);
			return 1;
		}
		catch(Exception e){
			return error(l,e);
		}
	}

	/// <summary>
	/// checkSelf takes the object from slot 1 and casts it to vp_Timer. A mismatched object throws,
	/// and the exception is caught below.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int get_WasAddedCorrectly(IntPtr l) {
		try{
			vp_Timer self=(vp_Timer)checkSelf(l);
			pushValue(l,true);
			pushValue(l,self.WasAddedCorrectly);
			return 2;
		}
		catch(Exception e){
			return error(l,e);
		}
	}
	/// <summary>
	/// Must be called with a live Lua state before Lua code can reach vp_Timer.
	/// </summary>
	static public void reg(IntPtr l) {
		getTypeTable(l,"vp_Timer");
		addMember(l,In_s);
		addMember(l,Start_s);
		addMember(l,CancelAll_s);
		addMember(l,DestroyAll_s);
		addMember(l,EditorGetStats_s);
		addMember(l,EditorGetMethodInfo_s);
		addMember(l,EditorGetMethodId_s);
		// The last argument, false, registers MaxEventsPerFrame as a static member.
		// WasAddedCorrectly uses true to sit on instances, and its null setter leaves it read-only
		// from Lua.
		addMember(l,"MaxEventsPerFrame",get_MaxEventsPerFrame,set_MaxEventsPerFrame,false);
		addMember(l,"WasAddedCorrectly",get_WasAddedCorrectly,null,true);
		// Passing null as the constructor means Lua cannot create a vp_Timer itself. MonoBehaviour
		// is given as the parent type for the metatable.
		createTypeMetatable(l,null, typeof(vp_Timer),typeof(UnityEngine.MonoBehaviour));
	}
}
