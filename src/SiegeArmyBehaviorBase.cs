/*
 * Runs a unit's battle behaviour: choosing an enemy unit, closing to attack range or surrounding
 * it, attacking on a cooldown, knock-back, death and celebration, with virtual hooks left for
 * animation and visuals. Work is split between ThreadUpdate, registered in Start through
 * SetUpdateFun, which works on cached state (_myPos, _myRotation, _moveTargetPos) and raises
 * flags, and CustomUpdate, which consumes those flags, writes the transform, starts attacks and
 * fires callbacks. InitTroop must run before the update paths, which dereference _myTroop. While
 * _isImpacting is set, both paths pause until ImpactEnd.
 */
using UnityEngine;
using System;
using DG.Tweening;
using System.Collections.Generic;
using System.Linq;
using SLua;


public class SiegeArmyBehaviorBase : ThreadMonoBehavior
{
    /// <summary>
    /// Shared by all units: in UpdateAttackState, once it returns true for a troop, the scan of
    /// attack targets stops after that troop.
    /// </summary>
    public static Func<SiegeTroopBase, bool> isPriorAttack;
    protected SiegeArmyBehaviorBase _attackTargetArmy;
    
    /// <summary>
    /// 是否死亡
    /// </summary>
    protected bool _isDead = false;
    protected SiegeTroopBase _myTroop;
    protected Vector3 _troopOffsetPos = Vector3.zero;
    protected DG.Tweening.DOTweenAnimation _impactTween;
    /// <summary>
    /// Hooks handed parmSelf and this unit; all are set to null in OnDestroy.
    /// </summary>
    public Action<object, SiegeArmyBehaviorBase> onAttack;
    public Action<object, SiegeArmyBehaviorBase> onDead;
    public Action<object, SiegeArmyBehaviorBase> onMoveEnd;
    public Action<object, SiegeArmyBehaviorBase, float> onImpact;
    public Action<object, SiegeArmyBehaviorBase> onImpactEnd;
    /// <summary>
    /// Picks the attack motion; when null, Attack uses SiegeMotionType.attack.
    /// </summary>
    public Func<object, SiegeArmyBehaviorBase, bool, SiegeMotionType> getAttackMotion;

    /// <summary>
    /// 部队冲击中
    /// </summary>
    protected bool _isImpacting = false;
    /// <summary>
    /// Current speed, eased toward the troop's speed while moving and reset to 0 by StopMove.
    /// </summary>
    float _moveSpeed = 0;
    [HideInInspector]
    public float minAttackDistance;
    [HideInInspector]
    public float maxAttackDistance;
    /// <summary>
    /// Seconds counted while standing or attacking; Attack resets it to 0, and InitTroop sets it
    /// very high so the first attack is not delayed.
    /// </summary>
    protected float _attackCDCount = 0;
    bool _isReadyCelebrate;
    /// <summary>
    /// Shared delay counter: movement and celebration wait until it reaches _curStupidTime, a
    /// random value between 0 and the troop's maxStupidTime that is re-rolled after each arrival or
    /// celebration.
    /// </summary>
    float _stupidTimeCount = 0;
    float _curStupidTime = 0;

    public bool isCanImpact = true;
    /// <summary>
    /// 角度从-90 ~180
    /// </summary>
    internal double besetAngle;
    /// <summary>
    /// While true the unit keeps heading to its surrounding point even when already in range;
    /// StopMove and arrival clear it.
    /// </summary>
    bool _isBeseting;
    /// <summary>
    /// Flags set by the ThreadUpdate path and consumed by CustomUpdate: apply position, raise
    /// onMoveEnd, apply rotation, re-roll the delay.
    /// </summary>
    bool _isMove = false;
    bool _isMoveEnd = false;
    protected bool _isAttack = false;
    bool _isRotation = false;
    bool _isRandom = false;
    protected ShaderMotionControl _shaderMotionControl;
    /// <summary>
    /// Motion cached in each ThreadUpdate so CustomUpdate can check for an attack without querying
    /// the players.
    /// </summary>
    SiegeMotionType _curMotion = SiegeMotionType.stand;
    public float moveSpeedDampTime = 2f;

