/*
 * Exposes WaterWaveEffect to Lua scripts: a constructor, the Wave method and getter/setter pairs
 * for seven fields, all bound into one type table by reg. Each callback gets the target object
 * from stack slot 1 through checkSelf and reads any further arguments from slot 2 on. It then
 * pushes true followed by any result and returns how many values it pushed. Any exception is
 * caught and passed to error, and error's return value becomes the callback's result. Lua code can
 * reach these members only after reg has run.
 */
using UnityEngine;
using System;
using LuaInterface;
using SLua;
public class Lua_WaterWaveEffect : LuaObject
{
	public Lua_WaterWaveEffect() : base() {}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int constructor(System.IntPtr l) {
		try {
			WaterWaveEffect o = new WaterWaveEffect();
			pushValue(l, true);
			pushValue(l, (UnityEngine.Object)o);
			return 2;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int Wave(System.IntPtr l) {
		try {
			WaterWaveEffect self=(WaterWaveEffect)checkSelf(l);
			UnityEngine.Vector3 a1;
			checkType(l,2,out a1);
			System.Boolean a2;
			checkType(l,3,out a2);
			self.Wave(a1,a2);
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int get_waveLifeTime(System.IntPtr l) {
		try {
			WaterWaveEffect self=(WaterWaveEffect)checkSelf(l);
			pushValue(l,true);
			pushValue(l,self.waveLifeTime);
			return 2;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int set_waveLifeTime(System.IntPtr l) {
		try {
			WaterWaveEffect self=(WaterWaveEffect)checkSelf(l);
			System.Single v;
			checkType(l,2,out v);
			self.waveLifeTime=v;
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int get_isIgnoreTimeScale(System.IntPtr l) {
		try {
			WaterWaveEffect self=(WaterWaveEffect)checkSelf(l);
			pushValue(l,true);
			pushValue(l,self.isIgnoreTimeScale);
			return 2;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int set_isIgnoreTimeScale(System.IntPtr l) {
		try {
			WaterWaveEffect self=(WaterWaveEffect)checkSelf(l);
			System.Boolean v;
			checkType(l,2,out v);
			self.isIgnoreTimeScale=v;
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int get_distanceFactor(System.IntPtr l) {
		try {
			WaterWaveEffect self=(WaterWaveEffect)checkSelf(l);
			pushValue(l,true);
			pushValue(l,self.distanceFactor);
			return 2;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int set_distanceFactor(System.IntPtr l) {
		try {
			WaterWaveEffect self=(WaterWaveEffect)checkSelf(l);
			System.Single v;
			checkType(l,2,out v);
			self.distanceFactor=v;
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int get_timeFactor(System.IntPtr l) {
		try {
			WaterWaveEffect self=(WaterWaveEffect)checkSelf(l);
			pushValue(l,true);
			pushValue(l,self.timeFactor);
			return 2;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int set_timeFactor(System.IntPtr l) {
		try {
			WaterWaveEffect self=(WaterWaveEffect)checkSelf(l);
			System.Single v;
			checkType(l,2,out v);
			self.timeFactor=v;
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int get_totalFactor(System.IntPtr l) {
		try {
			WaterWaveEffect self=(WaterWaveEffect)checkSelf(l);
			pushValue(l,true);
			pushValue(l,self.totalFactor);
			return 2;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int set_totalFactor(System.IntPtr l) {
		try {
			WaterWaveEffect self=(WaterWaveEffect)checkSelf(l);
			System.Single v;
			checkType(l,2,out v);
			self.totalFactor=v;
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int get_waveWidth(System.IntPtr l) {
		try {
			WaterWaveEffect self=(WaterWaveEffect)checkSelf(l);
			pushValue(l,true);
			pushValue(l,self.waveWidth);
			return 2;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int set_waveWidth(System.IntPtr l) {
		try {
			WaterWaveEffect self=(WaterWaveEffect)checkSelf(l);
			System.Single v;
			checkType(l,2,out v);
			self.waveWidth=v;
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int get_waveSpeed(System.IntPtr l) {
		try {
			WaterWaveEffect self=(WaterWaveEffect)checkSelf(l);
			pushValue(l,true);
			pushValue(l,self.waveSpeed);
			return 2;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int set_waveSpeed(System.IntPtr l) {
		try {
			WaterWaveEffect self=(WaterWaveEffect)checkSelf(l);
			System.Single v;
			checkType(l,2,out v);
			self.waveSpeed=v;
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	/// <summary>
	/// Builds the WaterWaveEffect type table. getTypeTable names it, the addMember calls attach
	/// Wave and the seven field accessors, and createTypeMetatable finishes the type.
	/// </summary>
	static public void reg(IntPtr l) {
		getTypeTable(l,"WaterWaveEffect");
		addMember(l,Wave);
		// Each field is registered under its own name with its matching getter and setter.
		addMember(l,"waveLifeTime",get_waveLifeTime,set_waveLifeTime,true);
		addMember(l,"isIgnoreTimeScale",get_isIgnoreTimeScale,set_isIgnoreTimeScale,true);
		addMember(l,"distanceFactor",get_distanceFactor,set_distanceFactor,true);
		addMember(l,"timeFactor",get_timeFactor,set_timeFactor,true);
		addMember(l,"totalFactor",get_totalFactor,set_totalFactor,true);
		addMember(l,"waveWidth",get_waveWidth,set_waveWidth,true);
		addMember(l,"waveSpeed",get_waveSpeed,set_waveSpeed,true);
		// Passing constructor lets Lua create instances, unlike the null passed for
		// UIWidgetContainer. PostEffectBase is given as the parent type.
		createTypeMetatable(l,constructor, typeof(WaterWaveEffect),typeof(PostEffectBase));
	}
}
