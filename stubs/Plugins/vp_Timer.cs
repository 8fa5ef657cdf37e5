// Stand-in for the project's modified UFPS vp_Timer (plug-in not shipped): delayed and repeating callbacks, run by a hidden MonoBehaviour on the engine loop.
using System;
using System.Collections.Generic;
using UnityEngine;

// Each In overload ends with the project's extra bool, taken here as ignoreTimeScale (count unscaled time).
// The (Callback, int, float, Handle, bool, bool) overload's second bool, executeNow, runs the first iteration on the next update.
// iterations <= 0 repeats until cancelled; interval defaults to the delay.
public class vp_Timer : MonoBehaviour
{
	public delegate void Callback();
	public delegate void ArgCallback(object args);

	public struct Stats
	{
		public int Created;
		public int Inactive;
		public int Active;
	}

	public static int MaxEventsPerFrame = -1;
	static readonly List<Handle> timers = new List<Handle>();
	static vp_Timer host;
	static int created, lastId;

	public bool WasAddedCorrectly
	{
		get { return ReferenceEquals(this, host); }
	}

	public static void In(float delay, Callback callback, Handle timerHandle = null, bool ignoreTimeScale = false)
	{
		Schedule(delay, callback, null, null, 1, -1, timerHandle, ignoreTimeScale, false);
	}

	public static void In(float delay, Callback callback, int iterations, Handle timerHandle = null, bool ignoreTimeScale = false)
	{
		Schedule(delay, callback, null, null, iterations, -1, timerHandle, ignoreTimeScale, false);
	}

	public static void In(float delay, Callback callback, int iterations, float interval, Handle timerHandle = null, bool ignoreTimeScale = false, bool executeNow = false)
	{
		Schedule(delay, callback, null, null, iterations, interval, timerHandle, ignoreTimeScale, executeNow);
	}

	public static void In(float delay, ArgCallback callback, object arguments, Handle timerHandle = null, bool ignoreTimeScale = false)
	{
		Schedule(delay, null, callback, arguments, 1, -1, timerHandle, ignoreTimeScale, false);
	}

	public static void In(float delay, ArgCallback callback, object arguments, int iterations, Handle timerHandle = null, bool ignoreTimeScale = false)
	{
		Schedule(delay, null, callback, arguments, iterations, -1, timerHandle, ignoreTimeScale, false);
	}

	public static void In(float delay, ArgCallback callback, object arguments, int iterations, float interval, Handle timerHandle = null, bool ignoreTimeScale = false)
	{
		Schedule(delay, null, callback, arguments, iterations, interval, timerHandle, ignoreTimeScale, false);
	}

	// Starts the handle as a stopwatch: an event that does nothing, due in ten years.
	public static void Start(Handle timerHandle)
	{
		Schedule(315360000, delegate { }, null, null, 1, -1, timerHandle, false, false);
	}

	public static void CancelAll()
	{
		foreach (Handle h in timers.ToArray())
		{
			h.Cancel();
		}
	}

	public static void CancelAll(string methodName)
	{
		foreach (Handle h in timers.ToArray())
		{
			if (h.MethodName == methodName)
			{
				h.Cancel();
			}
		}
	}

	public static void DestroyAll()
	{
		CancelAll();
		if (host != null)
		{
			Destroy(host.gameObject);
		}
		host = null;
	}

	public static Stats EditorGetStats()
	{
		// Created counts every Schedule call, including reschedules of the same handle. One handle
		// scheduled three times and still running gives Created 3, Active 1 and Inactive 2. UFPS's
		// vp_Timer reports its pool of recycled events as Inactive instead.
		return new Stats { Created = created, Active = timers.Count, Inactive = created - timers.Count };
	}

	public static string EditorGetMethodInfo(int eventIndex)
	{
		return eventIndex >= 0 && eventIndex < timers.Count ? timers[eventIndex].MethodInfo : "Argument out of range.";
	}

	public static int EditorGetMethodId(int eventIndex)
	{
		return eventIndex >= 0 && eventIndex < timers.Count ? timers[eventIndex].Id : 0;
	}

