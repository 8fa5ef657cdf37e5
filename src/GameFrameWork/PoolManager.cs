/*
 * Pools reusable PoolData objects through a single shared PoolManager instance. Each pool is a
 * list stored under a string key. Add resets an object with Destory and appends it under either
 * the given className or data.ToString(). GetData<T> looks up typeof(T).ToString() and takes the
 * front entry, or creates a new instance with Activator when the list is empty, then calls Init on
 * it. An object marked by RemoveFromMemory is never pooled again.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

namespace GameFrameWork
{
    public class PoolData
    {
        /// <summary>
        /// Once RemoveFromMemory sets this, Add refuses to put the object back into any pool.
        /// </summary>
        protected bool _isRemove = false;

        public PoolData()
        { 

        }

        public bool isRemove
        {
            get { return _isRemove; }
        }

        public virtual void Init()
        { 
        
        }

        public virtual void Destory()
        { 

        }

        public virtual void RemoveFromMemory()
        {
            _isRemove = true;
        }
    }

    /// <summary>
    /// _transform is cached in Start, so it is still null if read before Unity has run Start on
    /// this component.
    /// </summary>
    public class PoolGameObjectData : MonoBehaviour
    {
        protected Transform _transform;

        private void Start()
        {
            _transform = this.transform;
        }

        public virtual String DataName()
        {
            return String.Empty;
        }

        public virtual void Init(System.Object data = null)
        {

        }

        public virtual void Destory()
        {

        }
    }

    public class PoolManager
    {
        public static readonly PoolManager instance = new PoolManager();

        /// <summary>
        /// Each list is taken from the front by GetData, so pooled objects are handed out in the
        /// order they were added.
        /// </summary>
        private Dictionary<String, List<PoolData>> _dataDic;

        private Dictionary<String, List<GameObject>> _gameObjectDic;

        public PoolManager()
        {
            _dataDic = new Dictionary<string, List<PoolData>>();
            _gameObjectDic = new Dictionary<string, List<GameObject>>();
        }

        public void ClearPool()
        {
            _dataDic.Clear();
            _gameObjectDic.Clear();
        }

        /// <summary>
        /// 添加缓存
        /// </summary>
        /// <param name="data"></param>
        /// <param name="className"></param>
        public void Add(PoolData data, String className = "")
        {
            String dataName;

            // An empty className falls back to data.ToString(), which is the full type name unless
            // overridden. That is the same string GetData<T> builds from typeof(T), so a custom
            // className is found only if it equals that string.
            if (className == string.Empty)
            {
                dataName = data.ToString();
            }
            else
            {
                dataName = className;
            }

            //再删除的data 重新摧毁可能导致客户端奔溃
            if (data.isRemove)
            {
                data.RemoveFromMemory();
                return;
            }

            //缓存的data进行数据清除
            data.Destory();

            List<PoolData> pool = null;

            if (!_dataDic.ContainsKey(dataName))
            {
                pool = new List<PoolData>();
                _dataDic[dataName] = pool;
            }
            else
            {
                pool = _dataDic[dataName];
            }

            // Cap on pool size: 100 entries still accept one more, so a list stops at 101 and any
            // later object is flagged removed and dropped.
            if (pool.Count > 100)
            {
                data.RemoveFromMemory();
                if (pool.IndexOf(data) != -1)
                {
                    pool.Remove(data);
                }
                return;
            }

            // A repeated Add of the same instance keeps a single entry, so GetData cannot hand one
            // object out twice; Destory has still run on it.
            if (pool.IndexOf(data) != -1)
            {
                return;
            }

            pool.Add(data);
        }

        /// <summary>
        /// 根据类型得到对应的数据
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public System.Object GetData<T>()
        {
            System.Type type = typeof(T);

            String dataType = type.ToString();

            PoolData data = null;

            List<PoolData> pool = null;
            // A missing key gets an empty list registered right away, so later Adds of this type
            // reuse it.
            if (_dataDic.ContainsKey(dataType))
            {
                pool = _dataDic[dataType];
            }
            else
            {
                pool = new List<PoolData>();
                _dataDic.Add(dataType, pool);
            }

            if (pool != null && pool.Count > 0)
            {
                data = pool[0];
                pool.RemoveAt(0);
            }
            else
            {
                // T must derive from PoolData and have a public parameterless constructor;
                // otherwise the 'as' cast gives null and the Init call below throws.
                data = Activator.CreateInstance(type) as PoolData;
            }

            // Init runs on both recycled and newly created objects, so subclasses set up per-use
            // state there.
            data.Init();

            return data;
        }
    }
}
