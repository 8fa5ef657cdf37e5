/*
 * Base for the grid's row components. Each instance carries one data object, an optional addInfo
 * and its position table, and forwards size and refresh requests to Lua functions in the callback
 * map it receives through Init.
 */
using SLua;

using UnityEngine;
using System.Collections;

namespace GameFrameWork
{
	/**
	 * Grid基类 item 必须 继承此类 来实现在 特定 计算高度 竖直方向格子显示内容方法
	 * 
	 * 
	 * **/
	public class CustomGridItem : PoolGameObjectData
	{
		private Hashtable luaFun;
		[HideInInspector]
		public int itemHeight = 20;
		[HideInInspector]
		public int itemWidth = 20;
		public string itemName=string.Empty;

		public CustomGridItem ()
		{

		}

		public Transform GetTrans()
		{
			if(_transform==null)
			{
				_transform=this.transform;
			}
			return _transform;
		}

		public override string DataName()
		{
			return itemName;
		}

		public override void Init(object data=null)
		{
			base.Init(data);
			// Only a Hashtable replaces the callback map; Init with no argument keeps the previous
			// one.
			if(data is Hashtable)
			{
				luaFun=data as Hashtable;
			}
		}

		public override void Destory()
		{ 
			base.Destory();
			if(luaFun!=null)
			{
				luaFun=null;
			}
			// When addInfo or data is a Lua table, that table's own Dispose function is called
			// with the table; any other value is just dropped.
			if( addInfo!=null )
			{
				if(addInfo is LuaTable)
				{
                    LuaTable t = (LuaTable)addInfo;
					LuaFunction dis_fun = (LuaFunction)t["Dispose"];
					
					if(dis_fun!=null)
					{
						dis_fun.call(t);
					}
				}else
				{
					addInfo=null;
				}
			}
			if(data!=null)
			{
				if(data is LuaTable)
				{
                    LuaTable t = (LuaTable)data;
					LuaFunction dis_fun=(LuaFunction)t["Dispose"];
					
					if(dis_fun!=null)
					{
						dis_fun.call(t);
					}
				}else
				{
					data=null;
				}
			}
		}

		public virtual void CalSize(object data)
		{
			
			LuaFunction luaFun1=luaFun["CalSize"] as LuaFunction;
			
			var result=luaFun1.call(data,this);
			
			var table=result as LuaTable;
			
			// Calls Lua CalSize(data, item) and reads width and height from the returned table
			// through ToString and int.Parse, so a non-integer number makes this throw.
			itemHeight=int.Parse(table["height"].ToString());
			
			itemWidth=int.Parse(table["width"].ToString());
		}

		public virtual void Refresh(object data=null)
		{
			if(luaFun!=null &&  luaFun.ContainsKey("Refresh"))
			{
				LuaFunction luaFun1=luaFun["Refresh"] as LuaFunction;
				
				luaFun1.call(data,this);
			}
		}

		public virtual object GetData()
		{
			return data;
		}

		public object data;

		public object addInfo;

		public LuaTable posTable;
	}
}