    public virtual Transform[] hitPos
    {
        get
        {
            return null;
        }
    }

    public virtual float hitPosOffset
    {
        get
        {
            return 0;
        }
    }

    public SiegeArmyBehaviorBase attackTargetArmy
    {
        get
        {
            return _attackTargetArmy;
        }
    }

    public bool isDead
    {
        get
        {
            return _isDead;
        }
    }

    public SiegeTroopBase myTroop
    {
        get
        {
            return _myTroop;
        }
    }

    public Vector3 troopOffsetPos
    {
        get
        {
            return _troopOffsetPos;
        }
    }

    /// <summary>
    /// 忽略游戏速度
    /// </summary>
    public virtual bool isIgnoreTimeScale
    {
        get { return false; }
        set { }
    }

    public virtual float moviePlaySpeed
    {
        get { return 1; }
        set { }
    }

    public virtual float maxMoveMovieSpeed
    {
        set { }
    }

    public ShaderMotionControl shaderMotionControl
    {
        get
        {
            return _shaderMotionControl;
        }
    }

    /// <summary>
    /// Subclasses set this false; a target with it true is approached straight along z and never
    /// surrounded.
    /// </summary>
    protected bool _isBaseArmy = true;
    /// <summary>
    /// Vector3.zero means no move target, so the world origin cannot be a destination.
    /// </summary>
    protected Vector3 _moveTargetPos = Vector3.zero;
    /// <summary>
    /// Rotation lerp factor per second while moving.
    /// </summary>
    protected float _turnSmoothing = 5f;
    /// <summary>
    /// 每一秒能被攻击的次数
    /// </summary>
    [HideInInspector]
    public float attackCD = 1;
    protected Quaternion _myRotation;
    private Vector3 _myPos;
    public Vector3 myPos { get { return _myPos; } }
    /// <summary>
    /// Reused across searches to avoid allocating a new list each time.
    /// </summary>
    List<SiegeArmyBehaviorBase> _tempSearchTargetList = new List<SiegeArmyBehaviorBase>();
    [HideInInspector]
    public Vector3 tempMoveOffsetPos = Vector3.zero;

    public object parmSelf;

    /// <summary>
    /// Scratch 2D points on the x-z plane; _anglePos2 keeps its value between calls and is read
    /// again in the overlap step.
    /// </summary>
    Vector2 _anglePos1 = Vector2.zero;
    Vector2 _anglePos2 = Vector2.zero;
    protected virtual void Awake()
    {
        // Caches optional components; _impactTween and _shaderMotionControl may be null and are
        // checked before use.
        _shaderMotionControl = GetComponent<ShaderMotionControl>();
        _impactTween = GetComponent<DOTweenAnimation>();

        LuaItems node = GetComponent<LuaItems>();
        if (node != null)
        {
            parmSelf = node.luaTable;
        }
    }

    protected override void Start()
    {
        base.Start();
        // Seeds the cached position before ThreadUpdate first runs.
        UpdateCurPosition();
        SetUpdateFun(ThreadUpdate);
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        // Marks the unit dead so other units skip it as a target, then drops references and hooks.
        _isDead = true;
        _myTroop = null;
        _attackTargetArmy = null;
        onDead = null;
        onAttack = null;
        onMoveEnd = null;
        onImpact = null;
        onImpactEnd = null;
        getAttackMotion = null;
    }

    /// <summary>
    /// 0-1:坐标更新为此时
    /// </summary>
    public void UpdateCurPosition()
    {
        // Resyncs the cache after the transform is moved from outside, such as by the knock-back
        // tween.
        _myPos = transform.position;
    }

    public void UpdateCurRotation()
    {
        _myRotation = transform.rotation;
    }

