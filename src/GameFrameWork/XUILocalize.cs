/*
 * Binds an NGUI widget to a key in a text table, so its content follows the current language,
 * optionally with runtime parameters. Awake pre-reads the text, Start performs the first
 * localization, and OnEnable repeats it only when the language id changed while the object was
 * inactive. OnLocalize writes the text through the value setter, then reapplies the last requested
 * replacement. That is either a fixed string from ReplaceTextString, or the stored Lua parameters,
 * resolved again into [&n&] tokens. LocationParmVO holds one such parameter in parsed form.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using SLua;

namespace GameFrameWork
{
    /// <summary>
    /// 添加替换文本的功能
    /// </summary>
    public class LocationParmVO
    {
        //001使用数据表(LocationManager,字符串)替换:参数[数据表名,ID,数据表内headKey]
        public string tableName;
        public string id;
        public string tableKey;
        /// <summary>
        /// Literal text of a one-element parameter; the table fields stay unset in that case.
        /// </summary>
        public string numberValue;

        public LocationParmVO()
        {

        }

        public LocationParmVO(string name, string tableId,string tableKyetmp,string number)
        {
            this.tableName = name;
            this.id = tableId;
            this.tableKey = tableKyetmp;
            this.numberValue = number;
        }
    }

    /// <summary>
    /// 指定一个text Component 在OnEnabled() 自动从语言管理器中取出指定的文本。
    /// Automatically localizes the target UIText component with the help of XLocalization.XLocalize.
    /// When a language gets changed, all text labels in the tree will be translated automatically.
    /// </summary>
    [ExecuteInEditMode][RequireComponent(typeof(UIWidget))]
     public class XUILocalize : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake; null when the widget is not a UILabel, in which case ReplaceTextLabel
        /// leaves the text alone.
        /// </summary>
        private UILabel label;

        /// <summary>
        /// Last Lua parameters given to ReplaceTextLabel, kept so OnLocalize can resolve them again
        /// after a language change; null when there are none.
        /// </summary>
        private System.Object[] _parmStack;

        [SerializeField]
        public string fileName = string.Empty;

        [SerializeField]
        public string DEBUGSHOWPATH = string.Empty;

        /// <summary>
        /// Text last fetched for key in Awake or OnLocalize, used to detect a missing entry.
        /// </summary>
        private string _tmpValue = string.Empty;

        /// <summary>
        /// Fixed text from ReplaceTextString; when not empty, OnLocalize shows it instead of the
        /// parameter substitution.
        /// </summary>
        private string _replaceString = string.Empty;

        /// <summary>
        /// Resolved parameter strings; entry i replaces token [&amp;i&amp;].
        /// </summary>
        private List<string> _textStack = new List<string>();

        /// <summary>
        /// Empty values are ignored. A label that serves as a UIInput's label gets the value as the
        /// input's default text. A sprite takes it as its sprite name, also as the normal sprite of
        /// a parent button that tweens this sprite, and is resized to its pixel size.
        /// </summary>
        public string value { set  { if (!string.IsNullOrEmpty(value)) {
                                        UIWidget comp    =  gameObject.GetComponent<UIWidget>();
                                        UILabel compText = comp as UILabel;
                                        UISprite compImag=comp as UISprite;
                                        if (compText!=null){
                                             // If this is a label used by a UIInput, we should update its default value instead
                                             UIInput ip = NGUITools.FindInParents<UIInput>(compText.gameObject);
                                             if (ip != null && ip.label==compText) {
                                                ip.defaultText = value;
                                             } else compText.text = value;

                                        }else if( compImag != null ){
                                            UIButton btn = NGUITools.FindInParents<UIButton>(compImag.gameObject);
                                            if( btn != null && btn.tweenTarget == compImag.gameObject ){
                                                btn.normalSprite = value;
                                            }
                                            compImag.spriteName = value;
                                            compImag.MakePixelPerfect();
                                        }
                                }
    
                       }
                       }
        
       /// <summary>
       /// Before Start nothing happens here, since Start localizes first; afterwards the text is
       /// refreshed only when the language id differs from the one last applied.
       /// </summary>
       void OnEnable(){
               string currLgId= XLocalizationTextPath.GetCurrentLgId();
               if (mStarted&&languageName!=currLgId){
                           languageName=currLgId;
                           OnLocalize();
               }
       }
     

       void Start () {
			 mStarted=true;
             string currLgId= XLocalizationTextPath.GetCurrentLgId();
              languageName=currLgId;
             OnLocalize();
       }
       /// <summary>
       /// Runs before Start and pre-reads the text into _tmpValue, using only the file-name part of
       /// fileName.
       /// </summary>
       void Awake(){
            if (!string.IsNullOrEmpty(fileName)){
                       fileName=Path.GetFileName(fileName);
                       XLocalization module=  XLocalizationManager.instance.GetModuleLocal(fileName);
                       if (module!=null&&key!=null&&key!=string.Empty){
                                 _tmpValue=module.Get(key);
                       }
             }
            label = gameObject.GetComponent<UILabel>();
       }

        /// <summary>
        /// Language id last applied, compared in OnEnable.
        /// </summary>
        public string languageName;
        public string key;
        private bool mStarted=false;
	//OnLocalize 该方法会在语言被重新加载的时候随着EventManager.instance.SendEvent("BEFORE_ON_LOCALIZE")一起被发送
    void OnLocalize()
    {
        // Without a key the widget keeps its current content.
        if (string.IsNullOrEmpty(key)) return;

            //这里先处理好传入的ModuleName,设置以某一个语言标识为目录所依赖的本地语言表路径
        //语言的结构: GameData目录(暂定为这个)->标识(如:{en->英文/zh-cn->中文})->表
            //获取这个文本的基本信息是那个语言表，在什么目录中
        fileName=Path.GetFileName(fileName);
        XLocalization module=  XLocalizationManager.instance.GetModuleLocal(fileName);
        if (module!=null){
                bool isNull=false;
                if (!string.IsNullOrEmpty(key))
                {
                    value=module.Get(key);
                    _tmpValue=module.Get(key);
                    // Get returns the key for an absent entry, so the missing marker appears only
                    // when Get yields null or an empty string, such as when no table data loaded.
                    if(_tmpValue==string.Empty||_tmpValue==null) 
                                isNull=true; 
                }

                if( isNull ){
                    // Example: file "loading_F.txt" with key "Tips" shows
                    // "missing!_loading_F.txt_Tips".
                    value="missing!_"+fileName+"_"+key;
                    _tmpValue="missing!_"+fileName+"_"+key;
                }
        }


        // Reapplies the last replacement. With no fixed string, the stored _parmStack is resolved
        // afresh; the text stack is cleared first because that path appends to it.
        if (_replaceString == string.Empty)
        {
            _textStack.Clear();
            ReplaceTextLabel(  new System.Object[]{} );
        }
        else
        {
            ReplaceTextString(_replaceString);
        }
    }

        /// <summary>
        /// 更换文本文件和key并重新取文本
        /// </summary>
        public void Text(string file , string changeKey)
        {
            // Drops every earlier replacement so the new key shows plain text; the one-argument
            // overload below does the same but keeps fileName.
            _textStack.Clear();
            _parmStack  =null;
            _replaceString = string.Empty;
            key = changeKey;
            fileName=file;
            OnLocalize();
        }

        /// <summary>
        ///提供一个替换文本的方式，替换完后可以使用ReplaceTextString(string str)传入参数
        ///替换原有的文本,使用_replaceString 缓存替换后的文本
        /// </summary>
        /// <param name="changeKey">Change key.</param>
        public void Text( string changeKey )
        {
            _textStack.Clear();
            _parmStack = null;
            _replaceString = string.Empty;
            key = changeKey;
            OnLocalize();
        }

        /// <summary>
        /// Changes the key and replace.将文本替换成指定的ID内容，并将动态变化的占位符变成动态数据
        /// </summary>
        /// <param name="replaceStack">Replace stack.</param>
        public void ChangeKeyAndReplace(string changeKey, params System.Object[] replaceStack)
        {
           // OnLocalize runs first and shows the raw text; ReplaceTextLabel then stores the new
           // parameters and substitutes them.
           _textStack.Clear();
           _parmStack=null;
            key = changeKey;
            OnLocalize();
            if (replaceStack != null)
            {
                ReplaceTextLabel(replaceStack);
            }
        }

        /// <summary>
        /// Replaces the textstring without venators.
        /// </summary>
        /// <param name="str">String.</param>
        public void ReplaceTextString(string str)
        {
            // Both branches yield str, so the label shows it as given. Keeping it in
            // _replaceString lets OnLocalize show it again after a language change.
            _replaceString = str;
            string newStr = _tmpValue;
            if (newStr == string.Empty)
            {
                newStr = _replaceString;
            }
            else
            {
                newStr = _replaceString;
            }
            label.text=newStr;
        }


        /// <summary>
        /// Changes the textstring and replace with parms.
        /// 这个方法是动态替换文本后需要变更的动态文本是替换劢太文本的方法
        /// </summary>
        /// <param name="replaceStack">Replace stack.</param>
        public void ReplaceTextLabel(params System.Object[] replaceStack)
        {
            // A parameter call cancels any fixed string.
            _replaceString = string.Empty;
            
            // New parameters replace the stored ones. An empty call resolves the stored ones again
            // and appends to _textStack, which OnLocalize clears beforehand.
            if (replaceStack != null && replaceStack.Length > 0)
            {
                _textStack.Clear();
                _parmStack = replaceStack;
                    //将传进来的替换符转换成替换的文本放在文本列表中
                    XLocalizationManager.instance.ParseText(_parmStack, _textStack);
            }
            else
            {
                XLocalizationManager.instance.ParseText(_parmStack, _textStack);
            }
            // The text is fetched again from the table rather than taken from label.text, so its
            // tokens are present for substitution.
            if (_textStack.Count > 0 && label != null)
            {
                //更新label文本的值，将替换掉的label放进去。
                 var str = XLocalizationManager.instance.GetValue(fileName, key);
                if (str != null)
                {
                    for (int i = 0; i < _textStack.Count; i++)
                    {
                        str = str.Replace(XLocalizationManager.instance.replaceList[i], _textStack[i]);
                    }
                    label.text = str;
                }
            }
        }
    }
}
