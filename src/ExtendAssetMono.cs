/*
 * Component with no behaviour of its own that holds two serialized lists of Unity objects,
 * assetList and nguiShaderList.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 文件描述：对资源组件ExtendAsset的扩展，做特殊的处理,
/// </summary>
public class ExtendAssetMono : MonoBehaviour
{

    [SerializeField]
    public List<UnityEngine.Object> assetList = new List<UnityEngine.Object>();

    [SerializeField]
    public List<UnityEngine.Object> nguiShaderList = new List<UnityEngine.Object>();

}
