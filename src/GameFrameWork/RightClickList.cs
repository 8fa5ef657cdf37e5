using System.Collections.Generic;
using System.Collections;

using UnityEngine;

namespace GameFrameWork
{
    public class RichColorTextVO
    {
        public string content = string.Empty;
        public string color = string.Empty;
        public bool isNewLine = false;

        public RichColorTextVO()
        { 

        }
    }

    public class RichLinkTextVO
    {
        public string linkId = string.Empty;
        public string content = string.Empty;
        public string color = string.Empty;
        public string source = string.Empty;
        public bool isNewLine = false;

        public RichLinkTextVO()
        { 

        }
    }

    /// <summary>
    /// Returns 0 for equal keys, so sorting and keyed lookup treat them as the same key.
    /// </summary>
    internal class RichKeyCompare : IComparer
    {
        public RichKeyCompare()
        { 
        
        }

        public int Compare(object x, object y)
        {
            // Both arguments must be boxed ints; any other type makes the cast throw.
            int xInt = (int)x;
            int yInt = (int)y;

            if (xInt > yInt)
                return 1;
            else if (xInt < yInt)
                return -1;
            else
                return 0;
        }
    }
    /// <summary>
    /// Same rule as RichKeyCompare: boxed int arguments only, and 0 for equal values.
    /// </summary>
    public class CommomCompare : IComparer
    {
        public CommomCompare()
        {

        }

        public int Compare(object x, object y)
        {
            int xInt = (int)x;
            int yInt = (int)y;

            if (xInt > yInt)
                return 1;
            else if (xInt < yInt)
                return -1;
            else
                return 0;
        }
    }
}
