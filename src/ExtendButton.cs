/*
 * Forwards NGUI press events from this object to one static handler, tagged with publicEventType.
 * It also switches the object between an enabled look with a white tint and a disabled look with a
 * black tint.
 */
using UnityEngine;
using System;

public class ExtendButton : BaseUI
{

    /// <summary>
    /// Shared by every ExtendButton; it receives the pressed object, the press state and that
    /// button's publicEventType.
    /// </summary>
    public static Action<GameObject, bool, string> onPublicPressEvent;

    public bool isEnablePublicEvent = true;
    public string publicEventType = string.Empty;
    void Awake()
    {
        UIEventListener.Get(gameObject).onPress += OnPressButton;
    }
    void OnPressButton(GameObject go, bool isPress)
    {
        if (isEnablePublicEvent && onPublicPressEvent != null)
        {
            onPublicPressEvent.Invoke(go, isPress, publicEventType);
        }
    }
    public void SetButtonEnable(bool b)
    {
        Color c = Color.white;
        if (b)
        {
            c = Color.white;
        }
        else
        {
            c = Color.black;
        }
        UIButton button = gameObject.GetComponent<UIButton>();
        // Without a UIButton, only the sprite tint changes; both branches expect a UISprite on
        // this object.
        if (button != null)
        {
            gameObject.GetComponent<UIButton>().defaultColor = c;
            gameObject.GetComponent<UIButton>().disabledColor = c;
            gameObject.GetComponent<UISprite>().color = c;
            button.isEnabled = b;
        }
        else
        {
            gameObject.GetComponent<UISprite>().color = c;
        }
        // Runs in both branches, so a BoxCollider must exist on the object even when no UIButton
        // does.
        gameObject.GetComponent<BoxCollider>().enabled = b;

    }
    public void SetColor(Color c)
    {
        gameObject.GetComponent<UISprite>().color = c;
    }
}
