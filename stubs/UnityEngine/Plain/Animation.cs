// Stand-in for Unity's Animator, Animation, AnimationClip and AnimationState (engine not rebuilt): parameters, clips and states are kept; nothing is animated.
using System;
using System.Collections;
using System.Collections.Generic;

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
	}

	public struct AnimatorClipInfo
	{
		internal AnimationClip _clip;

		public AnimationClip clip
		{
			get { return _clip; }
		}
	}

	public class RuntimeAnimatorController : Object
	{
		public AnimationClip[] animationClips = new AnimationClip[0];
	}

	public class Animator : Behaviour
	{
		[SerializeField] float _speed = 1f;
		[SerializeField] AnimatorUpdateMode _updateMode;
		[SerializeField] RuntimeAnimatorController _controller;
		readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

		public float speed { get { return _speed; } set { _speed = value; } }
		public AnimatorUpdateMode updateMode { get { return _updateMode; } set { _updateMode = value; } }
		public RuntimeAnimatorController runtimeAnimatorController { get { return _controller; } set { _controller = value; } }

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

		// No state machine runs: the clip playing is the controller's first clip.
		public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex)
		{
			if (_controller == null || _controller.animationClips.Length == 0)
			{
				return new AnimatorClipInfo[0];
			}
			return new[] { new AnimatorClipInfo { _clip = _controller.animationClips[0] } };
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
