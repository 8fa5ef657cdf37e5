// Stand-in for the GPU skinning plug-in (project fork): GPUSkinningPlayerMono and GPUSkinningPlayer.
// Nothing is drawn and clips carry no events; a player keeps its clip, play state, start time and
// property block. The members the siege worker thread calls touch no engine API.
using System.Collections.Generic;
using UnityEngine;

public class GPUSkinningPlayer
{
	public delegate void OnAnimEvent(GPUSkinningPlayer player, int eventId);
	public event OnAnimEvent onAnimEvent;

	public MaterialPropertyBlock mpb = new MaterialPropertyBlock();
	public bool isAlwayUpdateMaterialProperty { get; set; }
	public string PlayingClipName { get; private set; }
	public bool IsPlaying { get; private set; }
	public float timeDiff { get; private set; }

	// timeDiff: the clip's start offset in seconds; -1 lets the player pick its own (0).
	public void Play(string clipName, bool isResetTime, float timeDiff)
	{
		if (isResetTime || clipName != PlayingClipName)
		{
			this.timeDiff = timeDiff >= 0 ? timeDiff : 0;
		}
		PlayingClipName = clipName;
		IsPlaying = true;
	}
}

public class GPUSkinningPlayerMono : MonoBehaviour
{
	public bool isDispathEvent;
	public Material mtrl;
	public float movieSpeedPercent = 1;
	public bool isIgnoreTimeScale { get; set; }
	GPUSkinningPlayer _player;
	readonly Dictionary<string, float> _motionSpeed = new Dictionary<string, float>();

	public GPUSkinningPlayer Player
	{
		get
		{
			if (_player == null)
			{
				_player = new GPUSkinningPlayer();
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

	// The real plug-in advances and draws every player here once a frame; the stand-in has nothing to draw.
	public static void StaticUpdate()
	{
	}
}