	static void Schedule(float delay, Callback callback, ArgCallback argCallback, object args, int iterations, float interval, Handle h, bool realTime, bool now)
	{
		if (callback == null && argCallback == null)
		{
			Debug.LogError("vp_Timer: no callback given");
			return;
		}
		if (host == null)
		{
			GameObject go = new GameObject("Timers");
			DontDestroyOnLoad(go);
			host = go.AddComponent<vp_Timer>();
		}
		h = h ?? new Handle();
		h.Cancel();
		h.callback = callback;
		h.argCallback = argCallback;
		h.args = args;
		h.realTime = realTime;
		h.delay = Math.Max(0, delay);
		h.interval = interval < 0 ? h.delay : interval;
		h.total = h.left = iterations <= 0 ? -1 : iterations;
		h.start = Handle.Now(realTime);
		h.due = h.start + (now ? 0 : h.delay);
		h.paused = false;
		h.active = true;
		h.Id = ++lastId;
		timers.Add(h);
		created++;
	}

	void Update()
	{
		if (!WasAddedCorrectly)
		{
			return;
		}
		int fired = 0;
		foreach (Handle h in timers.ToArray())
		{
			if (MaxEventsPerFrame > 0 && fired >= MaxEventsPerFrame)
			{
				break;
			}
			if (h.active && !h.paused && Handle.Now(h.realTime) >= h.due - 0.0001f)
			{
				fired++;
				h.Fire();
			}
		}
	}

	void OnDestroy()
	{
		if (ReferenceEquals(this, host))
		{
			CancelAll();
			host = null;
		}
	}

	public class Handle
	{
		internal Callback callback;
		internal ArgCallback argCallback;
		internal object args;
		internal float delay, interval, start, due, remaining;
		internal int total, left;
		internal bool realTime, active, paused;

		public int Id { get; set; }

		public bool Active
		{
			get { return active; }
		}

		public bool Paused
		{
			get { return active && paused; }
			set
			{
				if (!active || value == paused)
				{
					return;
				}
				paused = value;
				if (paused)
				{
					remaining = due - Now(realTime);
				}
				else
				{
					due = Now(realTime) + remaining;
				}
			}
		}

		public float TimeOfInitiation
		{
			get { return start; }
		}

		public float TimeOfFirstIteration
		{
			get { return start + delay; }
		}

		public float TimeOfNextIteration
		{
			get { return paused ? Now(realTime) + remaining : due; }
		}

		public float TimeOfLastIteration
		{
			get { return total < 0 ? float.PositiveInfinity : TimeOfNextIteration + (left - 1) * interval; }
		}

		public float Delay
		{
			get { return delay; }
		}

		public float Interval
		{
			get { return interval; }
		}

		public float TimeUntilNextIteration
		{
			get { return active ? TimeOfNextIteration - Now(realTime) : 0; }
		}

		public float DurationLeft
		{
			get { return active ? TimeOfLastIteration - Now(realTime) : 0; }
		}

		public float DurationTotal
		{
			get { return total < 0 ? float.PositiveInfinity : delay + (total - 1) * interval; }
		}

		public float Duration
		{
			get { return Now(realTime) - start; }
		}

		public int IterationsTotal
		{
			get { return total; }
		}

		public int IterationsLeft
		{
			get { return left; }
		}

		public string MethodName
		{
			get { return Method == null ? null : Method.Name; }
		}

		public string MethodInfo
		{
			get { return Method == null ? "" : Method.DeclaringType + "." + Method.Name; }
		}

		System.Reflection.MethodInfo Method
		{
			get { return callback != null ? callback.Method : argCallback?.Method; }
		}

		public void Cancel()
		{
			active = false;
			timers.Remove(this);
		}

		// Runs the next iteration now.
		public void Execute()
		{
			if (active)
			{
				Fire();
			}
		}

		// The state is updated before the callback, so the callback may cancel or reuse this handle.
		internal void Fire()
		{
			if (left > 0)
			{
				left--;
			}
			if (left == 0)
			{
				Cancel();
			}
			else
			{
				due = Math.Max(due + interval, Now(realTime));
			}
			try
			{
				if (callback != null)
				{
					callback();
				}
				else
				{
					argCallback(args);
				}
			}
			catch (Exception e)
			{
				Debug.LogError(e.ToString());
			}
		}

		internal static float Now(bool realTime)
		{
			return realTime ? Time.unscaledTime : Time.time;
		}
	}
}
