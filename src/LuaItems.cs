/*
 * Binds a GameObject to a Lua table loaded from luaPath and forwards Unity lifecycle events to
 * functions of the same name in that table. Awake starts the script and caches the function
 * lookups. OnEnable and OnDisable register and unregister the Lua Update and FixedUpdate with the
 * LuaManager. OnDestroy unregisters them, calls the Lua OnDestroy and disposes the table.
 * Subclasses hook in through the virtual init, which runs after the Lua StartItem.
 */
using UnityEngine;
using SLua;

public class LuaItems : MonoBehaviour
{
	
	[SerializeField]
	public string luaPath;

    //lua相关
    protected LuaTable _luaTable;
    protected LuaFunction _luaUpdateFun;
    protected LuaFunction _luaFixUpdateFun;
    //函数
    protected LuaFunction _luaAwake;
    protected LuaFunction _luaStartItem;
    protected LuaFunction _luaOnEnable;
    protected LuaFunction _luaOnDisable;
    protected LuaFunction _luaOnDestroy;
    protected LuaFunction _luaOnLocalize;

    public LuaTable luaTable
    {
        get
        {
            // The script is started lazily, on first access, and its result is kept only if it is
            // a LuaTable. If the server is missing or the result is not a table, null is returned
            // and the next access tries again.
            if (_luaTable == null && !string.IsNullOrEmpty(luaPath))
            {
                if (GameFrameWork.LuaManager.luaSvr != null)
                    _luaTable = GameFrameWork.LuaManager.luaSvr.start(luaPath) as LuaTable;
            }
            return _luaTable;
        }
    }

    protected virtual void init()
    {

    }

    void Awake()
    {
        // The entry for luaPath is set before the luaTable access below starts the script.
        LuaState.cacheLuaBytes[luaPath] = true;
        if (luaTable != null)
        {
            // Functions are cached only here, so the other callbacks use whatever the table held
            // at Awake. The two tween events differ: they look up their function on each call.
            _luaAwake = this.luaTable["Awake"] as LuaFunction;
            _luaStartItem = luaTable["StartItem"] as LuaFunction;
            _luaOnEnable = luaTable["OnEnable"] as LuaFunction;
            _luaOnDisable = luaTable["OnDisable"] as LuaFunction;
            _luaOnDestroy = luaTable["OnDestroy"] as LuaFunction;
            _luaOnLocalize = luaTable["OnLocalize"] as LuaFunction;

            #region 生命周期函数
            _luaUpdateFun = luaTable["Update"] as LuaFunction;
            _luaFixUpdateFun = luaTable["FixedUpdate"] as LuaFunction;
            #endregion
            if (_luaAwake == null)
                return;
            this._luaAwake.call(luaTable, this);
        }
    }


    void Start()
    {
        // Without a table, neither the Lua StartItem nor the virtual init runs.
        if (luaTable == null)
            return;
        if (_luaStartItem != null)
        {
            _luaStartItem.call(luaTable, this);
        }
        init();
    }

    void OnEnable()
    {
        if (luaTable != null && _luaOnEnable != null)
        {
            _luaOnEnable.call(luaTable, this);
        }

        // Unity calls OnEnable after Awake, so these cached functions are already set. The manager
        // receives each function together with its table.
        if (_luaUpdateFun != null)
        {
            GameFrameWork.LuaManager.addLuaUpdate.call(_luaUpdateFun, luaTable);
        }
        if (_luaFixUpdateFun != null)
        {
            GameFrameWork.LuaManager.addLuaFixedUpdate.call(_luaFixUpdateFun, luaTable);
        }
    }

    void OnDisable()
    {
        if (_luaUpdateFun != null)
        {
            // Removal is keyed by the table alone, and happens before the Lua OnDisable runs.
            GameFrameWork.LuaManager.removeLuaUpdate.call(luaTable);
        }

        if (_luaFixUpdateFun != null)
        {
            GameFrameWork.LuaManager.removeLuaFixedUpdate.call(luaTable);
        }

        if (luaTable != null && _luaOnDisable != null)
        {
            _luaOnDisable.call(luaTable, this);
        }
    }

    void OnDestroy()
    {
        if (_luaUpdateFun != null)
            GameFrameWork.LuaManager.removeLuaUpdate.call(luaTable);

        if (_luaFixUpdateFun != null)
            GameFrameWork.LuaManager.removeLuaFixedUpdate.call(luaTable);

        _luaUpdateFun = null;
        _luaFixUpdateFun = null;

        _luaAwake = null;
        _luaStartItem = null;
        _luaOnDisable = null;
        _luaOnEnable = null;
        _luaOnLocalize = null;

        if (luaTable != null)
        {
            // The Lua OnDestroy receives only the table. The field is then cleared, so any later
            // luaTable access would start the script again.
            if (_luaOnDestroy != null)
                _luaOnDestroy.call(luaTable);

            luaTable.Dispose(true);
            _luaTable = null;
            _luaOnDestroy = null;
        }
    }

    protected virtual void OnLocalize()
    {
        if (luaTable == null)
            return;
        if (_luaOnLocalize != null)
        {
            _luaOnLocalize.call(luaTable, this);
        }
    }

    public void DoTweenEvent(string eventMsg)
    {
        if (luaTable != null)
        {
            // A missing DoTweenEvent function makes the event a no-op.
            LuaFunction tmpFunc = luaTable["DoTweenEvent"] as LuaFunction;
            if (tmpFunc != null)
                tmpFunc.call(luaTable, eventMsg);
        }
    }

    public void NGUITweenEvent(object obj, object obj1)
    {
        if (luaTable != null)
        {
            LuaFunction tmpFunc = luaTable["NGUITweenEvent"] as LuaFunction;
            if (tmpFunc != null)
                tmpFunc.call(luaTable, obj, obj1);
        }
    }

}
