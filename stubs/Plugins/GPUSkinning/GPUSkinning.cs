// Stand-in for the GPU skinning plug-in (project fork): GPUSkinningPlayerMono and GPUSkinningPlayer.
// Nothing is drawn; a player keeps its property block and plays the clips set on its
// GPUSkinningPlayerMono by time, raising their events. The members the siege worker thread calls
// touch no engine API.
using System;
using System.Collections.Generic;
using UnityEngine;

// A clip as the prefab gives it: frames at fps a second, looping or held on its last frame.
[Serializable]
class GPUSkinningClip
{
	public string name;
	public int frameCount;
	public int fps;
	public bool loop;
	public GPUSkinningAnimEvent[] events = new GPUSkinningAnimEvent[0];
}

[Serializable]
class GPUSkinningAnimEvent
{
	public int frame;
	public int eventId;
}

public class GPUSkinningPlayer
{
	public delegate void OnAnimEvent(GPUSkinningPlayer player, int eventId);
	public event OnAnimEvent onAnimEvent;

	public MaterialPropertyBlock mpb = new MaterialPropertyBlock();
	public bool isAlwayUpdateMaterialProperty { get; set; }
	public string PlayingClipName { get; private set; }
	public bool IsPlaying { get; private set; }
	public float timeDiff { get; private set; }
	readonly GPUSkinningPlayerMono _mono;
	GPUSkinningClip _clip;
	float _time;
	int _frame;

	internal GPUSkinningPlayer(GPUSkinningPlayerMono mono)
	{
		_mono = mono;
	}

	// timeDiff: the clip's start offset in seconds; -1 lets the player pick its own (0).
	public void Play(string clipName, bool isResetTime, float timeDiff)
	{
		if (isResetTime || clipName != PlayingClipName)
		{
			this.timeDiff = timeDiff >= 0 ? timeDiff : 0;
			_time = this.timeDiff;
			_frame = -1;
			_clip = _mono.FindClip(clipName);
		}
		PlayingClipName = clipName;
		IsPlaying = true;
	}

	// Moves the clip's time on by the frame's time times its speeds and raises the events of the
	// frames passed. A handler that starts another clip sets _frame back to -1, which ends the loop.
	internal void Advance(float time)
	{
		if (_clip == null)
		{
			return;
		}
		GPUSkinningClip clip = _clip;
		_time += time * _mono.movieSpeedPercent * _mono.MotionSpeed(clip.name);
		int from = _frame;
		_frame = clip.loop ? (int)(_time * clip.fps) : Math.Min((int)(_time * clip.fps), clip.frameCount - 1);
		for (int f = from + 1; f <= _frame; f++)
		{
			foreach (GPUSkinningAnimEvent e in clip.events)
			{
				if (e.frame == f % clip.frameCount && _mono.isDispathEvent && onAnimEvent != null)
				{
					onAnimEvent(this, e.eventId);
				}
			}
		}
	}
}

public class GPUSkinningPlayerMono : MonoBehaviour
{
	static readonly List<GPUSkinningPlayerMono> _enabled = new List<GPUSkinningPlayerMono>();
	public bool isDispathEvent;
	public Material mtrl;
	public float movieSpeedPercent = 1;
	public bool isIgnoreTimeScale { get; set; }
	[SerializeField]
	GPUSkinningClip[] clips = new GPUSkinningClip[0];
	GPUSkinningPlayer _player;
	readonly Dictionary<string, float> _motionSpeed = new Dictionary<string, float>();

	public GPUSkinningPlayer Player
	{
		get
		{
			if (_player == null)
			{
				_player = new GPUSkinningPlayer(this);
			}
			return _player;
		}
	}

	public void Init()
	{
		if (mtrl == null)
		{
			mtrl = new Material(Shader.Find("GPUSkinning/GPUSkinning_Unlit"));
		}
	}

	public void SetMotionSpeed(string motion, float speed)
	{
		lock (_motionSpeed)
		{
			_motionSpeed[motion] = speed;
		}
	}

	internal float MotionSpeed(string motion)
	{
		lock (_motionSpeed)
		{
			float speed;
			return _motionSpeed.TryGetValue(motion, out speed) ? speed : 1;
		}
	}

	internal GPUSkinningClip FindClip(string clipName)
	{
		return Array.Find(clips, c => c.name == clipName);
	}

	void OnEnable()
	{
		_enabled.Add(this);
	}

	void OnDisable()
	{
		_enabled.Remove(this);
	}

	// Advances every enabled player once a frame by the frame's time, scaled or not.
	public static void StaticUpdate()
	{
		foreach (GPUSkinningPlayerMono p in _enabled.ToArray())
		{
			p.Player.Advance(p.isIgnoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime);
		}
	}
}
