/*
 * Draws one expanding ripple ring over the camera image. Wave stores a centre in 0–1 viewport
 * units and a start time. While the ripple lasts, Update copies the tuning fields and the ring's
 * current radius into the material. OnRenderImage blits through the material only during that time
 * and copies the frame unchanged otherwise. The material is the inherited _Material when set;
 * otherwise one is built once from the inherited shader and destroyed in OnDestroy.
 */
using UnityEngine;

/// <summary>
/// 屏幕水波纹后处理：Wave在某个位置起一圈波纹，waveLifeTime秒内按waveSpeed向外扩散
/// 参数每帧写入材质，OnRenderImage时用材质绘制，没有波纹时原样拷贝
/// </summary>
public class WaterWaveEffect : PostEffectBase
{
	//波纹持续时间（秒）
	public float waveLifeTime = 1.5f;
	//距离系数（波纹密度）
	public float distanceFactor = 60f;
	//时间系数（波动速度）
	public float timeFactor = -30f;
	//总体强度
	public float totalFactor = 1f;
	//波纹宽度（屏幕比例）
	public float waveWidth = 0.3f;
	//扩散速度（屏幕比例/秒）
	public float waveSpeed = 0.3f;
	//是否忽略timeScale
	public bool isIgnoreTimeScale = false;

	private Material _waveMaterial;
	//波纹中心（屏幕0-1坐标）
	private Vector4 _startPos = new Vector4(0.5f, 0.5f, 0, 0);
	/// <summary>
	/// Negative until the first Wave call, which keeps isWaving false.
	/// </summary>
	private float _waveStartTime = -1f;

	private float curTime
	{
		get { return isIgnoreTimeScale ? Time.unscaledTime : Time.time; }
	}

	private bool isWaving
	{
		// Example: with waveLifeTime 1.5 and Wave at time 10, the effect stays on until just
		// before 11.5.
		get { return _waveStartTime >= 0 && curTime - _waveStartTime < waveLifeTime; }
	}

	//PostEffectBase没有创建材质时 用shader自己创建
	private Material waveMaterial
	{
		get
		{
			if (_Material != null)
			{
				return _Material;
			}
			if (_waveMaterial == null && shader != null)
			{
				_waveMaterial = new Material(shader);
				_waveMaterial.hideFlags = HideFlags.HideAndDontSave;
			}
			return _waveMaterial;
		}
	}

	//在position起一圈波纹 isWorldPos为true时position是世界坐标 否则是屏幕像素坐标
	public void Wave(Vector3 position, bool isWorldPos)
	{
		if (isWorldPos)
		{
			Camera cam = GetComponent<Camera>();
			Vector3 viewPos = cam != null ? cam.WorldToViewportPoint(position) : new Vector3(0.5f, 0.5f, 0);
			_startPos = new Vector4(viewPos.x, viewPos.y, 0, 0);
		}
		else
		{
			// Pixels become 0–1 fractions: (960, 540) on a 1920×1080 screen gives (0.5, 0.5).
			_startPos = new Vector4(position.x / Screen.width, position.y / Screen.height, 0, 0);
		}
		// Calling Wave again restarts the single ripple from the new centre.
		_waveStartTime = curTime;
	}

	void Update()
	{
		Material material = waveMaterial;
		if (material == null || !isWaving)
		{
			return;
		}
		material.SetFloat("_distanceFactor", distanceFactor);
		material.SetFloat("_timeFactor", timeFactor);
		material.SetFloat("_totalFactor", totalFactor);
		material.SetFloat("_waveWidth", waveWidth);
		// The radius grows linearly: 0.5 s after Wave, with waveSpeed 0.3, it is 0.15 of the
		// screen.
		material.SetFloat("_curWaveDis", (curTime - _waveStartTime) * waveSpeed);
		material.SetVector("_startPos", _startPos);
	}

	void OnRenderImage(RenderTexture source, RenderTexture destination)
	{
		Material material = waveMaterial;
		if (material != null && isWaving)
		{
			Graphics.Blit(source, destination, material);
		}
		else
		{
			Graphics.Blit(source, destination);
		}
	}

	void OnDestroy()
	{
		if (_waveMaterial != null)
		{
			Destroy(_waveMaterial);
		}
	}
}
