/*
 * Exposes FormulaRule to Lua through SLua. It provides a constructor, init, formulaByString and a
 * read-only static instance property. Results come back as true plus the value, and exceptions
 * become Lua errors. init on any instance stores its Lua function on the shared FunctionParser, so
 * the last init call decides how variables are resolved for all evaluations.
 */
using System;
using LuaInterface;
using SLua;

public class Lua_FormulaRule : LuaObject
{
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int constructor(IntPtr l)
    {
        try
        {
            // Creates a separate object rather than returning the singleton, and pushes it with
            // pushObject.
            FormulaRule instance = new FormulaRule();
            pushValue(l, true);
            pushObject(l, instance);
            return 2;
        }
        catch (Exception e)
        {
            return error(l, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int init(IntPtr l)
    {
        try
        {
            FormulaRule self = (FormulaRule)checkSelf(l);
            LuaFunction sender;
            // The Lua function in slot 2 becomes the variable resolver. It must return a number
            // for each name.
            checkType(l, 2, out sender);
            self.init(sender);
            pushValue(l, true);
            return 1;
        }
        catch (Exception e)
        {
            return error(l, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int formulaByString(IntPtr l)
    {
        try
        {
            FormulaRule self = (FormulaRule)checkSelf(l);
            string express;
            checkType(l, 2, out express);
            // The expression text comes from slot 2, and null, empty or "undefined" text yields 0.
            double result = self.formulaByString(express);
            pushValue(l, true);
            // The double result follows the success flag, so the function returns 2.
            pushValue(l, result);
            return 2;
        }
        catch (Exception e)
        {
            return error(l, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int get_instance(IntPtr l)
    {
        try
        {
            pushValue(l, true);
            // Reading this property creates the singleton on first access.
            pushObject(l, FormulaRule.instance);
            return 2;
        }
        catch (Exception e)
        {
            return error(l, e);
        }
    }

    public static void reg(IntPtr l)
    {
        getTypeTable(l, "FormulaRule");
        addMember(l, init);
        addMember(l, formulaByString);
        // The null setter makes instance read-only from Lua.
        addMember(l, "instance", get_instance, null, false);
        createTypeMetatable(l, constructor, typeof(FormulaRule));
    }
}
