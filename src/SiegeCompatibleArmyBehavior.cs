/*
 * Drives a siege soldier whose look is made of DynamicBakeMesh children, gathered once in Awake
 * and always driven together. Motion requests from UpdateAnim and UpdateRunMotion are only
 * recorded in _curMotionChange and applied on the next CustomUpdate, which also fades the hit
 * tint. The overrides with Thread in their name only update fields (_deadTime, _attackRotation,
 * _isNeedUpdateRotation), and their counterparts DeadUpdate and UpdateAttackRotation then act on
 * the transform. Registered in/out callbacks fire only when the played motion name actually
 * changes.
 */
using System.Collections.Generic;
using DG.Tweening;
using DynamicMeshCombine;
using UnityEngine;
using System;
/// <summary>
/// Description:兼容老士兵形象模式
/// </summary>

public class SiegeCompatibleArmyBehavior : SiegeArmyBehaviorBase
{
    /// <summary>
    /// Property ids are cached from the two shader names by UpdateShaderName. Call it again after
    /// changing either name, or the ids keep pointing at the old properties.
    /// </summary>
    private int _hitShaderColorId;
    private int _receiveLightShaderId;

    [System.NonSerialized] public string hitShaderColorName = "_Color";
    [System.NonSerialized] public string receiveLightShaderName = "_IsReceiveLight";

    [System.NonSerialized] public float hitEffectTime = 0.2f;
    [System.NonSerialized] public Color hitColor = Color.red;

    /// <summary>
    /// The hit tint starts from this colour and fades back to it. It moves toward hitColor over the
    /// first half of hitEffectTime and back over the second half.
    /// </summary>
    private Color _initColor = Color.white;
    private float _getHitEffectTimeCount = 0;
    private bool _isGetHit = false;

    public UnityEngine.AudioClip[] audios;

    public bool isReverseDir;

    private bool _isIgnoreTimeScale;

    /// <summary>
    /// Callbacks are keyed by motion name (SiegeMotionType.ToString()) and called with parmSelf and
    /// this when PlayerMotion enters or leaves that motion. There is one per motion, and a later
    /// registration replaces the earlier one.
    /// </summary>
    private Dictionary<string, Action<object, SiegeArmyBehaviorBase>> _onMotionIn = new Dictionary<string, Action<object, SiegeArmyBehaviorBase>>();

    private Dictionary<string, Action<object, SiegeArmyBehaviorBase>> _onMotionOut = new Dictionary<string, Action<object, SiegeArmyBehaviorBase>>();

    private bool _isNeedColorChange = false;

    private DynamicBakeMesh[] _anims;

    public override bool isIgnoreTimeScale
    {
        get { return _isIgnoreTimeScale; }

        set
        {
            // Ignored once dead. Otherwise the value is pushed to every baked mesh so all parts
            // share one clock.
            if (_isDead)
            {
                return;
            }
            _isIgnoreTimeScale = value;
            foreach (DynamicBakeMesh dynamicBakeMes in _anims)
            {
                dynamicBakeMes.isIgnoreTimeScale = _isIgnoreTimeScale;
            }
        }
    }

    public override float moviePlaySpeed
    {
        set
        {
            if (_anims == null||_isDead)
            {
                return;
            }
            foreach (DynamicBakeMesh dynamicBakeMes in _anims)
            {
                dynamicBakeMes.movieSpeedPercent = value;
            }
        }

        get
        {
            // Reports the first mesh's speed, treating all meshes as sharing one value, and 1 when
            // there are none.
            if (_anims == null || _anims.Length<=0)
            {
                return 1f;
            }
            return _anims[0].movieSpeedPercent;
        }
    }

    /// <summary>
    /// Death tuning: the body turns by a random yaw within ±deadDirAngle/2 and is pushed back
    /// deadFlyDistance. After deadDestoryTime seconds it sinks toward local Y deadDownYPos over 4
    /// seconds, and it is destroyed once 3 more seconds have passed.
    /// </summary>
    public float deadDirAngle = 90f;
    public float deadFlyDistance = 0.15f;
    public float deadDownYPos = -5f;
    public float deadDestoryTime = 10f;

