/*
 * Exposes the Unity component SiegeSimpleAnimatorControl to Lua scripts through SLua. Each static
 * wrapper takes the component instance from the Lua stack and reads any arguments from later stack
 * slots. It then calls the matching C# method, field or event and pushes true as a success flag,
 * followed by any result. If an exception is thrown, it is turned into a Lua error instead. reg
 * runs once per Lua state: it builds the type table, attaches every wrapper by name and links the
 * metatable to MonoBehaviour, and Lua code can reach these members only after that.
 */
using SLua;
using LuaInterface;
using System;

/// <summary>
/// Static glue class: the control itself holds no state here, and every call works on the instance
/// passed in from Lua.
/// </summary>
public class Lua_SiegeSimpleAnimatorControl : LuaObject
{
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int StartUp(IntPtr l) {
        try {
            // checkSelf reads the receiver from stack slot 1 (the object before the colon in a Lua
            // method call), which is why every real argument starts at slot 2.
            SiegeSimpleAnimatorControl self=(SiegeSimpleAnimatorControl)checkSelf(l);
            self.StartUp();
            // The return value tells Lua how many values were pushed, so a void call returns one
            // value, the true status flag.
            pushValue(l, true);
            return 1;
        }
        catch(Exception e) {
            // error reports the exception to Lua and returns its own push count, so a failed call
            // still returns a valid count.
            return error(l,e);
        }
    }
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int Shutdown(IntPtr l) {
        try {
            SiegeSimpleAnimatorControl self=(SiegeSimpleAnimatorControl)checkSelf(l);
            self.Shutdown();
            pushValue(l, true);
            return 1;
        }
        catch(Exception e) {
            return error(l,e);
        }
    }
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int PlayerMotion(IntPtr l) {
        try {
            SiegeSimpleAnimatorControl self=(SiegeSimpleAnimatorControl)checkSelf(l);
            SiegeMotionType a1;
            // Slot 2 must convert to a SiegeSimpleAnimatorControl enum value and slot 3 to a
            // boolean; a mismatch throws and goes through the catch below.
            checkEnum(l,2,out a1);
            System.Boolean a2;
            checkType(l,3,out a2);
            self.PlayerMotion(a1,a2);
            pushValue(l, true);
            return 1;
        }
        catch(Exception e) {
            return error(l,e);
        }
    }
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int SetMotionInCallBack(IntPtr l) {
        try {
            SiegeSimpleAnimatorControl self=(SiegeSimpleAnimatorControl)checkSelf(l);
            SiegeMotionType a1;
            checkEnum(l,2,out a1);
            System.Action<UnityEngine.GameObject> a2;
            // checkDelegate wraps the Lua function in slot 3 as an Action<GameObject>, so C# can
            // later call back into Lua with a GameObject argument.
            LuaDelegation.checkDelegate(l,3,out a2);
            self.SetMotionInCallBack(a1,a2);
            pushValue(l, true);
            return 1;
        }
        catch(Exception e) {
            return error(l,e);
        }
    }
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int SetMotionOutCallBack(IntPtr l) {
        try {
            SiegeSimpleAnimatorControl self=(SiegeSimpleAnimatorControl)checkSelf(l);
            SiegeMotionType a1;
            checkEnum(l,2,out a1);
            System.Action<UnityEngine.GameObject> a2;
            // Same argument layout as SetMotionInCallBack; only the C# method that receives the
            // callback differs.
            LuaDelegation.checkDelegate(l,3,out a2);
            self.SetMotionOutCallBack(a1,a2);
            pushValue(l, true);
            return 1;
        }
        catch(Exception e) {
            return error(l,e);
        }
    }
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int MoveTo(IntPtr l) {
        try {
            SiegeSimpleAnimatorControl self=(SiegeSimpleAnimatorControl)checkSelf(l);
            UnityEngine.Vector3 a1;
            // The Vector3 in slot 2 is converted from its Lua form before MoveTo is called.
            checkType(l,2,out a1);
            var ret=self.MoveTo(a1);
            pushValue(l, true);
            // Two values are pushed, the status flag and then MoveTo's result, so Lua receives for
            // example `ok, result = ctrl:MoveTo(pos)` and the count returned is 2.
            pushValue(l, ret);
            return 2;
        }
        catch(Exception e) {
            return error(l,e);
        }
    }
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int StopMove(IntPtr l) {
        try {
            SiegeSimpleAnimatorControl self=(SiegeSimpleAnimatorControl)checkSelf(l);
            // Takes no arguments beyond the receiver and returns only the status flag.
            self.StopMove();
            pushValue(l, true);
            return 1;
        }
        catch(Exception e) {
            return error(l,e);
        }
    }
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int get_audios(IntPtr l) {
        try {
            SiegeSimpleAnimatorControl self=(SiegeSimpleAnimatorControl)checkSelf(l);
            // Getters follow one pattern: push true, then the field value, and return 2, so Lua
            // reads the second value as the property.
            pushValue(l,true);
            pushValue(l,self.audios);
            return 2;
        }
        catch(Exception e) {
            return error(l,e);
        }
    }
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int set_audios(IntPtr l) {
        try {
            SiegeSimpleAnimatorControl self=(SiegeSimpleAnimatorControl)checkSelf(l);
            UnityEngine.AudioClip[] v;
            // checkArray builds a new AudioClip[] from the Lua value in slot 2, and the whole
            // array is replaced rather than edited element by element.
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
    static public int get_parmSelf(IntPtr l) {
        try {
            SiegeSimpleAnimatorControl self=(SiegeSimpleAnimatorControl)checkSelf(l);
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
            SiegeSimpleAnimatorControl self=(SiegeSimpleAnimatorControl)checkSelf(l);
            System.Object v;
            // Typed as System.Object, so any Lua value that converts to an object is accepted
            // without further checks.
            checkType(l,2,out v);
            self.parmSelf=v;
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
            SiegeSimpleAnimatorControl self=(SiegeSimpleAnimatorControl)checkSelf(l);
            System.Action<System.Object,SiegeSimpleAnimatorControl> v;
            // checkDelegate returns an operation code along with the delegate: 0 replaces the
            // handler list, 1 adds v and 2 removes v. Any other code leaves onMoveEnd unchanged
            // but still reports success.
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
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int get_maxMoveMovieSpeed(IntPtr l) {
        try {
            SiegeSimpleAnimatorControl self=(SiegeSimpleAnimatorControl)checkSelf(l);
            pushValue(l,true);
            pushValue(l,self.maxMoveMovieSpeed);
            return 2;
        }
        catch(Exception e) {
            return error(l,e);
        }
    }
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int set_maxMoveMovieSpeed(IntPtr l) {
        try {
            SiegeSimpleAnimatorControl self=(SiegeSimpleAnimatorControl)checkSelf(l);
            System.Single v;
            // The Lua number in slot 2 is read as a float; no range check is made before the value
            // is stored.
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
    static public int get_normalMoveMovieSpeed(IntPtr l) {
        try {
            SiegeSimpleAnimatorControl self=(SiegeSimpleAnimatorControl)checkSelf(l);
            pushValue(l,true);
            pushValue(l,self.normalMoveMovieSpeed);
            return 2;
        }
        catch(Exception e) {
            return error(l,e);
        }
    }
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int set_normalMoveMovieSpeed(IntPtr l) {
        try {
            SiegeSimpleAnimatorControl self=(SiegeSimpleAnimatorControl)checkSelf(l);
            System.Single v;
            // Same float conversion as maxMoveMovieSpeed, with no bounds applied.
            checkType(l,2,out v);
            self.normalMoveMovieSpeed=v;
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
            SiegeSimpleAnimatorControl self=(SiegeSimpleAnimatorControl)checkSelf(l);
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
            SiegeSimpleAnimatorControl self=(SiegeSimpleAnimatorControl)checkSelf(l);
            System.Single v;
            // Stored as given; this binding does not reject zero or negative values.
            checkType(l,2,out v);
            self.moveSpeedDampTime=v;
            pushValue(l,true);
            return 1;
        }
        catch(Exception e) {
            return error(l,e);
        }
    }
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int get__anims(IntPtr l) {
        try {
            SiegeSimpleAnimatorControl self=(SiegeSimpleAnimatorControl)checkSelf(l);
            pushValue(l,true);
            pushValue(l,self._anims);
            return 2;
        }
        catch(Exception e) {
            return error(l,e);
        }
    }
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int set__anims(IntPtr l) {
        try {
            SiegeSimpleAnimatorControl self=(SiegeSimpleAnimatorControl)checkSelf(l);
            UnityEngine.Animator[] v;
            // Replaces the whole Animator array with the one converted from slot 2.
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
    static public int get_isIgnoreTimeScale(IntPtr l) {
        try {
            SiegeSimpleAnimatorControl self=(SiegeSimpleAnimatorControl)checkSelf(l);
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
            SiegeSimpleAnimatorControl self=(SiegeSimpleAnimatorControl)checkSelf(l);
            System.Boolean v;
            // The Lua value in slot 2 must convert to a boolean, otherwise the catch reports an
            // error.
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
    static public int get_curMotionName(IntPtr l) {
        try {
            SiegeSimpleAnimatorControl self=(SiegeSimpleAnimatorControl)checkSelf(l);
            pushValue(l,true);
            // curMotionName has a getter but no setter wrapper, so Lua can read it but not assign
            // it.
            pushValue(l,self.curMotionName);
            return 2;
        }
        catch(Exception e) {
            return error(l,e);
        }
    }
    static public void reg(IntPtr l) {
        // Opens the Lua table named after the C# type; the addMember calls below fill it, and
        // createTypeMetatable closes it.
        getTypeTable(l,"SiegeSimpleAnimatorControl");
        // Method registrations take their Lua names from the wrapper methods themselves.
        addMember(l,StartUp);
        addMember(l,Shutdown);
        addMember(l,PlayerMotion);
        addMember(l,SetMotionInCallBack);
        addMember(l,SetMotionOutCallBack);
        addMember(l,MoveTo);
        addMember(l,StopMove);
        // Properties are registered by name with a getter and a setter, and the trailing true
        // marks them as instance members.
        addMember(l,"audios",get_audios,set_audios,true);
        addMember(l,"parmSelf",get_parmSelf,set_parmSelf,true);
        // The getter is null, so onMoveEnd can only be assigned, added to or removed from Lua,
        // never read.
        addMember(l,"onMoveEnd",null,set_onMoveEnd,true);
        addMember(l,"maxMoveMovieSpeed",get_maxMoveMovieSpeed,set_maxMoveMovieSpeed,true);
        addMember(l,"normalMoveMovieSpeed",get_normalMoveMovieSpeed,set_normalMoveMovieSpeed,true);
        addMember(l,"moveSpeedDampTime",get_moveSpeedDampTime,set_moveSpeedDampTime,true);
        addMember(l,"_anims",get__anims,set__anims,true);
        addMember(l,"isIgnoreTimeScale",get_isIgnoreTimeScale,set_isIgnoreTimeScale,true);
        // The setter is null, which makes curMotionName read-only on the Lua side.
        addMember(l,"curMotionName",get_curMotionName,null,true);
        // A null constructor means Lua cannot create this component directly. Passing
        // MonoBehaviour as the parent type lets members missing from this table be looked up on
        // the base type's binding.
        createTypeMetatable(l,null, typeof(SiegeSimpleAnimatorControl),typeof(UnityEngine.MonoBehaviour));
    }
}
