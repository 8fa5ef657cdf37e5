/*
 * Lets Lua scripts drive a SiegeBossBehavior instance: trigger its hit effect, toggle its light,
 * apply an impact, and read or write its hit state. Every instance call takes the object from
 * stack slot 1 through checkSelf and its arguments from slot 2 onward. It pushes true to signal
 * success and converts any exception into a Lua error. reg attaches these callbacks to the type
 * table and names SiegeArmyBehavior as the parent type.
 */
using System;
using UnityEngine;
using LuaInterface;
using SLua;

public class Lua_SiegeBossBehavior : LuaObject
{
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int constructor(IntPtr l)
    {
        try
        {
            SiegeBossBehavior behavior = new SiegeBossBehavior();
            pushValue(l, true);
            pushValue(l, behavior);
            return 2;
        }
        catch (Exception e)
        {
            return error(l, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int GetHitEffect(IntPtr l)
    {
        try
        {
            SiegeBossBehavior self = (SiegeBossBehavior)checkSelf(l);
            self.GetHitEffect();
            pushValue(l, true);
            // Methods with no return value still report one result, the success flag true.
            return 1;
        }
        catch (Exception e)
        {
            return error(l, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int Light(IntPtr l)
    {
        try
        {
            SiegeBossBehavior self = (SiegeBossBehavior)checkSelf(l);
            bool on;
            // Slot 2 must be a boolean, and it is passed straight to Light.
            checkType(l, 2, out on);
            self.Light(on);
            pushValue(l, true);
            return 1;
        }
        catch (Exception e)
        {
            return error(l, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int Impact(IntPtr l)
    {
        try
        {
            // Impact needs its three arguments in fixed slots: damage as a float in 2, the source
            // position as a Vector3 in 3 and the crit flag in 4. Any missing or wrongly typed slot
            // throws before Impact is called.
            SiegeBossBehavior self = (SiegeBossBehavior)checkSelf(l);
            float dmg;
            checkType(l, 2, out dmg);
            Vector3 sourcePos;
            checkType(l, 3, out sourcePos);
            bool isCrit;
            checkType(l, 4, out isCrit);
            self.Impact(dmg, sourcePos, isCrit);
            pushValue(l, true);
            return 1;
        }
        catch (Exception e)
        {
            return error(l, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int get_canGetHit(IntPtr l)
    {
        try
        {
            SiegeBossBehavior self = (SiegeBossBehavior)checkSelf(l);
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
    public static int set_canGetHit(IntPtr l)
    {
        try
        {
            SiegeBossBehavior self = (SiegeBossBehavior)checkSelf(l);
            bool value;
            checkType(l, 2, out value);
            self.canGetHit = value;
            pushValue(l, true);
            return 1;
        }
        catch (Exception e)
        {
            return error(l, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int get_hitPos(IntPtr l)
    {
        try
        {
            SiegeBossBehavior self = (SiegeBossBehavior)checkSelf(l);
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
    public static int get_hitPosOffset(IntPtr l)
    {
        try
        {
            SiegeBossBehavior self = (SiegeBossBehavior)checkSelf(l);
            pushValue(l, true);
            pushValue(l, self.hitPosOffset);
            return 2;
        }
        catch (Exception e)
        {
            return error(l, e);
        }
    }

    public static void reg(IntPtr l)
    {
        getTypeTable(l, "SiegeBossBehavior");
        addMember(l, GetHitEffect);
        addMember(l, Light);
        addMember(l, Impact);
        addMember(l, "canGetHit", get_canGetHit, set_canGetHit, true);
        // Passing null as the setter makes hitPos read-only in Lua, and the true flag marks it as
        // an instance property.
        addMember(l, "hitPos", get_hitPos, null, true);
        addMember(l, "hitPosOffset", get_hitPosOffset, null, true);
        // The extra type argument names SiegeArmyBehavior as the parent, so members not found here
        // can be looked up through the base type's binding.
        createTypeMetatable(l, constructor, typeof(SiegeBossBehavior), typeof(SiegeArmyBehavior));
    }
}
