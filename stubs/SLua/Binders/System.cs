// Stand-in for SLua's generated binders of the .NET types that BindCustom lists (src/SLua/BindCustom.cs): each registers its type by reflection.
using System;
using SLua;

public class Lua_System_Collections_Generic_List_1_int : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(System.Collections.Generic.List<int>), "System.Collections.Generic.List_1_int");
	}
}

public class Lua_System_Collections_Generic_Dictionary_2_int_string : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(System.Collections.Generic.Dictionary<int, string>), "System.Collections.Generic.Dictionary_2_int_string");
	}
}

public class Lua_System_String : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(System.String), "System.String");
	}
}

public class Lua_System_IO_Path : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(System.IO.Path), "System.IO.Path");
	}
}

public class Lua_System_Collections_ArrayList : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(System.Collections.ArrayList), "System.Collections.ArrayList");
	}
}

public class Lua_System_Collections_Hashtable : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(System.Collections.Hashtable), "System.Collections.Hashtable");
	}
}

public class Lua_System_DateTime : LuaObject
{
	public static void reg(IntPtr l)
	{
		reflect(l, typeof(System.DateTime), "System.DateTime");
	}
}
