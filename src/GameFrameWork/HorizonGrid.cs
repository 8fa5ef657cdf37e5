/*
 * Shows a long horizontal list inside an NGUI scroll view while keeping only the items near the
 * visible window alive, with Lua callbacks doing the per-item work. Data entries are laid out left
 * to right into position records. An invisible box collider and a right-edge marker stretch the
 * scroll bounds to the full content width. Each frame the scroll offset is compared with the one
 * at the last layout to decide when to recompute the visible range; items leaving it are parked in
 * a cache and reused for entries entering it, and the visible set goes to Lua in one SetData call.
 * Setup needs Awake to have run and initGameObjGrid to supply the item prefab, in either order; an
 * optional snap mode pulls the view onto multiples of itemMinWidth after a drag.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using GameFrameWork;
using SLua;

namespace GameFrameWork
{
    //UI公用的横向滑动的格子

    public class HorizonGrid : MonoBehaviour
    {

        // 最小宽度 用于判断拖拽多少范围后做更新处理的数值
        [Tooltip("最小宽度 用于判断拖拽多少范围后做更新处理的数值")]
        public int itemMinWidth = 20;

        // 多余显示item的数量 一般设置为2
        [Tooltip("多余显示item的数量 一般设置为2")]
        public int moreItem = 2;

        //固定高度？ 如果为true 表示固定高度 不计算高度直接采用(itemMinWidth)。false则需要lua提供计算高度方法
        [Tooltip("固定高度？ 如果为true 表示固定高度 不计算高度直接采用(itemMinWidth)。false则需要lua提供计算高度方法")]
        public bool fixedWidth = false;

        //固定滚动方式？ 如果为true的话 表示滚动之后会按照item为单位来进行修正 第一个item会完全显示出来  必须fixedWidth为true 并且本身为true才可以生效
        [Tooltip("固定滚动方式？ 如果为true的话 表示滚动之后会按照item为单位来进行修正 第一个item会完全显示出来  必须fixedWidth为true 并且本身为true才可以生效")]
        public bool fixedScroll = false;

        /// <summary>
        /// Set in Awake; StartInit waits for it, so setup never runs before the scroll view hookup
        /// has been tried.
        /// </summary>
        private bool isAwake; //是否已经唤醒

        /// <summary>
        /// True only once a template carrying CustomGridItem has been set up; until then SetData
        /// stores data but postpones layout.
        /// </summary>
        private bool _init;

        /// <summary>
        /// Data entries in display order; UpdateMapData rebuilds _posList to the same length and
        /// order.
        /// </summary>
        private System.Collections.ArrayList _dataList;

        /// <summary>
        /// Data entry to the item currently shown for it; only entries in the visible range plus
        /// the moreItem margin have one.
        /// </summary>
        private Dictionary<object, CustomGridItem> _itemDic;

        /// <summary>
        /// Data entry to its position record, so an entry is measured once and its size is reused
        /// on later layouts. Keys use the entries' own equality, so equal entries share one record.
        /// </summary>
        private Dictionary<object, CustomGridPosVO> _dict;

        /// <summary>
        /// Position records in layout order, index-aligned with _dataList after each layout.
        /// </summary>
        private List<CustomGridPosVO> _posList;

        /// <summary>
        /// Component on the hidden template copy, used only to measure entries in CalCurSize.
        /// </summary>
        private CustomGridItem _itemObject;

        /// <summary>
        /// The object passed to initGameObjGrid; every shown item is cloned from it.
        /// </summary>
        private GameObject _copyItem;

        private GameObject _tempItem;

        /// <summary>
        /// Scratch set of current entries, used to find position records to prune.
        /// </summary>
        private Hashtable _tempHash;

        /// <summary>
        /// Guards StartInit so setup runs at most once.
        /// </summary>
        private bool isInit;

        private GameObject oriObj;

        /// <summary>
        /// Visible width and height of the panel's clip region.
        /// </summary>
        private Vector2 _size;

        private UIPanel _uiPanel;

        /// <summary>
        /// Only x is used: the view's left edge measured from the content's left edge.
        /// </summary>
        private Vector2 _offV2;

        /// <summary>
        /// Only w is used: the offset at the last layout, which Update compares against.
        /// </summary>
        private Vector4 _render;

        private string _itemType;

        /// <summary>
        /// Width of the widest entry, recomputed by each layout; it bounds the start-index estimate
        /// in UpdateItem and is the scroll distance that triggers a new layout.
        /// </summary>
        private int itemMaxWidth = 100;

        private int totalWidth;

        private int totalHeight;

        private BoxCollider box;

        /// <summary>
        /// Two 1×1 widgets, left at the content origin and right moved to the content end by
        /// SetBoxInfo, so the content bounds cover the whole strip even where no item is alive.
        /// </summary>
        private GameObject left;

        private GameObject right;

        /// <summary>
        /// Rounded x of the right marker; Update uses it to detect that the view is nearing the
        /// end.
        /// </summary>
        private int lastX;

        /// <summary>
        /// Items taken out of view, waiting for reuse by GetGridItem.
        /// </summary>
        private List<CustomGridItem> _cacheList;

        private UIAnchor _anchor;

        private UIScrollView scrollView;

        /// <summary>
        /// Lua callbacks by name, such as SetData, RemoveItem, Refresh, InitComplete, TopHandler
        /// and BottomHandler.
        /// </summary>
        private Hashtable _funMap;

        private Vector3 posV3;

        /// <summary>
        /// Index within the current visible range to the item reused there; filled and cleared
        /// inside UpdateItem.
        /// </summary>
        private Hashtable _tempMap;

        /// <summary>
        /// Creating the collections here lets RegisterMethod and SetData work even before Awake has
        /// run.
        /// </summary>
        public HorizonGrid()
        {
            _funMap = new Hashtable();
            _dataList = new System.Collections.ArrayList();
            _itemDic = new Dictionary<object, CustomGridItem>();
            _dict = new Dictionary<object, CustomGridPosVO>();
            _posList = new List<CustomGridPosVO>();
            _cacheList = new List<CustomGridItem>();
            _tempHash = new Hashtable();
            posV3 = new Vector3(0, 0, 0);
            _size = new Vector2();
            _offV2 = new Vector2();
            _render = new Vector4();
            _tempMap = new Hashtable();
        }

        private void Awake()
        {
            isAwake = true;
            // The scroll view is looked for on the grandparent, the same object InitSize reads the
            // UIPanel from; the snap handlers are attached only when both fixedWidth and
            // fixedScroll are set.
            if (this.transform != null && this.transform.parent != null && this.transform.parent.parent != null)
            {
                GameObject _sr = this.transform.parent.parent.gameObject;
                if (_sr)
                {
                    scrollView = _sr.GetComponent<UIScrollView>();
                    if (scrollView)
                    {
                        scrollView.onStoppedMoving += StoppedMoving;
                        scrollView.onDragStarted += DragStarted;
                        if (fixedWidth && fixedScroll)
                        {
                            scrollView.onMomentumMove += MomentumeMoveHandler;
                            scrollView.onDragFinished += DragFinishedTest;
                        }
                    }
                }
            }
            // Completes setup at once if initGameObjGrid has already supplied the prefab.
            StartInit();
        }

        /// <summary>
        /// Repeats the scroll view lookup and hookup when Awake found none, then retries setup.
        /// </summary>
        private void Start()
        {
            if (scrollView == null)
            {
                GameObject _sr = this.transform.parent.parent.gameObject;
                scrollView = _sr.GetComponent<UIScrollView>();
                scrollView.onStoppedMoving += StoppedMoving;
                scrollView.onDragStarted += DragStarted;
                if (fixedWidth && fixedScroll)
                {
                    scrollView.onMomentumMove += MomentumeMoveHandler;
                    scrollView.onDragFinished += DragFinishedTest;
                }
            }
            StartInit();
        }


        /// <summary>
        /// 注册lua函数
        /// </summary>
        /// <param name="key"></param>
        /// <param name="luaFun"></param>
        public void RegisterMethod(string key, LuaFunction luaFun)
        {
            // A name registered twice keeps its first function; later registrations are ignored.
            if (!_funMap.ContainsKey(key))
            {
                _funMap.Add(key, luaFun);
            }
        }

        public void SetDestroyInfo(Transform parentTrans, Vector3 posV3)
        {
        }


        /// <summary>
        /// Supplies the item prefab; setup runs now or later, once Awake has run and a scroll view
        /// exists.
        /// </summary>
        public void initGameObjGrid(UnityEngine.GameObject data)
        {
            oriObj = data;
            StartInit();
        }

        /// <summary>
        /// Runs setup only when the prefab, Awake and the scroll view are all in place; any call
        /// after the first successful one does nothing.
        /// </summary>
        private void StartInit()
        {
            if (oriObj != null)
            {
                if (!isInit && isAwake)
                {
                    if (scrollView != null)
                    {
                        isInit = true;
                        InitSize();
                        InitItemComplete(oriObj, null);
                    }
                }
            }
        }

        /// <summary>
        /// Reads the clip size from the grandparent's panel and builds the two bound markers under
        /// this grid.
        /// </summary>
        private void InitSize()
        {
            _anchor = this.transform.parent.GetComponent<UIAnchor>();
            Transform _pannelSr = this.transform.parent.parent;
            _uiPanel = _pannelSr.gameObject.GetComponent<UIPanel>();
            Vector4 _vector4 = _uiPanel.baseClipRegion;
            _size.x = _vector4.z;
            _size.y = _vector4.w;
            _offV2 = new Vector2(0, 0);
            box = this.GetComponent<BoxCollider>();
            int NGUILayer = LayerMask.NameToLayer("NGUI");
            left = new GameObject();
            left.AddComponent<UISprite>();
            left.transform.parent = this.transform;
            left.transform.localScale = new Vector3(1, 1, 1);
            left.transform.localPosition = new Vector3(0, 0, 0);
            // Each marker is a 1×1 widget with a 1×1 collider, so it marks a point of the content
            // without covering any area.
            left.AddComponent<BoxCollider>().size = new Vector3(1, 1, 0);
            UIWidget tempWidget = left.GetComponent<UIWidget>();
            tempWidget.width = 1;
            tempWidget.height = 1;


            right = new GameObject();
            right.AddComponent<UISprite>();
            right.transform.parent = this.transform;
            right.transform.localScale = new Vector3(1, 1, 1);
            right.AddComponent<BoxCollider>().size = new Vector3(1, 1, 0);
            UIWidget _temp = right.GetComponent<UIWidget>();
            _temp.width = 1;
            _temp.height = 1;
            left.layer = NGUILayer;
            right.layer = NGUILayer;

            _anchor.enabled = true;
        }

        /// <summary>
        /// Clones the prefab into a hidden measuring copy under the pool layer, then, if it carries
        /// CustomGridItem, runs the first layout and notifies Lua through InitComplete, passing
        /// InitCompleteParam when one is registered.
        /// </summary>
        private void InitItemComplete(GameObject data, object parm)
        {
            GameObject _ori = data;
            _tempItem = UnityEngine.GameObject.Instantiate(_ori) as GameObject;
            _tempItem.transform.parent = LayerManager.instance.LAYER_POOL.transform;
            _tempItem.transform.localScale = new Vector3(1, 1, 1);
            _tempItem.transform.localPosition = new Vector3(0, 0, 0);

            _itemObject = _tempItem.GetComponent<CustomGridItem>();
            _itemType = _itemObject != null ? _itemObject.DataName() : null;
            _tempItem.SetActive(false);

            _copyItem = _ori;
            // Without CustomGridItem the grid stays inert: _init remains false and, since isInit
            // is already set, setup is not retried.
            if (_itemObject == null)
            {
                LogManager.instance.LogError("perfab:没有继承CustomGridItem,组件无法初始化");
                return;
            }
            _itemObject.Init(_funMap);
            _init = true;
            // Order matters: positions and totalWidth first, then the box and right marker that
            // depend on totalWidth, then the items that read the positions.
            UpdateMapData();
            SetBoxInfo();
            UpdateItem();

            if (_funMap.ContainsKey("InitComplete"))
            {
                LuaFunction _fun = _funMap["InitComplete"] as LuaFunction;
                object _oo = null;
                if (_funMap.ContainsKey("InitCompleteParam"))
                {
                    _oo = _funMap["InitCompleteParam"];
                }
                if (_fun != null)
                {
                    if (_oo == null)
                    {
                        _fun.call();
                    }
                    else
                    {
                        _fun.call(_oo);
                    }
                }
            }
        }

        //UI表布局改变时需要调用调用这个方法
        public void ResetSize()
        {
            // Rereads the clip size, moves the offset back to the start and lays out again through
            // SetData(null), which adds no data; Update calls this whenever the panel width
            // changes.
            _anchor.enabled = true;
            Vector4 _vector4 = _uiPanel.baseClipRegion;
            _size.x = _vector4.z;
            _size.y = _vector4.w;
            _offV2 = new Vector2(0, 0);
            SetData(null);
        }

        public float GetPanelPosX()
        {
            // Raw clip offset of the panel, not measured from the content's left edge as _offV2
            // is.
            return _uiPanel.clipOffset.x;
        }

        /// <summary>
        /// 设置数据
        /// </summary>
        /// <param name="data"></param>
        /// <param name="end"></param>
        public void SetData(object data, bool end = true)
        {
            // An ArrayList is spread into its elements; any other non-null value is a single
            // entry. end=false puts the new entries before the existing ones in their given order,
            // and null adds nothing and only lays out again.
            if (data != null)
            {
                if (data is System.Collections.ArrayList)
                {
                    if (end)
                    {
                        _dataList.AddRange(data as System.Collections.ArrayList);
                    }
                    else
                    {
                        _dataList.InsertRange(0, data as System.Collections.ArrayList);
                    }
                }
                else
                {
                    if (end)
                    {
                        _dataList.Add(data);
                    }
                    else
                    {
                        _dataList.Insert(0, data);
                    }
                }
            }

            // Before setup finishes, data is only stored; the first layout in InitItemComplete
            // picks it up.
            if (!_init)
            {
                return;
            }
            UpdateMapData();
            SetBoxInfo();
            UpdateItem();
        }

        /// <summary>
        /// 清数据
        /// </summary>
        public void ClearData()
        {

            // Only empties the list; shown items change at the next SetData or ResetSize.
            this._dataList.Clear();
        }

        //设置总共数据的高度 BOX 用于读取偏移数据
        private void SetBoxInfo()
        {
            // The box spans x from 0 to totalWidth; its center uses integer halving, so a width of
            // 121 gives a center of 60.
            Vector3 boxSize = box.size;
            boxSize.x = totalWidth;
            box.size = boxSize;
            Vector3 center = box.center;
            center.x = totalWidth / 2;
            box.center = center;

            Vector3 rightPosV3 = right.transform.localPosition;
            rightPosV3.y = 0;
            rightPosV3.x = totalWidth;
            rightPosV3.z = 0;
            // Content narrower than the panel still stretches the bounds to a full panel; for
            // example, 150 wide in a 300 view puts right at 300.
            if (totalWidth < _size.x)
            {
                rightPosV3.x = _size.x;
            }

            right.transform.localPosition = rightPosV3;

            // A short list therefore reports the panel width here rather than its content width.
            lastX = Mathf.RoundToInt(rightPosV3.x);
        }

        //更新positionMap数据
        private void UpdateMapData()
        {
            // First prunes position records whose entry is gone from _dataList, returning them to
            // PoolManager, then lays out every entry in order.
            int _count = _dataList.Count;
            _tempHash.Clear();
            _posList.Clear();
            itemMaxWidth = 0;
            for (int i = 0; i < _count; i++)
            {
                // A Hashtable keyed by entry serves as a set; a missing key reads back as null
                // below.
                _tempHash[_dataList[i]] = true;
            }

            ICollection c = _dict.Keys;
            // Keys are copied first because _dict is modified inside the loop.
            ArrayList keyList = new ArrayList(c);
            for (int j = 0, len = keyList.Count; j < len; j++)
            {
                object toDel = keyList[j];
                if (_tempHash[toDel] != null)
                {
                    continue;
                }
                else
                {
                    CustomGridPosVO posVo = _dict[toDel];
                    _dict.Remove(toDel);
                    PoolManager.instance.Add(posVo, string.Empty);
                }
            }

            int _c = _dataList.Count;
            totalHeight = 0;
            totalWidth = 0;
            for (int i = 0; i < _c; i++)
            {
                object data = _dataList[i];
                CustomGridPosVO posVo;
                Vector2 sizeV2;
                // New entries are measured through CalCurSize; known entries reuse their stored
                // size, so an entry keeps its first measured size while it stays in the list.
                if (!_dict.ContainsKey(data))
                {
                    posVo = PoolManager.instance.GetData<CustomGridPosVO>() as CustomGridPosVO;
                    _dict.Add(data, posVo);
                    sizeV2 = CalCurSize(data);
                    posVo.width = Mathf.RoundToInt(sizeV2.x);
                    posVo.height = Mathf.RoundToInt(sizeV2.y);
                }
                else
                {
                    posVo = _dict[data];
                    sizeV2.x = posVo.width;
                    sizeV2.y = posVo.height;
                }

                if (posVo.width > itemMaxWidth)
                {
                    itemMaxWidth = posVo.width;
                }
                posVo.index = i;
                // Each entry starts where the previous one ended: widths 30, 50 and 40 give x = 0,
                // 30 and 80 and a totalWidth of 120.
                if (i > 0)
                {
                    posVo.x = totalWidth;
                    posVo.y = 0;
                }
                else
                {
                    posVo.x = 0;
                    posVo.y = 0;
                }
                posVo.InitTable();
                _posList.Add(posVo);
                totalWidth = posVo.x + (int)sizeV2.x;
                // Since y is always 0, totalHeight ends as the height of the last entry.
                totalHeight = posVo.y + (int)sizeV2.y;
            }
        }

        /// <summary>
        /// In fixed-width mode every entry is itemMinWidth wide with height 0; otherwise the
        /// measuring item sizes itself for the entry and its itemWidth and itemHeight are read
        /// back.
        /// </summary>
        private Vector2 CalCurSize(object data)
        {
            Vector2 size = new Vector2();
            if (!fixedWidth)
            {
                _itemObject.CalSize(data);
                size.x = _itemObject.itemWidth;
                size.y = _itemObject.itemHeight;
            }
            else
            {
                size.x = itemMinWidth;
                size.y = 0;
            }
            return size;
        }

        //更新item数据
        public void UpdateItem()
        {
            // Finds the entries overlapping the view from offset to offset plus view width, widens
            // that range by moreItem on each side, recycles items outside it, fills it and hands
            // the whole range to Lua.
            float left = _offV2.x;
            float right = _offV2.x + _size.x;
            // Since no entry is wider than itemMaxWidth, entry floor(offset / itemMaxWidth) starts
            // at or before the offset, so the scan cannot begin past the first visible entry;
            // offset 250 with a widest entry of 50 starts the scan at entry 5.
            int _start = Mathf.FloorToInt(_offV2.x / itemMaxWidth);
            if (_start < 0)
            {
                _start = 0;
            }
            int _max = 0;
            if (_posList.Count > 0)
            {
                _max = _posList[_posList.Count - 1].index;
            }
            int _end = _max;
            int _len = _posList.Count;
            int _right = Mathf.CeilToInt(right);
            // _start ends as the last entry starting left of the view, _end as the first starting
            // past its right edge; if none does, _end stays at the last index.
            for (int i = _start; i < _len; i++)
            {
                CustomGridPosVO gridPosVO = _posList[i];
                if (gridPosVO.x < left)
                {
                    _start = gridPosVO.index;
                }
                if (gridPosVO.x > _right) //拿到目前面板的最右边的区域
                {
                    _end = gridPosVO.index;
                    break;
                }
            }
            //修正之后顶部偏移
            _start -= moreItem;
            if (_start < 0)
            {
                _start = 0;
            }
            _end += moreItem;
            if (_posList.Count > 0)
            {
                if (_end > _max)
                {
                    _end = _max;
                }
            }
            else
            {
                _end = 0;
            }
            // With 50-wide entries, offset 250 and a 300-wide view, the scan gives start 5 and end
            // 12 (x 600 > 550); moreItem 2 widens this to 3..14, so 12 entries are kept, with 14
            // clamped to the last index on shorter lists.
            int _start_end = _end - _start;
            if (_start_end > 0)
            {
                _start_end += 1;
            }
            if (_start_end < 0)
            {
                _start_end = 0;
            }
            // A single-entry list gives start and end both 0; this keeps that one entry instead of
            // an empty range.
            if (_start_end == 0 && _end == 0 && _posList.Count > 0)
            {
                _start_end = 1;
            }

            // Keeps GetRange inside _dataList, which matches _posList in length after layout.
            if (_start + _start_end > _dataList.Count)
            {
                _start_end = _dataList.Count - _start;
                if (_start_end < 0)
                {
                    _start_end = 0;
                    _start = _dataList.Count;
                }

            }

            System.Collections.ArrayList _collectList = _dataList.GetRange(_start, _start_end);
            ICollection c = _itemDic.Keys;
            ArrayList keyList = new ArrayList(c);
            _tempMap.Clear();
            int _len2 = keyList.Count;
            List<CustomGridItem> removeList = new List<CustomGridItem>();

            // Items whose entry left the range are detached and cached; the rest are noted by
            // their index in the new range so they keep their object.
            for (int i = 0; i < _len2; i++)
            {
                CustomGridItem gridItem = _itemDic[keyList[i]];
                object data = gridItem.GetData();
                int dataIndex = _collectList.IndexOf(data);
                if (dataIndex == -1)
                {
                    _itemDic.Remove(keyList[i]);
                    RemoveGridItem(gridItem);
                    removeList.Add(gridItem);
                }
                else
                {
                    _tempMap.Add(dataIndex, gridItem);
                }
            }

            // Lua gets all removed items in one call, after they are already cached.
            RemoveItem(removeList);//调用lua的方法释放掉资源

            int _len3 = _collectList.Count;
            CustomGridItem[] itemList = new CustomGridItem[_len3];
            object[] dataList = new object[_len3];
            LuaTable[] posList = new LuaTable[_len3];
            for (int i = 0; i < _len3; i++)
            {
                object data = _collectList[i];
                CustomGridItem gridItem;
                if (_tempMap.ContainsKey(i))
                {
                    gridItem = _tempMap[i] as CustomGridItem;
                }
                else
                {
                    // An entry without a live item takes one from the cache or a fresh clone.
                    gridItem = GetGridItem();
                    if (gridItem.GetTrans().parent != this.transform)
                    {
                        gridItem.GetTrans().parent = this.transform;
                    }
                    gridItem.Init(_funMap);
                    _itemDic.Add(data, gridItem);
                }
                CustomGridPosVO posVo = _posList[_start + i];
                Transform trans = gridItem.GetTrans();
                if (gridItem.GetTrans().parent != this.transform)
                {
                    gridItem.GetTrans().parent = this.transform;
                }
                // The record's y is negated for the local position; in this layout it is always 0.
                trans.localPosition = new Vector3(posVo.x, -posVo.y, 0);
                posList[i] = posVo.luaTable;
                itemList[i] = gridItem;
                dataList[i] = data;
                if (gridItem.data != data)
                {
                    gridItem.data = data;
                }
                // Keeping the position table on the item lets RefreshAllItem resend it without a
                // new layout.
                gridItem.posTable = posVo.luaTable;
            }

            SetAllItemData(itemList, dataList, posList);
            _tempMap.Clear();
        }

        //重置原本缓存的item数据
        public void RemoveItem(List<CustomGridItem> list)
        {
            // Nothing is sent when the list is empty or no RemoveItem function is registered.
            if (_funMap.ContainsKey("RemoveItem") && list.Count > 0)
            {
                CustomGridItem[] itemList = new CustomGridItem[list.Count];
                for (int i = 0; i < list.Count; i++)
                {
                    itemList[i] = list[i];
                }
                LuaFunction _fun = _funMap["RemoveItem"] as LuaFunction;
                _fun.call(itemList, itemList);
            }
        }

        //设置每个item具体执行方法
        public void SetAllItemData(CustomGridItem[] itemList, object[] dataList, LuaTable[] posList)
        {
            // A SetData function must be registered before the first layout; the lookup result is
            // called without a presence check.
            LuaFunction _fun = _funMap["SetData"] as LuaFunction;
            _fun.call(itemList, dataList, posList);
        }

        /// <summary>
        /// Resends the live items with their current data and position tables to Lua's Refresh
        /// without a new layout; the order follows the dictionary's keys, not necessarily screen
        /// order.
        /// </summary>
        public void RefreshAllItem()
        {
            ICollection c = _itemDic.Keys;
            ArrayList keyList = new ArrayList(c);
            int _len2 = keyList.Count;
            CustomGridItem[] itemList = new CustomGridItem[_len2];
            object[] dataList = new object[_len2];
            LuaTable[] posList = new LuaTable[_len2];
            for (int i = 0; i < _len2; i++)
            {
                CustomGridItem gridItem = _itemDic[keyList[i]];
                itemList[i] = gridItem;
                dataList[i] = gridItem.data;
                posList[i] = gridItem.posTable;
            }
            LuaFunction _fun = _funMap["Refresh"] as LuaFunction;
            if (_fun != null)
            {
                _fun.call(itemList, dataList, posList);
            }
        }

        /// <summary>
        /// Reuses the oldest cached item first, otherwise clones _copyItem under the prefab's own
        /// name; either way the item is reset under this grid, activated and given Init(null), and
        /// UpdateItem then calls Init again with the callbacks.
        /// </summary>
        private CustomGridItem GetGridItem()
        {

            int _len = _cacheList.Count;
            CustomGridItem gridItem;
            if (_len > 0)
            {
                gridItem = _cacheList[0];
                _cacheList.RemoveAt(0);
            }
            else
            {
                GameObject obj;
                obj = GameObject.Instantiate(_copyItem) as GameObject;
                obj.name = _copyItem.name;


                gridItem = obj.GetComponent<CustomGridItem>();
            }
            Transform trans = gridItem.GetTrans();
            trans.parent = this.transform;
            trans.localScale = new Vector3(1, 1, 1);
            trans.localPosition = new Vector3(0, 0, 0);

            // Cached items are deactivated only by RemoveFromStage, so a reused one may still be
            // active.
            if (!gridItem.gameObject.activeSelf)
            {
                gridItem.gameObject.SetActive(true);
            }
            gridItem.Init(null);

            return gridItem;
        }


        /// <summary>
        /// Parks the item under this grid at the local origin with zero scale, which hides it while
        /// it stays active, then lets it release itself through Destory.
        /// </summary>
        private void RemoveGridItem(CustomGridItem item)
        {
            _cacheList.Add(item);
            Transform temp;
            Vector3 posV3 = this.posV3;
            temp = this.transform; //重置的item 全放到this下面
            item.GetTrans().parent = temp;
            item.GetTrans().localPosition = posV3;
            item.GetTrans().localScale = posV3;
            item.Destory();
        }

        /// <summary>
        /// 在GridItem释放完成后调用 从舞台上移除
        /// </summary>
        public void RemoveFromStage()
        {
            // GetGridItem reactivates these when they are reused.
            for (int i = 0, len = _cacheList.Count; i < len; i++)
            {
                CustomGridItem item = _cacheList[i];
                item.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Returns the content bounds' width in x and the panel's clip height in y, or a zero
        /// vector when no scroll view was found.
        /// </summary>
        public Vector2 GetScrollViewInfo()
        {
            Vector2 tmp = new Vector2();
            if (scrollView == null)
                return tmp;
            Vector2 tVectorClipOffset = _uiPanel.clipOffset;
            Vector4 baseClipRegion4 = _uiPanel.baseClipRegion;
            Bounds tBounds = scrollView.bounds;
            Vector4 finalClipRegion4 = _uiPanel.finalClipRegion;
            float panelHalfWidth = finalClipRegion4.z * 0.5f;
            float boundsMinX = tBounds.min.x;
            float boundsMaxX = tBounds.max.x;
            if (_uiPanel.clipping == UIDrawCall.Clipping.SoftClip)
            {
                boundsMinX -= _uiPanel.clipSoftness.x;
                boundsMaxX += _uiPanel.clipSoftness.x;
            }
            float sizeX = tBounds.size.x;
            tmp.x = Math.Abs(sizeX);
            tmp.y = _uiPanel.baseClipRegion.w;
            return tmp;
        }

        /// <summary>
        /// Each frame, turns the panel clip into an offset from the content's left edge and lays
        /// out again only once it has moved by at least itemMaxWidth since the last layout.
        /// </summary>
        private void Update()
        {
            if (_uiPanel)
            {
                Vector2 tVectorClipOffset = _uiPanel.clipOffset;
                Vector4 baseClipRegion4 = _uiPanel.baseClipRegion;
                Bounds tBounds = scrollView.bounds;
                Vector4 finalClipRegion4 = _uiPanel.finalClipRegion;
                float panelHalfWidth = finalClipRegion4.z * 0.5f;
                float boundsMinX = tBounds.min.x;
                float boundsMaxX = tBounds.max.x;
                // Left edge of the visible area: clip center x plus clip offset, minus half the
                // clip width.
                float pos = tVectorClipOffset.x + baseClipRegion4.x - panelHalfWidth;
                float _diff = pos - boundsMinX; //算出实际contentPos-每次创建的pos的差的宽度
                // A panel width change resets the offset and lays out again before the movement
                // check.
                if (_size.x != baseClipRegion4.z)
                {
                    ResetSize();
                }
                float diff = _diff - _render.w;
                // With itemMaxWidth 50 and a last offset of 100, an offset of 140 is ignored and
                // one of 160 triggers a new layout.
                if (Mathf.Abs(diff) < itemMaxWidth)
                {
                    return;
                }
                _render.w = _diff;
                _offV2.x = _diff;
                _offV2.y = 0;
                UpdateItem();

                //显示item
                if (_offV2.x < 0)
                {
                    // A negative offset means the view is pulled past the start; TopHandler gets
                    // the grid and the offset.
                    if (_funMap != null && _funMap.ContainsKey("TopHandler"))
                    {
                        LuaFunction _fun = _funMap["TopHandler"] as LuaFunction;
                        _fun.call(this, _offV2.x);
                    }
                }
                else if (_offV2.x > Math.Abs(lastX) - _size.x - itemMaxWidth)
                {
                    // BottomHandler fires once the offset is within one widest item of the end:
                    // with lastX 1000, a 300-wide view and itemMaxWidth 50, that is any offset
                    // above 650.
                    if (_funMap != null && _funMap.ContainsKey("BottomHandler"))
                    {
                        LuaFunction _fun = _funMap["BottomHandler"] as LuaFunction;
                        _fun.call(this, _offV2.x);
                    }
                }
            }
        }

        private void DragStarted(System.Object paramSelf)
        {
            // Forwards the scroll view's drag start to Lua with this grid, if a handler is
            // registered.
            if (_funMap != null && _funMap.ContainsKey("DragStarted"))
            {
                LuaFunction _fun = _funMap["DragStarted"] as LuaFunction;
                _fun.call(this);
            }
        }

        private void StoppedMoving(System.Object paramSelf)
        {
            // Forwards the scroll view's stop to Lua with this grid, if a handler is registered.
            if (_funMap != null && _funMap.ContainsKey("StoppedMoving"))
            {
                LuaFunction _fun = _funMap["StoppedMoving"] as LuaFunction;
                _fun.call(this);
            }
        }

        #region 固定显示item部分

        /// <summary>
        /// Total touch drag of the last finished drag; MomentumeMoveHandler clears it after
        /// snapping, so each drag snaps once.
        /// </summary>
        private Vector3 _totalDelta = new Vector3(0, 0, 0);
        private void DragFinishedTest(System.Object parmSelf)
        {
            _totalDelta = UICamera.currentTouch.totalDelta;
        }

        private void MomentumeMoveHandler(System.Object parmSelf)
        {

            // Zeroes the scroll view's momentum and scroll values so the spring below is the only
            // movement.
            if (scrollView)
            {
                scrollView.GetmMomentum = Vector3.zero;
                scrollView.GetmScroll = 0;
            }

            if (_uiPanel)
            {
                //快速拖动的时候不需要
                if (_totalDelta.x == 0 && _totalDelta.y == 0)
                {
                    // With no recorded drag nothing snaps, which also skips the calls that follow
                    // the first snap.
                    return;
                }
                Vector2 tVectorClipOffset = _uiPanel.clipOffset;
                Vector4 baseClipRegion4 = _uiPanel.baseClipRegion;
                Bounds tBounds = scrollView.bounds;
                Vector4 finalClipRegion4 = _uiPanel.finalClipRegion;
                float panelHalfWidth = finalClipRegion4.z * 0.5f;
                float boundsMinX = tBounds.min.x;
                // The largest allowed offset stops one itemMinWidth short of the bounds' right
                // edge.
                float boundsMaxX = tBounds.max.x - itemMinWidth;
                float pos = tVectorClipOffset.x + baseClipRegion4.x - panelHalfWidth;
                float _diff = pos - boundsMinX; //算出实际contentPos-每次创建的pos的差的宽度
                Vector3 delta = _totalDelta;
                int _num = 0;

                // Short drags of at most 20 units snap by direction: a negative delta rounds down
                // and any other rounds up.
                if (Mathf.Abs(delta.x) <= 20)
                {
                    if (delta.x < 0)
                    {
                        _num = Mathf.FloorToInt(_diff / itemMinWidth);
                    }
                    else
                    {
                        _num = Mathf.CeilToInt(_diff / itemMinWidth);
                    }
                }
                else
                {
                    // Longer drags round by the fractional part: a negative delta moves up from a
                    // fraction above 0.2, any other only above 0.8. With itemMinWidth 100 and
                    // offset 230, a negative drag snaps to 300 and a positive one to 200.
                    _num = Mathf.FloorToInt(_diff / itemMinWidth);
                    float _mod = _diff / itemMinWidth % 1;
                    if (delta.x < 0)
                    {
                        if (_mod > 0.2)
                        {
                            _num = _num + 1;
                        }
                    }
                    else
                    {
                        if (_mod > 0.8)
                        {
                            _num = _num + 1;
                        }
                    }
                }
                _diff = _num * itemMinWidth;
                // The snapped offset is clamped between boundsMinX and the reduced boundsMaxX.
                if (_diff > boundsMaxX)
                {
                    _diff = boundsMaxX;
                }
                else if (_diff < boundsMinX)
                {
                    _diff = boundsMinX;
                }
                float _y = tVectorClipOffset.y;
                // Inverts the offset formula from Update to get the clip offset that produces the
                // snapped offset; the panel's local x is its negation.
                float _cubeX = _diff + boundsMinX - baseClipRegion4.x + panelHalfWidth;
                Vector3 constraint = new Vector3(-_cubeX, _y, 0);
                //原本不移动只在一个轴移动位置的时候 y会瑟缩 ，正常senserNGUI中的代码实现不会重置y
                // 由于部分读取_y为没变更的y坐标，需要对应改变panel的y为最终y
                constraint.y = scrollView.panel.transform.localPosition.y;
                // SpringPanel animates the panel toward the target with strength 8.
                SpringPanel tSpringPanel = SpringPanel.Begin(scrollView.panel.cachedGameObject, constraint, 8);
                _totalDelta.x = _totalDelta.y = 0;
            }
        }

        #endregion


        private void OnDestroy()
        {
            // Unhooks the handlers Awake attached, including the snap pair only when both flags
            // are set.
            if (fixedScroll && fixedWidth)
            {
                scrollView.onMomentumMove -= MomentumeMoveHandler;
                scrollView.onDragFinished -= DragFinishedTest;
            }
            scrollView.onStoppedMoving -= StoppedMoving;
            scrollView.onDragStarted -= DragStarted;
            if (_tempItem)
            {
                UnityEngine.Object.Destroy(_tempItem.gameObject);
            }
            if (_copyItem)
            {
                // _copyItem is the object passed to initGameObjGrid, so it is destroyed along with
                // the grid.
                UnityEngine.Object.Destroy(_copyItem.gameObject);
            }
            // Cached items are released and destroyed here; live items are only released, as they
            // are children of this grid and are destroyed with it.
            while (_cacheList.Count > 0)
            {
                CustomGridItem item = _cacheList[0];
                item.Destory();
                _cacheList.RemoveAt(0);
                UnityEngine.Object.Destroy(item.gameObject);
            }
            ICollection c = _itemDic.Keys;
            ArrayList keyList = new ArrayList(c);
            for (int l = 0; l < keyList.Count; l++)
            {
                CustomGridItem item = _itemDic[keyList[l]];
                item.Destory();
            }
            _itemObject = null;
            oriObj = null;
            _funMap.Clear();
        }

        /// <summary>
        /// Copies the position records in layout order into an array for Lua.
        /// </summary>
        public CustomGridPosVO[] GetPosListByLua()
        {
            int _len = _posList.Count;
            CustomGridPosVO[] list = new CustomGridPosVO[_posList.Count];
            for (int i = 0; i < _len; i++)
            {
                list[i] = _posList[i];
            }
            return list;
        }

    }

    public class InstructionType
    {
        public const string TYPE_SEND = "0";

        public const string TYPE_RESIVE = "1";
    }
}
