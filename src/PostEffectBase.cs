/*
 * Camera-bound component holding a post-effect shader and exposing its material read-only.
 */
using UnityEngine;

/// <summary>Post Effect Base
/// </summary>
[RequireComponent (typeof(Camera))]
public class PostEffectBase : MonoBehaviour 
{
    public Shader shader;
	private Material m_Material;
	public Material _Material
	{
		get{
			return m_Material;
		}
	}
}