    /// <summary>
    /// 初始化部队
    /// </summary>
    /// <param name="troop"></param>
    /// <param name="offsetPos"></param>
    public void InitTroop(SiegeTroopBase troop, Vector3 offsetPos)
    {
        // _myTroop is assigned first because the random delay reads maxStupidTime and StopMove
        // reads isCanMove.
        _myTroop = troop;
        _troopOffsetPos = offsetPos;
        _attackCDCount = 999999;
        _curStupidTime = UnityEngine.Random.Range(0, _myTroop.maxStupidTime);
        UpdateCurPosition();
        StopMove();
    }

    /// <summary>
    /// 0-2:移动到目标
    /// </summary>
    /// <param name="targetPosVec3">目标</param>
    public bool MoveTo(Vector3 targetPosVec3)
    {
        // Returns false when the troop cannot move, the unit is dead, or the target is unchanged;
        // y is flattened to the current height.
        if (!_myTroop.isCanMove)
        {
            return false;
        }
        if (_isDead)
        {
            return false;
        }
        if (_moveTargetPos == targetPosVec3)
        {
            return false;
        }
        _moveTargetPos = targetPosVec3;
        _moveTargetPos.y = _myPos.y;
        return true;
    }

    public virtual void StopMove()
    {
        // Does nothing when there is no target, so it is cheap to call repeatedly; a running unit
        // drops to stand at speed 1.
        if (!_myTroop.isCanMove || _moveTargetPos == Vector3.zero)
        {
            return;
        }
        _isBeseting = false;
        _moveSpeed = 0;
        _moveTargetPos = Vector3.zero;
        if (GetCurMotionType() == SiegeMotionType.run)
        {
            UpdateAnim(SiegeMotionType.stand, false, 1);
        }
    }

    public virtual void Light(bool isLight)
    {

    }

    public virtual void ChangeLayer(int layerIndex)
    {

    }

    /// <summary>
    /// 冲击
    /// </summary>
    /// <param name="distance"></param>
    /// <param name="impactCenter"></param>
    /// <param name="isDefaultImpact"></param>
    public virtual void Impact(float distance, Vector3 impactCenter, bool isDefaultImpact)
    {
        // The unit turns to face the centre on the flat plane, so the default tween pushes it
        // directly away; a custom onImpact replaces the tween only when isDefaultImpact is false.
        if (!isCanImpact || _isDead)
        {
            return;
        }
        _isImpacting = true;
        impactCenter.y = transform.position.y;
        transform.LookAt(impactCenter);
        if (!isDefaultImpact && onImpact != null)
        {
            onImpact(parmSelf, this, distance);
        }
        else
        {
            ImpactTween(distance);
        }
    }

    /// <summary>
    /// 冲击效果
    /// </summary>
    /// <param name="distance"></param>
    public void ImpactTween(float distance)
    {
        if (_impactTween != null)
        {
            // OutCirc makes the push fast at first and slow at the end, moving along -forward by
            // distance.
            _impactTween.tween.SetEase(Ease.OutCirc);
            _impactTween.endValueV3 = -transform.forward * distance;
            _impactTween.DORestart(true);
        }
    }

    public void ImpactEndCallBack()
    {
        // A custom handler replaces ImpactEnd, so it has to end the impact itself, or _isImpacting
        // stays set and both update paths stay paused.
        if (onImpactEnd != null)
        {
            onImpactEnd(parmSelf, this);
        }
        else
        {
            ImpactEnd();
        }
    }

    public void ImpactEnd()
    {
        // Cleared even when dead so DeadUpdate can run.
        _isImpacting = false;
        if (_isDead)
        {
            return;
        }
        // Resyncs from the transform the tween moved, so the next move step does not snap the unit
        // back.
        UpdateCurPosition();
        UpdateAnim(SiegeMotionType.stand, false, 1);
    }

    public virtual void UpdateAnim(SiegeMotionType motionType, bool isResetTime, float movieSpeedPercent = -1)
    {
    }

    protected virtual void UpdateRunMotion(float moveSpeedDamp, float maxSpeed, float time)
    {
    }

