/*
 * Exposes the static state of SiegeBattleData to Lua scripts through SLua: the two grid sizes, the
 * defend and attack lists and the battling flag. Each getter pushes true and then the current
 * value, and reports two results. Each setter reads the new value from stack slot 2, writes it to
 * the static field and reports one result. Any exception is turned into a Lua error. reg must run
 * for a Lua state before scripts can use the type, because it builds the type table and attaches
 * these callbacks to it.
 */
using System;
using System.Collections;
using LuaInterface;
using SLua;

public class Lua_SiegeBattleData : LuaObject
{
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int constructor(IntPtr l)
    {
        try
        {
            // The constructor still hands Lua a new instance even though every exposed member is
            // static; the leading true marks success, so the caller receives two values.
            SiegeBattleData data = new SiegeBattleData();
            pushValue(l, true);
            pushValue(l, data);
            return 2;
        }
        catch (Exception e)
        {
            return error(l, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int get_gridSizeX(IntPtr l)
    {
        try
        {
            pushValue(l, true);
            pushValue(l, SiegeBattleData.gridSizeX);
            return 2;
        }
        catch (Exception e)
        {
            return error(l, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int set_gridSizeX(IntPtr l)
    {
        try
        {
            float value;
            // Slot 2 holds the assigned value; checkType throws if it cannot be read as a float,
            // and the catch turns that into a Lua error before the field is touched.
            checkType(l, 2, out value);
            SiegeBattleData.gridSizeX = value;
            pushValue(l, true);
            return 1;
        }
        catch (Exception e)
        {
            return error(l, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int get_gridSizeY(IntPtr l)
    {
        try
        {
            pushValue(l, true);
            pushValue(l, SiegeBattleData.gridSizeY);
            return 2;
        }
        catch (Exception e)
        {
            return error(l, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int set_gridSizeY(IntPtr l)
    {
        try
        {
            float value;
            checkType(l, 2, out value);
            SiegeBattleData.gridSizeY = value;
            pushValue(l, true);
            return 1;
        }
        catch (Exception e)
        {
            return error(l, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int get_defendList(IntPtr l)
    {
        try
        {
            pushValue(l, true);
            pushValue(l, SiegeBattleData.defendList);
            return 2;
        }
        catch (Exception e)
        {
            return error(l, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int set_defendList(IntPtr l)
    {
        try
        {
            ArrayList value;
            // The Lua value must convert to an ArrayList; the static field is replaced outright,
            // so nothing is merged into the list defendList held before.
            checkType<ArrayList>(l, 2, out value);
            SiegeBattleData.defendList = value;
            pushValue(l, true);
            return 1;
        }
        catch (Exception e)
        {
            return error(l, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int get_attackList(IntPtr l)
    {
        try
        {
            pushValue(l, true);
            pushValue(l, SiegeBattleData.attackList);
            return 2;
        }
        catch (Exception e)
        {
            return error(l, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int set_attackList(IntPtr l)
    {
        try
        {
            ArrayList value;
            checkType<ArrayList>(l, 2, out value);
            SiegeBattleData.attackList = value;
            pushValue(l, true);
            return 1;
        }
        catch (Exception e)
        {
            return error(l, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int get_isBattling(IntPtr l)
    {
        try
        {
            pushValue(l, true);
            pushValue(l, SiegeBattleData.isBattling);
            return 2;
        }
        catch (Exception e)
        {
            return error(l, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int set_isBattling(IntPtr l)
    {
        try
        {
            bool value;
            checkType(l, 2, out value);
            SiegeBattleData.isBattling = value;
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
        // Order matters here: the type table is fetched first, members are added to it, and
        // createTypeMetatable then finishes the type with the constructor.
        getTypeTable(l, "SiegeBattleData");
        // The final false registers each property as static, so Lua reads it from the type rather
        // than from an instance.
        addMember(l, "gridSizeX", get_gridSizeX, set_gridSizeX, false);
        addMember(l, "gridSizeY", get_gridSizeY, set_gridSizeY, false);
        addMember(l, "defendList", get_defendList, set_defendList, false);
        addMember(l, "attackList", get_attackList, set_attackList, false);
        addMember(l, "isBattling", get_isBattling, set_isBattling, false);
        createTypeMetatable(l, constructor, typeof(SiegeBattleData));
    }
}
