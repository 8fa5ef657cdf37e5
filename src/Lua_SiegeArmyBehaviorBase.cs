/*
 * Exposes SiegeArmyBehaviorBase to Lua through SLua: each static wrapper takes a Lua state, reads
 * the receiver from stack slot 1 and any arguments from slot 2 onward, calls the matching C#
 * member, and pushes results back. Every wrapper pushes true first as a success flag, then any
 * return or field value, and returns how many values it pushed. Any exception is caught and handed
 * to error, whose return becomes the result count instead. reg must run once per Lua state: it
 * opens the type table, adds every method and property, then seals the table with the constructor
 * and ThreadMonoBehavior as parent type.
 */
using System;
using System.Collections.Generic;
using LuaInterface;
using SLua;

/// <summary>
/// The wrapper holds no state of its own; every member is static and works only on the instance or
/// static field reached through the Lua stack.
/// </summary>
public class Lua_SiegeArmyBehaviorBase : LuaObject {
	public Lua_SiegeArmyBehaviorBase()
		:base(){
	}
	/// <summary>
	/// Lua-side constructor: it ignores whatever arguments Lua passed and always builds the object
	/// with the parameterless constructor. The MonoPInvokeCallback attribute lets native Lua call
	/// this static method on ahead-of-time compiled platforms, and every wrapper below carries it
	/// for that reason.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int constructor(System.IntPtr l) {
		try {
			SiegeArmyBehaviorBase o = new SiegeArmyBehaviorBase();
			// The true flag comes first and the object second, so the returned count of 2 must
			// match these two pushes.
			pushValue(l,true);
			pushValue(l,o);
			return 2;
		}
		catch (Exception e) {
			// Any failure, including one thrown by the constructor itself, ends here, so no
			// exception crosses back into native Lua code.
			return error(l,e);
		}
	}
	/// <summary>
	/// Wrappers for void methods with no arguments follow one shape: fetch the receiver, call, push
	/// true, return 1.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int UpdateCurPosition(IntPtr l) {
		try {
			// checkSelf reads slot 1, which holds the receiver when Lua uses colon syntax; a value
			// of another type fails the cast, and the catch block turns that into an error result.
			SiegeArmyBehaviorBase self=(SiegeArmyBehaviorBase)checkSelf(l);
			self.UpdateCurPosition();
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int UpdateCurRotation(IntPtr l) {
		try {
			SiegeArmyBehaviorBase self=(SiegeArmyBehaviorBase)checkSelf(l);
			self.UpdateCurRotation();
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	/// <summary>
	/// Arguments are read by position, so Lua must pass the troop second and the Vector3 third,
	/// after the receiver.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int InitTroop(IntPtr l) {
		try {
			SiegeArmyBehaviorBase self=(SiegeArmyBehaviorBase)checkSelf(l);
			SiegeTroopBase a1;
			// checkType fills a1 through an out parameter and throws if slot 2 cannot convert, so
			// InitTroop is never reached with an unconverted argument.
			checkType(l,2,out a1);
			UnityEngine.Vector3 a2;
			checkType(l,3,out a2);
			self.InitTroop(a1,a2);
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	/// <summary>
	/// Only MoveTo among the methods returns a value, so it alone pushes two results.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int MoveTo(IntPtr l) {
		try {
			SiegeArmyBehaviorBase self=(SiegeArmyBehaviorBase)checkSelf(l);
			UnityEngine.Vector3 a1;
			checkType(l,2,out a1);
			var ret=self.MoveTo(a1);
			pushValue(l,true);
			// ret is pushed after the success flag, so on the Lua side it is the second value the
			// call hands back.
			pushValue(l,ret);
			return 2;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int StopMove(IntPtr l) {
		try {
			SiegeArmyBehaviorBase self=(SiegeArmyBehaviorBase)checkSelf(l);
			self.StopMove();
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int Light(IntPtr l) {
		try {
			SiegeArmyBehaviorBase self=(SiegeArmyBehaviorBase)checkSelf(l);
			// A Lua boolean in slot 2 becomes the single flag passed on to Light.
			Boolean a1;
			checkType(l,2,out a1);
			self.Light(a1);
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int ChangeLayer(IntPtr l) {
		try {
			SiegeArmyBehaviorBase self=(SiegeArmyBehaviorBase)checkSelf(l);
			// ChangeLayer takes an Int32, so the Lua number in slot 2 is converted to an integer
			// before the call.
			Int32 a1;
			checkType(l,2,out a1);
			self.ChangeLayer(a1);
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	/// <summary>
	/// Impact reads three arguments from slots 2, 3 and 4 in the order of its parameters: a Single,
	/// a Vector3 and a Boolean.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int Impact(IntPtr l) {
		try {
			SiegeArmyBehaviorBase self=(SiegeArmyBehaviorBase)checkSelf(l);
			Single a1;
			checkType(l,2,out a1);
			UnityEngine.Vector3 a2;
			checkType(l,3,out a2);
			Boolean a3;
			checkType(l,4,out a3);
			self.Impact(a1,a2,a3);
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int ImpactTween(IntPtr l) {
		try {
			SiegeArmyBehaviorBase self=(SiegeArmyBehaviorBase)checkSelf(l);
			Single a1;
			checkType(l,2,out a1);
			self.ImpactTween(a1);
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	/// <summary>
	/// ImpactEndCallBack and ImpactEnd are separate members, both callable from Lua with no
	/// arguments.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int ImpactEndCallBack(IntPtr l) {
		try {
			SiegeArmyBehaviorBase self=(SiegeArmyBehaviorBase)checkSelf(l);
			self.ImpactEndCallBack();
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int ImpactEnd(IntPtr l) {
		try {
			SiegeArmyBehaviorBase self=(SiegeArmyBehaviorBase)checkSelf(l);
			self.ImpactEnd();
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int UpdateAnim(IntPtr l) {
		try {
			SiegeArmyBehaviorBase self=(SiegeArmyBehaviorBase)checkSelf(l);
			SiegeMotionType a1;
			// The motion type is read with checkEnum, not checkType, because it is an enum that
			// Lua passes as a number.
			checkEnum(l,2,out a1);
			Boolean a2;
			checkType(l,3,out a2);
			Single a3;
			checkType(l,4,out a3);
			self.UpdateAnim(a1,a2,a3);
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int SearchAttackTarget(IntPtr l) {
		try {
			SiegeArmyBehaviorBase self=(SiegeArmyBehaviorBase)checkSelf(l);
			// Lua must supply a value convertible to List<SiegeArmyBehaviorBase>; the search
			// result is not pushed back, so only true comes back.
			List<SiegeArmyBehaviorBase> a1;
			checkType(l,2,out a1);
			self.SearchAttackTarget(a1);
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int Attack(IntPtr l) {
		try {
			SiegeArmyBehaviorBase self=(SiegeArmyBehaviorBase)checkSelf(l);
			Boolean a1;
			checkType(l,2,out a1);
			self.Attack(a1);
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int Celebrate(IntPtr l) {
		try {
			SiegeArmyBehaviorBase self=(SiegeArmyBehaviorBase)checkSelf(l);
			self.Celebrate();
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int CancleCelebrate(IntPtr l) {
		try {
			SiegeArmyBehaviorBase self=(SiegeArmyBehaviorBase)checkSelf(l);
			self.CancleCelebrate();
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	/// <summary>
	/// DamageHandler takes four arguments from slots 2 to 5: a Single, a Vector3, another Single
	/// and a Boolean.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int DamageHandler(IntPtr l) {
		try {
			SiegeArmyBehaviorBase self=(SiegeArmyBehaviorBase)checkSelf(l);
			Single a1;
			checkType(l,2,out a1);
			UnityEngine.Vector3 a2;
			checkType(l,3,out a2);
			Single a3;
			checkType(l,4,out a3);
			Boolean a4;
			checkType(l,5,out a4);
			self.DamageHandler(a1,a2,a3,a4);
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int GetHitEffect(IntPtr l) {
		try {
			SiegeArmyBehaviorBase self=(SiegeArmyBehaviorBase)checkSelf(l);
			self.GetHitEffect();
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int Dead(IntPtr l) {
		try {
			SiegeArmyBehaviorBase self=(SiegeArmyBehaviorBase)checkSelf(l);
			self.Dead();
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
			SiegeArmyBehaviorBase self=(SiegeArmyBehaviorBase)checkSelf(l);
			self.CustomUpdate();
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	/// <summary>
	/// isPriorAttack is reached through the type name, so it is a static field: there is no
	/// checkSelf, and any change applies across all instances rather than one.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int set_isPriorAttack(IntPtr l) {
		try {
			
			Func<SiegeTroopBase,Boolean> v;
			// checkDelegate reports how Lua wants the delegate applied: 0 replaces it outright,
			// dropping any handlers already attached; 1 adds v with +=; 2 removes it with -=. Any
			// other code leaves the field unchanged, yet true is still pushed.
			int op=LuaDelegation.checkDelegate(l,2,out v);
			if(op==0) {
				SiegeArmyBehaviorBase.isPriorAttack=v;
			}
			else if(op==1) SiegeArmyBehaviorBase.isPriorAttack+=v;
			else if(op==2) SiegeArmyBehaviorBase.isPriorAttack-=v;
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	/// <summary>
	/// Delegate setters for instance events share one shape: fetch the receiver, read the delegate
	/// from slot 2, then assign, add or remove according to op.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int set_onAttack(IntPtr l) {
		try {
			SiegeArmyBehaviorBase self=(SiegeArmyBehaviorBase)checkSelf(l);
			
			// Handlers set from Lua must accept an Object and a SiegeArmyBehaviorBase, matching
			// Action<Object, SiegeArmyBehaviorBase>.
			Action<System.Object,SiegeArmyBehaviorBase> v;
			int op=LuaDelegation.checkDelegate(l,2,out v);
			if(op==0) self.onAttack=v;
			else if(op==1) self.onAttack+=v;
			else if(op==2) self.onAttack-=v;
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int set_onDead(IntPtr l) {
		try {
			SiegeArmyBehaviorBase self=(SiegeArmyBehaviorBase)checkSelf(l);
			
			Action<System.Object,SiegeArmyBehaviorBase> v;
			int op=LuaDelegation.checkDelegate(l,2,out v);
			if(op==0) self.onDead=v;
			else if(op==1) self.onDead+=v;
			else if(op==2) self.onDead-=v;
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int set_onMoveEnd(IntPtr l) {
		try {
			SiegeArmyBehaviorBase self=(SiegeArmyBehaviorBase)checkSelf(l);
			
			Action<System.Object,SiegeArmyBehaviorBase> v;
			int op=LuaDelegation.checkDelegate(l,2,out v);
			if(op==0) self.onMoveEnd=v;
			else if(op==1) self.onMoveEnd+=v;
			else if(op==2) self.onMoveEnd-=v;
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	/// <summary>
	/// onImpact differs from the other event setters by carrying a third Single argument to its
	/// handlers.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int set_onImpact(IntPtr l) {
		try {
			SiegeArmyBehaviorBase self=(SiegeArmyBehaviorBase)checkSelf(l);
			
			Action<System.Object,SiegeArmyBehaviorBase,Single> v;
			int op=LuaDelegation.checkDelegate(l,2,out v);
			if(op==0) self.onImpact=v;
			else if(op==1) self.onImpact+=v;
			else if(op==2) self.onImpact-=v;
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int set_onImpactEnd(IntPtr l) {
		try {
			SiegeArmyBehaviorBase self=(SiegeArmyBehaviorBase)checkSelf(l);
			
			Action<System.Object,SiegeArmyBehaviorBase> v;
			int op=LuaDelegation.checkDelegate(l,2,out v);
			if(op==0) self.onImpactEnd=v;
			else if(op==1) self.onImpactEnd+=v;
			else if(op==2) self.onImpactEnd-=v;
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	/// <summary>
	/// getAttackMotion is a Func, so if two handlers are combined with op 1, invoking it runs both
	/// but yields only the last one's SiegeMotionType; assigning with op 0 keeps a single result
	/// source.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int set_getAttackMotion(IntPtr l) {
		try {
			SiegeArmyBehaviorBase self=(SiegeArmyBehaviorBase)checkSelf(l);
			
			Func<System.Object,SiegeArmyBehaviorBase,Boolean,SiegeMotionType> v;
			int op=LuaDelegation.checkDelegate(l,2,out v);
			if(op==0) self.getAttackMotion=v;
			else if(op==1) self.getAttackMotion+=v;
			else if(op==2) self.getAttackMotion-=v;
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	/// <summary>
	/// Getters follow one shape: push true, then the current field value, and return 2 for the two
	/// pushed values.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int get_isCanImpact(IntPtr l) {
		try {
			SiegeArmyBehaviorBase self=(SiegeArmyBehaviorBase)checkSelf(l);
			pushValue(l,true);
			pushValue(l,self.isCanImpact);
			return 2;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	/// <summary>
	/// Setters follow one shape: read the new value from slot 2, store it on the receiver, push
	/// true, return 1.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int set_isCanImpact(IntPtr l) {
		try {
			SiegeArmyBehaviorBase self=(SiegeArmyBehaviorBase)checkSelf(l);
			Boolean v;
			checkType(l,2,out v);
			self.isCanImpact=v;
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int get_moveSpeedDampTime(IntPtr l) {
		try {
			SiegeArmyBehaviorBase self=(SiegeArmyBehaviorBase)checkSelf(l);
			pushValue(l,true);
			pushValue(l,self.moveSpeedDampTime);
			return 2;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int set_moveSpeedDampTime(IntPtr l) {
		try {
			SiegeArmyBehaviorBase self=(SiegeArmyBehaviorBase)checkSelf(l);
			Single v;
			checkType(l,2,out v);
			self.moveSpeedDampTime=v;
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	/// <summary>
	/// Vector3 is a struct, so Lua gets a copy; changing that copy in Lua leaves tempMoveOffsetPos
	/// unchanged until set_tempMoveOffsetPos stores it back.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int get_tempMoveOffsetPos(IntPtr l) {
		try {
			SiegeArmyBehaviorBase self=(SiegeArmyBehaviorBase)checkSelf(l);
			pushValue(l,true);
			pushValue(l,self.tempMoveOffsetPos);
			return 2;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int set_tempMoveOffsetPos(IntPtr l) {
		try {
			SiegeArmyBehaviorBase self=(SiegeArmyBehaviorBase)checkSelf(l);
			UnityEngine.Vector3 v;
			checkType(l,2,out v);
			self.tempMoveOffsetPos=v;
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int get_minAttackDistance(IntPtr l) {
		try {
			SiegeArmyBehaviorBase self=(SiegeArmyBehaviorBase)checkSelf(l);
			pushValue(l,true);
			pushValue(l,self.minAttackDistance);
			return 2;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int set_minAttackDistance(IntPtr l) {
		try {
			SiegeArmyBehaviorBase self=(SiegeArmyBehaviorBase)checkSelf(l);
			Single v;
			checkType(l,2,out v);
			self.minAttackDistance=v;
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int get_maxAttackDistance(IntPtr l) {
		try {
			SiegeArmyBehaviorBase self=(SiegeArmyBehaviorBase)checkSelf(l);
			pushValue(l,true);
			pushValue(l,self.maxAttackDistance);
			return 2;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int set_maxAttackDistance(IntPtr l) {
		try {
			SiegeArmyBehaviorBase self=(SiegeArmyBehaviorBase)checkSelf(l);
			Single v;
			checkType(l,2,out v);
			self.maxAttackDistance=v;
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int get_attackCD(IntPtr l) {
		try {
			SiegeArmyBehaviorBase self=(SiegeArmyBehaviorBase)checkSelf(l);
			pushValue(l,true);
			pushValue(l,self.attackCD);
			return 2;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int set_attackCD(IntPtr l) {
		try {
			SiegeArmyBehaviorBase self=(SiegeArmyBehaviorBase)checkSelf(l);
			Single v;
			checkType(l,2,out v);
			self.attackCD=v;
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int get_parmSelf(IntPtr l) {
		try {
			SiegeArmyBehaviorBase self=(SiegeArmyBehaviorBase)checkSelf(l);
			pushValue(l,true);
			pushValue(l,self.parmSelf);
			return 2;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int set_parmSelf(IntPtr l) {
		try {
			SiegeArmyBehaviorBase self=(SiegeArmyBehaviorBase)checkSelf(l);
			// parmSelf is typed System.Object, so the setter accepts whatever Lua value checkType
			// can turn into an Object.
			System.Object v;
			checkType(l,2,out v);
			self.parmSelf=v;
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	/// <summary>
	/// hitPos and the getters after it have no matching setter and are registered read-only, so Lua
	/// can read them but not assign them.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int get_hitPos(IntPtr l) {
		try {
			SiegeArmyBehaviorBase self=(SiegeArmyBehaviorBase)checkSelf(l);
			pushValue(l,true);
			pushValue(l,self.hitPos);
			return 2;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int get_hitPosOffset(IntPtr l) {
		try {
			SiegeArmyBehaviorBase self=(SiegeArmyBehaviorBase)checkSelf(l);
			pushValue(l,true);
			pushValue(l,self.hitPosOffset);
			return 2;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int get_attackTargetArmy(IntPtr l) {
		try {
			SiegeArmyBehaviorBase self=(SiegeArmyBehaviorBase)checkSelf(l);
			pushValue(l,true);
			pushValue(l,self.attackTargetArmy);
			return 2;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int get_isDead(IntPtr l) {
		try {
			SiegeArmyBehaviorBase self=(SiegeArmyBehaviorBase)checkSelf(l);
			pushValue(l,true);
			pushValue(l,self.isDead);
			return 2;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int get_myTroop(IntPtr l) {
		try {
			SiegeArmyBehaviorBase self=(SiegeArmyBehaviorBase)checkSelf(l);
			pushValue(l,true);
			pushValue(l,self.myTroop);
			return 2;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int get_troopOffsetPos(IntPtr l) {
		try {
			SiegeArmyBehaviorBase self=(SiegeArmyBehaviorBase)checkSelf(l);
			pushValue(l,true);
			pushValue(l,self.troopOffsetPos);
			return 2;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int get_isIgnoreTimeScale(IntPtr l) {
		try {
			SiegeArmyBehaviorBase self=(SiegeArmyBehaviorBase)checkSelf(l);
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
			SiegeArmyBehaviorBase self=(SiegeArmyBehaviorBase)checkSelf(l);
			Boolean v;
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
	static public int get_moviePlaySpeed(IntPtr l) {
		try {
			SiegeArmyBehaviorBase self=(SiegeArmyBehaviorBase)checkSelf(l);
			pushValue(l,true);
			pushValue(l,self.moviePlaySpeed);
			return 2;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int set_moviePlaySpeed(IntPtr l) {
		try {
			SiegeArmyBehaviorBase self=(SiegeArmyBehaviorBase)checkSelf(l);
			Single v;
			checkType(l,2,out v);
			self.moviePlaySpeed=v;
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	/// <summary>
	/// maxMoveMovieSpeed has a setter but no getter, so Lua can assign it but not read it.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int set_maxMoveMovieSpeed(IntPtr l) {
		try {
			SiegeArmyBehaviorBase self=(SiegeArmyBehaviorBase)checkSelf(l);
			Single v;
			checkType(l,2,out v);
			self.maxMoveMovieSpeed=v;
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int get_shaderMotionControl(IntPtr l) {
		try {
			SiegeArmyBehaviorBase self=(SiegeArmyBehaviorBase)checkSelf(l);
			pushValue(l,true);
			pushValue(l,self.shaderMotionControl);
			return 2;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int get_myPos(IntPtr l) {
		try {
			SiegeArmyBehaviorBase self=(SiegeArmyBehaviorBase)checkSelf(l);
			pushValue(l,true);
			pushValue(l,self.myPos);
			return 2;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	/// <summary>
	/// Order matters: getTypeTable opens the table, the addMember calls fill it, and
	/// createTypeMetatable comes last to finish it, so a member added after that call would not be
	/// part of the registered type.
	/// </summary>
	static public void reg(IntPtr l) {
		getTypeTable(l,"SiegeArmyBehaviorBase");
		// For a method, addMember takes its Lua-visible name from the wrapper method's own name,
		// so renaming a wrapper renames it in Lua too.
		addMember(l,UpdateCurPosition);
		addMember(l,UpdateCurRotation);
		addMember(l,InitTroop);
		addMember(l,MoveTo);
		addMember(l,StopMove);
		addMember(l,Light);
		addMember(l,ChangeLayer);
		addMember(l,Impact);
		addMember(l,ImpactTween);
		addMember(l,ImpactEndCallBack);
		addMember(l,ImpactEnd);
		addMember(l,UpdateAnim);
		addMember(l,SearchAttackTarget);
		addMember(l,Attack);
		addMember(l,Celebrate);
		addMember(l,CancleCelebrate);
		addMember(l,DamageHandler);
		addMember(l,GetHitEffect);
		addMember(l,Dead);
		addMember(l,CustomUpdate);
		// The final false marks isPriorAttack as a static member; every other property here passes
		// true for instance access. The null getter makes it write-only from Lua.
		addMember(l,"isPriorAttack",null,set_isPriorAttack,false);
		// Delegate members have null getters, so Lua can set, add or remove handlers through op
		// but cannot read the current delegate back.
		addMember(l,"onAttack",null,set_onAttack,true);
		addMember(l,"onDead",null,set_onDead,true);
		addMember(l,"onMoveEnd",null,set_onMoveEnd,true);
		addMember(l,"onImpact",null,set_onImpact,true);
		addMember(l,"onImpactEnd",null,set_onImpactEnd,true);
		addMember(l,"getAttackMotion",null,set_getAttackMotion,true);
		// Members with both a getter and a setter can be read and assigned from Lua.
		addMember(l,"isCanImpact",get_isCanImpact,set_isCanImpact,true);
		addMember(l,"moveSpeedDampTime",get_moveSpeedDampTime,set_moveSpeedDampTime,true);
		addMember(l,"tempMoveOffsetPos",get_tempMoveOffsetPos,set_tempMoveOffsetPos,true);
		addMember(l,"minAttackDistance",get_minAttackDistance,set_minAttackDistance,true);
		addMember(l,"maxAttackDistance",get_maxAttackDistance,set_maxAttackDistance,true);
		addMember(l,"attackCD",get_attackCD,set_attackCD,true);
		addMember(l,"parmSelf",get_parmSelf,set_parmSelf,true);
		// A null setter makes these fields read-only from Lua; the getter alone is registered.
		addMember(l,"hitPos",get_hitPos,null,true);
		addMember(l,"hitPosOffset",get_hitPosOffset,null,true);
		addMember(l,"attackTargetArmy",get_attackTargetArmy,null,true);
		addMember(l,"isDead",get_isDead,null,true);
		addMember(l,"myTroop",get_myTroop,null,true);
		addMember(l,"troopOffsetPos",get_troopOffsetPos,null,true);
		addMember(l,"isIgnoreTimeScale",get_isIgnoreTimeScale,set_isIgnoreTimeScale,true);
		addMember(l,"moviePlaySpeed",get_moviePlaySpeed,set_moviePlaySpeed,true);
		// maxMoveMovieSpeed is registered with a null getter, so Lua can assign it but not read
		// it.
		addMember(l,"maxMoveMovieSpeed",null,set_maxMoveMovieSpeed,true);
		addMember(l,"shaderMotionControl",get_shaderMotionControl,null,true);
		addMember(l,"myPos",get_myPos,null,true);
		// This call ties constructor to the table and passes typeof(ThreadMonoBehavior) as the
		// parent type, completing registration of SiegeArmyBehaviorBase for this Lua state.
		createTypeMetatable(l,constructor, typeof(SiegeArmyBehaviorBase),typeof(ThreadMonoBehavior));
	}
}
