/*
 * Bridges a window's lifecycle to a Lua script. Awake starts the script at luaPath and calls its
 * Awake. Start calls StartWindow, turns its result into WinUpdateId, caches Update and
 * FixedUpdate, replays the OpenWins data saved before start, and registers events. Each lifecycle
 * override runs the base logic, then calls the same-named function on every child LuaItems table,
 * including inactive ones, and then on the window's own table, skipping missing functions.
 * OpenWins, UpdateWins, GUpdateWins and AddEvent do nothing until Start has run; Dispose releases
 * the table.
 */
using UnityEngine;
using SLua;
using GameFrameWork;

public class LuaWindows : Windows
{
	[SerializeField]
	public string luaPath;

	/// <summary>
	/// Table returned by starting the script. It stays null when luaPath is empty or
	/// LuaManager.luaSvr is null, and then every override skips its Lua calls.
	/// </summary>
	public LuaTable _luaInstance = null;
	LuaFunction _luaUpdateFun = null;
	LuaFunction _luaFixUpdateFun = null;

	/// <summary>
	/// Set by Start once StartWindow has run; until then OpenWins only records its arguments.
	/// </summary>
	bool _isStart = false;

	/// <summary>
	/// Arguments from the latest OpenWins call, kept so Start can replay them once the script is
	/// ready.
	/// </summary>
	object _dataObj;
	object _openParam;

    public object windowParam;
	static System.Collections.Generic.List<LuaFunction> funKeys;
	// Use this for initialization
	protected override void Start()
	{
		// Without a script, _isStart stays false, so the gated methods never reach Lua.
		if (_luaInstance == null)
			return;

		LuaFunction startFunc = (LuaFunction)_luaInstance["StartWindow"];
		// Unlike the other hooks, StartWindow is not null-checked, so the script must define it.
		var rtNum = startFunc.call(_luaInstance,this);
		if(rtNum == null)
		{
            LogManager.instance.LogWarning("窗口打开出现异常 请检查 是否 缺少了窗口打开的参数： " + "luaPath:"+this.luaPath);
		}
		else
		{
			// The result is parsed from its string form, so a returned 3 gives WinUpdateId 3,
			// while a non-integer string throws.
			WinUpdateId = int.Parse(rtNum.ToString());
		}

		_isStart = true;

		_luaUpdateFun = (LuaFunction)_luaInstance["Update"];
		_luaFixUpdateFun = (LuaFunction)_luaInstance["FixedUpdate"];


		// Replays any OpenWins call that arrived before Start, now that _isStart lets it reach the
		// Lua side.
		OpenWins(_dataObj,_openParam);


		// Events are registered only if the object is still active and enabled after the open
		// hooks ran.
		if (this.gameObject && this.isActiveAndEnabled)
			AddEvent();

		
	}

	protected override void Awake()
	{
		base.Awake();

		if (!string.IsNullOrEmpty(luaPath))
		{
            // Returning here leaves _luaInstance null, which disables every Lua call for this
            // window.
            if (LuaManager.luaSvr == null)
                return;
            _luaInstance = (LuaTable)LuaManager.luaSvr.start(luaPath);


			LuaFunction awake = (LuaFunction)_luaInstance["Awake"];
			if (awake == null)
				return;

			awake.call(_luaInstance, this);
		}
	}

	public override void InitWins()
	{
		base.InitWins();

        if (_luaInstance == null)
            return;

		// Passing true includes inactive children, and each child table is initialised before the
		// window's own table.
		LuaItems[] arrs = GetComponentsInChildren<LuaItems>(true);

        foreach (var item in arrs)
        {
			var childTable = item.luaTable;
			if (childTable == null)
				continue; ;

			LuaFunction func = (LuaFunction)childTable["InitWins"];
            if (func == null)
                continue;

            func.call(childTable);
        }

		LuaFunction initFunc = (LuaFunction)_luaInstance["InitWins"];
		if (initFunc == null)
			return;

	
		initFunc.call(_luaInstance);
	}

	public override void OpenWins(object obj = null, object openParam = null)
	{
		// The window is marked alive even when the call is deferred by the check below.
		_isAlive = true;
		_dataObj = obj;
		_openParam = openParam;

		// Before Start the arguments are only stored, because Start calls this method again with
		// them.
		if (_luaInstance == null || !_isStart)
			return;

		base.OpenWins(_dataObj, openParam);


		LuaItems[] arrs = GetComponentsInChildren<LuaItems>(true);

		foreach (var item in arrs)
		{
			var childTable = item.luaTable;
			if (childTable == null)
				continue; ;

			LuaFunction func = (LuaFunction)childTable["OpenWins"];
			if (func == null)
				continue;

			func.call(childTable, _dataObj, openParam);
		}

		{
			LuaFunction openFunc = (LuaFunction)_luaInstance["OpenWins"];
			if (openFunc == null)
				return;

			openFunc.call(_luaInstance, _dataObj, openParam);
		}
	}

