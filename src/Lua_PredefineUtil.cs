/*
 * Exposes PredefineUtil's static build flags to Lua as read-only static properties and lets Lua
 * run SetLoadAB, which rewrites those flags for the current platform. Each getter reads its static
 * field at call time, so reads after SetLoadAB see its changes and reads before it see the class
 * defaults.
 */
using System;
using LuaInterface;
using SLua;

public class Lua_PredefineUtil : LuaObject
{
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int constructor(IntPtr l)
    {
        try
        {
            PredefineUtil self = new PredefineUtil();
            pushValue(l, true);
            pushValue(l, self);
            return 2;
        }
        catch (Exception e)
        {
            return error(l, e);
        }
    }

    /// <summary>
    /// Calls the static SetLoadAB without taking an object from the stack. On Android it sets
    /// RELEASE_ID, IS_RELEASE, RELEASE_TYPE and CommonConst.ScriptPath from the current RELEASE_ID,
    /// which PlatformManager.InitPlatformInfo may already have overwritten.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int SetLoadAB_s(IntPtr l)
    {
        try
        {
            PredefineUtil.SetLoadAB();
            pushValue(l, true);
            return 1;
        }
        catch (Exception e)
        {
            return error(l, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int get_IS_RESOURCES(IntPtr l)
    {
        try
        {
            pushValue(l, true);
            pushValue(l, PredefineUtil.IS_RESOURCES);
            return 2;
        }
        catch (Exception e)
        {
            return error(l, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int get_IS_RELEASE(IntPtr l)
    {
        try
        {
            pushValue(l, true);
            pushValue(l, PredefineUtil.IS_RELEASE);
            return 2;
        }
        catch (Exception e)
        {
            return error(l, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int get_RELEASE_ID(IntPtr l)
    {
        try
        {
            pushValue(l, true);
            pushValue(l, PredefineUtil.RELEASE_ID);
            return 2;
        }
        catch (Exception e)
        {
            return error(l, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int get_RELEASE_TYPE(IntPtr l)
    {
        try
        {
            pushValue(l, true);
            // The enum reaches Lua as its integer value, so Lua compares RELEASE_TYPE against
            // numbers, not names.
            pushEnum(l, (int)PredefineUtil.RELEASE_TYPE);
            return 2;
        }
        catch (Exception e)
        {
            return error(l, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int get_IS_SCRIPT_RESOURCE(IntPtr l)
    {
        try
        {
            pushValue(l, true);
            pushValue(l, PredefineUtil.IS_SCRIPT_RESOURCE);
            return 2;
        }
        catch (Exception e)
        {
            return error(l, e);
        }
    }

    public static void reg(IntPtr l)
    {
        getTypeTable(l, "PredefineUtil");
        addMember(l, SetLoadAB_s);
        addMember(l, "IS_RESOURCES", get_IS_RESOURCES, null, false);
        addMember(l, "IS_RELEASE", get_IS_RELEASE, null, false);
        addMember(l, "RELEASE_ID", get_RELEASE_ID, null, false);
        addMember(l, "RELEASE_TYPE", get_RELEASE_TYPE, null, false);
        addMember(l, "IS_SCRIPT_RESOURCE", get_IS_SCRIPT_RESOURCE, null, false);
        // All five properties pass false as the instance flag because they are static, while
        // constructor still lets Lua create a PredefineUtil object.
        createTypeMetatable(l, constructor, typeof(PredefineUtil));
    }
}
