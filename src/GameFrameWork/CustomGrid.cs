/*
 * Drives a vertically scrolling NGUI list that keeps item objects only for the rows near the
 * visible part of a clipped panel, while Lua callbacks registered by name fill in each row's
 * content. SetData appends or prepends data objects. UpdateMapData then gives each object a pooled
 * position record, asks a hidden template item for its size and stacks the rows top to bottom.
 * SetBoxInfo stretches the collider and the bottom marker so the scroll view bounds cover the
 * content. Each frame Update measures the scroll distance, and once it has moved far enough
 * UpdateItem recycles rows out of range and hands the visible slice to the Lua SetData callback.
 * Setup runs at most once, after Awake has run, the scroll view on the grandparent is found and
 * initGameObjGrid has supplied the row object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SLua;
using System;

namespace GameFrameWork
{

	/**
	 * 
	 * 自定义Grid 的优势是：
	 * 不需要固定item外观、提供数据 即可 不需要具体知道外观实现 （也就是将外观和格子分开 通过注册方式）
	 * 
	 * 拖拽后提供数据 大小计算等
	 * 
	 * 需要注册的方法：
	 * CalSize	返回给定data的width 和height	UpdateItem用（只调用一次）
	 * Refresh	通过提供的显示组件和数据 以及 位置信息   RefreshAllItem用
	 * SetData  通过提供的显示组件和数据 以及 位置信息 设置当前格子所有item的数据  initData用 
	 * InitComplete 初始化操作执行完成（通知 具体界面跳到哪些特殊位置）
	 * DragStarted	拖拽中
	 * StoppedMoving 拖拽结束
	 * RemoveItem  删除格子item的操作（ 可选的函数）
	 * TopHandler 拖拽目的达到顶部位置 之后
	 * BottomHandler 拖拽目的达到底部位置之后
	 * 
	 * 
	 * 需要额外注册方法 在拖拽时候 才会调用的方法
	 * CalSize	返回给定data的width 和height	UpdateItem用（只调用一次）
	 * 
	 * 需要设置值：
	 * fixedHeight 是否固定高度？ 如果为true 表示每个格子高度固定 不会调用计算高度方法 直接采用(itemMinHeight) 否则不为固定 则需要提供计算高度方法
	 * 
	 * 
	 * CustomGridItem。cs 的实现
	 * 
	 * addInfo：用于记录这个格子的显示对象 需要的额外信息 比如表情大小之类的 由具体另外设置 用于计算高度用的
	 * 
	 * 
	 * 必须 继承CustomGridItem 来实现在上面提供的方法 用于计算高度 刷新 格子内容等操作
	 * 
	 * 如果自定义 还需要实现CustomGridItem里提供的方法
	 * 
	 * 
	 * 
	 **/
	public class CustomGrid : MonoBehaviour
	{
		
		/// <summary>
		/// Live list of data objects in display order; it is returned directly, so changes made
		/// through it are not laid out until SetData or ResetSize runs.
		/// </summary>
		public ArrayList dataList
		{
			get { return _dataList; }
		}

		// 最小高度 用于判断拖拽多少范围后做更新处理的数值
		[ TooltipAttribute("最小高度 用于判断拖拽多少范围后做更新处理的数值")]
		public int itemMinHeight = 20;
		// 多余显示item的数量 一般设置为2
		[TooltipAttribute("多余显示item的数量 一般设置为2")]
		public int moreItem=2;
		[TooltipAttribute("固定高度？ 如果为true 表示固定高度 不计算高度直接采用(itemMinHeight)。false则需要lua提供计算高度方法")]
		public bool fixedHeight=false;

		/// <summary>
		/// Every data object given to SetData, in the order rows are laid out.
		/// </summary>
		private ArrayList _dataList=new ArrayList();
		/// <summary>
		/// Component on the hidden template instance; it is only used to measure sizes through
		/// CalSize and is never shown as a row.
		/// </summary>
		private CustomGridItem _itemObject=null;
		/// <summary>
		/// Viewport width and height, taken from the panel's base clip region.
		/// </summary>
		private Vector2 _size=new Vector2();
		/// <summary>
		/// Only y is used: the scroll distance measured by GetCurrentDistance at the last refresh,
		/// which UpdateItem treats as the top of the visible range.
		/// </summary>
		private Vector2 _offV2=new Vector2();
		/// <summary>
		/// Only z is used: the scroll distance at which rows were last refreshed, so Update can
		/// skip frames with little movement.
		/// </summary>
		private Vector4 _render=new Vector4();
		/// <summary>
		/// Tallest row height from the last layout; UpdateItem divides the scroll distance by it to
		/// estimate the first visible index.
		/// </summary>
		private int itemMaxHeight=100;
		[HideInInspector]
		public int totalItemCount=0;

		/// <summary>
		/// Idle row items waiting for reuse; GetGridItem takes them from the front.
		/// </summary>
		private List<CustomGridItem> _cacheList = new List<CustomGridItem>();

		/// <summary>
		/// Object passed to initGameObjGrid; new rows are cloned from it, and OnDestroy destroys
		/// it.
		/// </summary>
		private GameObject _copyItem;
		private GameObject _tempItem;
		private int totalWidth=0;
		private int totalHeight=0;
		private bool _init=false;
		/// <summary>
		/// Position record for each data object, kept between layouts so an object's size is
		/// measured only once while it stays in the list.
		/// </summary>
		private Dictionary<object,CustomGridPosVO> _dict=new Dictionary<object,CustomGridPosVO>();
		/// <summary>
		/// Position records in display order, rebuilt by every UpdateMapData.
		/// </summary>
		private List<CustomGridPosVO> _posList=new List<CustomGridPosVO>();
		private Hashtable _tempHash=new Hashtable(); 
		private UIPanel _uiPanel;
		

		/// <summary>
		/// Row item currently showing each data object.
		/// </summary>
		private Dictionary<object, CustomGridItem> _itemDic=new Dictionary<object, CustomGridItem>();
		/// <summary>
		/// Lua callbacks by name; the same table is handed to every row item, so the items also see
		/// entries added later.
		/// </summary>
		private Hashtable _funMap =new Hashtable();
		private Vector3 posV3=new Vector3(0,0,0);
		private Hashtable _tempMap=new Hashtable();
		private string _itemType=null;
		private BoxCollider box;
		/// <summary>
		/// Small widgets at the top and the bottom of the content; together with the collider they
		/// decide the scroll view bounds.
		/// </summary>
		private GameObject top;
		private GameObject bottom;
		/// <summary>
		/// Local y of the bottom marker, never above minus the viewport height.
		/// </summary>
		private int bottomY=0;
		private UIAnchor _anchor;
        private bool isAwake = false;
        private bool isInit = false;
        public int getBttomY
        {
            get
            {
                return bottomY;
            }
        }
        public bool GetIsAwake
        {
            get
            {
                return isAwake;
            }
        }
        /// <summary>
        /// Finds the UIScrollView two levels up, listens for drag start and movement stop, then
        /// tries setup.
        /// </summary>
        void Awake()
        {
            isAwake = true;

            if (transform != null && transform.parent != null && transform.parent.parent != null)
            {
                GameObject scrollv= transform.parent.parent.gameObject;
                if (scrollv)
                {
                    scrollView = scrollv.GetComponent<UIScrollView>();
                    if (scrollView)
                    {
                        scrollView.onStoppedMoving += StoppedMoving;  //当滑动停止
                        scrollView.onDragStarted += DragStarted;   //当拖动开始
                    }
                }
            }
            StartInit();
        }
		// Use this for initialization
		void Start () 
		{
			// Second attempt at finding the scroll view when Awake did not find it; a missing
			// parent or component only logs a warning, and StartInit then keeps waiting.
			if (scrollView == null)
			{
                string strParent = "null";
                try
                {
                    GameObject scrollv = transform.parent.parent.gameObject;
                    strParent = scrollv.name;
                    scrollView = scrollv.GetComponent<UIScrollView>();
                    
                    scrollView.onStoppedMoving += StoppedMoving;  //当滑动停止
                    scrollView.onDragStarted += DragStarted;   //当拖动开始
                }
                catch (Exception e)
                {
                    LogManager.instance.LogWarning("CustomGrid:Start scrollView == null parentName:" + strParent + "," + e.Message + "," + e.StackTrace);
                }
				
			}
		    StartInit();
		}

		/// <summary>
		/// Only the first function registered under a key is kept; later calls with the same key
		/// are ignored.
		/// </summary>
		public void RegisterMethod(string key ,LuaFunction luaFun)
		{
			if(!_funMap.ContainsKey(key))
			{
				_funMap.Add(key,luaFun);
			}
		}

        public void SetDestroyInfo(Transform parentTrans,Vector3 posV3)
        {
        }

        private GameObject oriObj;
        /// <summary>
        /// Stores the object that rows are cloned from; setup starts here if Awake already ran,
        /// otherwise when it does.
        /// </summary>
        public void initGameObjGrid(GameObject data)
        {
            this.oriObj = data;
            StartInit();
        }
        /// <summary>
        /// Awake, Start and initGameObjGrid all call this, so setup runs at most once, on the first
        /// call that finds the row object, the Awake flag and the scroll view all set.
        /// </summary>
        private void StartInit()
        {
            if(oriObj != null && !isInit && isAwake && scrollView != null)
            {
                isInit = true;
                InitSize();
                InitItemComplete(oriObj, null);
            }
        }

		/// <summary>
		/// Expects the grid's parent to carry a UIAnchor and its grandparent a UIPanel, whose clip
		/// size becomes the viewport size. Two 1 by 1 sprites with colliders are added on the NGUI
		/// layer as top and bottom markers for the scroll bounds.
		/// </summary>
		private void InitSize()
		{
			_anchor=transform.parent.GetComponent<UIAnchor>();
			
			Transform panel=transform.parent.parent;
			
			_uiPanel=panel.gameObject.GetComponent<UIPanel>();
			
			var v4=_uiPanel.baseClipRegion;
			
			_size.x=v4.z; // size x
			
			_size.y=v4.w; // size y
			
			_offV2=new Vector2(0f,0f);
			
			box=GetComponent<BoxCollider>();
			
			int layer_index=LayerMask.NameToLayer("NGUI");
			
			top=new GameObject();
			
			top.AddComponent<UISprite>();
			
			top.transform.parent=transform;
			
			top.transform.localScale=new Vector3(1,1,1);
			
			top.transform.localPosition =new Vector3( 0,0,0);
			
			top.AddComponent<BoxCollider>().size= new Vector3(1,1,0);
			
			UIWidget w=top.GetComponent<UIWidget>();
			
			w.width=1;
			
			w.height=1;
			
			bottom=new GameObject();
			
			bottom.AddComponent<UISprite>();
			
			bottom.transform.parent=transform;
			
			bottom.transform.localScale=new Vector3(1,1,1);
			
			bottom.AddComponent<BoxCollider>().size= new Vector3(1,1,0);  
			
			w=bottom.GetComponent<UIWidget>();
			
			w.width=1;
			
			w.height=1;
			
			top.layer=layer_index;
			
			bottom.layer=layer_index;
			
			_anchor.enabled=true;
		}

		// 初始化grid item 格子
		private void InitItemComplete(GameObject data,object parm)
		{			
			// The clone below is parked inactive under the pool layer and only measures sizes; the
			// original object stays the source for visible rows.
			var go=data;
			
			_tempItem=Instantiate(go) as GameObject;
			
			_tempItem.transform.parent=LayerManager.instance.LAYER_POOL.transform;
			
			_tempItem.transform.localScale=new Vector3(1,1,1);
			
			_tempItem.transform.localPosition=new Vector3(0,0,0);
			
			_itemObject=_tempItem.GetComponent<CustomGridItem>();
			
			_itemType=_itemObject!=null ? _itemObject.DataName() : null;
			
			_tempItem.SetActive(false);
			
			_copyItem=go;
			
			// Without a CustomGridItem component setup stops here and _init stays false, so
			// SetData only stores data from then on.
			if(_itemObject==null)
			{
				LogManager.instance.LogError("perfab:没有继承CustomGridItem,组件无法初始化");
				
				return;
			}
			
			// 初始化item
			_itemObject.Init(_funMap);
			
			// From here on SetData lays out immediately; data stored earlier is laid out by the
			// calls below.
			_init=true;
			
			// 更新数据
			UpdateMapData();
			
			SetBoxInfo();
			
			UpdateItem();
			
			// 通知初始化完成 做跳转之类的操作
			if(_funMap.ContainsKey("InitComplete"))
			{
				// An entry stored under InitCompleteParam, if present, is passed as the only
				// argument; otherwise the callback is called with no arguments.
				LuaFunction luaFun=_funMap["InitComplete"] as LuaFunction;
				
				object param_info=null;
				
				if(_funMap.ContainsKey("InitCompleteParam"))
				{
					param_info=_funMap["InitCompleteParam"];
				}
				if(luaFun!=null)
				{
					if(param_info==null)
					{
						luaFun.call();
					}
					else
					{
						luaFun.call(param_info);
					}
				}
			}
		}

		//reset
		public void ResetSize()
		{
			// Rereads the viewport size and resets the scroll distance, then lays out the current
			// data again without adding any.
			_anchor.enabled=true;
			
			var v4=_uiPanel.baseClipRegion;
			
			_size.x=v4.z; // size x
			
			_size.y=v4.w; // size y
			
			_offV2=new Vector2(0f,0f);
			
			SetData(null,true);
		}

		public float GetPanelPosY()
		{
			return GetCurrentDistance();
		}

		/// <summary>
		/// Sets customCompare on a LuaTable, or on each LuaTable inside an ArrayList, before those
		/// tables become keys in the position and item dictionaries; other values pass through
		/// unchanged, and null returns null.
		/// </summary>
		public object ToCustomLuaTable(object data)
		{
			if(data==null)
			{
				return null; 
			}
			if(data is ArrayList)
			{
				var arrayList=data as ArrayList;
				
				for(int i=0;i<arrayList.Count;i++)
				{
                    var tempData = arrayList[i] as LuaTable;
                    if(tempData != null) tempData.customCompare = true;
					
				}
				
				return data;
			}else
			{
				var table=data as LuaTable;
				
				if(table!=null)
				{
					table.customCompare=true;
					
					return table;
				}
				
				return data;
			}
		}

		// 拖拽数据
		public void SetData(object data1,bool end=true)
		{
			
			// end true appends and false prepends, and an ArrayList is spread into its elements. A
			// null argument adds nothing but still triggers layout once setup is done, which
			// ResetSize relies on.
			var data=ToCustomLuaTable(data1);
			
			if(data!=null)
			{
				if(data is ArrayList)
				{
					if(end)
					{
						_dataList.AddRange(data as ArrayList);
					}
					else
					{
						_dataList.InsertRange(0,data as ArrayList);
					}
					
				}else{
					
					if(end)
					{
						_dataList.Add(data);
					}
					else
					{
						_dataList.Insert(0,data);
					}
					
				}
			}
			
			// Before setup finishes the data is only stored; InitItemComplete lays it out later.
			if(!_init) return;
			
			UpdateMapData();
			
			
			SetBoxInfo();
			
			UpdateItem();
			
		}

		/// <summary>
		/// Only empties the list; positions and visible rows stay until the next SetData or
		/// ResetSize.
		/// </summary>
		public void ClearData()
		{
			_dataList.Clear();
		}


		private void SetBoxInfo()
		{
			
			// Sizes the collider to the content height, anchored at the top: for a total height of
			// 300 the box is 300 tall with its center at -150. The bottom marker goes to -300, or
			// to minus the viewport height when the content is shorter, so the scroll bounds
			// always span at least the viewport.
			var size=box.size;
			
			size.y=totalHeight;
			
			box.size=size;
			
			var center=box.center;
			
			center.y=-totalHeight/2;
			
			box.center=center;
			
			var v3=bottom.transform.localPosition;
			
			v3.y=-totalHeight;

			v3.x=0;

			v3.z=0;

			if(totalHeight<_size.y)
			{
				v3.y=-_size.y;
			}
			bottom.transform.localPosition=v3;

		    bottomY = Mathf.RoundToInt(v3.y);
			
			// The scroll view caches its bounds; without this it would keep using the old content
			// height.
			scrollView.InvalidateBounds();
			
		}

		private void UpdateMapData()
		{
			
			// Works in two passes. The first pass pools the position record of every object no
			// longer in the data list. The second walks the list, measures only new objects and
			// stacks rows from y = 0 downward: rows of heights 30, 50 and 20 get y 0, 30 and 80
			// and totalHeight 100, and x accumulates the widths the same way.
			var n = _dataList.Count;
			
			_tempHash.Clear();
			
			_posList.Clear();
			
			itemMaxHeight=0;
			
			// 设置数据map
			for(int i=0;i<n;i++)
			{
				_tempHash[_dataList[i]]=true;
			}
			
			ICollection key = _dict.Keys;
			
			// 设置数据位置
			ArrayList arr=new ArrayList(key);
			
			for(int j=0, m=arr.Count;j<m;j++)
			{
				var oKey=arr[j];
				
				// _tempHash marks every data object still present, so only removed objects reach
				// the else branch.
				if(_tempHash[oKey]!=null)
				{
					continue;
				}else{
					var data=_dict[oKey];
					
					_dict.Remove(oKey);
					
					PoolManager.instance.Add(data);
				}
			}
			
			_tempHash.Clear();
			
			// 计算数据位置信息
			var length=_dataList.Count;
			
			totalHeight=0;
			
			totalWidth=0;
			
			for(int i=0;i<length;i++)
			{
				
				var data=_dataList[i];
				
				CustomGridPosVO itemData;
				
				int width=0;
				
				int height=0;
				
				// Size is requested only the first time an object is seen; a record already in
				// _dict keeps its measured size.
				if(!_dict.ContainsKey(data))
				{
					itemData=PoolManager.instance.GetData<CustomGridPosVO>() as CustomGridPosVO;
					
					_dict.Add(data,itemData);
					
					// 调用自定义计算数据大小函数
					CalCurSize(data,out width,out height);
					
					itemData.width=width;
					
					itemData.height=height;
					
				}else{
					
					itemData=_dict[data];
					
					width=itemData.width;
					
					height=itemData.height;
					
				}
				
				if(itemData.height>itemMaxHeight)
				{
					itemMaxHeight=itemData.height;
				}
				
				
				itemData.index=i;
				
				if(i>0)
				{
					
					itemData.x=totalWidth;
					
					itemData.y=totalHeight;
					
				}else{
					
					itemData.x=0;
					
					itemData.y=0;
				}
				
				// Marks the record's Lua table for resync, since the index and position may have
				// changed.
				itemData.InitTable();
				
				_posList.Add(itemData);
				
				totalWidth=itemData.x+width;

                totalHeight = itemData.y + height;
			}
		}

		private void CalCurSize(object data,out int width,out int height)
		{
			// With fixedHeight every row is itemMinHeight tall and 0 wide, and no Lua call is
			// made; otherwise the template item runs the Lua CalSize callback and its itemWidth
			// and itemHeight are read back.
			if(!fixedHeight)
			{
				_itemObject.CalSize(data);

				width = _itemObject.itemWidth;

				height = _itemObject.itemHeight;
			}else
			{
				width=0;
				height=itemMinHeight;
			}
		}

		public void UpdateItem()
		{
			// Chooses the slice of rows to show, reuses items already showing data in that slice,
			// recycles the rest and sends the slice to Lua. The window runs from the scroll
			// distance down one viewport height and is widened by moreItem rows on each side.
			var top1=_offV2.y;
			
			var bottom1=_offV2.y+_size.y;
			
			// This estimate is never past the first visible row, because each row above it is at
			// most itemMaxHeight tall.
			var len=Mathf.FloorToInt(_offV2.y/itemMaxHeight);
			
			var index=0;
			
			if(len<0)
			{
				len=0;
			}
			
			var totalLen=0;
			
			if(_posList.Count>0)
			{
				// Index of the last row; the end of the window is clamped to it.
				totalLen=_posList[_posList.Count-1].index;
			}
			
			
			index=totalLen;
			
			var i=0;
			
			var j=_posList.Count;
			
			int right_num=Mathf.CeilToInt(bottom1);
			
			// The scan keeps the index of the last row starting above the top edge and stops at
			// the first row starting below the bottom edge. Example with fixed 20-unit rows, 50
			// rows, a 100-unit viewport and scroll distance 200: the estimate is 10, row 16 (y
			// 320) ends the scan, and after adding moreItem 2 on each side rows 8 to 18 are shown,
			// 11 in all.
			for(i=len;i<j;i++)
			{
				
				var item=_posList[i];
				
				if(item.y<top1)
				{
					len=item.index;
				}
				
				if(item.y>right_num)
				{
					index=item.index;
					
					break;
				}
			}
			
			len-=moreItem;
			
			if(len<0)
			{
				len=0;
			}
			
			index+=moreItem;
			
			if(_posList.Count>0)
			{
				if (index > totalLen)
				{
					index=totalLen;
				}
			}else
			{
				index=0;
			}
			
			int num=index-len;
			
			if(num>0)
			{
				num+=1;
			}
			
			if(num<0) 
			{	
				num=0;
			}
			
			// Keeps one row when the window collapses at index 0 but data exists.
			if(num==0 && index==0 && _posList.Count>0)
			{
				num=1;
			}
			
			// Clamps the slice so GetRange stays inside the data list.
			if(len+num>_dataList.Count)
			{
				num=_dataList.Count-len;
				
				if(num<0)
				{
					num=0;
					
					len=_dataList.Count;
				}
			}
			
			var tempList=_dataList.GetRange(len,num);
			
			var key=_itemDic.Keys;
		
			var arr=new ArrayList(key);
			
			_tempMap.Clear();
			
			var length=arr.Count;
			
			var gridLi=new List<CustomGridItem>();
			
			// Items whose data left the slice go back to the cache; the others are remembered by
			// their position in the slice so they are reused.
			for(i=0;i<length;i++)
			{
				var gridItem=_itemDic[arr[i]];
				
				var data=gridItem.GetData();
				
				var index1=tempList.IndexOf(data);
				
				if(index1==-1)
				{
					_itemDic.Remove(arr[i]);
					
					RemoveGridItem(gridItem);
					
					gridLi.Add(gridItem);
					
				}else{
					
					_tempMap.Add(index1,gridItem);
				}
			}
			
			// Lets Lua clean up the recycled items before they are refilled.
			RemoveItem(gridLi);
			
			var k=tempList.Count;
			
			CustomGridItem []itemList=new CustomGridItem[k];
			
			object []dataList=new object[k];
			
			LuaTable []posList=new LuaTable[k];
			
			var s=0;
			
			for(i=0;i<k;i++)
			{
				var data=tempList[i];
				
				CustomGridItem gridData;
				
				if(_tempMap.ContainsKey(i))
				{
					gridData=_tempMap[i] as CustomGridItem;
					
				}else{
					
					// A new item gets the callback table and becomes the row for this data object.
					gridData=GetGridItem();	
					
					if(gridData.GetTrans().parent != transform)
					{
						gridData.GetTrans().parent=transform;
					}
					
					gridData.Init(_funMap);
					
					if(!_itemDic.ContainsKey(data))
					{
						_itemDic.Add(data,gridData);
						
					}else{
						_itemDic[data]=gridData;
						
					}
					
				}
				
				// The position record matches the data at the same offset, since _posList and
				// _dataList share their order.
				var item=_posList[len+(s++)];
				
				var trans=gridData.GetTrans();

				if (gridData.GetTrans().parent != transform)
				{
					gridData.GetTrans().parent = transform;
				}

				// Layout y grows downward while local y grows upward, hence the negated y.
				trans.localPosition=new Vector3(item.x,-item.y,0f);
				
				// 设置位置信息
				posList[i]=item.luaTable;
				
				// 设置格子
				itemList[i]=gridData;
				
				// 设置数据
				dataList[i]=data;
				
				// 更新显示
				if(gridData.data!=data)
				{
					gridData.data=data;
				}
				
				// 设置位置信息
				gridData.posTable=item.luaTable;
				
			}
			
			// Lua fills all visible rows in one call with three arrays of equal length: items,
			// data and position tables.
			SetAllItemData(itemList,dataList,posList);
			
			_tempMap.Clear();
			
		}

		public void RemoveItem(List<CustomGridItem> list)
		{
			// The callback is optional; when none is registered or nothing was recycled, nothing
			// is called.
			if(!_funMap.ContainsKey("RemoveItem") || list.Count<=0)
			{
				return;
			}
			
			var temp=new CustomGridItem[list.Count];
			
			for(var i=0;i<list.Count;i++)
			{
				temp[i]=list[i];
			}
			
			LuaFunction luaFun=_funMap["RemoveItem"] as LuaFunction;
			
			luaFun.call(temp,temp);
			
		}

		public void SetAllItemData(CustomGridItem []itemList,object []dataList,LuaTable []posList)
		{
			// Records how many rows were sent. The SetData callback has to be registered, since it
			// is looked up and called without a check.
			totalItemCount=itemList.Length;
			
			LuaFunction luaFun=_funMap["SetData"] as LuaFunction;
			
			luaFun.call(itemList,dataList,posList);
		}

		public void RefreshAllItem()
		{
			// Rebuilds the three arrays from the visible items' stored data and position tables
			// and passes them to the optional Refresh callback, without layout or recycling.
			var key=_itemDic.Keys;
			
			var arr=new ArrayList(key);
			
			int i=0;
			
			var length=arr.Count;
			
			var itemList=new CustomGridItem[length];
			
			var dataList=new object[length];
			
			var posList=new LuaTable[length];
			
			for(i=0;i<length;i++)
			{
				var gridItem=_itemDic[arr[i]];
				
				itemList[i]=gridItem;
				
				dataList[i]=gridItem.data;
				
				posList[i]=gridItem.posTable;
			}
			
			LuaFunction luaFun=_funMap["Refresh"] as LuaFunction;
			
			if(luaFun!=null)
			{
				luaFun.call(itemList,dataList,posList);
			}
		}

		// 获取格子item
		private CustomGridItem GetGridItem()
		{
			// Reuses the oldest cached item, or clones the row object when the cache is empty;
			// either way the item is parented to the grid, reset to unit scale at the origin and
			// activated.
			var len=_cacheList.Count;
			
			CustomGridItem gridItem;
			
			if(len>0)
			{
				gridItem=_cacheList[0];
				
				_cacheList.RemoveAt(0);
			}
			else
			{
				
				gridItem=(Instantiate(_copyItem) as GameObject).GetComponent<CustomGridItem>();
			}
			
			var trans=gridItem.GetTrans();
			
			trans.parent=transform;
			
			trans.localScale=new Vector3(1,1,1);
			
			trans.localPosition=new Vector3(0,0,0);
			
			if(!gridItem.gameObject.activeSelf)
			{
				gridItem.gameObject.SetActive(true);
			}
			
			gridItem.Init();
			
			return gridItem;
		}

		private void RemoveGridItem(CustomGridItem item)
		{
			// Recycled items stay under the grid but are scaled to zero, since posV3 is all zeros,
			// which hides them until GetGridItem restores the scale.
			_cacheList.Add(item);
			
			Transform trans;
			
			Vector3 pos=posV3;
			
			trans=transform;
			
			item.GetTrans().parent=trans;
			
			item.GetTrans().localPosition=pos;
			
			item.GetTrans().localScale=pos;
			
		}

		public void RemoveFromStage()
		{
			// Hides every cached item by deactivating it; GetGridItem activates it again on reuse.
			for(int i=0;i<_cacheList.Count;i++)
			{
				var item=_cacheList[i];
				
				item.gameObject.SetActive(false);
			}
		}

		UIScrollView scrollView;

		public Vector2 GetScrollViewInfo()
		{
		
			// Returns the content bounds height and the viewport height, or a zero vector before
			// the scroll view is found.
			Vector2 v2=new Vector2();
			
			if(scrollView==null)
			{
				return v2;
			}
			
			var bounds= scrollView.bounds;                     // bound
			
			var vec=_uiPanel.finalClipRegion;                  // vector
			
			var hw= vec.z *.5f;
			
			var hh= vec.w *.5f;
			
			float lt= bounds.min.y;
			
			float br= bounds.max.y;
			
			if (_uiPanel.clipping == UIDrawCall.Clipping.SoftClip) 
			{
				lt -= _uiPanel.clipSoftness.y;
				
				br += _uiPanel.clipSoftness.y;
			}
			
			float height = bounds.size.y;
			
			v2.x=System.Math.Abs(height);
			
			v2.y=_size.y;
			
			return v2;
		}

		public bool CheckInBottom()
		{
			// True once the scroll distance reaches the content height minus the viewport: with
			// bottomY -1000 and a 400 viewport, from a distance of 600 on.
			var b=false;
			
			var num=GetCurrentDistance();
			
			if(num>=System.Math.Abs(bottomY)-_size.y)
			{
				b=true;
			}
			
			return b;
		}


		public float GetCurrentDistance()
		{
			
			// Distance from the top of the content bounds to the top edge of the clip area, where
			// that edge is clip offset plus clip center plus half the clip height. With bounds top
			// 0, center 0 and height 300, an offset of -150 gives 0 and an offset of -250 gives
			// 100, so larger values mean the view has scrolled further down the content.
			var size=_uiPanel.clipOffset;
			
			var vec=_uiPanel.baseClipRegion; //base vector
			
			var bounds= scrollView.bounds;                     // bound
			
			var vec2=_uiPanel.finalClipRegion;                  // finalvector
			
			var hh= vec2.w *.5f;
			
			float lt=bounds.min.y;
			
			float br=bounds.max.y;
			
			if (_uiPanel.clipping == UIDrawCall.Clipping.SoftClip) 
			{
				lt -= _uiPanel.clipSoftness.y;
				
				br += _uiPanel.clipSoftness.y;
			}
			
			float minY = size.y+vec.y+hh;
			
			var num=br-minY;
			
			return num;
		}

		void Update()
		{
			// Runs only after setup has found the panel.
			if(_uiPanel)
			{
				
				var vec=_uiPanel.baseClipRegion; //base vector
				
				var canvas=GetCurrentDistance();
				
				// A changed panel height triggers a full layout with the new viewport size.
				if(_size.y!=vec.w)
				{
					// 暂时解决resign 偶现异常的情况
					ResetSize();
				}
				
				// Refreshes only after the scroll distance has moved at least itemMinHeight times
				// moreItem since the last refresh: 40 units with the defaults 20 and 2.
				var num=canvas-_render.z;
				
				if(fixedHeight)
				{
					var v=itemMinHeight*moreItem;
					
					if(Mathf.Abs(num)<v)
					{
						return;
					}

				}else
				{
					if(Mathf.Abs(num) < itemMinHeight*moreItem)
					{
						return;
					}
				}
				
				_render.z=canvas;
				
				_offV2.x=0;
				
				_offV2.y=canvas;
				
				UpdateItem();
				
				// Reported after the refresh: negative offset means pulled past the top, and within
				// one refresh step of |bottomY| minus the viewport means the bottom is reached.
				if(_offV2.y<0)
				{
					if(_funMap!=null && _funMap.ContainsKey("TopHandler"))
					{
						LuaFunction luaFun=_funMap["TopHandler"] as LuaFunction;
						luaFun.call(this,_offV2.y);
					}
				}else if(_offV2.y>System.Math.Abs(bottomY)-_size.y-itemMinHeight*moreItem)
				{
					if(_funMap!=null && _funMap.ContainsKey("BottomHandler"))
					{
						LuaFunction luaFun=_funMap["BottomHandler"] as LuaFunction;
						
						luaFun.call(this,_offV2.y);
						
					}
				}
				
			}
		}
        private void DragStarted(object paramSelf)
        {
            // Forwards the scroll view's drag start to the optional Lua callback, with this grid
            // as the argument.
            if (_funMap != null && _funMap.ContainsKey("DragStarted"))
            {
                LuaFunction luaFun = _funMap["DragStarted"] as LuaFunction;
                luaFun.call(this);
            }
        }

        private void StoppedMoving(object paramSelf)
        {
            // Does the same for the end of scrolling movement.
            if (_funMap != null && _funMap.ContainsKey("StoppedMoving"))
            {
                LuaFunction luaFun = _funMap["StoppedMoving"] as LuaFunction;
                luaFun.call(this);
            }
        }

        void OnDestroy()
        {
            // Unsubscribes first, so the scroll view stops calling into a destroyed grid.
            if (scrollView)
            {
                scrollView.onStoppedMoving -= StoppedMoving;  
                scrollView.onDragStarted -= DragStarted;   
             }
            if (_tempItem)
            {
                Destroy(_tempItem.gameObject);
            }
            // The row source object passed to initGameObjGrid is destroyed together with the grid.
            if (_copyItem)
            {
                Destroy(_copyItem.gameObject);
            }
            // Cached items are disposed and destroyed; the visible items below only get Destory,
            // which calls Dispose on their Lua data.
            while (_cacheList.Count > 0)
            {
                CustomGridItem item = _cacheList[0];
                item.Destory();
                _cacheList.RemoveAt(0);
                Destroy(item.gameObject);
            }
            ICollection key = _itemDic.Keys;
            ArrayList arr = new ArrayList(key); 
            for (int i = 0; i < arr.Count; i++)
            {
                var gridItem = _itemDic[arr[i]];
                gridItem.Destory();
            }
            arr.Clear();
            _itemObject = null;
            oriObj = null;
            // Position records from both the ordered list and the dictionary are handed to the
            // pool before both are cleared.
            for (int i = 0; i < _posList.Count; i++)
            {
                PoolManager.instance.Add(_posList[i]);
            }
            _posList.Clear();
            var tempList = new ArrayList(_dict.Values);
            for (int i = 0; i < tempList.Count; i++)
            {
                PoolManager.instance.Add(tempList[i] as CustomGridPosVO);
            }
            _dict.Clear();
            tempList.Clear();
            _dataList.Clear();
            _funMap.Clear();
        }

		public CustomGridPosVO[] GetPosListByLua()
		{
			// Returns a new array holding the same records, so Lua can read positions without
			// changing the grid's own list.
			var len=_posList.Count;
			
			var arrCopy=new CustomGridPosVO[_posList.Count];
			
			for(var i=0;i<len;i++)
			{
				arrCopy[i]=_posList[i];
			}
			
			return arrCopy;
		}
	}
}
