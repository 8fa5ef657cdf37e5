/*
 * Exposes SiegeCompatibleAnimatorBehavior to Lua scripts through SLua: each static method is a
 * Lua-callable C function that reads its arguments from the Lua stack, forwards them to a
 * SiegeCompatibleAnimatorBehavior instance, and pushes results back. reg builds the type table
 * that binds these functions and the property accessors under their Lua names, then creates the
 * metatable with SiegeArmyBehaviorBase as the parent type. Every function follows one protocol: on
 * success it first pushes true and then any return value, and its int result is the count of
 * pushed values. On any exception it returns whatever error reports instead.
 */
using System;
using LuaInterface;
using SLua;
/// <summary>
/// Holds only static bridge functions and no state of its own; each call works on the object that
/// Lua passes as its first argument.
/// </summary>
public class Lua_SiegeCompatibleAnimatorBehavior : LuaObject
{
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int constructor(IntPtr l)
	{
		try {
			SiegeCompatibleAnimatorBehavior o;
			o=new SiegeCompatibleAnimatorBehavior();
			pushValue(l,true);
			pushValue(l,o);
			return 2;
		}
		catch(Exception e) {
			// Every binding catches all exceptions, so a failure in the wrapped member never
			// unwinds across the native Lua boundary; the count error returns is what the Lua
			// caller sees in place of the normal results.
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int SetMotionInCallBack(IntPtr l)
    {
        try{
            // checkSelf reads stack slot 1, the receiver of a colon call; the cast throws if that
            // slot holds some other type, and the catch below turns that into an error result.
            SiegeCompatibleAnimatorBehavior self=(SiegeCompatibleAnimatorBehavior)checkSelf(l);
            SiegeMotionType a1;
            // The enum is read from slot 2 with checkEnum, so Lua passes it in its numeric form.
            checkEnum(l,2,out a1);
            System.Action<object, SiegeArmyBehaviorBase> a2;
            // Wraps the Lua function in slot 3 as an Action<object, SiegeArmyBehaviorBase>, so the
            // C# side can invoke it later with a sender object and the behavior it concerns.
            LuaDelegation.checkDelegate(l,3,out a2);
            
            self.SetMotionInCallBack(a1,a2);
            // A method with no result still pushes true and returns 1, so Lua can tell a completed
            // call from a failed one.
            pushValue(l,true);
            return 1;
        }
        catch(Exception e){
            return error(l,e);
        }
    }
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int SetMotionOutCallBack(IntPtr l)
    {
        try{
            SiegeCompatibleAnimatorBehavior self=(SiegeCompatibleAnimatorBehavior)checkSelf(l);
            SiegeMotionType a1;
            checkEnum(l,2,out a1);
            System.Action<object, SiegeArmyBehaviorBase> a2;
            LuaDelegation.checkDelegate(l,3,out a2);
            
            self.SetMotionOutCallBack(a1,a2);
            pushValue(l,true);
            return 1;
        }
        catch(Exception e){
            return error(l,e);
        }
    }
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int CustomUpdate(IntPtr l)
    {
        try{
            SiegeCompatibleAnimatorBehavior self=(SiegeCompatibleAnimatorBehavior)checkSelf(l);
            
            self.CustomUpdate();
            pushValue(l,true);
            return 1;
        }
        catch(Exception e){
            return error(l,e);
        }
    }
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int GetHitEffect(IntPtr l)
    {
        try{
            SiegeCompatibleAnimatorBehavior self=(SiegeCompatibleAnimatorBehavior)checkSelf(l);
            
            self.GetHitEffect();
            pushValue(l,true);
            return 1;
        }
        catch(Exception e){
            return error(l,e);
        }
    }
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int UpdateAnim(IntPtr l)
    {
        try{
            SiegeCompatibleAnimatorBehavior self=(SiegeCompatibleAnimatorBehavior)checkSelf(l);
            SiegeMotionType a1;
            checkEnum(l,2,out a1);
            System.Boolean a2;
            checkType(l,3,out a2);
            System.Single a3;
            // The Lua number is converted to a float, so fractions beyond single precision are
            // rounded.
            checkType(l,4,out a3);
            
            self.UpdateAnim(a1,a2,a3);
            pushValue(l,true);
            return 1;
        }
        catch(Exception e){
            return error(l,e);
        }
    }
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int Light(IntPtr l)
    {
        try{
            SiegeCompatibleAnimatorBehavior self=(SiegeCompatibleAnimatorBehavior)checkSelf(l);
            System.Boolean a1;
            checkType(l,2,out a1);
            
            self.Light(a1);
            pushValue(l,true);
            return 1;
        }
        catch(Exception e){
            return error(l,e);
        }
    }
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int ChangeLayer(IntPtr l)
    {
        try{
            SiegeCompatibleAnimatorBehavior self=(SiegeCompatibleAnimatorBehavior)checkSelf(l);
            System.Int32 a1;
            checkType(l,2,out a1);
            
            self.ChangeLayer(a1);
            pushValue(l,true);
            return 1;
        }
        catch(Exception e){
            return error(l,e);
        }
    }
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int StopMove(IntPtr l)
    {
        try{
            SiegeCompatibleAnimatorBehavior self=(SiegeCompatibleAnimatorBehavior)checkSelf(l);
            
            self.StopMove();
            pushValue(l,true);
            return 1;
        }
        catch(Exception e){
            return error(l,e);
        }
    }
    
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int get_audios(IntPtr l) {
		try {
			SiegeCompatibleAnimatorBehavior self=(SiegeCompatibleAnimatorBehavior)checkSelf(l);
			pushValue(l,true);
			// Pushes the AudioClip array as it is held by the field; no copy is made here.
			pushValue(l,self.audios);
			return 2;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int set_audios(IntPtr l) {
		try {
			SiegeCompatibleAnimatorBehavior self=(SiegeCompatibleAnimatorBehavior)checkSelf(l);
			UnityEngine.AudioClip[] v;
			// checkArray converts the Lua value in slot 2 into an AudioClip array before it
			// replaces the whole field.
			checkArray(l,2,out v);
			self.audios=v;
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int get_deadDirAngle(IntPtr l) {
		try {
			SiegeCompatibleAnimatorBehavior self=(SiegeCompatibleAnimatorBehavior)checkSelf(l);
			pushValue(l,true);
			pushValue(l,self.deadDirAngle);
			return 2;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int set_deadDirAngle(IntPtr l) {
		try {
			SiegeCompatibleAnimatorBehavior self=(SiegeCompatibleAnimatorBehavior)checkSelf(l);
			System.Single v;
			checkType(l,2,out v);
			self.deadDirAngle=v;
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int get_deadFlyDistance(IntPtr l) {
		try {
			SiegeCompatibleAnimatorBehavior self=(SiegeCompatibleAnimatorBehavior)checkSelf(l);
			pushValue(l,true);
			pushValue(l,self.deadFlyDistance);
			return 2;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int set_deadFlyDistance(IntPtr l) {
		try {
			SiegeCompatibleAnimatorBehavior self=(SiegeCompatibleAnimatorBehavior)checkSelf(l);
			System.Single v;
			checkType(l,2,out v);
			self.deadFlyDistance=v;
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int get_deadDownYPos(IntPtr l) {
		try {
			SiegeCompatibleAnimatorBehavior self=(SiegeCompatibleAnimatorBehavior)checkSelf(l);
			pushValue(l,true);
			pushValue(l,self.deadDownYPos);
			return 2;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int set_deadDownYPos(IntPtr l) {
		try {
			SiegeCompatibleAnimatorBehavior self=(SiegeCompatibleAnimatorBehavior)checkSelf(l);
			System.Single v;
			checkType(l,2,out v);
			self.deadDownYPos=v;
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int get_deadDestoryTime(IntPtr l) {
		try {
			SiegeCompatibleAnimatorBehavior self=(SiegeCompatibleAnimatorBehavior)checkSelf(l);
			pushValue(l,true);
			pushValue(l,self.deadDestoryTime);
			return 2;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int set_deadDestoryTime(IntPtr l) {
		try {
			SiegeCompatibleAnimatorBehavior self=(SiegeCompatibleAnimatorBehavior)checkSelf(l);
			System.Single v;
			checkType(l,2,out v);
			self.deadDestoryTime=v;
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int get_isAutoRotation(IntPtr l) {
		try {
			SiegeCompatibleAnimatorBehavior self=(SiegeCompatibleAnimatorBehavior)checkSelf(l);
			pushValue(l,true);
			pushValue(l,self.isAutoRotation);
			return 2;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int set_isAutoRotation(IntPtr l) {
		try {
			SiegeCompatibleAnimatorBehavior self=(SiegeCompatibleAnimatorBehavior)checkSelf(l);
			System.Boolean v;
			checkType(l,2,out v);
			self.isAutoRotation=v;
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int get_isReverseDir(IntPtr l) {
		try {
			SiegeCompatibleAnimatorBehavior self=(SiegeCompatibleAnimatorBehavior)checkSelf(l);
			pushValue(l,true);
			pushValue(l,self.isReverseDir);
			return 2;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int set_isReverseDir(IntPtr l) {
		try {
			SiegeCompatibleAnimatorBehavior self=(SiegeCompatibleAnimatorBehavior)checkSelf(l);
			System.Boolean v;
			checkType(l,2,out v);
			self.isReverseDir=v;
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int get_hitShaderColorName(IntPtr l) {
		try {
			SiegeCompatibleAnimatorBehavior self=(SiegeCompatibleAnimatorBehavior)checkSelf(l);
			pushValue(l,true);
			pushValue(l,self.hitShaderColorName);
			return 2;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int set_hitShaderColorName(IntPtr l) {
		try {
			SiegeCompatibleAnimatorBehavior self=(SiegeCompatibleAnimatorBehavior)checkSelf(l);
			System.String v;
			checkType(l,2,out v);
			self.hitShaderColorName=v;
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int get_receiveLightShaderName(IntPtr l) {
		try {
			SiegeCompatibleAnimatorBehavior self=(SiegeCompatibleAnimatorBehavior)checkSelf(l);
			pushValue(l,true);
			pushValue(l,self.receiveLightShaderName);
			return 2;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int set_receiveLightShaderName(IntPtr l) {
		try {
			SiegeCompatibleAnimatorBehavior self=(SiegeCompatibleAnimatorBehavior)checkSelf(l);
			System.String v;
			checkType(l,2,out v);
			self.receiveLightShaderName=v;
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int get_hitEffectTime(IntPtr l) {
		try {
			SiegeCompatibleAnimatorBehavior self=(SiegeCompatibleAnimatorBehavior)checkSelf(l);
			pushValue(l,true);
			pushValue(l,self.hitEffectTime);
			return 2;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int set_hitEffectTime(IntPtr l) {
		try {
			SiegeCompatibleAnimatorBehavior self=(SiegeCompatibleAnimatorBehavior)checkSelf(l);
			System.Single v;
			checkType(l,2,out v);
			self.hitEffectTime=v;
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int get_hitColor(IntPtr l) {
		try {
			SiegeCompatibleAnimatorBehavior self=(SiegeCompatibleAnimatorBehavior)checkSelf(l);
			pushValue(l,true);
			pushValue(l,self.hitColor);
			return 2;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int set_hitColor(IntPtr l) {
		try {
			SiegeCompatibleAnimatorBehavior self=(SiegeCompatibleAnimatorBehavior)checkSelf(l);
			UnityEngine.Color v;
			checkType(l,2,out v);
			self.hitColor=v;
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int get_lookAtTarget(IntPtr l) {
		try {
			SiegeCompatibleAnimatorBehavior self=(SiegeCompatibleAnimatorBehavior)checkSelf(l);
			pushValue(l,true);
			pushValue(l,self.lookAtTarget);
			return 2;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int set_lookAtTarget(IntPtr l) {
		try {
			SiegeCompatibleAnimatorBehavior self=(SiegeCompatibleAnimatorBehavior)checkSelf(l);
			UnityEngine.Vector3 v;
			checkType(l,2,out v);
			self.lookAtTarget=v;
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int get__anims(IntPtr l) {
		try {
			SiegeCompatibleAnimatorBehavior self=(SiegeCompatibleAnimatorBehavior)checkSelf(l);
			pushValue(l,true);
			pushValue(l,self._anims);
			return 2;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int set__anims(IntPtr l) {
		try {
			SiegeCompatibleAnimatorBehavior self=(SiegeCompatibleAnimatorBehavior)checkSelf(l);
			UnityEngine.Animator[] v;
			// Replaces the whole Animator array with the one converted from slot 2; this setter
			// does not change elements in place.
			checkArray(l,2,out v);
			self._anims=v;
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int get_isIgnoreTimeScale(IntPtr l) {
		try {
			SiegeCompatibleAnimatorBehavior self=(SiegeCompatibleAnimatorBehavior)checkSelf(l);
			pushValue(l,true);
			pushValue(l,self.isIgnoreTimeScale);
			return 2;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int set_isIgnoreTimeScale(IntPtr l) {
		try {
			SiegeCompatibleAnimatorBehavior self=(SiegeCompatibleAnimatorBehavior)checkSelf(l);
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
	public static int get_moviePlaySpeed(IntPtr l) {
		try {
			SiegeCompatibleAnimatorBehavior self=(SiegeCompatibleAnimatorBehavior)checkSelf(l);
			pushValue(l,true);
			pushValue(l,self.moviePlaySpeed);
			return 2;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int set_moviePlaySpeed(IntPtr l) {
		try {
			SiegeCompatibleAnimatorBehavior self=(SiegeCompatibleAnimatorBehavior)checkSelf(l);
			System.Single v;
			checkType(l,2,out v);
			self.moviePlaySpeed=v;
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int set_maxMoveMovieSpeed(IntPtr l) {
		try {
			SiegeCompatibleAnimatorBehavior self=(SiegeCompatibleAnimatorBehavior)checkSelf(l);
			System.Single v;
			checkType(l,2,out v);
			self.maxMoveMovieSpeed=v;
			pushValue(l,true);
			return 1;
		}
		catch(Exception e) {
			return error(l,e);
		}
	}
	/// <summary>
	/// Must run before Lua code uses the type: it opens the type table, adds the members, and
	/// createTypeMetatable finishes registration.
	/// </summary>
	static public void reg(IntPtr l) {
		// Opens the table under the name SiegeCompatibleAnimatorBehavior; the addMember calls that
		// follow fill this table until createTypeMetatable completes it.
		getTypeTable(l,"SiegeCompatibleAnimatorBehavior");
			// Methods are added without an explicit name, so SLua takes the Lua name from the
			// delegate's method name, which matches the wrapped C# method.
			addMember(l,SetMotionInCallBack);
			addMember(l,SetMotionOutCallBack);
			addMember(l,CustomUpdate);
			addMember(l,GetHitEffect);
			addMember(l,UpdateAnim);
			addMember(l,Light);
			addMember(l,ChangeLayer);
			addMember(l,StopMove);
		// Each property pairs a getter with a setter under its Lua name; the final true marks it
		// as an instance member reached through an object.
		addMember(l,"audios",get_audios,set_audios,true);
		addMember(l,"deadDirAngle",get_deadDirAngle,set_deadDirAngle,true);
		addMember(l,"deadFlyDistance",get_deadFlyDistance,set_deadFlyDistance,true);
		addMember(l,"deadDownYPos",get_deadDownYPos,set_deadDownYPos,true);
		addMember(l,"deadDestoryTime",get_deadDestoryTime,set_deadDestoryTime,true);
		addMember(l,"isAutoRotation",get_isAutoRotation,set_isAutoRotation,true);
		addMember(l,"isReverseDir",get_isReverseDir,set_isReverseDir,true);
		addMember(l,"hitShaderColorName",get_hitShaderColorName,set_hitShaderColorName,true);
		addMember(l,"receiveLightShaderName",get_receiveLightShaderName,set_receiveLightShaderName,true);
		addMember(l,"hitEffectTime",get_hitEffectTime,set_hitEffectTime,true);
		addMember(l,"hitColor",get_hitColor,set_hitColor,true);
		addMember(l,"lookAtTarget",get_lookAtTarget,set_lookAtTarget,true);
		addMember(l,"_anims",get__anims,set__anims,true);
		addMember(l,"isIgnoreTimeScale",get_isIgnoreTimeScale,set_isIgnoreTimeScale,true);
		addMember(l,"moviePlaySpeed",get_moviePlaySpeed,set_moviePlaySpeed,true);
		// Passing null as the getter makes this property write-only from Lua.
		addMember(l,"maxMoveMovieSpeed",null,set_maxMoveMovieSpeed,true);
		// Attaches the constructor and the C# type, and names SiegeArmyBehaviorBase as the parent
		// so members missing from this table are looked up on the base type's bindings.
		createTypeMetatable(l,constructor, typeof(SiegeCompatibleAnimatorBehavior),typeof(SiegeArmyBehaviorBase));
	}
}
