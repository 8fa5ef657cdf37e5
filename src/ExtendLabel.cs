/*
 * Routes label text changes through an XUILocalize component on the same object, either by
 * replacing the text directly or by switching the localization key, optionally together with its
 * file. Each public method looks that component up on every call. When the component is missing,
 * it logs an error and returns without changing anything.
 */
using UnityEngine;
using System.Collections;
using GameFrameWork;

public class ExtendLabel : BaseUI
{
    /// <summary>
    /// Starts as blue; the defaultColor property reads and writes it without any checks.
    /// </summary>
    Color _defaultColor = Color.blue;
    public Color defaultColor
    {
        get
        {
            return _defaultColor;
        }
        set
        {
            _defaultColor = value;
        }
    }
    /// <summary>
    /// 设置字符串
    /// </summary>
    public void SetText(string str)
    {
        XUILocalize xul = gameObject.GetComponent<XUILocalize>();

        if (xul == null) { LogManager.instance.LogError("没有加入本地化语言组件（XUILocalize）"); return; }

        xul.ReplaceTextString(str);
    }

    /// <summary>
    /// 设置param参数
    /// </summary>
    /// <param name="numStack"></param>
    public void SetTextByParms(ArrayList numStack)
    {
        XUILocalize xul = gameObject.GetComponent<XUILocalize>();
        if (xul == null) { LogManager.instance.LogError("没有加入本地化语言组件（XUILocalize）"); return; }
    }

    /// <summary>
    /// 更改文件和文本key
    /// </summary>
    /// <param name="file"></param>
    /// <param name="changeKey"></param>
    public void ChangeFileAndKey(string file, string changeKey)
    {
        XUILocalize xul = gameObject.GetComponent<XUILocalize>();
        if (xul == null) { LogManager.instance.LogError("没有加入本地化语言组件（XUILocalize）"); return; }

        // The two-argument Text call takes the file first and then the key, while ChangeKey uses
        // the one-argument form.
        xul.Text(file, changeKey);
    }

    /// <summary>
    /// 更改key
    /// </summary>
    /// <param name="changeKey"></param>
    public void ChangeKey(string changeKey)
    {
        XUILocalize xul = gameObject.GetComponent<XUILocalize>();
        if (xul == null) { LogManager.instance.LogError("没有加入本地化语言组件（XUILocalize）"); return; }
        xul.Text(changeKey);
    }
}
