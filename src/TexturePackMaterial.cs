/*
 * Pairs an atlas material with its JSON frame text on a prefab, for the quad classes to read.
 */
using UnityEngine;

public class TexturePackMaterial : MonoBehaviour
{
    public Material material;
    public string textureJsonConfig;

    public TexturePackMaterial()
    {
    }
}
