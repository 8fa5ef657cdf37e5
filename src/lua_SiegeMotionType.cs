/*
 * Publishes the SiegeMotionType enum to Lua as a table that maps each member name to its integer
 * value, so scripts can refer to motions by name.
 */
using System;
using SLua;
using LuaInterface;
public class Lua_SiegeMotionType : LuaObject
{
    static public void reg(IntPtr l)
    {
        getEnumTable(l, "SiegeMotionType");
        addMember(l, (int)SiegeMotionType.stand, "stand");
        addMember(l, (int)SiegeMotionType.attack, "attack");
        addMember(l, (int)SiegeMotionType.run, "run");
        addMember(l, (int)SiegeMotionType.die, "die");
        addMember(l, (int)SiegeMotionType.win, "win");
        addMember(l, (int)SiegeMotionType.Standup, "Standup");
        addMember(l, (int)SiegeMotionType.hit, "hit");
        addMember(l, (int)SiegeMotionType.attack01, "attack01");
        addMember(l, (int)SiegeMotionType.attack02, "attack02");
        addMember(l, (int)SiegeMotionType.attack03, "attack03");
        addMember(l, (int)SiegeMotionType.readyIn, "readyIn");
        addMember(l, (int)SiegeMotionType.readyOut, "readyOut");
        // getEnumTable leaves the table on the stack for the addMember calls, and this pop removes
        // it so the stack ends balanced.
        LuaDLL.lua_pop(l, 1);
    }
}