    /// <summary>
    /// 0-3:搜索目标
    /// </summary>
    /// <param name="targetList"></param>
    public virtual void SearchAttackTarget(List<SiegeArmyBehaviorBase> targetList)
    {
        if (_isDead)
        {
            return;
        }
        // Picks the first living army its own troop is not already attacking, falls back to the
        // first living one, or null; e.g. [dead A, attacked B, free C] gives C.
        SiegeArmyBehaviorBase target = null;
        foreach (SiegeArmyBehaviorBase attackTargetArmy in targetList)
        {
            if (attackTargetArmy.isDead)
            {
                continue;
            }
            if (target == null)
            {
                target = attackTargetArmy;
            }
            if (!_myTroop.IsArmyAttacking(attackTargetArmy))
            {
                target = attackTargetArmy;
                break;
            }
        }
        _attackTargetArmy = target;
        myTroop.ConfigBesetAngle(this);
    }

    public void Attack(bool isSkill)
    {
        if (_isDead)
        {
            return;
        }
        // Clears any move, resets the cooldown, and plays with a time reset so a repeated attack
        // restarts its clip.
        StopMove();
        _attackCDCount = 0;
        SiegeMotionType motion;
        if (getAttackMotion != null)
        {
            motion = getAttackMotion(parmSelf, this, isSkill);
        }
        else
        {
            motion = SiegeMotionType.attack;
        }
        UpdateAnim(motion, true);
        if (onAttack != null)
        {
            onAttack(parmSelf, this);
        }
    }

    public void Celebrate()
    {
        if (_isDead)
        {
            return;
        }
        // Only arms the celebration; ThreadUpdate calls DoCelebrate once the unit is standing.
        _isReadyCelebrate = true;
    }

    void DoCelebrate(float time)
    {
        if (!_isReadyCelebrate)
        {
            return;
        }
        // Waits out the random delay so a troop's units do not all celebrate at once.
        if (_stupidTimeCount < _curStupidTime)
        {
            _stupidTimeCount += time;
            return;
        }
        StopMove();
        UpdateAnim(SiegeMotionType.win, false);
        _isReadyCelebrate = false;
        _stupidTimeCount = 0;
        _isRandom = true;
    }

    public void CancleCelebrate()
    {
        // Reset time so the stand clip restarts cleanly from the win motion.
        UpdateAnim(SiegeMotionType.stand, true);
        _isReadyCelebrate = false;
    }

    public void DamageHandler(float damageNum, Vector3 impactCenter, float impactForce, bool isDefaultImpact)
    {
        // Damage applies first; knock-back follows only if the unit survived, still has a troop,
        // and impactCenter is non-zero, which means no impact.
        GetHitHandler(damageNum);
        if (_isDead || _myTroop == null || impactCenter == Vector3.zero)
        {
            return;
        }
        Impact(impactForce, impactCenter, isDefaultImpact);
    }

    void GetHitHandler(float damageNum)
    {
        // The flash plays even when the unit is already dead or has no troop; the troop decides
        // whether the hit kills.
        GetHitEffect();
        if (_isDead || _myTroop == null)
        {
            return;
        }
        bool isDead = _myTroop.DamageHandler(damageNum, this);
        if (isDead)
        {
            Dead();
        }
    }

    public virtual void GetHitEffect()
    {
    }

    public void Dead()
    {
        if (_isDead)
        {
            return;
        }
        // Order matters: isIgnoreTimeScale and the die motion are set before _isDead, because the
        // subclass ignores both once dead.
        GetHitEffect();
        isIgnoreTimeScale = true;
        object armyId = ((LuaTable)myTroop.parmSelf)["unitId"];
        UpdateAnim(SiegeMotionType.die, true);
        _isDead = true;
        if (onDead != null)
        {
            onDead(parmSelf, this);
        }
        // Dropped after onDead so the hook can still read the troop and target.
        _attackTargetArmy = null;
        _myTroop = null;
    }

    protected virtual SiegeMotionType GetCurMotionType()
    {
        return SiegeMotionType.stand;
    }

