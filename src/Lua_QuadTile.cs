/*
 * Exposes QuadTile to Lua through SLua. Each static function here is a Lua C callback: it takes
 * the QuadTile from the first stack slot, then calls a method or reads or writes a field, and
 * pushes the results. Every callback first pushes true as a success flag and returns how many
 * values it pushed: 1 for method calls and setters, 2 for getters and the constructor. Any
 * exception is handed to error instead. reg binds all these callbacks into the QuadTile type table
 * and names WorldMapBaseQuad as the parent type.
 */
using System;
using SLua;
using LuaInterface;

public class Lua_QuadTile : LuaObject
{
	/// <summary>
	/// Builds a QuadTile with the parameterless constructor and reads no Lua arguments. Lua gets
	/// two results: the success flag, then the new object.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int constructor(IntPtr l)
	{
		try
		{
			QuadTile o;
			o=new QuadTile();
			pushValue(l,true);
			pushValue(l,o);
			return 2;
		}
		catch(Exception e)
		{
			// The catch keeps a managed exception from leaving a callback that native Lua invoked.
			// error turns e into this function's result count.
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int UpdateHandler(IntPtr l)
	{
		try
		{
			// checkSelf reads the receiver from stack slot 1. The cast throws InvalidCastException
			// if that object is not a QuadTile, and the catch below reports it.
			QuadTile self=(QuadTile)checkSelf(l);
			self.UpdateHandler();
			// UpdateHandler returns nothing, so only the success flag is pushed and the count is
			// 1.
			pushValue(l,true);
			return 1;
		}
		catch(Exception e)
		{
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int ReInit(IntPtr l)
	{
		try
		{
			QuadTile self=(QuadTile)checkSelf(l);
			self.ReInit();
			pushValue(l,true);
			return 1;
		}
		catch(Exception e)
		{
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int Clear(IntPtr l)
	{
		try
		{
			QuadTile self=(QuadTile)checkSelf(l);
			self.Clear();
			pushValue(l,true);
			return 1;
		}
		catch(Exception e)
		{
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int InitTexturePackMaterial(IntPtr l)
	{
		try
		{
			QuadTile self=(QuadTile)checkSelf(l);
			self.InitTexturePackMaterial();
			pushValue(l,true);
			return 1;
		}
		catch(Exception e)
		{
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int UpdateMesh(IntPtr l)
	{
		try
		{
			QuadTile self=(QuadTile)checkSelf(l);
			self.UpdateMesh();
			pushValue(l,true);
			return 1;
		}
		catch(Exception e)
		{
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int get_TexturePackPrefab(IntPtr l)
	{
		try
		{
			QuadTile self=(QuadTile)checkSelf(l);
			pushValue(l,true);
			// Getters push the flag first and the value second, so Lua receives two results:
			// status, then property.
			pushValue(l,self.TexturePackPrefab);
			return 2;
		}
		catch(Exception e)
		{
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int set_TexturePackPrefab(IntPtr l)
	{
		try
		{
			QuadTile self=(QuadTile)checkSelf(l);
			UnityEngine.GameObject v;
			// Setters read the new value from stack slot 2 because slot 1 holds the QuadTile
			// itself. If checkType throws, the assignment below is skipped and the field keeps its
			// old value.
			checkType(l,2,out v);
			self.TexturePackPrefab=v;
			pushValue(l,true);
			return 1;
		}
		catch(Exception e)
		{
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int get_PixelsPreUnit(IntPtr l)
	{
		try
		{
			QuadTile self=(QuadTile)checkSelf(l);
			pushValue(l,true);
			pushValue(l,self.PixelsPreUnit);
			return 2;
		}
		catch(Exception e)
		{
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int set_PixelsPreUnit(IntPtr l)
	{
		try
		{
			QuadTile self=(QuadTile)checkSelf(l);
			System.Int32 v;
			// The Lua value is read as an Int32 before it is stored. The Lua-side name is
			// registered as PixelsPreUnit with this exact spelling.
			checkType(l,2,out v);
			self.PixelsPreUnit=v;
			pushValue(l,true);
			return 1;
		}
		catch(Exception e)
		{
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int get_SourceOrigin(IntPtr l)
	{
		try
		{
			QuadTile self=(QuadTile)checkSelf(l);
			pushValue(l,true);
			pushValue(l,self.SourceOrigin);
			return 2;
		}
		catch(Exception e)
		{
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int set_SourceOrigin(IntPtr l)
	{
		try
		{
			QuadTile self=(QuadTile)checkSelf(l);
			UnityEngine.Vector2 v;
			checkType(l,2,out v);
			self.SourceOrigin=v;
			pushValue(l,true);
			return 1;
		}
		catch(Exception e)
		{
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int get_TileResName(IntPtr l)
	{
		try
		{
			QuadTile self=(QuadTile)checkSelf(l);
			pushValue(l,true);
			pushValue(l,self.TileResName);
			return 2;
		}
		catch(Exception e)
		{
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int set_TileResName(IntPtr l)
	{
		try
		{
			QuadTile self=(QuadTile)checkSelf(l);
			System.String v;
			checkType(l,2,out v);
			self.TileResName=v;
			pushValue(l,true);
			return 1;
		}
		catch(Exception e)
		{
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int get_ShowMask(IntPtr l)
	{
		try
		{
			QuadTile self=(QuadTile)checkSelf(l);
			pushValue(l,true);
			pushValue(l,self.ShowMask);
			return 2;
		}
		catch(Exception e)
		{
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int set_ShowMask(IntPtr l)
	{
		try
		{
			QuadTile self=(QuadTile)checkSelf(l);
			System.Boolean v;
			checkType(l,2,out v);
			self.ShowMask=v;
			pushValue(l,true);
			return 1;
		}
		catch(Exception e)
		{
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int get_TextureConfig(IntPtr l)
	{
		try
		{
			QuadTile self=(QuadTile)checkSelf(l);
			pushValue(l,true);
			pushValue(l,self.TextureConfig);
			return 2;
		}
		catch(Exception e)
		{
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int set_TextureConfig(IntPtr l)
	{
		try
		{
			QuadTile self=(QuadTile)checkSelf(l);
			TexturePackConfig v;
			checkType(l,2,out v);
			self.TextureConfig=v;
			pushValue(l,true);
			return 1;
		}
		catch(Exception e)
		{
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int get_mat(IntPtr l)
	{
		try
		{
			QuadTile self=(QuadTile)checkSelf(l);
			pushValue(l,true);
			pushValue(l,self.mat);
			return 2;
		}
		catch(Exception e)
		{
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int set_mat(IntPtr l)
	{
		try
		{
			QuadTile self=(QuadTile)checkSelf(l);
			UnityEngine.Material v;
			checkType(l,2,out v);
			self.mat=v;
			pushValue(l,true);
			return 1;
		}
		catch(Exception e)
		{
			return error(l,e);
		}
	}
	static public void reg(IntPtr l)
	{
		// This opens the type table that the addMember calls below fill. createTypeMetatable is
		// called only after every member has been added.
		getTypeTable(l,"QuadTile");
		// Method callbacks are registered under their C# method names, so Lua calls them by those
		// exact names.
		addMember(l,UpdateHandler);
		addMember(l,ReInit);
		addMember(l,Clear);
		addMember(l,InitTexturePackMaterial);
		addMember(l,UpdateMesh);
		// Each property pairs a getter and a setter under the given Lua name. The last argument is
		// true for every property here.
		addMember(l,"TexturePackPrefab",get_TexturePackPrefab,set_TexturePackPrefab,true);
		addMember(l,"PixelsPreUnit",get_PixelsPreUnit,set_PixelsPreUnit,true);
		addMember(l,"SourceOrigin",get_SourceOrigin,set_SourceOrigin,true);
		addMember(l,"TileResName",get_TileResName,set_TileResName,true);
		addMember(l,"ShowMask",get_ShowMask,set_ShowMask,true);
		addMember(l,"TextureConfig",get_TextureConfig,set_TextureConfig,true);
		addMember(l,"mat",get_mat,set_mat,true);
		// Passing the constructor callback lets Lua create QuadTile objects. WorldMapBaseQuad is
		// named as the parent type for member lookup.
		createTypeMetatable(l,constructor, typeof(QuadTile),typeof(WorldMapBaseQuad));
	}
}
