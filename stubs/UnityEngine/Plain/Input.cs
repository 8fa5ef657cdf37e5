// Stand-in for Unity's UnityEngine.Input, Touch and TouchPhase (engine not rebuilt): no device; a test or the player sets the state through the setters in the region below.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled
	}

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input
	{
		public static Vector3 mousePosition { get; set; }
		public static string inputString { get; set; } = "";

		public static int touchCount
		{
			get { return touches.Count; }
		}

		public static Touch GetTouch(int index)
		{
			return touches[index];
		}

		public static bool GetMouseButton(int button) { return held.Contains(button); }
		public static bool GetMouseButtonDown(int button) { return down.Contains(button); }
		public static bool GetMouseButtonUp(int button) { return up.Contains(button); }

		public static float GetAxis(string axisName)
		{
			float v;
			return axes.TryGetValue(axisName ?? "", out v) ? v : 0f;
		}

		#region Stand-in setters (not Unity API): the state a test or the player drives
		static readonly List<Touch> touches = new List<Touch>();
		static readonly HashSet<int> held = new HashSet<int>();
		static readonly HashSet<int> down = new HashSet<int>();
		static readonly HashSet<int> up = new HashSet<int>();
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

		public static void SetTouches(params Touch[] current)
		{
			touches.Clear();
			touches.AddRange(current);
		}

		// Press or release a mouse button; the Down/Up edge lasts until the end of the frame.
		public static void SetMouseButton(int button, bool pressed)
		{
			if (pressed && held.Add(button))
			{
				down.Add(button);
			}
			else if (!pressed && held.Remove(button))
			{
				up.Add(button);
			}
		}

		public static void SetAxis(string axisName, float value)
		{
			axes[axisName] = value;
		}

		// The end of a frame (EngineLoop): clears the Down/Up edges and the typed string; a touch that began is held, one that ended is gone.
		internal static void ClearFrameState()
		{
			down.Clear();
			up.Clear();
			inputString = "";
			touches.RemoveAll(t => t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled);
			for (int i = 0; i < touches.Count; i++)
			{
				Touch t = touches[i];
				if (t.phase == TouchPhase.Began)
				{
					t.phase = TouchPhase.Stationary;
					touches[i] = t;
				}
			}
		}

		public static void ResetAll()
		{
			ClearFrameState();
			held.Clear();
			touches.Clear();
			axes.Clear();
			mousePosition = Vector3.zero;
		}
		#endregion
	}
}
