/*
 * Exposes SiegeCompatibleBossBehavior to Lua through SLua: each static wrapper reads the target
 * object and arguments from the Lua stack, calls the matching C# member and pushes the outcome
 * back, and reg ties the wrappers into a type table. Every wrapper follows one protocol: it pushes
 * true first as a success marker, then any result, and returns how many values it pushed. An
 * exception is caught and passed to error instead. reg has to run on the Lua state before scripts
 * use the type.
 */
using System;
using SLua;
using LuaInterface;
public class Lua_SiegeCompatibleBossBehavior : LuaObject
{
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int constructor(IntPtr l)
    {
        try
        {
            SiegeCompatibleBossBehavior o;
            o = new SiegeCompatibleBossBehavior();
            pushValue(l, true);
            pushValue(l, o);
            return 2;
        }
        catch (Exception e)
        {
            return error(l, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int UpdateShaderName(IntPtr l)
    {
        try
        {
            // Stack index 1 holds the object the method was called on, so explicit arguments in
            // the other wrappers start at index 2.
            SiegeCompatibleBossBehavior self = (SiegeCompatibleBossBehavior)checkSelf(l);
            self.UpdateShaderName();
            // Only the success flag is pushed because the C# method returns nothing, which is why
            // the count is 1.
            pushValue(l, true);
            return 1;
        }
        catch (Exception e)
        {
            return error(l, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int Light(IntPtr l)
    {
        try
        {
            SiegeCompatibleBossBehavior self = (SiegeCompatibleBossBehavior)checkSelf(l);
            bool a1;
            // Reads the Lua argument at index 2 as a bool; any exception raised by the conversion
            // reaches the catch below like one from the call itself.
            checkType(l, 2, out a1);
            self.Light(a1);
            pushValue(l, true);
            return 1;
        }
        catch (Exception e)
        {
            return error(l, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int GetHitEffect(IntPtr l)
    {
        try
        {
            SiegeCompatibleBossBehavior self = (SiegeCompatibleBossBehavior)checkSelf(l);
            self.GetHitEffect();
            pushValue(l, true);
            return 1;
        }
        catch (Exception e)
        {
            return error(l, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int Impact(IntPtr l)
    {
        try
        {
            SiegeCompatibleBossBehavior self = (SiegeCompatibleBossBehavior)checkSelf(l);
            float a1;
            // Arguments are read by position: 2 is the float, 3 the Vector3 and 4 the bool,
            // matching Impact's parameter order, so Lua callers must pass them in that order.
            checkType(l, 2, out a1);
            UnityEngine.Vector3 a2;
            checkType(l, 3, out a2);
            bool a3;
            checkType(l, 4, out a3);
            self.Impact(a1, a2, a3);
            pushValue(l, true);
            return 1;
        }
        catch (Exception e)
        {
            return error(l, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int get_hitShaderColorName(IntPtr l)
    {
        try
        {
            SiegeCompatibleBossBehavior self = (SiegeCompatibleBossBehavior)checkSelf(l);
            pushValue(l, true);
            // Getters return 2: the success flag followed by the field's current value.
            pushValue(l, self.hitShaderColorName);
            return 2;
        }
        catch (Exception e)
        {
            return error(l, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int set_hitShaderColorName(IntPtr l)
    {
        try
        {
            SiegeCompatibleBossBehavior self = (SiegeCompatibleBossBehavior)checkSelf(l);
            System.String v;
            // Setters read the new value from index 2, assign it, and return only the success
            // flag.
            checkType(l, 2, out v);
            self.hitShaderColorName = v;
            pushValue(l, true);
            return 1;
        }
        catch (Exception e)
        {
            return error(l, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int get_receiveLightShaderName(IntPtr l)
    {
        try
        {
            SiegeCompatibleBossBehavior self = (SiegeCompatibleBossBehavior)checkSelf(l);
            pushValue(l, true);
            pushValue(l, self.receiveLightShaderName);
            return 2;
        }
        catch (Exception e)
        {
            return error(l, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int set_receiveLightShaderName(IntPtr l)
    {
        try
        {
            SiegeCompatibleBossBehavior self = (SiegeCompatibleBossBehavior)checkSelf(l);
            System.String v;
            checkType(l, 2, out v);
            self.receiveLightShaderName = v;
            pushValue(l, true);
            return 1;
        }
        catch (Exception e)
        {
            return error(l, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int get_canGetHit(IntPtr l)
    {
        try
        {
            SiegeCompatibleBossBehavior self = (SiegeCompatibleBossBehavior)checkSelf(l);
            pushValue(l, true);
            pushValue(l, self.canGetHit);
            return 2;
        }
        catch (Exception e)
        {
            return error(l, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int set_canGetHit(IntPtr l)
    {
        try
        {
            SiegeCompatibleBossBehavior self = (SiegeCompatibleBossBehavior)checkSelf(l);
            System.Boolean v;
            checkType(l, 2, out v);
            self.canGetHit = v;
            pushValue(l, true);
            return 1;
        }
        catch (Exception e)
        {
            return error(l, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int get_hitPos(IntPtr l)
    {
        try
        {
            SiegeCompatibleBossBehavior self = (SiegeCompatibleBossBehavior)checkSelf(l);
            pushValue(l, true);
            pushValue(l, self.hitPos);
            return 2;
        }
        catch (Exception e)
        {
            return error(l, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int get_hitPosOffset(IntPtr l)
    {
        try
        {
            SiegeCompatibleBossBehavior self = (SiegeCompatibleBossBehavior)checkSelf(l);
            pushValue(l, true);
            pushValue(l, self.hitPosOffset);
            return 2;
        }
        catch (Exception e)
        {
            return error(l, e);
        }
    }

    static public void reg(IntPtr l)
    {
        // Opens the type table that the following addMember calls fill; createTypeMetatable at the
        // end completes the registration.
        getTypeTable(l, "SiegeCompatibleBossBehavior");
        addMember(l, UpdateShaderName);
        addMember(l, Light);
        addMember(l, GetHitEffect);
        addMember(l, Impact);
        // Each property pairs a getter with a setter; the trailing true registers it as an
        // instance member, read on an object rather than on the type.
        addMember(l, "hitShaderColorName", get_hitShaderColorName, set_hitShaderColorName, true);
        addMember(l, "receiveLightShaderName", get_receiveLightShaderName, set_receiveLightShaderName, true);
        addMember(l, "canGetHit", get_canGetHit, set_canGetHit, true);
        // A null setter leaves hitPos and hitPosOffset read-only from Lua.
        addMember(l, "hitPos", get_hitPos, null, true);
        addMember(l, "hitPosOffset", get_hitPosOffset, null, true);
        // Attaches the constructor and names SiegeCompatibleAnimatorBehavior as the base type, so
        // members registered for that base stay reachable from Lua on this object.
        createTypeMetatable(l, constructor, typeof(SiegeCompatibleBossBehavior), typeof(SiegeCompatibleAnimatorBehavior));
    }
}
