/*
 * Forwards pointer events on an item to Lua handlers in the inherited luaTable. Each handler acts
 * only when the pointer is not over UI, the Lua value CityData.isMove is false and
 * SceneMove.isTouchTwo is false. It then calls OnMouseClick, OnMouseDown, OnMouseUp or OnMouseOut
 * with the table and this component.
 */
using UnityEngine;

public class LuaBuildItems : LuaItems
{

    public LuaBuildItems()
        : base()
    {
    }

    /// <summary>
    /// Overridden with an empty body, so nothing extra is set up here.
    /// </summary>
    protected override void init()
    {
    }

    //---------------------------------------------------
    private void OnPointerClick(GameObject btn)
    {
        if (UICamera.isOverUI == false)
        {
            // Unboxing to bool requires the Lua value to exist and be a boolean; a null result
            // throws.
            bool isMove = (bool)GameGlobalData.instance.getLuaData("CityData.isMove");
            if (isMove == false)
            {
                // While SceneMove.isTouchTwo is set, the event is ignored.
                if (SceneMove.isTouchTwo == false)
                {
                    if (luaTable == null)
                    {
                        return;
                    }

                    // A missing Lua function gives null and is skipped, so Lua needs to define
                    // only the handlers it uses.
                    SLua.LuaFunction fun = (SLua.LuaFunction)luaTable["OnMouseClick"];
                    if (fun != null)
                    {
                        fun.call(luaTable, this);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Same gating as the click handler, forwarding to OnMouseDown.
    /// </summary>
    private void OnPointerDown(GameObject btn)
    {
        if (UICamera.isOverUI == false)
        {
            bool isMove = (bool)GameGlobalData.instance.getLuaData("CityData.isMove");
            if (isMove == false)
            {
                if (SceneMove.isTouchTwo == false)
                {
                    if (luaTable == null)
                    {
                        return;
                    }

                    SLua.LuaFunction fun = (SLua.LuaFunction)luaTable["OnMouseDown"];
                    if (fun != null)
                    {
                        fun.call(luaTable, this);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Same gating, forwarding to OnMouseUp.
    /// </summary>
    private void OnPointerUp(GameObject btn)
    {
        if (UICamera.isOverUI == false)
        {
            bool isMove = (bool)GameGlobalData.instance.getLuaData("CityData.isMove");
            if (isMove == false)
            {
                if (SceneMove.isTouchTwo == false)
                {
                    if (luaTable == null)
                    {
                        return;
                    }

                    SLua.LuaFunction fun = (SLua.LuaFunction)luaTable["OnMouseUp"];
                    if (fun != null)
                    {
                        fun.call(luaTable, this);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Pointer exit maps to the Lua function OnMouseOut.
    /// </summary>
    private void OnPointerExit(GameObject btn)
    {
        if (UICamera.isOverUI == false)
        {
            bool isMove = (bool)GameGlobalData.instance.getLuaData("CityData.isMove");
            if (isMove == false)
            {
                if (SceneMove.isTouchTwo == false)
                {
                    if (luaTable == null)
                    {
                        return;
                    }

                    SLua.LuaFunction fun = (SLua.LuaFunction)luaTable["OnMouseOut"];
                    if (fun != null)
                    {
                        fun.call(luaTable, this);
                    }
                }
            }
        }
    }
}