    private bool _isDeadMove = false;
    private float _deadTime = 0f;

    public bool isAutoRotation = true;

    /// <summary>
    /// Only a setter is provided. UpdateRunMotion multiplies the speed ratio by this, so a unit at
    /// full speed plays run at this rate.
    /// </summary>
    public override float maxMoveMovieSpeed
    {
        set { _maxMoveMovieSpeed = value; }
    }

    /// <summary>
    /// When not zero, this point replaces the attack target as what the unit turns to face.
    /// Vector3.zero means no override.
    /// </summary>
    [HideInInspector]
    public Vector3 lookAtTarget = Vector3.zero;

    protected override void Awake()
    {
        base.Awake();

        UpdateShaderName();

        _isBaseArmy = false;

        // Meshes are gathered only here, so ones added later are not driven. Each mesh's animation
        // events route into OnAnimEvent.
        _anims = GetComponentsInChildren<DynamicBakeMesh>();
        foreach (DynamicBakeMesh dynamicBakeMesh in _anims)
        {
            dynamicBakeMesh.onAnimEvent += OnAnimEvent;
        }
    }

    private Color _curColor = Color.white;

    /// <summary>
    /// Motion queued by UpdateAnim or UpdateRunMotion and applied on the next CustomUpdate; null
    /// means nothing is pending. Only the latest request before that update is kept.
    /// </summary>
    private string _curMotionChange;
    private bool _isResetTime;

    private float _maxMoveMovieSpeed = 1f;

    public void UpdateShaderName()
    {
        _hitShaderColorId = Shader.PropertyToID(hitShaderColorName);
        _receiveLightShaderId = Shader.PropertyToID(receiveLightShaderName);
    }

    private void OnAnimEvent(DynamicBakeMesh player, string eventMsg)
    {
        // Event "1" returns the unit to stand at once. Every event, "1" included, is also
        // rebroadcast as "SiegeEventType_" plus the message, with this GameObject as sender.
        if (eventMsg == "1")
        {
            string motion = SiegeMotionType.stand.ToString();
            PlayerMotion(motion);
        }

        GameFrameWork.EventManager.instance.SendEvent("SiegeEventType_" + eventMsg, gameObject, null);
    }


    protected void PlayerMotion(string motion, bool isResetTime = false)
    {
        // The old name is read before switching so callbacks fire only on a real change. For
        // example, run to stand fires out(run) then in(stand), while stand to stand with
        // isResetTime only restarts the clip on every mesh.
        string curAnimName = _anims[0].curMotionName;

        foreach (DynamicBakeMesh dynamicBakeMesh in _anims)
        {
            dynamicBakeMesh.ChangeMotion(motion, isResetTime);
        }

        if (motion != curAnimName)
        {
            if (!string.IsNullOrEmpty(curAnimName) && _onMotionOut.ContainsKey(curAnimName))
            {
                _onMotionOut[curAnimName](parmSelf, this);
            }
            if (_onMotionIn.ContainsKey(motion))
            {
                _onMotionIn[motion](parmSelf, this);
            }
        }
    }

    public void SetMotionInCallBack(SiegeMotionType motion, System.Action<object, SiegeArmyBehaviorBase> action)
    {
        _onMotionIn[motion.ToString()] = action;
    }

    public void SetMotionOutCallBack(SiegeMotionType motion, System.Action<object, SiegeArmyBehaviorBase> action)
    {
        _onMotionOut[motion.ToString()] = action;
    }