	public override void UpdateWins(int winUpdateId, int cmd, object data)
	{
		// Unlike OpenWins, updates that arrive before Start are dropped rather than stored.
		if (_luaInstance == null || !_isStart)
			return;

		base.UpdateWins(winUpdateId, cmd, data);

		LuaItems[] arrs = GetComponentsInChildren<LuaItems>(true);

		foreach (var item in arrs)
		{
			var childTable = item.luaTable;
			if (childTable == null)
				continue; ;

			LuaFunction func = (LuaFunction)childTable["UpdateWins"];
			if (func == null)
				continue;

			func.call(childTable, winUpdateId, cmd, data);
		}

		LuaFunction updateFunc = (LuaFunction)_luaInstance["UpdateWins"];
		if (updateFunc == null)
			return;

		updateFunc.call(_luaInstance, winUpdateId, cmd, data);
	}

	public override void GUpdateWins(string updateType, object data)
	{
		if (_luaInstance == null || !_isStart)
			return;
		base.GUpdateWins(updateType, data);

		LuaItems[] arrs = GetComponentsInChildren<LuaItems>(true);

		foreach (var item in arrs)
		{
			var childTable = item.luaTable;
			if (childTable == null)
				continue; ;

			LuaFunction func = (LuaFunction)childTable["GUpdateWins"];
			if (func == null)
				continue;

			func.call(childTable, updateType, data);
		}

		LuaFunction updateFunc = (LuaFunction)_luaInstance["GUpdateWins"];
		if (updateFunc == null)
			return;



		updateFunc.call(_luaInstance, updateType, data);
	}

	public override void AddEvent()
	{
		if (_luaInstance == null || !_isStart)
			return;

		base.AddEvent();
		// Update and FixedUpdate are registered through addLuaUpdate and addLuaFixedUpdate. Removal uses
		// removeLuaUpdate and removeLuaFixedUpdate, each keyed only by the instance table.
		if (_luaUpdateFun != null)
			LuaManager.addLuaUpdate.call(_luaUpdateFun, _luaInstance);

        if (_luaFixUpdateFun != null)
            LuaManager.addLuaFixedUpdate.call(_luaFixUpdateFun, _luaInstance);

		LuaItems[] arrs = GetComponentsInChildren<LuaItems>(true);

		foreach (var item in arrs)
		{
			var childTable = item.luaTable;
			if (childTable == null)
				continue; ;

			LuaFunction func = (LuaFunction)childTable["AddEvent"];
			if (func == null)
				continue;

			func.call(childTable);
		}


		LuaFunction addFunc = (LuaFunction)_luaInstance["AddEvent"];
		if (addFunc == null)
			return;

		(addFunc).call(_luaInstance);

	}

	public override void RemoveEvent()
	{
		// Teardown is not gated on _isStart, so it runs for any window whose script was started.
		base.RemoveEvent();
        if (_luaInstance == null) return;
		// Each unregister call runs only when the matching function was cached, mirroring the
		// registration in AddEvent.
		if (_luaUpdateFun != null)
            LuaManager.removeLuaUpdate.call(_luaInstance);

        if (_luaFixUpdateFun != null)
		   LuaManager.removeLuaFixedUpdate.call(_luaInstance);


		LuaItems[] arrs = GetComponentsInChildren<LuaItems>(true);

		foreach (var item in arrs)
		{
			var childTable = item.luaTable;
			if (childTable == null)
				continue; ;

			LuaFunction func = (LuaFunction)childTable["RemoveEvent"];
			if (func == null)
				continue;

			func.call(childTable);
		}


		LuaFunction remFunc = (LuaFunction)_luaInstance["RemoveEvent"];
		if (remFunc == null)
			return;
		(remFunc).call(_luaInstance);
	}

	public override void DelayRemove(object closeParam = null)
	{
		base.DelayRemove(closeParam);
		// The base delayed removal runs even when no script is loaded; only the Lua hooks are
		// skipped.
		if (_luaInstance == null) return;

		LuaItems[] arrs = GetComponentsInChildren<LuaItems>(true);

		foreach (var item in arrs)
		{
			var childTable = item.luaTable;
			if (childTable == null)
				continue; ;

			LuaFunction func = (LuaFunction)childTable["DelayRemove"];
			if (func == null)
				continue;

			func.call(childTable);
		}

		LuaFunction remFunc = (LuaFunction)_luaInstance["DelayRemove"];
		if (remFunc == null)
			return;

		(remFunc).call(_luaInstance);
	}

