/*
 * Binds DynamicBakeMesh to Lua so scripts can create instances, call its motion and update
 * methods, and read or write its public fields. reg builds the type table and registers every
 * member, then links the metatable to ThreadMonoBehavior so inherited members resolve through the
 * base binding. Each wrapper reads self from stack slot 1 and arguments from slot 2 onward. On
 * success it pushes true first, then any results, and returns the count of pushed values. Any
 * exception is caught and passed to error, so no managed exception crosses into Lua.
 */
using System;
using LuaInterface;
using SLua;


public class Lua_DynamicBakeMesh : LuaObject {

	static public void reg(IntPtr l) {
		getTypeTable(l,"DynamicBakeMesh");
		// Method members are registered under the name of the wrapper delegate, so each wrapper's
		// name is what Lua scripts call.
		addMember(l,ChangeMotion);
		addMember(l,SetMotionSpeed);
		addMember(l,CustomUpdate);
		// The _s wrapper maps to the static ClearBakeMeshCache, and it reads no self from the
		// stack.
		addMember(l,ClearBakeMeshCache_s);
		// The trailing true marks these entries as instance members. A pair of getter and setter
		// makes a field both readable and writable from Lua.
		addMember(l,"destoryList",get_destoryList,set_destoryList,true);
		addMember(l,"bakeOneFrameTime",get_bakeOneFrameTime,set_bakeOneFrameTime,true);
		addMember(l,"movieSpeedPercent",get_movieSpeedPercent,set_movieSpeedPercent,true);
		addMember(l,"curAnimationName",get_curAnimationName,set_curAnimationName,true);
		addMember(l,"isIgnoreTimeScale",get_isIgnoreTimeScale,set_isIgnoreTimeScale,true);
		// These entries pass null as the setter, so Lua can read these four members but has no way
		// to assign them.
		addMember(l,"meshRenderer",get_meshRenderer,null,true);
		addMember(l,"myMaterial",get_myMaterial,null,true);
		addMember(l,"myShader",get_myShader,null,true);
		addMember(l,"curMotionName",get_curMotionName,null,true);
		// Passing constructor lets Lua scripts create new instances, which the DragTabEventHandler
		// binding does not allow because it passes null.
		createTypeMetatable(l,constructor, typeof(DynamicBakeMesh),typeof(ThreadMonoBehavior));
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int constructor(IntPtr l) {
		try {
			// The new object is created directly rather than fetched from the stack, so this
			// wrapper reads no arguments.
			DynamicBakeMesh o=new DynamicBakeMesh();
			pushValue(l,true);
			pushValue(l,o);
			// The count is 2 because the success flag and the new instance are both returned.
			return 2;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int ChangeMotion(IntPtr l) {
		try {
			DynamicBakeMesh self=(DynamicBakeMesh)checkSelf(l);
			System.String a1;
			// Arguments start at slot 2 because slot 1 holds self. For example, a call
			// obj:ChangeMotion("run", true) puts "run" in a1 and true in a2.
			checkType(l,2,out a1);
			System.Boolean a2;
			checkType(l,3,out a2);
			// The call passes only a success flag back to Lua, so any value ChangeMotion computes
			// is not returned.
			self.ChangeMotion(a1,a2);
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int SetMotionSpeed(IntPtr l) {
		try {
			DynamicBakeMesh self=(DynamicBakeMesh)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			System.Single a2;
			// The speed arrives as a Lua number and is read as a single-precision float.
			checkType(l,3,out a2);
			self.SetMotionSpeed(a1,a2);
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int CustomUpdate(IntPtr l) {
		try {
			DynamicBakeMesh self=(DynamicBakeMesh)checkSelf(l);
			// CustomUpdate takes no arguments. Lua must call it explicitly, because this binding
			// never schedules it.
			self.CustomUpdate();
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int ClearBakeMeshCache_s(IntPtr l) {
		try {
			DynamicBakeMesh.ClearBakeMeshCache();
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int get_destoryList(IntPtr l) {
		try {
			DynamicBakeMesh self=(DynamicBakeMesh)checkSelf(l);
			pushValue(l,true);
			// The array goes to Lua exactly as pushValue converts it. Replacing the whole list
			// from Lua goes through set_destoryList.
			pushValue(l,self.destoryList);
			return 2;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int set_destoryList(IntPtr l) {
		try {
			DynamicBakeMesh self=(DynamicBakeMesh)checkSelf(l);
			UnityEngine.GameObject[] v;
			// checkArray converts the Lua value in slot 2 into a GameObject array, and the field
			// is then replaced as a whole.
			checkArray(l,2,out v);
			self.destoryList=v;
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int get_bakeOneFrameTime(IntPtr l) {
		try {
			DynamicBakeMesh self=(DynamicBakeMesh)checkSelf(l);
			pushValue(l,true);
			pushValue(l,self.bakeOneFrameTime);
			return 2;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int set_bakeOneFrameTime(IntPtr l) {
		try {
			DynamicBakeMesh self=(DynamicBakeMesh)checkSelf(l);
			System.Single v;
			checkType(l,2,out v);
			// The value is stored as given, with no range check in this binding, so zero or
			// negative values reach the component unchanged.
			self.bakeOneFrameTime=v;
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int get_movieSpeedPercent(IntPtr l) {
		try {
			DynamicBakeMesh self=(DynamicBakeMesh)checkSelf(l);
			pushValue(l,true);
			pushValue(l,self.movieSpeedPercent);
			return 2;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int set_movieSpeedPercent(IntPtr l) {
		try {
			DynamicBakeMesh self=(DynamicBakeMesh)checkSelf(l);
			System.Single v;
			checkType(l,2,out v);
			self.movieSpeedPercent=v;
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int get_curAnimationName(IntPtr l) {
		try {
			DynamicBakeMesh self=(DynamicBakeMesh)checkSelf(l);
			pushValue(l,true);
			pushValue(l,self.curAnimationName);
			return 2;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int set_curAnimationName(IntPtr l) {
		try {
			DynamicBakeMesh self=(DynamicBakeMesh)checkSelf(l);
			System.String v;
			checkType(l,2,out v);
			self.curAnimationName=v;
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int get_isIgnoreTimeScale(IntPtr l) {
		try {
			DynamicBakeMesh self=(DynamicBakeMesh)checkSelf(l);
			pushValue(l,true);
			pushValue(l,self.isIgnoreTimeScale);
			return 2;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int set_isIgnoreTimeScale(IntPtr l) {
		try {
			DynamicBakeMesh self=(DynamicBakeMesh)checkSelf(l);
			System.Boolean v;
			checkType(l,2,out v);
			// The setter only stores the flag. Any effect on timing depends on how DynamicBakeMesh
			// reads the field.
			self.isIgnoreTimeScale=v;
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int get_meshRenderer(IntPtr l) {
		try {
			DynamicBakeMesh self=(DynamicBakeMesh)checkSelf(l);
			pushValue(l,true);
			pushValue(l,self.meshRenderer);
			return 2;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int get_myMaterial(IntPtr l) {
		try {
			DynamicBakeMesh self=(DynamicBakeMesh)checkSelf(l);
			pushValue(l,true);
			pushValue(l,self.myMaterial);
			return 2;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int get_myShader(IntPtr l) {
		try {
			DynamicBakeMesh self=(DynamicBakeMesh)checkSelf(l);
			pushValue(l,true);
			pushValue(l,self.myShader);
			return 2;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int get_curMotionName(IntPtr l) {
		try {
			DynamicBakeMesh self=(DynamicBakeMesh)checkSelf(l);
			pushValue(l,true);
			// Lua can read curMotionName but cannot set it. It changes from Lua only through the
			// ChangeMotion call.
			pushValue(l,self.curMotionName);
			return 2;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	
}