    public override void CustomUpdate()
    {
        // Exceptions in the frame update are caught and dropped, so a failure ends this frame's
        // work without stopping later frames.
        try
        {
            base.CustomUpdate();
            if (_curMotionChange != null)
            {
                PlayerMotion(_curMotionChange, _isResetTime);
                _curMotionChange = null;
                _isResetTime = false;
            }

            if (_isGetHit)
            {
                // Unscaled time keeps the flash at hitEffectTime real seconds even when the game
                // is slowed or paused. With 0.2, the colour is halfway to hitColor at 0.05 s,
                // fully hitColor at 0.1 s and halfway back at 0.15 s; from 0.2 s it resets and
                // stops.
                _getHitEffectTimeCount += Time.unscaledDeltaTime;
                float halfHitEffectTime = hitEffectTime / 2f;
                if (_getHitEffectTimeCount >= hitEffectTime)
                {
                    _curColor = _initColor;
                    _isGetHit = false;
                }
                else if (_getHitEffectTimeCount >= halfHitEffectTime)
                {
                    _curColor = Color.Lerp(hitColor, _initColor, (_getHitEffectTimeCount - halfHitEffectTime) / halfHitEffectTime);
                }
                else
                {
                    _curColor = Color.Lerp(_initColor, hitColor, _getHitEffectTimeCount / halfHitEffectTime);
                }

                // Written to each mesh's material every frame while the effect runs; the last
                // write sets _initColor.
                foreach (var anim in _anims)
                {
                    anim.myMaterial.SetColor(_hitShaderColorId, _curColor);
                }
            }
        }
        catch (Exception)
        {

        }
    }

    protected override void Start()
    {
        base.Start();

        // Seeds the attack facing with the starting rotation, so UpdateAttackRotation has a valid
        // value before any target has been computed.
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
        base.GetHitEffect();

        // Restarts the fade from zero, so repeated hits keep the tint going.
        _isGetHit = true;
        _getHitEffectTimeCount = 0;
    }

    /// <summary>
    /// Shared by all instances; the unlit shader is looked up by name only on first use.
    /// </summary>
    private static Shader _lightShader = null;

    public override void UpdateAnim(SiegeMotionType motionType, bool isResetTime, float movieSpeedPercent = -1f)
    {
        base.UpdateAnim(motionType, isResetTime, movieSpeedPercent);
        if (_isDead)
        {
            return;
        }
        if (_anims == null)
        {
            return;
        }

        string motion = motionType.ToString();
        // A motion is queued only when it differs from the first mesh's current one or a restart
        // is requested, and the switch happens in CustomUpdate. A negative movieSpeedPercent
        // leaves playback speed untouched.
        if (isResetTime||motion !=_anims[0].curMotionName)
        {
            _curMotionChange = motion;
            _isResetTime = isResetTime;
        }
        if (movieSpeedPercent >= 0)
        {
            foreach (DynamicBakeMesh dynamicBakeMes in _anims)
            {
                dynamicBakeMes.movieSpeedPercent = movieSpeedPercent;
            }
        }
        // On death with an impact tween present, the unit turns a random yaw and the tween is
        // replayed toward deadFlyDistance behind its new facing. With the defaults, that is a turn
        // within ±45° and a 0.15 push.
        if (motionType == SiegeMotionType.die && _impactTween != null && deadFlyDistance > 0)
        {
            transform.Rotate(new Vector3(0f, UnityEngine.Random.Range(-deadDirAngle / 2f, deadDirAngle / 2f), 0f));
            _impactTween.tween.SetEase(Ease.Linear);
            _impactTween.endValueV3 = -transform.forward * deadFlyDistance;
            _impactTween.DORestart(true);
        }
    }

    protected override void UpdateRunMotion(float curSpeed, float maxSpeed, float time)
    {
        base.UpdateRunMotion(curSpeed, maxSpeed, time);
        if (_anims != null)
        {
            string motion = SiegeMotionType.run.ToString();
            // Run clip speed follows the movement ratio: curSpeed 2 of maxSpeed 4 with
            // _maxMoveMovieSpeed 1 plays at 0.5. The speed is set on each mesh at once, but the
            // switch to run is queued if any mesh is not already running.
            float runSpeed = curSpeed / maxSpeed * _maxMoveMovieSpeed;
            bool isNeedChange = false;
            foreach (DynamicBakeMesh dynamicBakeMesh in _anims)
            {
                if (dynamicBakeMesh.curMotionName != motion)
                {
                    isNeedChange = true;
                }
                dynamicBakeMesh.SetMotionSpeed(motion, runSpeed);
            }
            if (isNeedChange)
            {
                _curMotionChange = motion;
                _isResetTime = false;
            }
        }
    }

