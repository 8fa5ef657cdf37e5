using System;
using LuaInterface;
using SLua;

/// <summary>
/// Exposes GameFrameWork.CustomGrid to Lua. Each static wrapper takes the grid instance from stack
/// slot 1 and its arguments from slots 2 onward, then calls the matching member. It pushes true
/// first, plus the member's return value if it has one, and returns how many values it pushed (1 or
/// 2). Lua therefore sees a status flag ahead of any real result.
/// </summary>
public class Lua_GameFrameWork_CustomGrid : LuaObject
{
	/// <summary>
	/// Takes a string from slot 2 and a Lua function from slot 3 and forwards them. The call
	/// returns nothing, so only the true flag goes back and the count is 1.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int RegisterMethod(IntPtr l)
	{
		try
		{
			// checkSelf reads slot 1, so Lua must call with colon syntax, as in
			// grid:RegisterMethod(name, fn). The cast throws if the object there is not a
			// CustomGrid, and the catch below turns that into an error return.
			GameFrameWork.CustomGrid self = (GameFrameWork.CustomGrid)checkSelf(l);
			System.String a1;
			checkType(l,2,out a1);
			LuaFunction a2;
			checkType(l,3,out a2);
			self.RegisterMethod(a1,a2);
			// The flag is pushed only after the grid call has returned. If the call throws,
			// nothing has been pushed and control goes straight to the catch.
			pushValue(l,true);
			return 1;
		}
		catch(Exception e)
		{
			// Exceptions from the argument reads, the cast or the grid call all end here. Whatever
			// error returns is handed back as the result count, in place of the normal 1 or 2.
			return error(l,e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int SetDestroyInfo(IntPtr l)
	{
		try
		{
			GameFrameWork.CustomGrid self = (GameFrameWork.CustomGrid)checkSelf(l);
			UnityEngine.Transform a1;
			// The generic overload reads slot 2 as a Unity Transform reference. The Vector3 comes
			// from slot 3, matching the C# parameter order.
			checkType<UnityEngine.Transform>(l,2,out a1);
			UnityEngine.Vector3 a2;
			checkType(l,3,out a2);
			self.SetDestroyInfo(a1,a2);
			pushValue(l,true);
			return 1;
		}
		catch(Exception e)
		{
			return error(l,e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int initGameObjGrid(IntPtr l)
	{
		try
		{
			GameFrameWork.CustomGrid self = (GameFrameWork.CustomGrid)checkSelf(l);
			UnityEngine.GameObject a1;
			checkType<UnityEngine.GameObject>(l,2,out a1);
			// Slot 2 must hold a GameObject, and it is passed straight to the grid.
			self.initGameObjGrid(a1);
			pushValue(l,true);
			return 1;
		}
		catch(Exception e)
		{
			return error(l,e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int ResetSize(IntPtr l)
	{
		try
		{
			GameFrameWork.CustomGrid self = (GameFrameWork.CustomGrid)checkSelf(l);
			// Takes no arguments beyond the instance, so Lua passes only the grid itself.
			self.ResetSize();
			pushValue(l,true);
			return 1;
		}
		catch(Exception e)
		{
			return error(l,e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int GetPanelPosY(IntPtr l)
	{
		try
		{
			GameFrameWork.CustomGrid self = (GameFrameWork.CustomGrid)checkSelf(l);
			// Has a return value, so two values are pushed and the count is 2. From Lua this reads
			// as ok, y = grid:GetPanelPosY().
			var ret=self.GetPanelPosY();
			pushValue(l,true);
			pushValue(l,ret);
			return 2;
		}
		catch(Exception e)
		{
			return error(l,e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int ToCustomLuaTable(IntPtr l)
	{
		try
		{
			GameFrameWork.CustomGrid self = (GameFrameWork.CustomGrid)checkSelf(l);
			System.Object a1;
			// Checking as System.Object accepts whatever value sits in slot 2 and passes it to the
			// grid untyped. The returned value is pushed after the flag.
			checkType<System.Object>(l,2,out a1);
			var ret=self.ToCustomLuaTable(a1);
			pushValue(l,true);
			pushValue(l,ret);
			return 2;
		}
		catch(Exception e)
		{
			return error(l,e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int SetData(IntPtr l)
	{
		try
		{
			GameFrameWork.CustomGrid self = (GameFrameWork.CustomGrid)checkSelf(l);
			System.Object a1;
			// Slot 2 is read as an untyped object, again with no narrower type check here. Slot 3
			// is read as a Boolean, and both go to SetData in that order.
			checkType<System.Object>(l,2,out a1);
			System.Boolean a2;
			checkType(l,3,out a2);
			self.SetData(a1,a2);
			pushValue(l,true);
			return 1;
		}
		catch(Exception e)
		{
			return error(l,e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int ClearData(IntPtr l)
	{
		try
		{
			GameFrameWork.CustomGrid self = (GameFrameWork.CustomGrid)checkSelf(l);
			self.ClearData();
			pushValue(l,true);
			return 1;
		}
		catch(Exception e)
		{
			return error(l,e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int UpdateItem(IntPtr l)
	{
		try
		{
			GameFrameWork.CustomGrid self = (GameFrameWork.CustomGrid)checkSelf(l);
			self.UpdateItem();
			pushValue(l,true);
			return 1;
		}
		catch(Exception e)
		{
			return error(l,e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int RemoveItem(IntPtr l)
	{
		try
		{
			GameFrameWork.CustomGrid self = (GameFrameWork.CustomGrid)checkSelf(l);
			System.Collections.Generic.List<GameFrameWork.CustomGridItem> a1;
			// Slot 2 must convert to a List of CustomGridItem before RemoveItem is called.
			checkType<System.Collections.Generic.List<GameFrameWork.CustomGridItem>>(l,2,out a1);
			self.RemoveItem(a1);
			pushValue(l,true);
			return 1;
		}
		catch(Exception e)
		{
			return error(l,e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int SetAllItemData(IntPtr l)
	{
		try
		{
			GameFrameWork.CustomGrid self = (GameFrameWork.CustomGrid)checkSelf(l);
			GameFrameWork.CustomGridItem[] a1;
			// Reads three arrays from slots 2, 3 and 4, one per parameter of SetAllItemData in the
			// same order. Each array is read on its own.
			checkArray<GameFrameWork.CustomGridItem>(l,2,out a1);
			System.Object[] a2;
			checkArray<System.Object>(l,3,out a2);
			SLua.LuaTable[] a3;
			checkArray<SLua.LuaTable>(l,4,out a3);
			self.SetAllItemData(a1,a2,a3);
			pushValue(l,true);
			return 1;
		}
		catch(Exception e)
		{
			return error(l,e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int RefreshAllItem(IntPtr l)
	{
		try
		{
			GameFrameWork.CustomGrid self = (GameFrameWork.CustomGrid)checkSelf(l);
			self.RefreshAllItem();
			pushValue(l,true);
			return 1;
		}
		catch(Exception e)
		{
			return error(l,e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int RemoveFromStage(IntPtr l)
	{
		try
		{
			GameFrameWork.CustomGrid self = (GameFrameWork.CustomGrid)checkSelf(l);
			self.RemoveFromStage();
			pushValue(l,true);
			return 1;
		}
		catch(Exception e)
		{
			return error(l,e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int GetScrollViewInfo(IntPtr l)
	{
		try
		{
			GameFrameWork.CustomGrid self = (GameFrameWork.CustomGrid)checkSelf(l);
			// Returns a flag and the grid's scroll view info. The value goes out through the same
			// pushValue path as the other results.
			var ret=self.GetScrollViewInfo();
			pushValue(l,true);
			pushValue(l,ret);
			return 2;
		}
		catch(Exception e)
		{
			return error(l,e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int CheckInBottom(IntPtr l)
	{
		try
		{
			GameFrameWork.CustomGrid self = (GameFrameWork.CustomGrid)checkSelf(l);
			// For a call like ok, atBottom = grid:CheckInBottom(), the value is the second result.
			var ret=self.CheckInBottom();
			pushValue(l,true);
			pushValue(l,ret);
			return 2;
		}
		catch(Exception e)
		{
			return error(l,e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int GetCurrentDistance(IntPtr l)
	{
		try
		{
			GameFrameWork.CustomGrid self = (GameFrameWork.CustomGrid)checkSelf(l);
			var ret=self.GetCurrentDistance();
			pushValue(l,true);
			pushValue(l,ret);
			return 2;
		}
		catch(Exception e)
		{
			return error(l,e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int GetPosListByLua(IntPtr l)
	{
		try
		{
			GameFrameWork.CustomGrid self = (GameFrameWork.CustomGrid)checkSelf(l);
			var ret=self.GetPosListByLua();
			pushValue(l,true);
			// The cast to System.Array selects the array overload of pushValue for this result.
			pushValue(l,(System.Array)ret);
			return 2;
		}
		catch(Exception e)
		{
			return error(l,e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int get_itemMinHeight(IntPtr l)
	{
		try
		{
			GameFrameWork.CustomGrid self = (GameFrameWork.CustomGrid)checkSelf(l);
			pushValue(l,true);
			// Property getters follow the method pattern: a flag plus the field's current value,
			// giving a count of 2.
			pushValue(l,self.itemMinHeight);
			return 2;
		}
		catch(Exception e)
		{
			return error(l,e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int set_itemMinHeight(IntPtr l)
	{
		try
		{
			GameFrameWork.CustomGrid self = (GameFrameWork.CustomGrid)checkSelf(l);
			System.Int32 v;
			// For an assignment such as grid.itemMinHeight = 5, the instance is in slot 1 and the
			// new value in slot 2. The value is read as Int32 before it is assigned.
			checkType(l,2,out v);
			self.itemMinHeight=v;
			pushValue(l,true);
			return 1;
		}
		catch(Exception e)
		{
			return error(l,e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int get_fixedHeight(IntPtr l)
	{
		try
		{
			GameFrameWork.CustomGrid self = (GameFrameWork.CustomGrid)checkSelf(l);
			pushValue(l,true);
			pushValue(l,self.fixedHeight);
			return 2;
		}
		catch(Exception e)
		{
			return error(l,e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int set_fixedHeight(IntPtr l)
	{
		try
		{
			GameFrameWork.CustomGrid self = (GameFrameWork.CustomGrid)checkSelf(l);
			System.Boolean v;
			// fixedHeight is assigned from a Boolean read from slot 2.
			checkType(l,2,out v);
			self.fixedHeight=v;
			pushValue(l,true);
			return 1;
		}
		catch(Exception e)
		{
			return error(l,e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int get_moreItem(IntPtr l)
	{
		try
		{
			GameFrameWork.CustomGrid self = (GameFrameWork.CustomGrid)checkSelf(l);
			pushValue(l,true);
			pushValue(l,self.moreItem);
			return 2;
		}
		catch(Exception e)
		{
			return error(l,e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int set_moreItem(IntPtr l)
	{
		try
		{
			GameFrameWork.CustomGrid self = (GameFrameWork.CustomGrid)checkSelf(l);
			System.Int32 v;
			// moreItem takes an Int32 from slot 2, like itemMinHeight.
			checkType(l,2,out v);
			self.moreItem=v;
			pushValue(l,true);
			return 1;
		}
		catch(Exception e)
		{
			return error(l,e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int get_totalItemCount(IntPtr l)
	{
		try
		{
			GameFrameWork.CustomGrid self = (GameFrameWork.CustomGrid)checkSelf(l);
			pushValue(l,true);
			pushValue(l,self.totalItemCount);
			return 2;
		}
		catch(Exception e)
		{
			return error(l,e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int set_totalItemCount(IntPtr l)
	{
		try
		{
			GameFrameWork.CustomGrid self = (GameFrameWork.CustomGrid)checkSelf(l);
			System.Int32 v;
			checkType(l,2,out v);
			// totalItemCount is written directly from Lua. This wrapper does not relate it to the
			// grid's data list.
			self.totalItemCount=v;
			pushValue(l,true);
			return 1;
		}
		catch(Exception e)
		{
			return error(l,e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int get_dataList(IntPtr l)
	{
		try
		{
			GameFrameWork.CustomGrid self = (GameFrameWork.CustomGrid)checkSelf(l);
			pushValue(l,true);
			// The cast to object selects the plain object overload of pushValue for the data list.
			pushValue(l,(object)self.dataList);
			return 2;
		}
		catch(Exception e)
		{
			return error(l,e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int get_getBttomY(IntPtr l)
	{
		try
		{
			GameFrameWork.CustomGrid self = (GameFrameWork.CustomGrid)checkSelf(l);
			pushValue(l,true);
			// getBttomY is read-only from Lua, because no setter is registered for it below.
			pushValue(l,self.getBttomY);
			return 2;
		}
		catch(Exception e)
		{
			return error(l,e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int get_GetIsAwake(IntPtr l)
	{
		try
		{
			GameFrameWork.CustomGrid self = (GameFrameWork.CustomGrid)checkSelf(l);
			pushValue(l,true);
			// GetIsAwake is exposed as a read-only property, not as a callable method.
			pushValue(l,self.GetIsAwake);
			return 2;
		}
		catch(Exception e)
		{
			return error(l,e);
		}
	}

	/// <summary>
	/// Builds the Lua type table for CustomGrid. Methods are added by delegate, and properties by
	/// name with a getter and an optional setter.
	/// </summary>
	static public void reg(IntPtr l)
	{
		// Opens the table under the full type name, and the addMember calls that follow fill it.
		// createTypeMetatable finishes it, so the calls must stay in this order.
		getTypeTable(l,"GameFrameWork.CustomGrid");
		addMember(l,RegisterMethod);
		addMember(l,SetDestroyInfo);
		addMember(l,initGameObjGrid);
		addMember(l,ResetSize);
		addMember(l,GetPanelPosY);
		addMember(l,ToCustomLuaTable);
		addMember(l,SetData);
		addMember(l,ClearData);
		addMember(l,UpdateItem);
		addMember(l,RemoveItem);
		addMember(l,SetAllItemData);
		addMember(l,RefreshAllItem);
		addMember(l,RemoveFromStage);
		addMember(l,GetScrollViewInfo);
		addMember(l,CheckInBottom);
		addMember(l,GetCurrentDistance);
		addMember(l,GetPosListByLua);
		// Each property entry gives its name, getter and setter, and the final true marks it as an
		// instance member. These four can be both read and assigned from Lua.
		addMember(l,"itemMinHeight",get_itemMinHeight,set_itemMinHeight,true);
		addMember(l,"fixedHeight",get_fixedHeight,set_fixedHeight,true);
		addMember(l,"moreItem",get_moreItem,set_moreItem,true);
		addMember(l,"totalItemCount",get_totalItemCount,set_totalItemCount,true);
		// A null setter leaves the property with a getter only, so Lua can read dataList,
		// getBttomY and GetIsAwake but has no setter to assign them through.
		addMember(l,"dataList",get_dataList,null,true);
		addMember(l,"getBttomY",get_getBttomY,null,true);
		addMember(l,"GetIsAwake",get_GetIsAwake,null,true);
		// Passes null where a constructor would go and names MonoBehaviour as the parent type. Lua
		// therefore works with existing grid components, and members not found here are looked up
		// through the parent binding.
		createTypeMetatable(l,null, typeof(GameFrameWork.CustomGrid),typeof(UnityEngine.MonoBehaviour));
	}
}
