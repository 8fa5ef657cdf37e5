/*
 * Binds SiegeBossTroop for Lua so scripts can add attack targets, run its update step, supply a
 * callback that picks an attack index, and read the current attack list index. Calls follow the
 * same pattern: self in slot 1, arguments after it, true pushed on success and exceptions turned
 * into Lua errors.
 */
using System;
using LuaInterface;
using SLua;

public class Lua_SiegeBossTroop : LuaObject
{
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int constructor(IntPtr l)
    {
        try
        {
            SiegeBossTroop troop = new SiegeBossTroop();
            pushValue(l, true);
            pushValue(l, troop);
            return 2;
        }
        catch (Exception e)
        {
            return error(l, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int AddAttackTarget(IntPtr l)
    {
        try
        {
            SiegeBossTroop self = (SiegeBossTroop)checkSelf(l);
            int index;
            checkType(l, 2, out index);
            SiegeTroopBase troop;
            // Slot 2 is the index, and slot 3 must be a SiegeTroopBase or the call throws.
            checkType<SiegeTroopBase>(l, 3, out troop);
            self.AddAttackTarget(index, troop);
            pushValue(l, true);
            return 1;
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
            SiegeBossTroop self = (SiegeBossTroop)checkSelf(l);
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
    public static int set_getAttackIndex(IntPtr l)
    {
        try
        {
            SiegeBossTroop self = (SiegeBossTroop)checkSelf(l);
            Func<SiegeTroopBase, int> callback;
            // checkDelegate wraps the Lua function in slot 2 and returns an operation code: 0
            // replaces the delegate, 1 adds to it and 2 removes from it. Any other code leaves
            // getAttackIndex unchanged but still reports success.
            int op = LuaDelegation.checkDelegate(l, 2, out callback);
            if (op == 0)
                self.getAttackIndex = callback;
            else if (op == 1)
                self.getAttackIndex += callback;
            else if (op == 2)
                self.getAttackIndex -= callback;
            pushValue(l, true);
            return 1;
        }
        catch (Exception e)
        {
            return error(l, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int get_curAttackListIndex(IntPtr l)
    {
        try
        {
            SiegeBossTroop self = (SiegeBossTroop)checkSelf(l);
            pushValue(l, true);
            pushValue(l, self.curAttackListIndex);
            return 2;
        }
        catch (Exception e)
        {
            return error(l, e);
        }
    }

    public static void reg(IntPtr l)
    {
        getTypeTable(l, "SiegeBossTroop");
        addMember(l, AddAttackTarget);
        addMember(l, CustomUpdate);
        // getAttackIndex has a setter but no getter, so Lua can assign the callback but cannot
        // read it back.
        addMember(l, "getAttackIndex", null, set_getAttackIndex, true);
        addMember(l, "curAttackListIndex", get_curAttackListIndex, null, true);
        // SiegeTroopBase is given as the parent type, so inherited members resolve through its
        // binding.
        createTypeMetatable(l, constructor, typeof(SiegeBossTroop), typeof(SiegeTroopBase));
    }
}
