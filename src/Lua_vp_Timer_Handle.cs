/*
 * Lets Lua create vp_Timer.Handle objects, cancel or run them, and read their timing state. Each
 * instance callback takes the handle from stack slot 1 through checkSelf. It then calls a method,
 * or reads or writes a property, and pushes true followed by any value. reg registers only Paused
 * and Id with setters; every other property is read-only from Lua. The type also gets a
 * constructor, so Lua can make new handles to pass as the Handle argument of the vp_Timer.In and
 * Start bindings.
 */
using System;
using UnityEngine;
using LuaInterface;
using SLua;

public class Lua_vp_Timer_Handle : LuaObject {

	/// <summary>
	/// Ignores any arguments. It returns true plus a new handle, and nothing is scheduled until the
	/// handle is passed to a timer call.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int constructor(IntPtr l) {
		try{
			var ret=new vp_Timer.Handle();
			pushValue(l,true);
			pushValue(l,ret);
			return 2;
		}
		catch(Exception e){
			return error(l,e);
		}
	}

	/// <summary>
	/// Calls Cancel on the handle in slot 1. Lua gets only the true flag, with no sign of whether
	/// the handle was active.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int Cancel(IntPtr l) {
		try{
			vp_Timer.Handle self=(vp_Timer.Handle)checkSelf(l);
			self.Cancel();
			pushValue(l,true);
			return 1;
		}
		catch(Exception e){
			return error(l,e);
		}
	}

	/// <summary>
	/// Runs the handle's Execute directly and returns only the true flag, no matter what the
	/// callback itself does.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int Execute(IntPtr l) {
		try{
			vp_Timer.Handle self=(vp_Timer.Handle)checkSelf(l);
			self.Execute();
			pushValue(l,true);
			return 1;
		}
		catch(Exception e){
			return error(l,e);
		}
	}

	/// <summary>
	/// Paused is the first of the getters in this class, and they all share one shape. Cast slot 1
	/// to a handle, push true, push the property value, then return 2.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int get_Paused(IntPtr l) {
		try{
			vp_Timer.Handle self=(vp_Timer.Handle)checkSelf(l);
			pushValue(l,true);
			pushValue(l,self.Paused);
			return 2;
		}
		catch(Exception e){
			return error(l,e);
		}
	}

	/// <summary>
	/// The bool comes from slot 2, because slot 1 holds the handle being assigned to.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int set_Paused(IntPtr l) {
		try{
			vp_Timer.Handle self=(vp_Timer.Handle)checkSelf(l);
			bool v;
			checkType(l,2,out v);
			self.Paused=v;
			pushValue(l,true);
			return 1;
		}
		catch(Exception e){
			return error(l,e);
		}
	}

	/// <summary>
	/// The four TimeOf getters each read their property again on every call. Lua receives a copied
	/// float, not a live link, so a value read earlier does not update as the timer runs.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int get_TimeOfInitiation(IntPtr l) {
		try{
			vp_Timer.Handle self=(vp_Timer.Handle)checkSelf(l);
			pushValue(l,true);
			pushValue(l,self.TimeOfInitiation);
			return 2;
		}
		catch(Exception e){
			return error(l,e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int get_TimeOfFirstIteration(IntPtr l) {
		try{
			vp_Timer.Handle self=(vp_Timer.Handle)checkSelf(l);
			pushValue(l,true);
			pushValue(l,self.TimeOfFirstIteration);
			return 2;
		}
		catch(Exception e){
			return error(l,e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int get_TimeOfNextIteration(IntPtr l) {
		try{
			vp_Timer.Handle self=(vp_Timer.Handle)checkSelf(l);
			pushValue(l,true);
			pushValue(l,self.TimeOfNextIteration);
			return 2;
		}
		catch(Exception e){
			return error(l,e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int get_TimeOfLastIteration(IntPtr l) {
		try{
			vp_Timer.Handle self=(vp_Timer.Handle)checkSelf(l);
			pushValue(l,true);
			pushValue(l,self.TimeOfLastIteration);
			return 2;
		}
		catch(Exception e){
			return error(l,e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int get_Delay(IntPtr l) {
		try{
			vp_Timer.Handle self=(vp_Timer.Handle)checkSelf(l);
			pushValue(l,true);
			pushValue(l,self.Delay);
			return 2;
		}
		catch(Exception e){
			return error(l,e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int get_Interval(IntPtr l) {
		try{
			vp_Timer.Handle self=(vp_Timer.Handle)checkSelf(l);
			pushValue(l,true);
			pushValue(l,self.Interval);
			return 2;
		}
		catch(Exception e){
			return error(l,e);
		}
	}

	/// <summary>
	/// Like DurationLeft and IterationsLeft below, this is computed by the handle when read. Two
	/// reads in different frames can therefore return different numbers.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int get_TimeUntilNextIteration(IntPtr l) {
		try{
			vp_Timer.Handle self=(vp_Timer.Handle)checkSelf(l);
			pushValue(l,true);
			pushValue(l,self.TimeUntilNextIteration);
			return 2;
		}
		catch(Exception e){
			return error(l,e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int get_DurationLeft(IntPtr l) {
		try{
			vp_Timer.Handle self=(vp_Timer.Handle)checkSelf(l);
			pushValue(l,true);
			pushValue(l,self.DurationLeft);
			return 2;
		}
		catch(Exception e){
			return error(l,e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int get_DurationTotal(IntPtr l) {
		try{
			vp_Timer.Handle self=(vp_Timer.Handle)checkSelf(l);
			pushValue(l,true);
			pushValue(l,self.DurationTotal);
			return 2;
		}
		catch(Exception e){
			return error(l,e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int get_Duration(IntPtr l) {
		try{
			vp_Timer.Handle self=(vp_Timer.Handle)checkSelf(l);
			pushValue(l,true);
			pushValue(l,self.Duration);
			return 2;
		}
		catch(Exception e){
			return error(l,e);
		}
	}

	/// <summary>
	/// IterationsTotal and IterationsLeft are pushed as the handle reports them. Neither is checked
	/// or adjusted here.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int get_IterationsTotal(IntPtr l) {
		try{
			vp_Timer.Handle self=(vp_Timer.Handle)checkSelf(l);
			pushValue(l,true);
			pushValue(l,self.IterationsTotal);
			return 2;
		}
		catch(Exception e){
			return error(l,e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int get_IterationsLeft(IntPtr l) {
		try{
			vp_Timer.Handle self=(vp_Timer.Handle)checkSelf(l);
			pushValue(l,true);
			pushValue(l,self.IterationsLeft);
			return 2;
		}
		catch(Exception e){
			return error(l,e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int get_Id(IntPtr l) {
		try{
			vp_Timer.Handle self=(vp_Timer.Handle)checkSelf(l);
			pushValue(l,true);
			pushValue(l,self.Id);
			return 2;
		}
		catch(Exception e){
			return error(l,e);
		}
	}

	/// <summary>
	/// The integer comes from slot 2, and the Id property receives it as given. No range or
	/// uniqueness check is made in this binding.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int set_Id(IntPtr l) {
		try{
			vp_Timer.Handle self=(vp_Timer.Handle)checkSelf(l);
			int v;
			checkType(l,2,out v);
			self.Id=v;
			pushValue(l,true);
			return 1;
		}
		catch(Exception e){
			return error(l,e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int get_Active(IntPtr l) {
		try{
			vp_Timer.Handle self=(vp_Timer.Handle)checkSelf(l);
			pushValue(l,true);
			pushValue(l,self.Active);
			return 2;
		}
		catch(Exception e){
			return error(l,e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int get_MethodName(IntPtr l) {
		try{
			vp_Timer.Handle self=(vp_Timer.Handle)checkSelf(l);
			pushValue(l,true);
			pushValue(l,self.MethodName);
			return 2;
		}
		catch(Exception e){
			return error(l,e);
		}
	}

	/// <summary>
	/// MethodInfo goes through the same pushValue route as the other getters. How it looks in Lua
	/// depends on how that value type is pushed.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int get_MethodInfo(IntPtr l) {
		try{
			vp_Timer.Handle self=(vp_Timer.Handle)checkSelf(l);
			pushValue(l,true);
			pushValue(l,self.MethodInfo);
			return 2;
		}
		catch(Exception e){
			return error(l,e);
		}
	}
	/// <summary>
	/// Must run before Lua code can build or inspect handles. Every member below is flagged true,
	/// meaning it is an instance member.
	/// </summary>
	static public void reg(IntPtr l) {
		getTypeTable(l,"vp_Timer_Handle");
		addMember(l,Cancel);
		addMember(l,Execute);
		// Paused and Id are the only properties given a setter. The null setter on every other
		// entry leaves assignments from Lua with no C# target.
		addMember(l,"Paused",get_Paused,set_Paused,true);
		addMember(l,"TimeOfInitiation",get_TimeOfInitiation,null,true);
		addMember(l,"TimeOfFirstIteration",get_TimeOfFirstIteration,null,true);
		addMember(l,"TimeOfNextIteration",get_TimeOfNextIteration,null,true);
		addMember(l,"TimeOfLastIteration",get_TimeOfLastIteration,null,true);
		addMember(l,"Delay",get_Delay,null,true);
		addMember(l,"Interval",get_Interval,null,true);
		addMember(l,"TimeUntilNextIteration",get_TimeUntilNextIteration,null,true);
		addMember(l,"DurationLeft",get_DurationLeft,null,true);
		addMember(l,"DurationTotal",get_DurationTotal,null,true);
		addMember(l,"Duration",get_Duration,null,true);
		addMember(l,"IterationsTotal",get_IterationsTotal,null,true);
		addMember(l,"IterationsLeft",get_IterationsLeft,null,true);
		addMember(l,"Id",get_Id,set_Id,true);
		addMember(l,"Active",get_Active,null,true);
		addMember(l,"MethodName",get_MethodName,null,true);
		addMember(l,"MethodInfo",get_MethodInfo,null,true);
		// Unlike the vp_Timer binding, this supplies a constructor and names no parent type. The
		// Handle table therefore has no inherited members.
		createTypeMetatable(l,constructor, typeof(vp_Timer.Handle));
	}
}