    public override void Light(bool isLight)
    {
        // Lighting on swaps every mesh material to the shared unlit shader, and off restores each
        // mesh's own myShader. Any exception ends the loop and is dropped.
        try
        {
            foreach (DynamicBakeMesh dynamicBakeMesh in _anims)
            {
                if (isLight)
                {
                    if (_lightShader == null)
                    {
                        _lightShader = Shader.Find("Mobile/Unlit (Supports Lightmap)");
                    }
                    dynamicBakeMesh.myMaterial.shader = _lightShader;
                }
                else
                {
                    dynamicBakeMesh.myMaterial.shader = dynamicBakeMesh.myShader;
                }
            }
        }
        catch (Exception)
        {
            
        }
    }

    public override void ChangeLayer(int layerIndex)
    {
        // Only the mesh objects change layer; this GameObject keeps its own.
        foreach (DynamicBakeMesh dynamicBakeMesh in _anims)
        {
            dynamicBakeMesh.gameObject.layer = layerIndex;
        }
    }

    protected override void DeadUpdate()
    {
        base.DeadUpdate();
        // _deadTime is advanced by DeadThreadUpdate. _isDeadMove makes the sink start only once.
        // With deadDestoryTime 10, sinking starts after 10 s and the object is destroyed after 13
        // s.
        if (_deadTime > deadDestoryTime+3f)
        {
            Destroy(gameObject);
            return;
        }
        else if (_deadTime > deadDestoryTime && !_isDeadMove)
        {
            _isDeadMove = true;
            transform.DOLocalMoveY(deadDownYPos, 4f);
            return;
        }
    }

    protected override void DeadThreadUpdate(float time)
    {
        base.DeadThreadUpdate(time);
        _deadTime += time;
    }

    protected override SiegeMotionType GetCurMotionType()
    {
        if (_anims != null && _anims.Length>0)
        {
            // The clip name must match a SiegeMotionType member name or Enum.Parse throws. An
            // empty name counts as stand.
            string curMotion = _anims[0].curMotionName;
            if (string.IsNullOrEmpty(curMotion))
            {
                return SiegeMotionType.stand;
            }
            return (SiegeMotionType) Enum.Parse(typeof (SiegeMotionType), curMotion);
        }
        return SiegeMotionType.stand;
    }

    public override void StopMove()
    {
        base.StopMove();

        // Drops any pending facing so a stopped unit is not turned by an old attack rotation.
        _isNeedUpdateRotation = false;
    }

    private Quaternion _attackRotation;
    private bool _isNeedUpdateRotation = false;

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
        // Cleared first so every early return leaves no rotation to apply; only a full computation
        // below sets it again.
        _isNeedUpdateRotation = false;
        if (!isAutoRotation)
        {
            return;
        }
        base.UpdateThreadAttackRotation(time);
        if (!SiegeBattleData.isBattling)
        {
            return;
        }
        if (time <= 0)
        {
            return;
        }
        Vector3 targetPos;
        // Priority goes to an explicit lookAtTarget. Otherwise the attack target is used, but only
        // while no move target is set and the target is alive.
        if (lookAtTarget != Vector3.zero)
        {
            targetPos = lookAtTarget - myPos;
        }
        else if (_moveTargetPos == Vector3.zero && _attackTargetArmy != null && !_attackTargetArmy.isDead)
        {
            targetPos = _attackTargetArmy.myPos - myPos;
        }
        else
        {
            return;
        }
        // Height is dropped so the unit only yaws. isReverseDir mirrors the direction
        // horizontally, for example (3,0,4) becomes (-3,0,-4).
        targetPos.y = 0f;

        if (isReverseDir)
        {
            targetPos.x = -targetPos.x;
            targetPos.z = -targetPos.z;
        }

        Quaternion lookAtRotation = Quaternion.LookRotation(targetPos, Vector3.up);
        _attackRotation = lookAtRotation;
        _isNeedUpdateRotation = true;
    }
}
