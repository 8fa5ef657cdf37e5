/*
 * Unity serializes the two lists: OnBeforeSerialize refills them from the dictionary's pairs in
 * enumeration order, and OnAfterDeserialize clears the dictionary and rebuilds it from them
 * pairwise.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GameFrameWork
{
    /// <summary>
    /// 可序列化的字典（Unity不能序列化Dictionary，键值分两个列表保存）
    /// </summary>
    [Serializable]
    public class SerializableDictionary<TKey, TValue> : Dictionary<TKey, TValue>, ISerializationCallbackReceiver
    {
        [SerializeField]
        private List<TKey> keys = new List<TKey>();

        [SerializeField]
        private List<TValue> values = new List<TValue>();

        public void OnBeforeSerialize()
        {
            keys.Clear();
            values.Clear();
            foreach (KeyValuePair<TKey, TValue> pair in this)
            {
                keys.Add(pair.Key);
                values.Add(pair.Value);
            }
        }

        public void OnAfterDeserialize()
        {
            Clear();
            // Pairs past the shorter list are dropped; a repeated key keeps its last value because
            // the indexer overwrites instead of throwing.
            for (int i = 0; i < keys.Count && i < values.Count; i++)
            {
                this[keys[i]] = values[i];
            }
        }
    }
}
