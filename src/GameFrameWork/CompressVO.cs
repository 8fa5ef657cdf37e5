/*
 * Records one pending decompression: the bundle key (pathGUId) and its dependency list. It also
 * holds either the requests waiting on the bundle, as parallel name, callback and argument lists,
 * or, for a dependency, the parent URL that asked for it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
namespace GameFrameWork
{
    // 用于标记待解压的压缩文件
    public class CompressVO
    {
        private bool _isDependencies;
        public string[] childList;
        public string pathGUId = string.Empty;
        public string parentUrl = string.Empty;
        public List<string> names = new List<string>();
        public List<Action<UnityEngine.Object, object>> actions = new List<Action<UnityEngine.Object, object>>();
        public List<object> parms = new List<object>();

        // 加载其他资源时使用的数据
        public CompressVO(string pathGUId, string name, string[] list, Action<UnityEngine.Object, object> action, object parm)
        {
            _isDependencies = false;
            this.pathGUId = pathGUId;
            this.childList = list;
            this.actions.Add(action);
            this.parms.Add(parm);
            this.names.Add(name);
        }
        // 加载依赖资源时使用的数据
        public CompressVO(string pathGUId, string parentUrl, string[] list)
        {
            // A dependency record starts with empty request lists, so DecompressCompeteBack only
            // registers and queues the bundle.
            _isDependencies = true;
            this.pathGUId = pathGUId;
            this.parentUrl = parentUrl;
            this.childList = list;
        }
        public bool isDependencies
        {
            get
            {
                return _isDependencies;
            }
        }
        /// <summary>
        /// Appends to all three lists together, keeping index i of names, actions and parms on the
        /// same request.
        /// </summary>
        public void AddAction(string name, Action<UnityEngine.Object, object> action, object parm)
        {
            this.actions.Add(action);
            this.parms.Add(parm);
            this.names.Add(name);
        }
    }
}
