/*
 * Drives a siege unit's Animators, hit flash, facing and death for the army behaviour base class.
 * UpdateAnim and UpdateRunMotion only record pending requests. CustomUpdate then reads the playing
 * clip name, applies any pending motion or run-speed change to every Animator, fires the
 * registered leave and enter callbacks, and fades the hit colour on the skin materials. Facing is
 * split the same way: UpdateThreadAttackRotation computes a rotation and sets a flag, and
 * UpdateAttackRotation applies it. After death, DeadThreadUpdate adds up time, and DeadUpdate
 * first sinks the unit and then destroys it.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class SiegeCompatibleAnimatorBehavior : SiegeArmyBehaviorBase
{
    /// <summary>
    /// Shared by all instances. It is looked up on the first Light(true) call and reused
    /// afterwards.
    /// </summary>
    private static Shader _lightShader = null;
    public AudioClip[] audios;

    /// <summary>
    /// 受到攻击闪动时的Shader颜色名称 
    /// </summary>
    [System.NonSerialized]
    public string hitShaderColorName = "_Color";

    /// <summary>
    /// 受到攻击颜色变暗时Shader颜色名称
    /// </summary>
    [System.NonSerialized]
    public string receiveLightShaderName = "_IsReceiveLight";

    /// <summary>
    /// 受击反馈时间
    /// </summary>
    [System.NonSerialized]
    public float hitEffectTime = .2f;

    /// <summary>
    /// 受打击时颜色
    /// </summary>
    [System.NonSerialized]
    public Color hitColor = Color.red;

    /// <summary>
    /// 原始颜色
    /// </summary>
    private Color _initColor = Color.white;

    /// <summary>
    /// Seconds since the last hit, counted in unscaled time, so the flash runs at the same speed
    /// under slow motion or pause.
    /// </summary>
    private float _getHitEffectTimeCount = 0;
    private bool _isGetHit = false;
    private bool _isNeedColorChange = false;

    //当前颜色
    private Color _curColor = Color.white;

    /// <summary>
    /// Animators driven together. Index 0 is the reference for the current clip name and the
    /// curMotion parameter.
    /// </summary>
    public Animator[] _anims;
    /// <summary>
    /// Parallel arrays filled in Awake: each renderer's material instance and its original shader,
    /// which Light(false) restores.
    /// </summary>
    private SkinnedMeshRenderer[] _skinRenderers;
    protected Material[] _skinMaterials;
    private Shader[] _skinShaders;

    //移动目标战斗朝向,直接看向这个点
    [HideInInspector]
    public Vector3 lookAtTarget = Vector3.zero;

    public float deadDirAngle = 90;                /*死亡随机角*/
    public float deadFlyDistance = 0.15f;          /*死亡击飞随机距离*/
    public float deadDownYPos = -5f;               /*死亡动作逐渐下沉逐渐沉下高度的偏移值*/
    public float deadDestoryTime = 10f;            /*死亡动作下沉时长*/
    private bool _isDeadMove = false;
    private float _deadTime = 0;

    /// <summary>
    /// Pending change written by UpdateAnim or UpdateRunMotion and applied in CustomUpdate. A
    /// _curMotionSpeed of -1 means the Animator speed is left as it is.
    /// </summary>
    private bool _isChangingMotion;
    private SiegeMotionType _curMotionChange;
    private bool _isResetTime;
    /// <summary>
    /// Name of the clip playing on the first Animator's base layer. CustomUpdate refreshes it, and
    /// it is compared to SiegeMotionType names.
    /// </summary>
    private string _curMotionString;
    private float _curMotionSpeed = -1f;
    private bool _isIgnoreTimeScale;

    /// <summary>
    /// 是否忽略时间缩放
    /// </summary>
    public override bool isIgnoreTimeScale
    {
        get
        {
            return _isIgnoreTimeScale;
        }
        set
        {
            // Ignored once the unit is dead, so the update mode no longer changes.
            if (_isDead)
                return;

            _isIgnoreTimeScale = value;

            foreach (Animator anim in _anims)
            {
                if (_isIgnoreTimeScale)
                    anim.updateMode = AnimatorUpdateMode.UnscaledTime;
                else
                    anim.updateMode = AnimatorUpdateMode.Normal;
            }
        }
    }

    public override float moviePlaySpeed
    {
        get
        {
            // Reports the first Animator's speed, or 1 when there are no Animators.
            return _anims != null && _anims.Length > 0 ? _anims[0].speed : 1f;
        }
        set
        {
            if(_anims == null || _isDead)
                return;

            foreach (Animator anim in _anims)
            {
                anim.speed = value;
            }
        }
    }
    
    /// <summary>
    /// Run-speed update pending for CustomUpdate, and the speed value it will write.
    /// </summary>
    private bool _isUpdateRunSpeed;
    private float _curRunSpeed;

    /// <summary>
    /// Factor on the run animation speed: a unit moving at its maximum speed plays the run clip at
    /// this rate.
    /// </summary>
    private float _maxMoveMovieSpeed = 1f;
    public override float maxMoveMovieSpeed
    {
        set
        {
            _maxMoveMovieSpeed = value;
        }
    }


    protected override void Awake()
    {
        base.Awake();

        _isBaseArmy = false;

        // Reading .material gives each renderer its own copy, so colour and shader changes affect
        // only this unit.
        _skinRenderers = GetComponentsInChildren<SkinnedMeshRenderer>();
        _skinMaterials = new Material[_skinRenderers.Length];
        _skinShaders = new Shader[_skinRenderers.Length];
        for (int i = 0; i < _skinRenderers.Length; i++)
        {
            Material curMat = _skinRenderers[i].material;
            _skinMaterials[i] = curMat;
            _skinShaders[i] = curMat.shader;
        }
    }

    /// <summary>
    /// 播放动作
    /// </summary>
    protected void PlayerMotion(SiegeMotionType motion, bool isResetTime=false)
    {
        // Enum.Parse throws when the clip name is not a SiegeMotionType member; called from
        // CustomUpdate, that exception ends up in its catch.
        string curMotion = _curMotionString;
        SiegeMotionType motionType = (SiegeMotionType)System.Enum.Parse(typeof(SiegeMotionType), curMotion);
        // The same motion without a reset does nothing. With isResetTime, the parameter is written
        // again but no callbacks fire.
        if (motion == motionType && !isResetTime)
        {
            return;
        }
        foreach (Animator anim in _anims)
        {
            // CustomUpdate sets curMotion back to -1 once the first Animator's clip matches the
            // requested motion.
            anim.SetInteger("curMotion", (int)motion);
        }


        if (motion != motionType)
        {
            // On a real change, the leave callback for the old motion runs before the enter
            // callback for the new one. Both receive parmSelf and this unit.
            if (_onMotionOut.ContainsKey(motionType))
            {
                _onMotionOut[motionType](parmSelf,this);
            }
            if (_onMotionIn.ContainsKey(motion))
            {
                _onMotionIn[motion](parmSelf,this);
            }
        }
    }

    /// <summary>
    /// At most one callback per motion, because the setters overwrite the entry. Both tables are
    /// cleared in OnDestroy.
    /// </summary>
    private Dictionary<SiegeMotionType, System.Action<object, SiegeArmyBehaviorBase>> _onMotionIn = new Dictionary<SiegeMotionType, System.Action<object, SiegeArmyBehaviorBase>>();
    private Dictionary<SiegeMotionType, System.Action<object, SiegeArmyBehaviorBase>> _onMotionOut = new Dictionary<SiegeMotionType, System.Action<object, SiegeArmyBehaviorBase>>();

    public void SetMotionInCallBack(SiegeMotionType motion, System.Action<object, SiegeArmyBehaviorBase> action)
    {
        _onMotionIn[motion] = action;
    }

    public void SetMotionOutCallBack(SiegeMotionType motion, System.Action<object, SiegeArmyBehaviorBase> action)
    {
        _onMotionOut[motion] = action;
    }

    /// <summary>
    /// 该兵种独立更新方法
    /// </summary>
    public override void CustomUpdate()
    {
        // Any exception in this block silently skips the rest of the step, for example _anims[0]
        // with no Animators or no clip on layer 0.
        try
        {
            base.CustomUpdate();

            _curMotionString = _anims[0].GetCurrentAnimatorClipInfo(0)[0].clip.name;
            // Once the playing clip matches the requested curMotion, the request is cleared to -1
            // on every Animator. For example, if run was requested and the run clip is now
            // playing, the next pass writes -1.
            if (_anims[0].GetInteger("curMotion")==(int)GetCurMotionType())
            {
                foreach (Animator anim in _anims)
                {
                    anim.SetInteger("curMotion",-1);
                }
            }

            // A pending motion change takes priority over a pending run-speed update and discards
            // it. That speed is then written only after a later UpdateRunMotion.
            if (_isChangingMotion)
            {
                PlayerMotion(_curMotionChange,_isResetTime);
                // Only a non-negative movieSpeedPercent from UpdateAnim overrides the Animator
                // speed.
                if (_curMotionSpeed >= 0)
                {
                    foreach (Animator anim in _anims)
                    {
                        anim.speed = _curMotionSpeed;
                    }
                }
                _isResetTime = false;
                _isChangingMotion = false;
                _isUpdateRunSpeed = false;
                _curMotionSpeed = -1;
            }
            else if (_isUpdateRunSpeed)
            {
                foreach (Animator anim in _anims)
                {
                    anim.SetFloat("runMotionSpeed", _curRunSpeed);
                }
                _isUpdateRunSpeed = false;
            }

            // The flash rises and falls: the first half lerps from the initial colour to hitColor,
            // and the second half lerps back. With a hitEffectTime of 0.2, the colour is halfway
            // to red at 0.05 s and fully red at 0.1 s. At 0.15 s it is halfway back, and from 0.2
            // s the original colour is restored and the flash ends.
            if (_isGetHit)
            {
                //使子弹击中敌人时时敌人短暂颜色变暗
                _getHitEffectTimeCount += Time.unscaledDeltaTime;
                float halfHitTime = hitEffectTime / 2;
                if (_getHitEffectTimeCount >= hitEffectTime)
                {
                    _curColor = _initColor;
                    _isGetHit = false;
                }
                else if (_getHitEffectTimeCount >= halfHitTime)
                {
                    _curColor = Color.Lerp(hitColor, _initColor, (_getHitEffectTimeCount - halfHitTime) / halfHitTime);
                }
                else
                {
                    _curColor = Color.Lerp(_initColor, hitColor, _getHitEffectTimeCount / halfHitTime);
                }

                // Writes the colour to every skin material under hitShaderColorName.
                for (int i = 0; i < _skinMaterials.Length; i++)
                {
                    _skinMaterials[i].SetColor(hitShaderColorName, _curColor);
                }
            }
        }
        catch (System.Exception)
        {
        }
    }

    protected override void Start()
    {
        base.Start();

        // Seeds the stored facing with the spawn rotation.
        _attackRotation = transform.rotation;
    }


    protected override void OnDestroy()
    {
        base.OnDestroy();
        _onMotionIn.Clear();
        _onMotionOut.Clear();
    }

    /// <summary>
    /// 获得打击状态
    /// </summary>
    public override void GetHitEffect()
    {
        base.GetHitEffect();
        // Restarts the flash from zero, so a hit during a flash starts it over.
        _isGetHit = true;
        _getHitEffectTimeCount = 0;
    }

    public override void UpdateAnim(SiegeMotionType motionType, bool isResetTime, float movieSpeedPercent=-1)
    {
        base.UpdateAnim(motionType, isResetTime, movieSpeedPercent);

        // The base class still receives the update when the unit is dead, but no animation change
        // is queued.
        if (_isDead)
            return;
        if (_anims != null)
        {
            string newMotionStr = motionType.ToString();

            // A change is queued only when the motion differs from the playing clip's name or a
            // restart is asked for.
            if (isResetTime || newMotionStr!=_curMotionString)
            {
                _curMotionChange = motionType;
                _isResetTime = isResetTime;
                _isChangingMotion = true;
                _curMotionSpeed = movieSpeedPercent;
            }
            // On death with an impact tween and a positive fly distance, the unit turns by a
            // random yaw within ±deadDirAngle/2 (±45° by default). The tween then restarts
            // linearly with the end value -forward × deadFlyDistance along the new facing.
            if (motionType == SiegeMotionType.die && null != _impactTween && deadFlyDistance > 0)
            {
                this.transform.Rotate(new Vector3(0,Random.Range(-deadDirAngle/2,deadDirAngle/2),0));
                _impactTween.tween.SetEase(Ease.Linear);
                _impactTween.endValueV3 = -transform.forward * deadFlyDistance;
                _impactTween.DORestart(true);
            }
        }
    }

    protected override void UpdateRunMotion(float curSpeed, float maxSpeed, float time)
    {
        base.UpdateRunMotion(curSpeed, maxSpeed, time);

        if (_anims != null)
        {
            _isUpdateRunSpeed = true;
            string newMotionStr = SiegeMotionType.run.ToString();

            // The run animation speed is the share of maximum speed times _maxMoveMovieSpeed. For
            // example, a speed of 3 out of 6 with a factor of 1 gives 0.5.
            _curRunSpeed = (curSpeed / maxSpeed) * _maxMoveMovieSpeed;

            // The run motion is queued only when the run clip is not already playing. The speed
            // update is flagged either way.
            bool isNeedChange = false;
            if (!isNeedChange && _curMotionString != newMotionStr)
                isNeedChange = true;

            if (isNeedChange)
            {
                _curMotionChange = SiegeMotionType.run;
                _isResetTime = false;
                _isChangingMotion = true;
                _curMotionSpeed = -1;
            }
        }
    }

    public override void Light(bool isLight)
    {
        // true switches every skin material to the shared unlit shader. false gives each material
        // back its own original shader.
        for (int i = 0; i < _skinMaterials.Length; i++)
        {
            Material mat = _skinMaterials[i];

            if (isLight)
            {
                if (null == _lightShader)
                {
                    _lightShader = Shader.Find("Mobile/Unlit (Supports Lightmap)");
                }
                mat.shader = _lightShader;
            }
            else
            {
                mat.shader = _skinShaders[i];
            }
        }
    }

    /// <summary>
    /// Only the Animators' own GameObjects change layer, since setting a layer does not affect
    /// child objects.
    /// </summary>
    public override void ChangeLayer(int layerIndex)
    {
        foreach (Animator anim in _anims)
        {
            anim.gameObject.layer = layerIndex;
        }
    }

    protected override void DeadUpdate()
    {
        base.DeadUpdate();

        // Time counts from death. After deadDestoryTime (10 s), the unit starts sinking to local Y
        // deadDownYPos over 4 s. After deadDestoryTime + 3 (13 s), the GameObject is destroyed.
        if (_deadTime > deadDestoryTime + 3)
        {
            Destroy(gameObject);
        }
        else if (_deadTime > deadDestoryTime && !_isDeadMove)
        {
            _isDeadMove = true;
            transform.DOLocalMoveY(deadDownYPos, 4f); 
        }
    }

    protected override void DeadThreadUpdate(float time)
    {
        base.DeadThreadUpdate(time);

        // Accumulates the time passed in, which DeadUpdate checks against deadDestoryTime.
        _deadTime += time;
    }

    protected override SiegeMotionType GetCurMotionType()
    {
        // Returns stand when there are no Animators or no clip name has been read yet. Otherwise
        // it parses the clip name the same way PlayerMotion does.
        if (_anims != null&&_anims.Length>0)
        {
            string curMotion = _curMotionString;
            if (string.IsNullOrEmpty(curMotion))
            {
                return  SiegeMotionType.stand;
            }
            return (SiegeMotionType)System.Enum.Parse(typeof(SiegeMotionType), curMotion);
        }
        return SiegeMotionType.stand;
    }

    public override void StopMove()
    {
        base.StopMove();
        // Drops any pending facing so the transform is not turned after stopping.
        _isNeedUpdateRotation = false;
    }

    /// <summary>
    /// 是否自动朝向
    /// </summary>
    public bool isAutoRotation = true;

    private Quaternion _attackRotation;
    private bool _isNeedUpdateRotation = false;

    /// <summary>
    /// 朝向目标反向
    /// </summary>
    public bool isReverseDir = false;

    /// <summary>
    /// Applies the facing computed in UpdateThreadAttackRotation.
    /// </summary>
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
        // Cleared first, so a facing is applied only when this pass computes a new one.
        _isNeedUpdateRotation = false;

        if (!isAutoRotation)
        {
            return;
        }

        base.UpdateThreadAttackRotation(time);

        // No facing is computed outside battle or when time is zero or negative.
        if (!SiegeBattleData.isBattling || time <= 0)
        {
            return;
        }
        bool isOpenLookAtTarget = false;
        Vector3 towards;
        // An explicit lookAtTarget takes priority and is always applied. Otherwise the unit faces
        // a living attack target only when it has no move target. For both targets, Vector3.zero
        // counts as unset.
        if (lookAtTarget != Vector3.zero)
        {
            isOpenLookAtTarget = true;
            towards = (lookAtTarget - myPos);
        }
        else if (_moveTargetPos == Vector3.zero && _attackTargetArmy != null && !_attackTargetArmy.isDead)
        {
            towards = (_attackTargetArmy.myPos - myPos);
        }
        else
        {
            return;
        }

        // Flattening to the ground plane keeps the rotation to yaw only. isReverseDir makes the
        // unit face directly away.
        towards.y = 0;
        if (isReverseDir)
        {
            towards = new Vector3(-towards.x, towards.y, -towards.z);
        }
        Quaternion faceToRot = Quaternion.LookRotation(towards, Vector3.up);
        // Turns smaller than 5° from _myRotation are skipped, except when facing lookAtTarget.
        if (Quaternion.Angle(faceToRot, _myRotation) >= 5 || isOpenLookAtTarget)
        {
            _isNeedUpdateRotation = true;
            _attackRotation = faceToRot;
        }
    }
}
