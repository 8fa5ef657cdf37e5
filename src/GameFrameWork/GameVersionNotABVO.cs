/*
 * One non-AssetBundle manifest entry; ConvertNotABResVO uses its md5 both as the checksum and as
 * the hash.
 */
using System;
using UnityEngine;

namespace GameFrameWork
{
    [Serializable]
    public class GameVersionNotABVO
    {
        [SerializeField]
        public string pathName = string.Empty;
        [SerializeField]
        public string md5 = string.Empty;
        [SerializeField]
        public int size;
    }
}
