using UnityEngine;

namespace GameFrameWork
{
    public class XLocalizationTextPath
    {

        /// <summary>
        /// 语言从服务器获取决定的标签 zh-cn等
        /// </summary>
        static string _currentLgId = "zh-CN";

        /// <summary>
        /// The path is built once when the class is initialized and always points to the zh-CN
        /// folder.
        /// </summary>
        public static string DEFAULTSHOWPATH = Application.dataPath + "/ResourcesData/GameData/" + "language_F/" + "zh-CN" + "/";

       

        /// <summary>
        /// Sets the current lg identifier.
        /// </summary>
        /// <param name="lgId">Lg identifier.</param>
        //如：中文-英文-韩文的id
        public static void ChangeLg(string lgId)
        {
            // The id and the folder name are kept equal, so language ids must match the folder
            // names under language_F.
            _currentLgId = lgId;
            _currentLgFolder = lgId;
        }

        /// <summary>
        /// Gets the current lg identifier.
        /// </summary>
        /// <returns>The current lg identifier.</returns>
        //返回的是当前国家的语言表的id
        public static string GetCurrentLgId()
        {
            return _currentLgId;
        }


        public static string LgFatherFolder = "GameData";
        static string _currentLgFolder = "zh-CN";

        //根据缓存的国家标识返回语言表标识
        public static string GetCurrentLgFolder()
        {
            if (Application.isPlaying)
            {

                return  _currentLgFolder;
            }
            else
            {
                return _currentLgFolder;
            }

        }

    }
}
