/*
 * Builds a "dest_result" key and reads the localized message for it from ErrorCode.txt through
 * XLocalizationManager.
 */
using UnityEngine;
using System;
using GameFrameWork;
using SLua;
namespace GameFrameWork.MelneVel{
	public class ErrorCodeManager
	{
		public static readonly ErrorCodeManager instance = new ErrorCodeManager();
		public ErrorCodeManager ()
		{
		}
		//获取错误码
		public string GetErrorCodeTxt(int dest,int selfDest,int result){

			// A positive dest wins over selfDest. For example, dest 0, selfDest 5 and result -200
			// give key "-1_-200", while dest 2001 and result 12 give "2001_12".
			int selDest = (dest > 0) ? dest:selfDest;
            if ((Math.Abs(result) < 10000) && selDest < 1000)
            {
                selDest = -1;
            }
			var key = selDest + "_" + result.ToString();

            string retStr = XLocalizationManager.instance.GetValue("ErrorCode.txt", key);
			return retStr;
		}

	}
}