    protected virtual void DeadUpdate()
    {
    }

    protected virtual void DeadThreadUpdate(float time)
    {
    }

    public override void CustomUpdate()
    {
        base.CustomUpdate();
        if (_shaderMotionControl != null)
        {
            // Runs before the impact and death checks, so shader motions keep animating in every
            // state.
            _shaderMotionControl.UpdateMotion();
        }
        if (_isImpacting)
        {
            return;
        }
        if (_isDead)
        {
            DeadUpdate();
            return;
        }
        // While an attack clip plays, targeting and movement are frozen and only rotation is
        // applied.
        if (!IsAttackMotion(_curMotion))
        {
            UpdateAttackState();
            UpdateMoveToTarget();
        }
        UpdateAttackRotation();
    }

    protected virtual void ThreadUpdate(float deltaTime, float unscaledDeltaTime)
    {
        if (_isImpacting)
        {
            return;
        }
        // Unscaled time after death or when ignoring game speed, otherwise scaled.
        float time = isIgnoreTimeScale ? unscaledDeltaTime : deltaTime;
        if (_isDead)
        {
            DeadThreadUpdate(time);
            return;
        }

        _curMotion = GetCurMotionType();
        bool isAttack = IsAttackMotion(_curMotion);
        // The cooldown only counts while standing or attacking, so time spent running does not
        // shorten it.
        if (_curMotion == SiegeMotionType.stand || isAttack)
        {
            _attackCDCount += time;
        }
        if (!isAttack)
        {
            ThreadUpdateAttackState(time);
            ThreadUpdateMoveToTarget(time);
            if (_isReadyCelebrate && _curMotion == SiegeMotionType.stand)
            {
                DoCelebrate(time);
            }
        }
        UpdateThreadAttackRotation(time);
    }

    bool IsAttackMotion(SiegeMotionType motion)
    {
        // Matches any motion whose name contains "attack", so several attack variants count.
        return motion.ToString().Contains("attack");
    }

    /// <summary>
    /// 0-4:获取攻击目标
    /// </summary>
    protected virtual void UpdateAttackState()
    {
        if (!SiegeBattleData.isBattling)
        {
            return;
        }
        //指令类型：驻守/普通攻击/扫荡
        if (!_myTroop.isOrderAttack)
        {
            return;
        }
        // Without a living target, candidates are gathered: the first living troop's armies are
        // always added, later troops only within maxAttackDistance × gridSizeY, e.g. 2 × 1.5 = 3
        // units.
        if (_attackTargetArmy == null || _attackTargetArmy._isDead)
        {
            _tempSearchTargetList.Clear();
            for (int i = 0; i < _myTroop.attackTargets.Count; ++i)
            {
                SiegeTroopBase troop = _myTroop.attackTargets[i];
                if (troop == null || troop.isDead)
                {
                    continue;
                }
                Vector3 attackTargetArmyPos = troop.myPos;
                float sqrDist = Vector3.Distance(_myPos, attackTargetArmyPos);
                float gridBase = maxAttackDistance * SiegeBattleData.gridSizeY;
                if (_tempSearchTargetList.Count <= 0 || sqrDist < gridBase)
                {
                    _tempSearchTargetList.AddRange(troop.armyList);
                }
                if (isPriorAttack != null)
                {
                    if (isPriorAttack(troop))
                    {
                        break;
                    }
                }
            }
            SearchAttackTarget(_tempSearchTargetList);
        }
        else
        {
            // A target exists, so an attack flagged by ThreadUpdateAttackState is started here.
            if (_isAttack)
            {
                _isAttack = false;
                Attack(false);
            }
        }
    }

