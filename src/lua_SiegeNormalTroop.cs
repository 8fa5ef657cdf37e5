/*
 * Exposes SiegeNormalTroop to Lua with a constructor and a CustomUpdate wrapper, using the same
 * push-true-then-results protocol and registering SiegeTroopBase as its base type.
 */
using System;
using SLua;
using LuaInterface;
public class Lua_SiegeNormalTroop : LuaObject
{
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int constructor(IntPtr l)
    {
        try
        {
            SiegeNormalTroop o;
            o = new SiegeNormalTroop();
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
    static public int CustomUpdate(IntPtr l)
    {
        try
        {
            SiegeNormalTroop self = (SiegeNormalTroop)checkSelf(l);
            // CustomUpdate returns nothing, so only the success flag goes back and the wrapper
            // returns 1.
            self.CustomUpdate();
            pushValue(l, true);
            return 1;
        }
        catch (Exception e)
        {
            return error(l, e);
        }
    }

    static public void reg(IntPtr l)
    {
        getTypeTable(l, "SiegeNormalTroop");
        addMember(l, CustomUpdate);
        // Naming SiegeTroopBase as parent lets Lua reach base members through a SiegeNormalTroop
        // object.
        createTypeMetatable(l, constructor, typeof(SiegeNormalTroop), typeof(SiegeTroopBase));
    }

}
