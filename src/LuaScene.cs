/*
 * Forwards SceneBase lifecycle calls to functions of the same name in a Lua table. Each call first
 * runs the base handling, then calls the Lua function with the table as self and the isSameScene
 * flag; missing functions are skipped. Init registers the table's Update and FixedUpdate with
 * LuaManager, and BeforeDispose removes them.
 */
using UnityEngine;

public class LuaScene : SceneBase
{
    SLua.LuaFunction _luaUpdateFun;
    SLua.LuaFunction _luaFixUpdateFun;
    public SLua.LuaTable luatable;

    public LuaScene(SLua.LuaTable tabel, string name)
        : base(name)
    {
        luatable = tabel;
        if (tabel != null)
        {
            // These are captured once here, so replacing those table fields later does not change
            // what Init registers.
            _luaUpdateFun = (SLua.LuaFunction)luatable["Update"];
            _luaFixUpdateFun = (SLua.LuaFunction)luatable["FixedUpdate"];
        }
    }

    override public void BeforeInit(bool isSameScene)
    {
        base.BeforeInit(isSameScene);

        if (luatable == null)
        {
            return;
        }

        SLua.LuaFunction fun = (SLua.LuaFunction)luatable["BeforeInit"];
        if (fun == null)
        {
            return;
        }

        fun.call(luatable, isSameScene);

    }

    override public void Init(bool isSameScene)
    {
        base.Init(isSameScene);

		if (luatable == null)
		{
			return;
		}

		if (_luaUpdateFun != null)
		{
			// Registration passes the function and the table; removal in BeforeDispose passes only
			// the table.
			GameFrameWork.LuaManager.addLuaUpdate.call(_luaUpdateFun, luatable);
		}
		if (_luaFixUpdateFun != null)
		{
			GameFrameWork.LuaManager.addLuaFixedUpdate.call(_luaFixUpdateFun, luatable);
		}

        SLua.LuaFunction fun = (SLua.LuaFunction)luatable["Init"];
        if (fun == null)
        {
            return;
        }

        fun.call(luatable, isSameScene);

    }

    override public void BeforeDispose(bool isSameScene)
    {
        base.BeforeDispose(isSameScene);

        if (luatable == null)
        {
            return;
        }

        // The updates are removed here, before Dispose, so Lua's Dispose runs after the scene has
        // stopped receiving updates.
        if (_luaUpdateFun != null)
        {
            GameFrameWork.LuaManager.removeLuaUpdate.call(luatable);
        }
        if (_luaFixUpdateFun != null)
        {
            GameFrameWork.LuaManager.removeLuaFixedUpdate.call(luatable);
        }
        SLua.LuaFunction fun = (SLua.LuaFunction)luatable["BeforeDispose"];
        if (fun == null)
        {
            return;
        }

        fun.call(luatable, isSameScene);
    }

    override public void Dispose(bool isSameScene)
    {
        base.Dispose(isSameScene);

        if (luatable == null)
        {
            return;
        }

        SLua.LuaFunction fun = (SLua.LuaFunction)luatable["Dispose"];
        if (fun == null)
        {
            return;
        }

        fun.call(luatable, isSameScene);
    }
}
