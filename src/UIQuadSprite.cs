/*
 * QuadSprite variant in which each instance gets its own new Material, built from the atlas
 * material's shader and properties, instead of sharing it. Changes to one object's material
 * therefore do not reach other sprites.
 */
using UnityEngine;
using GameFrameWork;

public class UIQuadSprite : QuadSprite
{


    public UIQuadSprite() : base()
    {

    }

    public override void InitTexturePackMaterial()
    {
        TexturePackMaterial mpack = TexturePackPrefab.GetComponent<TexturePackMaterial>();
        mat = GenerateMaterial(mpack.material.shader);
        if (mat == null)
        {
            return;
        }
        if (mat != null)
        {
            mat.CopyPropertiesFromMaterial(mpack.material);
        }

        // Keeping the atlas material's name means InitConfig finds the same cached config in
        // configTable.
        mat.name = mpack.material.name;
        spriteConfig = mpack.textureJsonConfig;

        if (mr != null)
        {
            mr.sharedMaterial = mat;
        }

    }



    //通过shader创建材质
    protected Material GenerateMaterial(Shader shader)
    {
        // Returns null for a null shader, and InitTexturePackMaterial then returns before copying
        // any properties.
        if (shader == null) return null;
        Material m = new Material(shader);
        if (m)
        {
            return m;
        }
        return null;
    }
}
