/*
 * Root object of the version manifest JSON, holding the AssetBundle and non-AssetBundle entry
 * lists. JsonUtility fills the private fields through SerializeField, and the To* methods hand
 * back those same lists without copying.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GameFrameWork
{
    [Serializable]
    public class Serialization
    {
        [SerializeField] private List<GameVersionABVO> abList;
        [SerializeField] private List<GameVersionNotABVO> notABList;

        public Serialization(List<GameVersionABVO> ab, List<GameVersionNotABVO> notAB)
        {
            abList = ab;
            notABList = notAB;
        }

        public List<GameVersionABVO> ToABList()
        {
            return abList;
        }

        public List<GameVersionNotABVO> ToNotABList()
        {
            return notABList;
        }
    }
}
