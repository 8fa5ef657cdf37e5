/*
 * QuadTile variant that gives each instance its own copy of the atlas material. The renderer is
 * not set here, because QuadTile.UpdateMesh assigns mat to it.
 */
using UnityEngine;
using GameFrameWork;

public class UIQuadTile : QuadTile
{


    public UIQuadTile(){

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
		
		// The copied name keeps the configTable lookups keyed on the atlas material's name.
		mat.name = mpack.material.name;
		spriteConfig = mpack.textureJsonConfig;

	}
	
	//通过shader创建材质
	protected Material GenerateMaterial(Shader shader)
	{
		if (shader == null) return null;
		Material m = new Material(shader);
		if (m)
		{
			return m;
		}
		return null;
	}
}
