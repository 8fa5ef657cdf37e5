/*
 * Exposes FogElementSetting to Lua through SLua. It provides a constructor, the CustomUpdate
 * method, and read-write mValue and delayTime properties. Each function pushes true plus any
 * result and converts exceptions into Lua errors through error. reg passes the constructor to
 * createTypeMetatable with ThreadMonoBehavior as base, so Lua can create instances.
 */
using System;
using LuaInterface;
using SLua;

public class Lua_FogElementSetting : LuaObject
{
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int constructor(IntPtr l)
    {
        try
        {
            // The constructor uses the C# new operator directly and pushes the result with
            // pushValue.
            FogElementSetting instance = new FogElementSetting();
            pushValue(l, true);
            pushValue(l, instance);
            // Pushes the success flag and the new instance.
            return 2;
        }
        catch (Exception e)
        {
            return error(l, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int CustomUpdate(IntPtr l)
    {
        try
        {
            FogElementSetting self = (FogElementSetting)checkSelf(l);
            // This forwards to the component method, which has an empty body.
            self.CustomUpdate();
            pushValue(l, true);
            return 1;
        }
        catch (Exception e)
        {
            return error(l, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int get_mValue(IntPtr l)
    {
        try
        {
            FogElementSetting self = (FogElementSetting)checkSelf(l);
            pushValue(l, true);
            // Returns the float with the success flag.
            pushValue(l, self.mValue);
            return 2;
        }
        catch (Exception e)
        {
            return error(l, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int set_mValue(IntPtr l)
    {
        try
        {
            FogElementSetting self = (FogElementSetting)checkSelf(l);
            float value;
            // The float in slot 2 replaces mValue with no range check.
            checkType(l, 2, out value);
            self.mValue = value;
            pushValue(l, true);
            return 1;
        }
        catch (Exception e)
        {
            return error(l, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int get_delayTime(IntPtr l)
    {
        try
        {
            FogElementSetting self = (FogElementSetting)checkSelf(l);
            pushValue(l, true);
            pushValue(l, self.delayTime);
            // Returns the delay value with the success flag.
            return 2;
        }
        catch (Exception e)
        {
            return error(l, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int set_delayTime(IntPtr l)
    {
        try
        {
            FogElementSetting self = (FogElementSetting)checkSelf(l);
            float value;
            // Any float is accepted, including negatives.
            checkType(l, 2, out value);
            self.delayTime = value;
            pushValue(l, true);
            return 1;
        }
        catch (Exception e)
        {
            return error(l, e);
        }
    }

    public static void reg(IntPtr l)
    {
        getTypeTable(l, "FogElementSetting");
        addMember(l, CustomUpdate);
        addMember(l, "mValue", get_mValue, set_mValue, true);
        addMember(l, "delayTime", get_delayTime, set_delayTime, true);
        // Unlike the component bindings, a constructor is registered here.
        createTypeMetatable(l, constructor, typeof(FogElementSetting), typeof(ThreadMonoBehavior));
    }
}