    /// <summary>
    /// 0-5:确定攻击目标
    /// </summary>
    protected virtual void ThreadUpdateAttackState(float time)
    {
        if (!SiegeBattleData.isBattling)
        {
            return;
        }
        // Target is dropped when attack orders stop or it is dead or troopless; a new one is
        // searched on the next CustomUpdate.
        if (_attackTargetArmy == null)
        {
            return;
        }
        if (!_myTroop.isOrderAttack || _attackTargetArmy.myTroop == null || _attackTargetArmy.isDead)
        {
            _attackTargetArmy = null;
        }
        else if (_myTroop.isCanMove)
        {
            float gridMin = minAttackDistance * SiegeBattleData.gridSizeY;
            float gridMax = maxAttackDistance * SiegeBattleData.gridSizeY;
            Vector3 attackTargetPos = _attackTargetArmy.myPos;
            bool isBeset = myTroop.canBeset;
            if (_attackTargetArmy._isBaseArmy)
            {
                attackTargetPos.x = _myPos.x;
                isBeset = false;
            }
            // The gap is the centre distance minus both army sizes, e.g. distance 10 with sizes 1
            // and 1 gives 8; with gridMin 1.5 and gridMax 3, a gap of 8 moves closer, 2 stops and
            // attacks, and 1 is too close.
            float attackTargetDis = _attackTargetArmy.myTroop.armySize + _myTroop.armySize;
            float lostDist = Vector3.Distance(_myPos, attackTargetPos) - attackTargetDis;
            if (lostDist > gridMax || _isBeseting)
            {
                // Surrounding needs its own troop's canBeset, the target troop's isBeset, a
                // non-base target, and a target not already fighting this unit.
                if(isBeset && _attackTargetArmy.attackTargetArmy != this && _attackTargetArmy.myTroop.isBeset)
                {
                    _isBeseting = true;
                    _anglePos1.x = _myTroop.myPos.x;
                    _anglePos1.y = _myTroop.myPos.z;
                    _anglePos2.x = attackTargetPos.x;
                    _anglePos2.y = attackTargetPos.z;
                    double angle = Math.Atan2(_anglePos1.y - _anglePos2.y, _anglePos1.x - _anglePos2.x);

                    angle += besetAngle;

                    // Aims at the middle of the range band, e.g. gridMin 1.5 and gridMax 3 add
                    // 2.25 to the combined sizes.
                    attackTargetDis += (gridMax - gridMin) / 2 + gridMin;
                    double deltaX = Math.Cos(angle) * attackTargetDis;
                    double deltaZ = Math.Sin(angle) * attackTargetDis;

                    attackTargetPos.x += (float)deltaX;
                    attackTargetPos.z += (float)deltaZ;
                }
                else
                {
                    _isBeseting = false;
                }
                MoveTo(attackTargetPos);
            }
            else if (lostDist < gridMin)
            {
                if (_myTroop.isBackMove)
                {
                    // Backs away to gridMax plus both sizes from the target, along the line away
                    // from it.
                    MoveTo(attackTargetPos + Vector3.Normalize(_myPos - attackTargetPos) * (gridMax + _attackTargetArmy.myTroop.armySize + _myTroop.armySize));
                }
                else
                {
                    StopMove();
                    if (_attackCDCount > attackCD)
                    {
                        _isAttack = true;
                    }
                }
            }
            else
            {
                StopMove();
                if (_attackCDCount > attackCD)
                {
                    _isAttack = true;
                }
            }
            // On overlap, the cached position shifts by the overlap amount perpendicular to the
            // line to the target; the side depends on whether the previously stored point lies
            // within 180 degrees counterclockwise of the current direction.
            if (lostDist < 0)
            {
                _anglePos1.x = _myPos.x;
                _anglePos1.y = _myPos.z;
                Vector2 dirVec = _anglePos2 - _anglePos1;
                _anglePos2.x = attackTargetPos.x;
                _anglePos2.y = attackTargetPos.z;
                Vector2 oldDirVec = _anglePos2 - _anglePos1;

                // counterclockwise
                float back = Mathf.Atan2(oldDirVec.y, oldDirVec.x) * Mathf.Rad2Deg;
                if (back < 0)
                {
                    back += 360;
                }
                float ori = Mathf.Atan2(dirVec.y, dirVec.x) * Mathf.Rad2Deg;
                if (ori < 0)
                {
                    ori += 360;
                }
                bool isRight = ori - back <= 180 && ori > back;
                double radianAngle;
                if (isRight)
                {
                    radianAngle = Math.PI / 2;
                }
                else
                {
                    radianAngle = -Math.PI / 2;
                }
                dirVec.x = (float)(oldDirVec.x * Math.Cos(radianAngle) - oldDirVec.y * Math.Sin(radianAngle));
                dirVec.y = (float)(oldDirVec.x * Math.Sin(radianAngle) + oldDirVec.y * Math.Cos(radianAngle));
                Vector3 offsetDir = new Vector3(dirVec.x, 0, dirVec.y);
                _myPos += Vector3.Normalize(offsetDir) * lostDist;
            }
        }
        else
        {
            // A troop that cannot move attacks from where it stands once the cooldown has passed.
            StopMove();
            if (_attackCDCount > attackCD)
            {
                _isAttack = true;
            }
        }
    }

