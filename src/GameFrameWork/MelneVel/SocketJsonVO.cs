/*
 * Parses the JSON text for one dest and cmd as soon as it is constructed and keeps the result in
 * value. It calls SocketConnection.instance.ParseJsonString and then applies the per-command rules
 * from CommandBase, the same ones ParseResponse uses. A flag path chooses how the target element
 * is encoded, and a decompress path points to the element that gets replaced.
 */
using System.Collections;
using GameFrameWork.GameResourceManage;

namespace GameFrameWork.MelneVel
{
    /**
	 * 压缩是压整个对象，标记可无可有
		 * String、object =压缩类型对象
		 * object = 压缩解码标识
		 * 例如：{"1":"11","2":"3",“4":true"}<object>这是一个Value为任意类型的对象数组
		 * {
		 *	“2":"{“21":"222",“22":"333",“23":"{“231":"222",“232":"333",“233":true"}<object>}<object>",
		 * “4":true"
		 * }
		 * CustomDecompress：2
		 * CustomDecompressMark：4
		 */

    public class SocketJsonVO
    {
        public int dest;
        public int cmd;
        public object value;
        public string jsonStr = string.Empty;

        /// <summary>
        /// All parsing happens here, so value is ready once construction finishes; parse errors
        /// propagate out of the constructor.
        /// </summary>
        public SocketJsonVO(int dest, int cmd, string jsonStr)
        {
            this.dest = dest;
            this.cmd = cmd;
            this.jsonStr = jsonStr;
            DoHandler();
        }

        private void DoHandler()
        {
            value = SocketConnection.instance.ParseJsonString(jsonStr, dest, cmd);
            // A null list means this dest and cmd have no custom rules, and value stays as parsed.
            ArrayList decompressMarks = CommandBase.getCustomDecompress(dest, cmd);
            if (decompressMarks != null)
            {
                // Stays true when there is no flag path or the flagged element is null.
                bool isBase64Encode = true;
                //压缩标识key
                ArrayList decodeMarks = CommandBase.customDecompressMarks(dest, cmd);
                if (decodeMarks != null && decodeMarks.Count > 0)
                {
                    object obj = null;
                    object tempObj = value;
                    object mObj = null;
                    // Each mark indexes a Hashtable by key or an ArrayList by int, and tempObj
                    // follows every step except the last, so mObj ends as the addressed element.
                    for (int k = 0; k < decodeMarks.Count; k++)
                    {
                        object mark = decodeMarks[k];
                        obj = mark;
                        if (tempObj is Hashtable)
                        {
                            mObj = (tempObj as Hashtable)[obj];
                        }
                        else if (tempObj is ArrayList)
                        {
                            mObj = (tempObj as ArrayList)[(int) obj];
                        }
                        if (k < decodeMarks.Count - 1)
                        {
                            tempObj = mObj;
                        }
                    }
                    if (mObj != null)
                    {
                        // The flagged element must be a bool, or the cast throws.
                        isBase64Encode = (bool) mObj;
                    }
                }
                //需要解压子集合对象
                if (decompressMarks.Count > 0)
                {
                    object obj = null;
                    object tempObj = value;
                    object mObj = null;
                    // Same walk along the decompress path; afterwards obj is the last key and
                    // tempObj the container whose entry is replaced.
                    for (int i = 0; i < decompressMarks.Count; i++)
                    {
                        object mark = decompressMarks[i];
                        obj = mark;
                        if (tempObj is Hashtable)
                        {
                            mObj = (tempObj as Hashtable)[obj];
                        }
                        else if (tempObj is ArrayList)
                        {
                            mObj = (tempObj as ArrayList)[(int) obj];
                        }
                        if (i < decompressMarks.Count - 1)
                        {
                            tempObj = mObj;
                        }
                    }

                    if (mObj != null)
                    {
                        if (isBase64Encode)
                        {
                            mObj = SocketConnection.instance.ParseJsonString(string.Empty, dest, cmd);
                        }
                        else
                        {
                            // With the flag false, the element is base64-decoded and the resulting
                            // text parsed as JSON.
                            string temp = Base64.DecodeBase64((string) mObj);
                            mObj = SocketConnection.instance.ParseJsonString(temp, dest, cmd);
                        }
                        // Writes the parsed object back under the same key or index, so value
                        // holds it in place of the encoded element.
                        if (tempObj is Hashtable)
                        {
                            (tempObj as Hashtable)[obj] = mObj;
                        }
                        else if (tempObj is ArrayList)
                        {
                            (tempObj as ArrayList)[(int) obj] = mObj;
                        }
                    }
                }
                    //如果解压标识为空 则解压主体
                else
                {
                    value = SocketConnection.instance.ParseJsonString(string.Empty, dest, cmd);
                }
            }
        }


    }
}
