/*
 * String constants for UI prefab, localization and atlas resource paths, kept together in one
 * class.
 */
using UnityEngine;

public class UIPathType
{
    public const string PREFAB_UILABEL = "UI/UIComponents/Common/UI/UILabel";
    public const string PREFAB_UISPRITE = "UI/UIComponents/Common/UI/UISprite";
    public const string PREFAB_UIBUTTON = "UI/UIComponents/Common/UI/UIButton";
    /// <summary>
    /// Unlike the other prefab constants, this one ends with a slash, as LOCALIZATIONPATH does, so
    /// it serves as a prefix rather than a full path.
    /// </summary>
    public const string PREFAB_UICHECKBOX = "UI/UIComponents/Common/CheckBoxTemplate/";
    public const string PREFAB_UIINPUT = "UI/UIComponents/Common/UI/UIInput";
    public const string PREFAB_UIPROGRESS = "UI/UIComponents/Common/UI/UIProgressbar";
    public const string PREFAB_UISCROLLVIEW = "UI/UIComponents/Common/UI/UIScrollView";
    public const string PREFAB_UIBACKGROUND = "UI/UIComponents/Common/Background/CommonBg";


    public const string CONFIRMBOXBNTPATH = "UI/UIComponents/Common/ButtonTemplate/ButtonLabel/UIBLTmp_gongnengbtn4_76493b";

    public const string LOCALIZATIONPATH = "LocalizationText/";

    /// <summary>
    /// Atlas path that sits outside the UIComponents tree used by the prefab constants.
    /// </summary>
    public const string ATLAS_COMMON = "UI/Atlas/Common/CommonAtlas";

}
