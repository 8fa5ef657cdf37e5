/*
 * Registers UIWidgetContainer as a Lua type with no constructor, linking it to MonoBehaviour as
 * its parent type.
 */
using System;
using SLua;
public class Lua_UIWidgetContainer : LuaObject
{
	public Lua_UIWidgetContainer() : base() {}
	#region register
	static public void reg(IntPtr l)
	{
		getTypeTable(l,"UIWidgetContainer");
		createTypeMetatable(l, null, typeof(UIWidgetContainer), typeof(UnityEngine.MonoBehaviour));
	}
	#endregion
}