    public override void Remove(object closeParam = null)
    {
        base.Remove(closeParam);
        if (_luaInstance == null) 
            return;
        
			LuaItems[] arrs = GetComponentsInChildren<LuaItems>(true);

            foreach (var item in arrs)
            {
                var childTable = item.luaTable;
                if (childTable == null)
                    continue; ;

                LuaFunction func = (LuaFunction)childTable["Remove"];
                if (func == null)
                    continue;
                // The close parameter is passed only when non-null, so a Lua handler receives
                // either one argument or none.
                if (closeParam != null)
                {
                    func.call(childTable, closeParam);
                }
                else
                {
                    func.call(childTable);
                }
            }
        

        LuaFunction remFunc = (LuaFunction)_luaInstance["Remove"];
        if (remFunc == null)
            return;
        if (closeParam != null)
        {
            (remFunc).call(_luaInstance, closeParam);
        }
        else
        {
            (remFunc).call(_luaInstance);
        }

    }

	public override void Dispose()
	{
		// Children and the window table get their Dispose hook before the table is released. The
		// cached functions are then cleared so nothing else calls into the released script.
		if (_luaInstance != null)
		{
			LuaItems[] arrs = GetComponentsInChildren<LuaItems>(true);

			foreach (var item in arrs)
			{
				var childTable = item.luaTable;
				if (childTable == null)
					continue; ;

				LuaFunction func = (LuaFunction)childTable["Dispose"];
				if (func == null)
					continue;

				func.call(childTable);
			}



			LuaFunction destoryFunc = (LuaFunction)_luaInstance["Dispose"];
			if (destoryFunc != null) destoryFunc.call(_luaInstance);

			_luaInstance.Dispose(true);
			_luaInstance = null;
			_luaUpdateFun = null;
			_luaFixUpdateFun = null;
		}
		base.Dispose();
	}

	public override void ShowWin(object param = null)
	{
        // As in Remove, the parameter is forwarded only when non-null; this runs even before
        // Start.
        base.ShowWin(param);

        if (_luaInstance == null)
            return;

		LuaItems[] arrs = GetComponentsInChildren<LuaItems>(true);

		foreach (var item in arrs)
		{
			var childTable = item.luaTable;
			if (childTable == null)
				continue; ;

			LuaFunction func = (LuaFunction)childTable["ShowWin"];
			if (func == null)
				continue;

            if (param != null)
            {
                func.call(childTable, param);
            }
            else
            {
                func.call(childTable);
            }
		}

        LuaFunction showFunc = (LuaFunction)_luaInstance["ShowWin"];
        if (showFunc == null)
            return;
        if (param != null)
        {
            showFunc.call(_luaInstance, param);
        }
        else
        {
            showFunc.call(_luaInstance);
        }

	}

	public override void HideWin(object param = null)
	{
		// Mirrors ShowWin: base hide first, then child tables, then the window's own HideWin.
		base.HideWin(param);

		if (_luaInstance == null)
			return;

		LuaItems[] arrs = GetComponentsInChildren<LuaItems>(true);

		foreach (var item in arrs)
		{
			var childTable = item.luaTable;
			if (childTable == null)
				continue; ;

			LuaFunction func = (LuaFunction)childTable["HideWin"];
			if (func == null)
				continue;

			if (param != null)
			{
				func.call(childTable, param);
			}
			else
			{
				func.call(childTable);
			}
		}

		LuaFunction showFunc = (LuaFunction)_luaInstance["HideWin"];
		if (showFunc == null)
			return;
		if (param != null)
		{
			showFunc.call(_luaInstance, param);
		}
		else
		{
			showFunc.call(_luaInstance);
		}

	}

	protected override void OnLocalize()
	{
		// Lua OnLocalize hooks run after the base localization, children before the window's own
		// table.
		base.OnLocalize();

		if (_luaInstance == null)
			return;

		LuaItems[] arrs = GetComponentsInChildren<LuaItems>(true);

		foreach (var item in arrs)
		{
			var childTable = item.luaTable;
			if (childTable == null)
				continue; ;

			LuaFunction func = (LuaFunction)childTable["OnLocalize"];
			if (func == null)
				continue;

			func.call(childTable);
		}


		LuaFunction onFunc = (LuaFunction)_luaInstance["OnLocalize"];
		if (onFunc == null)
			return;

		onFunc.call(_luaInstance);
	}
}
