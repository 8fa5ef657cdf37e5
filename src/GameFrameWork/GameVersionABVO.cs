/*
 * One AssetBundle entry of the version manifest JSON, filled by JsonUtility; ConvertResVO copies
 * its fields into a ResVO keyed by pathName.
 */
using System;
using UnityEngine;

namespace GameFrameWork
{
    [Serializable]
    public class GameVersionABVO
    {
        [SerializeField]
        public string pathName = string.Empty;
        [SerializeField]
        public string guidName = string.Empty;
        [SerializeField]
        public string abHash = string.Empty;
        [SerializeField]
        public string md5 = string.Empty;
        [SerializeField]
        public int size;
    }
}
