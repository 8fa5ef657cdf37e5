/*
 * Plays a minimal Animator-based character. PlayerMotion writes the motion as an integer into the
 * curMotion parameter of every animator and fires in/out callbacks on a real change. Update resets
 * that parameter to -1 once the first animator's current clip matches, then steps toward the
 * target set by MoveTo: it turns, accelerates and runs until close enough, then snaps, stands and
 * calls onMoveEnd. Vector3.zero serves as the no-target marker throughout.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// Description:只是用来实现最简单的动画
/// </summary>
public class SiegeSimpleAnimatorControl : MonoBehaviour 
{
	public AudioClip[] audios;
	[System.NonSerialized]
	public object parmSelf;
	[System.NonSerialized]
	public Action<object, SiegeSimpleAnimatorControl> onMoveEnd;
	public Animator[] _anims;

	/// <summary>
	/// 是否忽略Time.timeScale
	/// </summary>
	private bool _isIgnoreTimeScale;
	public bool isIgnoreTimeScale
	{
		get { return _isIgnoreTimeScale; }

		// Switches every animator between scaled and unscaled updating, and Update uses the
		// matching delta time for movement.
		set
		{
			_isIgnoreTimeScale = value;
			foreach (Animator skeletonAnimation in _anims)
			{
				if (_isIgnoreTimeScale)
				{
					skeletonAnimation.updateMode = AnimatorUpdateMode.UnscaledTime;
				}
				else
				{
					skeletonAnimation.updateMode = AnimatorUpdateMode.Normal;
				}
			}
		}
	}

	public string curMotionName
	{
		get
		{
			// Returns the name of the first animator's current clip on layer 0, or stand if the
			// lookup fails. Clip names must match SiegeMotionType names for the Enum.Parse calls
			// that rely on this.
			try
			{
				return _anims[0].GetCurrentAnimatorClipInfo(0)[0].clip.name;
			}
			catch (Exception)
			{
				return SiegeMotionType.stand.ToString();
			}
		}
	}

	/// <summary>
	/// Movement adds _moveSpeed/1000 units per Update along the direction, times timeScale unless
	/// ignoring it. The arrival radius scales by maxMoveMovieSpeed/400, so it is 0.3 at 400 and 0.6
	/// at 800.
	/// </summary>
	[System.NonSerialized]
	public float maxMoveMovieSpeed = 800f;
	[System.NonSerialized]
	public float normalMoveMovieSpeed = 400f;
	/// <summary>
	/// With the default 999, the lerp factor time*999 passes 1 at normal frame times, so speed
	/// jumps straight to maxMoveMovieSpeed.
	/// </summary>
	[System.NonSerialized] public float moveSpeedDampTime = 999f;

	private float _moveSpeed = 0;

	//动作播放的状态量触发方法
	private Dictionary<SiegeMotionType, Action<GameObject>> _onMotionIn = new Dictionary<SiegeMotionType, Action<GameObject>>();

	private Dictionary<SiegeMotionType, Action<GameObject>> _onMotionOut = new Dictionary<SiegeMotionType, Action<GameObject>>();
	
	private Vector3 _moveTargetPos = Vector3.zero;
	private float _endDistanceCheck = 0.3f;
	private float _turnSmoothing = 5f;

	private void Awake()
	{

	}

	void Start () {
	
	}

	/// <summary>
	/// StartUp and Shutdown toggle this component and every animator together, pausing or resuming
	/// both Update and animation.
	/// </summary>
	public void StartUp()
	{
		enabled = true;
		foreach(Animator animator in _anims)
		{
			animator.enabled = true;
		}
	}

	public void Shutdown()
	{
		enabled = false;
		foreach(Animator animator in _anims)
		{
			animator.enabled = false;
		}
	}

    public void PlayerMotion(SiegeMotionType motion, bool isResetTime = false)
    {
	    string curAnimName = curMotionName;
	    SiegeMotionType curMotion = (SiegeMotionType)Enum.Parse(typeof(SiegeMotionType), curAnimName);
		// Requesting the motion already playing does nothing unless isResetTime is set; in that
		// case it only rewrites the parameter. Callbacks fire only when the motion changes.
		if (motion == curMotion && !isResetTime)
		{
			return;
		}

		foreach (Animator animator in _anims)
		{
			animator.SetInteger("curMotion", (int) motion);
		}
		if (motion != curMotion)
		{
			if (_onMotionOut.ContainsKey(curMotion))
			{
				_onMotionOut[curMotion](gameObject);
			}
			if (_onMotionIn.ContainsKey(motion))
			{
				_onMotionIn[motion](gameObject);
			}
		}
	}

	public void SetMotionInCallBack(SiegeMotionType motion,Action<GameObject> action)
	{
	    _onMotionIn[motion] = action;
	}

	public void SetMotionOutCallBack(SiegeMotionType motion, Action<GameObject> action)
	{
	    _onMotionOut[motion] = action;
	}

	


    /// <summary>
    /// 移动到目的地
    /// </summary>
    /// <param name="targetPosVec3"></param>
    /// <returns></returns>
    public bool MoveTo(Vector3 targetPosVec3)
	{
		// Returns false when the same target is given again, so callers can tell a new order
		// apart. The target is held at the current height so the distance check ignores Y.
		if(_moveTargetPos == targetPosVec3)
		{
			return false;
		}
		_moveTargetPos = targetPosVec3;
		_moveTargetPos.y = transform.position.y;
		return true;
	}

	public void StopMove()
	{
		// Does nothing when not moving, so stand is not forced repeatedly.
		if (_moveTargetPos == Vector3.zero)
		{
			return;
		}
		_moveSpeed = 0;
		_moveTargetPos = Vector3.zero;
		PlayerMotion(SiegeMotionType.stand);
	}

	// Update is called once per frame
	void Update () 
	{
	    string curAnimName = curMotionName;
	    SiegeMotionType curMotion = (SiegeMotionType)Enum.Parse(typeof(SiegeMotionType), curAnimName);
		// Once the first animator's clip matches the requested motion, curMotion is set to -1 on
		// every animator, marking the request as consumed.
		if (_anims[0].GetInteger("curMotion") == (int) curMotion)
		{
			foreach (Animator animator in _anims)
			{
				animator.SetInteger("curMotion", -1);
			}
		}

	    float time = isIgnoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		UpdateMoveToTarget(time);
	}

    private void OnDestroy()
    {
		_onMotionIn.Clear();
		_onMotionOut.Clear();
    }

	/// <summary>
	///  更新自己的移动逻辑表现
	/// </summary>
	/// <param name="time"></param>
	private void UpdateMoveToTarget(float time)
	{
		if (_moveTargetPos == Vector3.zero||time<=0)
		{
			return;
		}
		Vector3 dirVec = _moveTargetPos - transform.position;
		// On arrival within the scaled radius, the unit snaps onto the target and stands. The
		// target is cleared before onMoveEnd is called, so the callback may issue a new MoveTo.
		if (Vector3.Distance(transform.position, _moveTargetPos) < (_endDistanceCheck*(maxMoveMovieSpeed/400f)))
		{
			transform.position = _moveTargetPos;
			PlayerMotion(SiegeMotionType.stand);
			_moveTargetPos = Vector3.zero;
			if (onMoveEnd != null)
				onMoveEnd(parmSelf,this);
			return;
		}
		//下次计算位置
		Vector3 dirPlayVec2 = new Vector3(dirVec.x, 0f, dirVec.z);
		Quaternion lookAtRotation = Quaternion.LookRotation(dirPlayVec2, Vector3.up);
		// Turns gradually, covering _turnSmoothing*time of the remaining angle each frame, about
		// 8% at 60 fps.
		transform.rotation = Quaternion.Lerp(transform.rotation, lookAtRotation, _turnSmoothing * time);

		_moveSpeed = Mathf.Lerp(_moveSpeed, maxMoveMovieSpeed, time*moveSpeedDampTime);
		UpdateRunMotion(time);
		transform.position = transform.position + Vector3.Normalize(dirVec) * _moveSpeed * (isIgnoreTimeScale?1:GameFrameWork.TimeUtil.timeScale) /1000f;
	}

	private void UpdateRunMotion(float time)
	{
		if (_anims != null)
		{
			string motion = SiegeMotionType.run.ToString();
			bool isNeedChange = false;
			foreach (Animator animator in _anims)
			{
				if (!isNeedChange && curMotionName != motion)
				{
					isNeedChange = true;
				}
				// Run clip speed is the move speed relative to normalMoveMovieSpeed, so 800
				// against 400 plays run at double speed. If the current clip is not run, one
				// switch to run follows the loop.
				animator.SetFloat("runMotionSpeed", _moveSpeed/normalMoveMovieSpeed);
			}
			if (isNeedChange)
			{
				PlayerMotion(SiegeMotionType.run);
			}
		}
	}
}
