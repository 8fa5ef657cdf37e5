/*
 * Exposes RenderQueueManage, a MonoBehaviour, to Lua through SLua callbacks. Each callback takes
 * the instance from stack slot 1, forwards a method call or field access, and pushes true as a
 * success flag before any result. Method calls and setters return 1 and getters return 2, while
 * exceptions go to error. reg binds the callbacks into the RenderQueueManage type table without a
 * constructor, so Lua can only use instances it obtains elsewhere.
 */
using System;
using UnityEngine;
using SLua;
using LuaInterface;

public class Lua_RenderQueueManage : LuaObject
{
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int RefreshPanel(IntPtr l)
	{
		try
		{
			RenderQueueManage self=(RenderQueueManage)checkSelf(l);
			self.RefreshPanel();
			pushValue(l,true);
			return 1;
		}
		catch(Exception e)
		{
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int FillDrawCall(IntPtr l)
	{
		try
		{
			RenderQueueManage self=(RenderQueueManage)checkSelf(l);
			System.Int32 a1;
			// FillDrawCall's single integer argument comes from slot 2, after the receiver. If the
			// read throws, the method is not called.
			checkType(l,2,out a1);
			self.FillDrawCall(a1);
			pushValue(l,true);
			return 1;
		}
		catch(Exception e)
		{
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int SetRenderMaterials(IntPtr l)
	{
		try
		{
			RenderQueueManage self=(RenderQueueManage)checkSelf(l);
			UnityEngine.Material[] a1;
			// checkArray converts the Lua value in slot 2 into a Material array, which is then
			// handed to SetRenderMaterials.
			checkArray(l,2,out a1);
			self.SetRenderMaterials(a1);
			pushValue(l,true);
			return 1;
		}
		catch(Exception e)
		{
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int refreshRenderQueue(IntPtr l)
	{
		try
		{
			RenderQueueManage self=(RenderQueueManage)checkSelf(l);
			// refreshRenderQueue and RefreshPanel are separate bindings. Lua names are
			// case-sensitive, so each is reached only by its exact spelling.
			self.refreshRenderQueue();
			pushValue(l,true);
			return 1;
		}
		catch(Exception e)
		{
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int get_panel(IntPtr l)
	{
		try
		{
			RenderQueueManage self=(RenderQueueManage)checkSelf(l);
			pushValue(l,true);
			pushValue(l,self.panel);
			return 2;
		}
		catch(Exception e)
		{
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int set_panel(IntPtr l)
	{
		try
		{
			RenderQueueManage self=(RenderQueueManage)checkSelf(l);
			UIPanel v;
			// The new UIPanel is read from slot 2. On failure the catch reports the error and
			// panel stays unchanged.
			checkType(l,2,out v);
			self.panel=v;
			pushValue(l,true);
			return 1;
		}
		catch(Exception e)
		{
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int get_depth(IntPtr l)
	{
		try
		{
			RenderQueueManage self=(RenderQueueManage)checkSelf(l);
			pushValue(l,true);
			// depth is returned as the second value, after the true flag.
			pushValue(l,self.depth);
			return 2;
		}
		catch(Exception e)
		{
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int set_depth(IntPtr l)
	{
		try
		{
			RenderQueueManage self=(RenderQueueManage)checkSelf(l);
			System.Int32 v;
			checkType(l,2,out v);
			self.depth=v;
			pushValue(l,true);
			return 1;
		}
		catch(Exception e)
		{
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int get_drawCallID(IntPtr l)
	{
		try
		{
			RenderQueueManage self=(RenderQueueManage)checkSelf(l);
			pushValue(l,true);
			pushValue(l,self.drawCallID);
			return 2;
		}
		catch(Exception e)
		{
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int set_drawCallID(IntPtr l)
	{
		try
		{
			RenderQueueManage self=(RenderQueueManage)checkSelf(l);
			System.Int32 v;
			checkType(l,2,out v);
			self.drawCallID=v;
			pushValue(l,true);
			return 1;
		}
		catch(Exception e)
		{
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int get_isSharedMaterial(IntPtr l)
	{
		try
		{
			RenderQueueManage self=(RenderQueueManage)checkSelf(l);
			pushValue(l,true);
			pushValue(l,self.isSharedMaterial);
			return 2;
		}
		catch(Exception e)
		{
			return error(l,e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int set_isSharedMaterial(IntPtr l)
	{
		try
		{
			RenderQueueManage self=(RenderQueueManage)checkSelf(l);
			System.Boolean v;
			checkType(l,2,out v);
			self.isSharedMaterial=v;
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
		getTypeTable(l,"RenderQueueManage");
		addMember(l,RefreshPanel);
		addMember(l,FillDrawCall);
		addMember(l,SetRenderMaterials);
		addMember(l,refreshRenderQueue);
		addMember(l,"panel",get_panel,set_panel,true);
		addMember(l,"depth",get_depth,set_depth,true);
		addMember(l,"drawCallID",get_drawCallID,set_drawCallID,true);
		addMember(l,"isSharedMaterial",get_isSharedMaterial,set_isSharedMaterial,true);
		// Passing null as the constructor gives Lua no way to create a RenderQueueManage directly.
		// MonoBehaviour is named as the parent type.
		createTypeMetatable(l,null, typeof(RenderQueueManage),typeof(UnityEngine.MonoBehaviour));
	}
}
