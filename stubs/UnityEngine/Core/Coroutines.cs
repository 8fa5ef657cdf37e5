// Stand-in for Unity's coroutine types (engine not rebuilt): Coroutine, the Wait* instructions, CustomYieldInstruction, AsyncOperation, and the runner.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float m_Seconds;

		public WaitForSeconds(float seconds)
		{
			m_Seconds = seconds;
		}
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	public sealed class WaitForFixedUpdate : YieldInstruction
	{
	}

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }

		public object Current
		{
			get { return null; }
		}

		public bool MoveNext()
		{
			return keepWaiting;
		}

		public virtual void Reset()
		{
		}
	}

	public class WaitForSecondsRealtime : CustomYieldInstruction
	{
		double until = -1;

		public WaitForSecondsRealtime(float time)
		{
			waitTime = time;
		}

		public float waitTime { get; set; }

		public override bool keepWaiting
		{
			get
			{
				if (until < 0)
				{
					until = Time.s_realtime + waitTime;
				}
				if (Time.s_realtime < until)
				{
					return true;
				}
				until = -1;
				return false;
			}
		}
	}

	public class AsyncOperation : YieldInstruction
	{
		internal bool m_done;
		internal float m_progress;
		Action<AsyncOperation> m_completed;
		bool m_raised;

		public virtual bool isDone
		{
			get { return m_done; }
		}

		public virtual float progress
		{
			get { return m_progress; }
		}

		public int priority { get; set; }

		public bool allowSceneActivation { get; set; } = true;

		public event Action<AsyncOperation> completed
		{
			add
			{
				// A handler added after this operation has already raised completed is never
				// called here, because Poll returns early once m_raised is set; Unity calls such a
				// late handler at once.
				m_completed += value;
				lock (Coroutines.watched)
				{
					Coroutines.watched.Add(this);
				}
			}
			remove { m_completed -= value; }
		}

		internal bool Poll()
		{
			if (m_raised || !isDone)
			{
				return m_raised;
			}
			m_raised = true;
			try
			{
				m_completed?.Invoke(this);
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}
			return true;
		}
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_owner;
		internal IEnumerator m_routine;
		internal string m_method;
		internal readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
		internal object m_wait;
		internal double m_until;
		internal int m_frame;
		internal bool m_done;

		internal void Stop()
		{
			m_done = true;
			m_owner?.m_routines.Remove(this);
		}

		// Phase 0: after Update; 1: end of frame; 2: after FixedUpdate.
		internal bool Ready(int phase)
		{
			if (m_done)
			{
				return false;
			}
			switch (m_wait)
			{
				case WaitForEndOfFrame _:
					return phase == 1;
				case WaitForFixedUpdate _:
					return phase == 2 && m_frame < Time.frameCount;
				case Coroutine c:
					return phase == 0 && c.m_done;
			}
			if (phase != 0 || m_frame >= Time.frameCount)
			{
				return false;
			}
			switch (m_wait)
			{
				case WaitForSeconds _:
					return Time.s_time >= m_until;
				case AsyncOperation op:
					return op.isDone;
				default:
					return true;
			}
		}

		internal void Step()
		{
			m_frame = Time.frameCount;
			m_wait = null;
			while (!m_done && m_stack.Count > 0)
			{
				if (!m_owner || !m_owner.m_go.activeInHierarchy)
				{
					Stop();
					return;
				}
				IEnumerator top = m_stack.Peek();
				bool more;
				try
				{
					more = top.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogException(e, m_owner);
					Stop();
					return;
				}
				if (!more)
				{
					m_stack.Pop();
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator nested)
				{
					m_stack.Push(nested);
					continue;
				}
				if (y is Coroutine c && c.m_done)
				{
					continue;
				}
				m_wait = y;
				if (y is WaitForSeconds w)
				{
					m_until = Time.s_time + w.m_Seconds;
				}
				return;
			}
			Stop();
		}
	}

	internal static class Coroutines
	{
		internal static readonly List<Coroutine> all = new List<Coroutine>();
		internal static readonly List<AsyncOperation> watched = new List<AsyncOperation>();

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string method)
		{
			if (routine == null)
			{
				Debug.LogError("StartCoroutine: the routine is null");
				return null;
			}
			if (!owner || owner.m_go == null || owner.m_go.sceneData == null || !owner.m_go.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner?.name + "' is inactive!");
				return null;
			}
			var c = new Coroutine { m_owner = owner, m_routine = routine, m_method = method };
			c.m_stack.Push(routine);
			owner.m_routines.Add(c);
			all.Add(c);
			c.Step();
			return c;
		}

		internal static void Resume(int phase)
		{
			foreach (Coroutine c in all.ToArray())
			{
				if (c.Ready(phase))
				{
					c.Step();
				}
			}
			all.RemoveAll(c => c.m_done);
			if (phase == 0)
			{
				AsyncOperation[] ops;
				lock (watched)
				{
					ops = watched.ToArray();
				}
				foreach (AsyncOperation op in ops)
				{
					if (op.Poll())
					{
						lock (watched)
						{
							watched.Remove(op);
						}
					}
				}
			}
		}
	}
}
