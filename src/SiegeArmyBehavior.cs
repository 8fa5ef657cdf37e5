/*
 * Drives a unit's GPU-skinned animation players and hit tint, layering visuals on top of the
 * movement and targeting logic inherited from SiegeArmyBehaviorBase. Awake collects every
 * GPUSkinningPlayerMono child, wires the shader-motion and animation-event callbacks, and writes
 * the starting tint, and from then on each player in _anims is kept in step. UpdateAnim and
 * UpdateRunMotion only queue a motion in _curMotionChange. CustomUpdate plays the queued motion
 * through PlayerMotion, which also fires the per-motion enter and leave callbacks. Facing follows
 * the same split: UpdateThreadAttackRotation computes _attackRotation and UpdateAttackRotation
 * copies it to the transform.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Prime31;
using DG.Tweening;
using GameFrameWork;
using UnityEngine.UI;
using SLua;

/// <summary>
/// 部队数组
/// </summary>
public class SiegeArmyBehavior : SiegeArmyBehaviorBase
{
    /// <summary>
    /// Property ids derived from hitShaderColorName and receiveLightShaderName by UpdateShaderName;
    /// they stay stale after a name change until that method runs again.
    /// </summary>
    int _hitShaderColorId;
    int _receiveLightShaderId;
    public AudioClip[] audios;
    public bool isReverseDir;
    /// <summary>
    /// Tint the hit flash starts from and fades back to; _curColor holds the value actually written
    /// each frame.
    /// </summary>
    private Color _initColor = Color.white;
    /// <summary>
    /// Seconds since the last GetHitEffect, counted with Time.unscaledDeltaTime so the flash length
    /// ignores game speed.
    /// </summary>
    float _getHitEffectTimeCount = 0;
    bool _isGetHit = false;
    bool _isNeedColorChange = false;
    
    /// <summary>
    /// Not serialized, so the inspector never overrides this default; call UpdateShaderName after
    /// changing it in code.
    /// </summary>
    [System.NonSerialized]
    public string hitShaderColorName = "_Color";
    [System.NonSerialized]
    public string receiveLightShaderName = "_IsReceiveLight";
    [HideInInspector]
    public Vector3 lookAtTarget = Vector3.zero;

    /// <summary>
    /// 动画对象
    /// </summary>
    protected GPUSkinningPlayerMono[] _anims;
    /// <summary>
    /// Guards DeadUpdate so the sinking tween is started only once.
    /// </summary>
    bool _isDeadMove;
    /// <summary>
    /// Seconds since death, summed by DeadThreadUpdate; Dead sets isIgnoreTimeScale before _isDead,
    /// so this counts unscaled time.
    /// </summary>
    float _deadTime;
    [System.NonSerialized]
    public float hitEffectTime = 0.2f;
    [System.NonSerialized]
    public Color hitColor = Color.red;
    /// <summary>
    /// 死亡方向角度
    /// </summary>
    public float deadDirAngle = 90;
    /// <summary>
    /// 死亡向后飘的距离
    /// </summary>
    public float deadFlyDistance = 0.15f;
    /// <summary>
    /// 死亡移动时的Y偏移
    /// </summary>
    public float deadDownYPos = -5f;
    /// <summary>
    /// Callbacks keyed by motion name; PlayerMotion fires _onMotionIn when a motion starts and
    /// _onMotionOut for the one it replaces; one callback per motion, a later registration replaces
    /// the earlier one.
    /// </summary>
    Dictionary<string, Action<object, SiegeArmyBehaviorBase>> _onMotionIn = new Dictionary<string, Action<object, SiegeArmyBehaviorBase>>();
    Dictionary<string, Action<object, SiegeArmyBehaviorBase>> _onMotionOut = new Dictionary<string, Action<object, SiegeArmyBehaviorBase>>();
    /// <summary>
    /// 死亡销毁时间
    /// </summary>
    public float deadDestoryTime = 10;
    /// <summary>
    /// Pending motion name; null means nothing is queued, and only the last request before
    /// CustomUpdate gets played.
    /// </summary>
    string _curMotionChange;
    bool _isResetTime;
    /// <summary>
    /// Facing computed by UpdateThreadAttackRotation; Start seeds it with the starting rotation.
    /// </summary>
    Quaternion _attackRotation;
    public bool isAutoRotation = true;
    /// <summary>
    /// Set only after a facing is computed; cleared at the start of each UpdateThreadAttackRotation
    /// and by StopMove.
    /// </summary>
    bool _isNeedUpdateRotation;
    bool _isIgnoreTimeScale;
    Color _curColor = Color.white;
    /// <summary>
    /// Animation speed percent used at full move speed; UpdateRunMotion scales it by the current
    /// speed ratio.
    /// </summary>
    float _maxMoveMovieSpeed = 1;

    public override bool isIgnoreTimeScale
    {
        get
        {
            return _isIgnoreTimeScale;
        }
        // Ignored after death so the value Dead set stays; otherwise pushed to every player.
        set
        {
            if (_isDead)
            {
                return;
            }
            _isIgnoreTimeScale = value;
            foreach (GPUSkinningPlayerMono anim in _anims)
            {
                anim.isIgnoreTimeScale = _isIgnoreTimeScale;
            }
        }
    }

    public override float moviePlaySpeed
    {
        get
        {
            // Reads the first player only, since all players are set together; 1 when there are
            // none.
            return _anims != null && _anims.Length > 0 ? _anims[0].movieSpeedPercent : 1;
        }
        set
        {
            // Ignored after death so the die animation's speed is left alone.
            if (_anims == null || _isDead)
            {
                return;
            }
            foreach (GPUSkinningPlayerMono anim in _anims)
            {
                anim.movieSpeedPercent = value;
            }
        }
    }

    public override float maxMoveMovieSpeed
    {
        set
        {
            _maxMoveMovieSpeed = value;
        }
    }

    protected override void Awake()
    {
        // Must run first: base.Awake fetches _shaderMotionControl, which is read just below.
        base.Awake();
        if (_shaderMotionControl != null)
        {
            _shaderMotionControl.onProtertyChange = OnShaderMotionChange;
            _shaderMotionControl.onGetProtertyValue = OnGetProtertyValue;
        }
        UpdateShaderName();
        _isBaseArmy = false;
		_anims = GetComponentsInChildren<GPUSkinningPlayerMono>();
        foreach (GPUSkinningPlayerMono anim in _anims)
        {
            // Init runs before Player is touched on each player.
            anim.Init();
            // Only players flagged this way forward events, so an event is not raised once per
            // player.
            if (anim.isDispathEvent)
            {
                anim.Player.onAnimEvent += OnAnimEvent;
            }
            // Seeds each property block with the current tint (white) before any hit flash.
            anim.Player.mpb.SetColor(_hitShaderColorId, _curColor);
        }
    }

    /// <summary>
    /// Answers ShaderMotionControl's value queries from the first player's material rather than its
    /// property block: colours through GetColor, "movieSpeedPercent" always as 1, anything else
    /// through GetFloat.
    /// </summary>
    object OnGetProtertyValue(ShaderPropertyType protertyType, int protertyId, string protertyName)
    {
        if (protertyType == ShaderPropertyType.Color)
            return _anims[0].mtrl.GetColor(protertyId);
        switch (protertyName)
        {
            case "movieSpeedPercent":
                return 1f;
            default:
                return _anims[0].mtrl.GetFloat(protertyId);
        }
    }

    /// <summary>
    /// Applies a value from ShaderMotionControl to every player: "movieSpeedPercent" goes to the
    /// players' speed instead of the shader, floats and colours go into each property block, and
    /// other property types are ignored. Convert.ToSingle accepts any boxed number, while a colour
    /// must arrive as a boxed Color or the cast throws.
    /// </summary>
    void OnShaderMotionChange(ShaderPropertyType protertyType, int protertyId, string protertyName, object shaderValue)
    {
        if (protertyName == "movieSpeedPercent")
        {
            foreach (GPUSkinningPlayerMono anim in _anims)
            {
                anim.movieSpeedPercent = Convert.ToSingle(shaderValue);
            }
            return;
        }
        switch (protertyType)
        {
            case ShaderPropertyType.Float:
                float floatVal = Convert.ToSingle(shaderValue);
                foreach (GPUSkinningPlayerMono anim in _anims)
                {
                    anim.Player.mpb.SetFloat(protertyId, floatVal);
                }
                break;
            case ShaderPropertyType.Color:
                Color colorVal = (Color)shaderValue;
                foreach (GPUSkinningPlayerMono anim in _anims)
                {
                    anim.Player.mpb.SetColor(protertyId, colorVal);
                }
                break;
        }
    }

    public void UpdateShaderName()
    {
        _hitShaderColorId = Shader.PropertyToID(hitShaderColorName);
        _receiveLightShaderId = Shader.PropertyToID(receiveLightShaderName);
    }

    void OnAnimEvent(GPUSkinningPlayer player, int eventId)
    {
        // Event id 1 returns the unit to stand; every event, including 1, is still broadcast, e.g.
        // id 3 is sent as "SiegeEventType_3" with this game object.
        if (eventId == 1)
        {
            string stand = SiegeMotionType.stand.ToString();
            PlayerMotion(stand);
        }
        EventManager.instance.SendEvent("SiegeEventType_" + eventId, this.gameObject, null);
    }

    protected void PlayerMotion(string motion, bool isResetTime = false)
    {
        float timeDiff = -1;
        // Read before Play, because playing changes the clip name.
        string lastName = _anims[0].Player.PlayingClipName;
        foreach (GPUSkinningPlayerMono anim in _anims)
        {
            // The first player plays with -1 and its resulting timeDiff is passed to the rest,
            // keeping all players at the same point of the clip.
            if (timeDiff >= 0)
            {
                anim.Player.Play(motion, isResetTime, timeDiff);
            }
            else
            {
                anim.Player.Play(motion, isResetTime, -1f);
                timeDiff = anim.Player.timeDiff;
            }
        }
        // Callbacks fire only on an actual clip change: the old clip's out callback runs first,
        // then the new clip's in callback, both given parmSelf.
        if (motion != lastName)
        {
            if (!string.IsNullOrEmpty(lastName) && _onMotionOut.ContainsKey(lastName))
            {
                _onMotionOut[lastName](parmSelf, this);
            }
            if (_onMotionIn.ContainsKey(motion))
            {
                _onMotionIn[motion](parmSelf, this);
            }
        }
    }

    public void SetMotionInCallBack(SiegeMotionType motion, Action<object, SiegeArmyBehaviorBase> action)
    {
        _onMotionIn[motion.ToString()] = action;
    }

    public void SetMotionOutCallBack(SiegeMotionType motion, Action<object, SiegeArmyBehaviorBase> action)
    {
        _onMotionOut[motion.ToString()] = action;
    }

    public override void CustomUpdate()
    {
        // Base runs first because it may call Attack, which queues a motion through UpdateAnim;
        // that motion is then played in the same frame.
        base.CustomUpdate();
        if (_curMotionChange != null)
        {
            PlayerMotion(_curMotionChange, _isResetTime);
            _isResetTime = false;
            _curMotionChange = null;
        }

        // Triangle blend, e.g. hitEffectTime 0.2 gives halfTime 0.1; at 0.05 s the tint is halfway
        // to hitColor, at 0.15 s halfway back, and at 0.2 s or later it resets and the flash ends.
        if (_isGetHit)
        {
            _getHitEffectTimeCount += Time.unscaledDeltaTime;

            float halfTime = hitEffectTime / 2;
            if (_getHitEffectTimeCount >= hitEffectTime)
            {
                _curColor = _initColor;
                _isGetHit = false;
            }
            else if (_getHitEffectTimeCount >= halfTime)
            {
                _curColor = Color.Lerp(hitColor, _initColor, (_getHitEffectTimeCount - halfTime) / halfTime);
            }
            else
            {
                _curColor = Color.Lerp(_initColor, hitColor, _getHitEffectTimeCount / halfTime);
            }

            foreach (GPUSkinningPlayerMono anim in _anims)
            {
                anim.Player.mpb.SetColor(_hitShaderColorId, _curColor);
            }
        }
    }

    protected override void Start()
    {
        base.Start();
        _attackRotation = transform.rotation;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        _onMotionIn.Clear();
        _onMotionOut.Clear();
    }

    public override void GetHitEffect()
    {
        // Restarts the flash from zero even if one is already running.
        base.GetHitEffect();
        _isGetHit = true;
        _getHitEffectTimeCount = 0;
    }

    public override void UpdateAnim(SiegeMotionType motionType, bool isResetTime, float movieSpeedPercent = -1)
    {
        base.UpdateAnim(motionType, isResetTime, movieSpeedPercent);
        // Dead calls this with die before it sets _isDead, so the die motion still gets through;
        // later calls are ignored.
        if (_isDead)
        {
            return;
        }
        if (_anims != null)
        {
            string motion = motionType.ToString();
            // Queues only when a restart is asked for or the clip differs, so repeated requests
            // for the playing clip keep its time.
            if (isResetTime || motion != _anims[0].Player.PlayingClipName)
            {
                _curMotionChange = motion;
                _isResetTime = isResetTime;
            }
            // A negative movieSpeedPercent (the default) leaves the players' speed unchanged.
            if (movieSpeedPercent >= 0)
            {
                foreach (GPUSkinningPlayerMono anim in _anims)
                {
                    anim.movieSpeedPercent = movieSpeedPercent;
                }
            }
            if (motionType == SiegeMotionType.die)
            {
                if (_impactTween != null && deadFlyDistance > 0)
                {
                    // Random yaw within plus or minus half of deadDirAngle, e.g. 90 gives -45 to
                    // 45 degrees, then a linear push backwards by deadFlyDistance.
                    transform.Rotate(new Vector3(0, UnityEngine.Random.Range(-deadDirAngle / 2, deadDirAngle / 2), 0));
                    _impactTween.tween.SetEase(DG.Tweening.Ease.Linear);
                    _impactTween.endValueV3 = -transform.forward * deadFlyDistance;
                    _impactTween.DORestart(true);
                }
            }
        }
    }

    protected override void UpdateRunMotion(float curSpeed, float maxSpeed, float time)
    {
        base.UpdateRunMotion(curSpeed, maxSpeed, time);
        if (_anims != null)
        {
            string motion = SiegeMotionType.run.ToString();
            // E.g. curSpeed 3, maxSpeed 4 and _maxMoveMovieSpeed 1.2 give 0.75 × 1.2 = 0.9.
            float movieSpeedPercent = curSpeed / maxSpeed * _maxMoveMovieSpeed;
            bool isNeedChangeMotion = false;
            foreach (GPUSkinningPlayerMono anim in _anims)
            {
                if (anim.Player.PlayingClipName != motion)
                {
                    isNeedChangeMotion = true;
                }
                anim.SetMotionSpeed(motion, movieSpeedPercent);
            }
            // The run clip is queued only if some player is not already playing it; the speed is
            // applied either way.
            if (isNeedChangeMotion)
            {
                _curMotionChange = motion;
                _isResetTime = false;
            }
        }
    }

    public override void Light(bool isLight)
    {
        foreach (GPUSkinningPlayerMono anim in _anims)
        {
            // Lit writes 0 and unlit writes 1 to the receive-light property.
            anim.Player.mpb.SetFloat(_receiveLightShaderId, isLight ? 0 : 1);
        }
    }

    public override void ChangeLayer(int layerIndex)
    {
        foreach (GPUSkinningPlayerMono anim in _anims)
        {
            // Changes only the players' objects, not this unit's root object.
            anim.gameObject.layer = layerIndex;
        }
    }

    protected override void DeadUpdate()
    {
        base.DeadUpdate();
        // E.g. deadDestoryTime 10: at 10 s the unit starts a 4-second move down to deadDownYPos,
        // and after 13 s it is destroyed.
        if (_deadTime > deadDestoryTime + 3)
        {
            Destroy(gameObject);
        }
        else if (_deadTime > deadDestoryTime && !_isDeadMove)
        {
            _isDeadMove = true;
            gameObject.transform.DOLocalMoveY(deadDownYPos, 4);
        }
    }

    protected override void DeadThreadUpdate(float time)
    {
        base.DeadThreadUpdate(time);
        _deadTime = _deadTime + time;
    }

    protected override SiegeMotionType GetCurMotionType()
    {
        if (_anims != null && _anims.Length > 0 && _anims[0].Player.IsPlaying)
        {
            // Clip names must match SiegeMotionType member names exactly, or Enum.Parse throws;
            // stand is returned when nothing is playing or the name is empty.
            string clipName = _anims[0].Player.PlayingClipName;
            if (string.IsNullOrEmpty(clipName))
            {
                return SiegeMotionType.stand;
            }
            return (SiegeMotionType)Enum.Parse(typeof(SiegeMotionType), clipName);
        }
        return SiegeMotionType.stand;
    }

    public override void StopMove()
    {
        base.StopMove();
        // Also drops any facing computed but not yet applied.
        _isNeedUpdateRotation = false;
    }

    protected override void UpdateAttackRotation()
    {
        base.UpdateAttackRotation();
        if (_isNeedUpdateRotation)
        {
            transform.rotation = _attackRotation;
        }
    }

    protected override void UpdateThreadAttackRotation(float time)
    {
        // Cleared first so a facing from a previous update is never applied twice.
        _isNeedUpdateRotation = false;
        if (!isAutoRotation)
        {
            return;
        }
        base.UpdateThreadAttackRotation(time);
        if (!SiegeBattleData.isBattling || time <= 0)
        {
            return;
        }
        bool isLookAt = false;
        Vector3 posDiff;
        // An explicit lookAtTarget wins; otherwise the unit faces its attack target only while it
        // has no move target and that target is alive; in every other case the facing is left as
        // is.
        if (lookAtTarget != Vector3.zero)
        {
            isLookAt = true;
            posDiff = lookAtTarget - myPos;
        }
        else if (_moveTargetPos == Vector3.zero && _attackTargetArmy != null && !_attackTargetArmy.isDead)
        {
            posDiff = _attackTargetArmy.myPos - myPos;
        }
        else
        {
            return;
        }
        // Flattened so only yaw changes; isReverseDir then flips the horizontal direction.
        posDiff.y = 0;
        if (isReverseDir)
        {
            posDiff.x = -posDiff.x;
            posDiff.z = -posDiff.z;
        }
        Quaternion rotation = Quaternion.LookRotation(posDiff, Vector3.up);
        _attackRotation = rotation;
        _isNeedUpdateRotation = true;
    }
}
