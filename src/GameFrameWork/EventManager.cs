/*
 * Dispatches named events to registered handlers. Each event type maps to a list of EventData
 * entries. An entry holds a handler, an optional instance used to filter sends, and a parmSelf
 * value that the handler receives as its first argument. AddHandler returns the entry that
 * DelHandler later needs to remove it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace GameFrameWork
{
    //事件派发管理器
    public class EventManager
    {
        public delegate void EventHandler(object pSelf,string EventType, params object[] args);

        public static readonly EventManager instance = new EventManager();
        private Hashtable _dataMap;
        public EventManager()
        {
            _dataMap = new Hashtable(); 
        }
		public void Init()
		{
			// Replaces the whole map and drops every earlier registration, such as
			// BaseDataManager's BEFORE_ON_LOCALIZE handler.
			_dataMap = new Hashtable();               
		}
        /// <summary>
        /// 判断是否存在这个监听
        /// </summary>
        /// <param name="eventType"></param>
        /// <param name="handler"></param>
        /// <param name="instance"></param>
        /// <param name="parmSelf"></param>
        /// <returns></returns>
        public bool IsRegister(string eventType, EventHandler handler, object instance = null, object parmSelf = null)
        {
            if (!_dataMap.ContainsKey(eventType))
            {
                return false;
            }
            List<EventData> list = (List<EventData>)_dataMap[eventType];
            for (var i = 0; i < list.Count; i++)
            {
                var eventData = list[i];
                // Matches on instance and delegate equality; parmSelf is not compared.
                if (eventData.instance == instance && eventData.handler == handler)
                {
                    return true;
                }
            }
            return false;
        }

        //添加
        public EventData AddHandler(string eventType, EventHandler handler, object instance = null, object parmSelf = null)
        {
            List<EventData> list;
            if (_dataMap.ContainsKey(eventType))
            {
                list = (List<EventData>)_dataMap[eventType];
            }
            else
            {
                list = new List<EventData>();
                _dataMap.Add(eventType, list);
            }
            var data = new EventData();
            data.handler = handler;
            data.instance = instance;
            data.parmSelf = parmSelf;
            // There is no duplicate check, so adding the same handler twice makes it run twice per
            // event.
            list.Add(data);
            return data;
        }
        //去除
        public void DelHandler(string eventType, EventData delData)
        {
            List<EventData> list;
            if (_dataMap.ContainsKey(eventType))
            {
                list = (List<EventData>)_dataMap[eventType];
            }
            else
            {
                return;
            }
            var len = list.Count;
            for (int i = 0; i < len; i++)
            {
                var item = list[i];
                // Removal is by entry reference and only the first match goes, so a handler added
                // twice needs both returned entries.
                if (item == delData)
                {
                    list.RemoveAt(i);
                    break;
                }
            }
        }

        //事件派发
        public void SendEvent(string eventType, object instance = null, params object[] args)
        {
            EventData[] list;
            if (_dataMap.ContainsKey(eventType))
            {
                // Dispatch runs over a copy, so handlers may add or remove registrations during a
                // send; those changes apply from the next send.
                list = ((List<EventData>)_dataMap[eventType]).ToArray();
            }
            else
            {
                return;
            }
            var len = list.Length;
            for (int i = 0; i < len; i++)
            {
                var data = list[i];
                if (data.handler == null) continue;
                // With an instance, only entries registered with that same object run, and entries
                // with no instance are skipped. With null, every entry runs.
                if (instance != null)
                {
                    if (data.instance != null && data.instance == instance)
                    {
                        data.handler(data.parmSelf, eventType, args);
                    }
                }
                else
                {
                    data.handler(data.parmSelf, eventType, args);
                }
            }
        }
    }
}
