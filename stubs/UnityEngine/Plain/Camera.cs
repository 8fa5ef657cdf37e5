// Stand-in for Unity's UnityEngine.Camera (engine not rebuilt): renders nothing, but its screen/viewport/world conversions are computed from the transform for orthographic and perspective cameras.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	[Flags]
	public enum DepthTextureMode
	{
		None = 0,
		Depth = 1,
		DepthNormals = 2,
		MotionVectors = 4
	}

	public class Camera : Behaviour
	{
		[SerializeField] bool _orthographic;
		[SerializeField] float _orthographicSize = 5f;
		[SerializeField] float _fieldOfView = 60f;
		[SerializeField] float _nearClipPlane = 0.3f;
		[SerializeField] float _depth;
		[SerializeField] Rect _rect = new Rect(0, 0, 1, 1);
		[SerializeField] float _aspect = -1f;
		[SerializeField] DepthTextureMode _depthTextureMode;

		public bool orthographic { get { return _orthographic; } set { _orthographic = value; } }
		public float orthographicSize { get { return _orthographicSize; } set { _orthographicSize = value; } }
		public float fieldOfView { get { return _fieldOfView; } set { _fieldOfView = value; } }
		public float nearClipPlane { get { return _nearClipPlane; } set { _nearClipPlane = value; } }
		public float depth { get { return _depth; } set { _depth = value; } }
		public DepthTextureMode depthTextureMode { get { return _depthTextureMode; } set { _depthTextureMode = value; } }

		public Rect rect
		{
			get { return _rect; }
			set
			{
				float x = Mathf.Clamp01(value.x), y = Mathf.Clamp01(value.y);
				_rect = new Rect(x, y, Mathf.Clamp(value.width, 0, 1 - x), Mathf.Clamp(value.height, 0, 1 - y));
			}
		}

		public Rect pixelRect
		{
			get
			{
				return new Rect(_rect.x * Screen.width, _rect.y * Screen.height, _rect.width * Screen.width, _rect.height * Screen.height);
			}
		}

		public int pixelWidth
		{
			get { return (int)pixelRect.width; }
		}

		public int pixelHeight
		{
			get { return (int)pixelRect.height; }
		}

		public float aspect
		{
			get
			{
				if (_aspect > 0)
				{
					return _aspect;
				}
				Rect r = pixelRect;
				return r.height > 0 ? r.width / r.height : 1f;
			}
			set { _aspect = value; }
		}

		// Enabled cameras of the loaded scenes.
		public static Camera[] allCameras
		{
			get
			{
				var list = new List<Camera>();
				foreach (Camera c in FindObjectsOfType<Camera>())
				{
					if (c.isActiveAndEnabled)
					{
						list.Add(c);
					}
				}
				return list.ToArray();
			}
		}

		static Camera lastMain;

		// The first enabled camera tagged MainCamera; the last answer is kept while it still qualifies.
		public static Camera main
		{
			get
			{
				if (lastMain != null && lastMain.isActiveAndEnabled && lastMain.CompareTag("MainCamera"))
				{
					return lastMain;
				}
				lastMain = null;
				foreach (Camera c in allCameras)
				{
					if (c.CompareTag("MainCamera"))
					{
						return lastMain = c;
					}
				}
				return null;
			}
		}

		Vector3 ToLocal(Vector3 world)
		{
			return Quaternion.Inverse(transform.rotation) * (world - transform.position);
		}

		float TanHalfFov
		{
			get { return Mathf.Tan(_fieldOfView * 0.5f * Mathf.Deg2Rad); }
		}

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 l = ToLocal(position);
			float hx, hy;
			if (_orthographic)
			{
				hy = _orthographicSize;
				hx = hy * aspect;
			}
			else
			{
				hy = l.z * TanHalfFov;
				hx = hy * aspect;
			}
			return new Vector3((l.x / hx + 1f) * 0.5f, (l.y / hy + 1f) * 0.5f, l.z);
		}

		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			float nx = position.x * 2f - 1f, ny = position.y * 2f - 1f;
			float hy = _orthographic ? _orthographicSize : position.z * TanHalfFov;
			var l = new Vector3(nx * hy * aspect, ny * hy, position.z);
			return transform.position + transform.rotation * l;
		}

		public Vector3 ScreenToViewportPoint(Vector3 position)
		{
			Rect r = pixelRect;
			return new Vector3((position.x - r.x) / r.width, (position.y - r.y) / r.height, position.z);
		}

		public Vector3 ViewportToScreenPoint(Vector3 position)
		{
			Rect r = pixelRect;
			return new Vector3(r.x + position.x * r.width, r.y + position.y * r.height, position.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			return ViewportToScreenPoint(WorldToViewportPoint(position));
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			return ViewportToWorldPoint(ScreenToViewportPoint(position));
		}

		public Ray ViewportPointToRay(Vector3 position)
		{
			Vector3 origin = ViewportToWorldPoint(new Vector3(position.x, position.y, _nearClipPlane));
			Vector3 dir = _orthographic ? transform.forward : origin - transform.position;
			return new Ray(origin, dir);
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			return ViewportPointToRay(ScreenToViewportPoint(position));
		}
	}
}
