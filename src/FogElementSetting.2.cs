/*
 * Holds two float values, mValue and delayTime, on a ThreadMonoBehavior. CustomUpdate does
 * nothing.
 */
using FSCommon;
using FSElement;
using FSRules;
using UnityEngine;

/// <summary>
/// 每个exce组件所拥有的基础属性
/// </summary>

public class FogElementSetting : ThreadMonoBehavior
{
    public float mValue = 0f;
    public float delayTime = 0f;

    public void CustomUpdate()
    {
    }
}
