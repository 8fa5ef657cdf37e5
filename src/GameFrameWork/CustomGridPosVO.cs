/*
 * Pooled layout record for one grid row, holding position, size and index and mirroring them into
 * a Lua table for the callbacks. The table is synced lazily: InitTable only marks it dirty, and
 * the luaTable getter copies the five fields over when it is read.
 */
using UnityEngine;
using SLua;

namespace GameFrameWork
{
	public class CustomGridPosVO:PoolData
	{
		// x
		public int x=0;
		// y
		public int y=0;
		// width
		public int width=0;

		// height
		public int height=0;

		public int index=0;
		private LuaTable _luaTable=new LuaTable(LuaManager.luaSvr.luaState);
		private bool isDirty=false;

        public LuaTable luaTable
        {
            get
            {
                DoTable();
                return _luaTable;
            }
        }
        public CustomGridPosVO()
        {
        }
		public override void Init()
		{
			this.x=0;
			
			this.y=0;
			
			this.width=0;
			
			this.height=0;
			
			this.index=0;
			
			InitTable();
		}

		public override void Destory()
		{
			
			this.x=0;
			
			this.y=0;
			
			this.width=0;
			
			this.height=0;
			
			this.index=0;
			
			InitTable();
		}

		public void InitTable()
		{
			// Records flagged isRemove no longer sync their table.
			if(_luaTable==null || isRemove)
			{
				return;
			}
			isDirty=true;
		}

		private void DoTable()
		{
			if(isDirty)
			{
				_luaTable["x"]=x;
				
				_luaTable["y"]=y;
				
				_luaTable["width"]=width;
				
				_luaTable["height"]=height;
				
				_luaTable["index"]=index;
			}
			
			isDirty=false;
		}

		public override void RemoveFromMemory()
		{
			base.RemoveFromMemory();
			
			this.x=0;
			
			this.y=0;
			
			this.width=0;
			
			this.height=0;
			
			this.index=0;
			
			// Frees the Lua table when the record leaves memory for good.
			if(_luaTable!=null)
			{
				_luaTable.Dispose();
			}
		}
	}

}