    protected virtual void UpdateAttackRotation()
    {

    }

    protected virtual void UpdateThreadAttackRotation(float time)
    {

    }

    void UpdateMoveToTarget()
    {
        if (_isMove)
        {
            _isMove = false;
            // Writes the cached position and rotation computed by ThreadUpdateMoveToTarget.
            transform.position = _myPos;
            if (_isRotation)
            {
                _isRotation = false;
                transform.rotation = _myRotation;
            }
        }
        if (_isMoveEnd)
        {
            _isMoveEnd = false;
            _isBeseting = false;
            if (onMoveEnd != null)
            {
                onMoveEnd(parmSelf, this);
            }
        }
        // Re-rolled here after an arrival or celebration so the next move or celebration gets a
        // new random delay.
        if (_isRandom)
        {
            _isRandom = false;
            _curStupidTime = UnityEngine.Random.Range(0, _myTroop.maxStupidTime);
        }
    }

    /// <summary>
    /// 0-6:移动到目标点
    /// </summary>
    protected virtual void ThreadUpdateMoveToTarget(float time)
    {
        if (_moveTargetPos == Vector3.zero || time <= 0 || myTroop == null)
        {
            return;
        }
        // Each move waits out the random delay first, which staggers a troop's units.
        if (_stupidTimeCount < _curStupidTime)
        {
            _stupidTimeCount += time;
            return;
        }
        Vector3 posDif = _moveTargetPos - _myPos;
        // Arrival when within endDistanceCheck × moveSpeedPercent: snap to the target, stand,
        // clear it, and flag the move end for CustomUpdate.
        if (Vector3.Distance(_myPos, _moveTargetPos) < myTroop.endDistanceCheck * myTroop.moveSpeedPercent)
        {
            _myPos = _moveTargetPos;
            _isMove = true;
            UpdateAnim(SiegeMotionType.stand, false, 1);
            _moveTargetPos = Vector3.zero;
            _stupidTimeCount = 0;
            _isRandom = true;
            _isMoveEnd = true;
        }
        else
        {
            Vector3 orientation = new Vector3(posDif.x, 0, posDif.z);
            Quaternion rotation = Quaternion.LookRotation(orientation, Vector3.up);
            _myRotation = Quaternion.Lerp(_myRotation, rotation, _turnSmoothing * time);
            _isRotation = true;
            float speed = myTroop.maxMoveSpeed * myTroop.moveSpeedPercent;
            // Mathf.Lerp clamps its factor, e.g. time 0.02 and damp 2 close 4% of the gap per
            // update.
            _moveSpeed = Mathf.Lerp(_moveSpeed, speed, time * moveSpeedDampTime);
            UpdateRunMotion(_moveSpeed, speed, time);
            // Step per update is speed × game speed / 1000, e.g. speed 500 at timeScale 1 moves
            // 0.5 units.
            _myPos += Vector3.Normalize(posDif) * _moveSpeed * (isIgnoreTimeScale ? 1 : GameFrameWork.TimeUtil.timeScale) / 1000;
            _isMove = true;
        }
    }
}
