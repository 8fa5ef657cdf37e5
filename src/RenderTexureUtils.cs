/*
 * Produces a blurred, downsampled copy of a RenderTexture with a lazily created shader material,
 * and blends colour arrays. Settings are static fields shared by all callers.
 */
using UnityEngine;

public class RenderTexureUtils {
	
	public static Shader CurShader;
	static string ShaderName = "Custom/RapidBlurEffect";
	
	private static Material CurMaterial;
	
	
	//迭代次数
	public static int BlurIterations = 6;
	
	
	public static int DownSampleNum;

	public static float BlurSpreadSize;
		
	//进行Shader算法
	public static RenderTexture BlurRenderTexure(RenderTexture sourceTexture)
	{
		if (CurShader == null){
			CurShader = Shader.Find(ShaderName);
		}	
		
		RenderTexture rt = new RenderTexture(sourceTexture.width, sourceTexture.height, sourceTexture.depth);
		
		// DownSampleNum is a power-of-two shift. For example, 2 gives cutSize 0.25 and turns
		// 1024x768 into 256x192.
		float cutSize = 1.0f / ((float)( 1 << DownSampleNum));
		
		material.SetFloat("_DownSampleValue", BlurSpreadSize * cutSize);
		
		
		
		sourceTexture.filterMode = FilterMode.Bilinear;
		int rtW = sourceTexture.width >> DownSampleNum;
		int rtH = sourceTexture.height >> DownSampleNum;
		
		RenderTexture buffer = RenderTexture.GetTemporary(rtW, rtH, 0, sourceTexture.format);
		buffer.filterMode = FilterMode.Bilinear;
		
		//1:直接把sourceTexture渲染进buffer中
		Graphics.Blit(sourceTexture, buffer,material,0);
		
		for (int i = 0; i < BlurIterations; i++) {
			
			float iterationOffset = i * 1.0f;
			material.SetFloat("_DownSampleValue", BlurSpreadSize * cutSize + iterationOffset);
			
			//枯竭模糊
			RenderTexture buffer0 = RenderTexture.GetTemporary(rtW, rtH, 0, sourceTexture.format);
			Graphics.Blit(buffer, buffer0, material, 1);
			
			RenderTexture.ReleaseTemporary(buffer);
			buffer = buffer0;
			
			//AR模糊
			buffer0 = RenderTexture.GetTemporary(rtW, rtH, 0, sourceTexture.format);
			// CurMaterial is the same object as material, which was created by the getter above.
			Graphics.Blit(buffer, buffer0, CurMaterial, 2);
			
			RenderTexture.ReleaseTemporary(buffer);
			buffer = buffer0;
		}
		
		// The result comes from GetTemporary, so the caller is responsible for releasing it.
		return buffer;
	}
	 
	//材质
	public static Material material
	{
		get{
			// Depends on CurShader being set first, which BlurRenderTexure does before its first
			// use.
			if (CurMaterial == null){
				CurMaterial =  new Material(CurShader);
				CurMaterial.hideFlags = HideFlags.HideAndDontSave;
			}
			return CurMaterial;
		}
	}	
	/// <summary>
	/// 处理颜色
	/// </summary>
	/// <param name="source">Source.</param>
	/// <param name="target">Target.</param>
	public static Color[] DoColor(Color[] source, Color[] target)
	{
		// Blends target over source in place and returns source, so target must be at least as
		// long as source. Alpha 0 leaves a pixel unchanged and alpha 1 replaces it. Otherwise each
		// channel is mixed: target red 1 at alpha 0.25 over source red 0 gives 0.25, and the
		// source alpha is kept.
		int cLenght = source.Length;
		for (int i = 0; i < cLenght; i++) 
		{
			Color left = target[i];
			Color right = source[i];
			if(left.a > 0f && left.a < 1f)
			{
				source[i].r = left.r * left.a + right.r * (1f-left.a);
				source[i].g = left.g * left.a + right.g * (1f-left.a);
				source[i].b = left.b * left.a + right.b * (1f-left.a);
			}
			else if(left.a == 1f)	
				source[i] = left;
		}
		return source;
	}
}
