// Stand-in for Unity's Animator, Animation, AnimationClip, AnimationEvent and AnimationState (engine not rebuilt): nothing is animated; an Animator's parameters switch the states of its controller, whose clip events are sent as their time passes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
	public enum WrapMode
	{
		Default = 0,
		Once = 1,
		Clamp = 1,
		Loop = 2,
		PingPong = 4,
		ClampForever = 8
	}

	public enum PlayMode
	{
		StopSameLayer = 0,
		StopAll = 4
	}

	public enum AnimatorUpdateMode
	{
		Normal,
		AnimatePhysics,
		UnscaledTime
	}

	public class AnimationClip : Object
	{
		public float length;
		public WrapMode wrapMode;
		public AnimationEvent[] events = new AnimationEvent[0];
	}

	public class AnimationEvent
	{
		public float time;
		public string functionName;
		public string stringParameter = "";
	}

	public struct AnimatorClipInfo
	{
		internal AnimationClip _clip;

		public AnimationClip clip
		{
			get { return _clip; }
		}
	}

	// A state of the stand-in's controller (not Unity API): its clip, and the condition that enters it,
	// "curMotion == 2", a trigger's name, or such clauses joined by "&&"; with none it is entered only as the first state.
	public class AnimatorState
	{
		public AnimationClip clip;
		public string when;
	}

	public class RuntimeAnimatorController : Object
	{
		// The animator starts in the first state.
		public AnimatorState[] states = new AnimatorState[0];
	}

	public class Animator : Behaviour
	{
		[SerializeField] float _speed = 1f;
		[SerializeField] AnimatorUpdateMode _updateMode;
		[SerializeField] RuntimeAnimatorController _controller;
		readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
		int _state;
		float _time;

		public float speed { get { return _speed; } set { _speed = value; } }
		public AnimatorUpdateMode updateMode { get { return _updateMode; } set { _updateMode = value; } }
		public RuntimeAnimatorController runtimeAnimatorController { get { return _controller; } set { _controller = value; _state = 0; _time = 0f; } }

		T Get<T>(string name)
		{
			object v;
			return parameters.TryGetValue(name ?? "", out v) && v is T t ? t : default(T);
		}

		public void SetInteger(string name, int value) { parameters[name] = value; }
		public int GetInteger(string name) { return Get<int>(name); }
		public void SetFloat(string name, float value) { parameters[name] = value; }
		public float GetFloat(string name) { return Get<float>(name); }
		public void SetTrigger(string name) { parameters[name] = true; }

		public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex)
		{
			if (_controller == null || _controller.states.Length == 0)
			{
				return new AnimatorClipInfo[0];
			}
			return new[] { new AnimatorClipInfo { _clip = _controller.states[_state].clip } };
		}

		// The animator's update (EngineLoop, after Update): the first state whose condition holds is entered from its start, spending
		// the triggers it names (the current state is entered again only by a trigger); then the state's time passes, and each clip
		// event passed is sent to the object by its function name.
		internal void Step()
		{
			if (_controller == null || _controller.states.Length == 0)
			{
				return;
			}
			for (int i = 0; i < _controller.states.Length; i++)
			{
				string[] clauses = (_controller.states[i].when ?? "").Split("&&", StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
				if (clauses.Length > 0 && (i != _state || Array.Exists(clauses, c => !c.Contains("=="))) && Array.TrueForAll(clauses, Holds))
				{
					Array.ForEach(clauses, c => parameters.Remove(c));
					_state = i;
					_time = 0f;
					break;
				}
			}
			float from = _time;
			_time += (_updateMode == AnimatorUpdateMode.UnscaledTime ? Time.unscaledDeltaTime : Time.deltaTime) * _speed;
			foreach (AnimationEvent e in _controller.states[_state].clip.events)
			{
				if (e.time >= from && e.time < _time)
				{
					SendMessage(e.functionName, e.stringParameter);
				}
			}
		}

		// "name == value" compares a parameter (unset: 0); a bare name is a trigger that is set.
		bool Holds(string clause)
		{
			string[] sides = clause.Split("==", StringSplitOptions.TrimEntries);
			object v;
			parameters.TryGetValue(sides[0], out v);
			return sides.Length == 2 ? Convert.ToSingle(v ?? 0f) == float.Parse(sides[1], CultureInfo.InvariantCulture) : v is true;
		}
	}

	public class AnimationState
	{
		internal AnimationClip _clip;

		public AnimationClip clip
		{
			get { return _clip; }
		}

		public string name { get; set; }
		public float time { get; set; }
		public bool enabled { get; set; }
		public WrapMode wrapMode { get; set; }

		public float length
		{
			get { return _clip != null ? _clip.length : 0f; }
		}
	}

	public class Animation : Behaviour, IEnumerable
	{
		[SerializeField] List<AnimationClip> _clips = new List<AnimationClip>();
		List<AnimationState> states;

		List<AnimationState> States
		{
			get
			{
				if (states == null)
				{
					states = new List<AnimationState>();
					foreach (AnimationClip c in _clips)
					{
						if (c != null)
						{
							states.Add(new AnimationState { _clip = c, name = c.name, wrapMode = c.wrapMode });
						}
					}
				}
				return states;
			}
		}

		public AnimationState this[string name]
		{
			get { return States.Find(s => s.name == name); }
		}

		public int GetClipCount()
		{
			return States.Count;
		}

		public IEnumerator GetEnumerator()
		{
			return States.ToArray().GetEnumerator();
		}

		public bool Play(string animation, PlayMode mode)
		{
			AnimationState s = this[animation];
			if (s == null)
			{
				return false;
			}
			Stop();
			s.enabled = true;
			return true;
		}

		public void Stop()
		{
			foreach (AnimationState s in States)
			{
				s.enabled = false;
				s.time = 0f;
			}
		}

		public void Sample()
		{
		}
	}
}
