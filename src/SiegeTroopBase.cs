/*
 * Represents one troop as a group of soldier behaviours. Commands such as moving, attacking,
 * celebrating and stopping go out to every soldier in armyList, and each soldier is offset from
 * the troop position by its own slot. The troop tracks its own hit points and thins armyList as
 * they fall. It reports initialisation, damage, arrival and destruction through delegate fields,
 * and each of these delegates receives parmSelf. Assign the handler fields before calling Init,
 * because Init fires onInitHandler. The setters for speed, time-scale mode and speed percent push
 * each new value into every soldier.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using System;

public class SiegeTroopBase : ThreadMonoBehavior
{
    public static Action<SiegeTroopBase> onClientSimulateSearchTarget;

    [NonSerialized]
    public bool isBeset = true;
    [NonSerialized]
    public double besetAngle = (Math.PI);
    [NonSerialized]
    public float minAttackDistance = 0.5f;
    [NonSerialized]
    public float maxAttackDistance = 1.0f;
    [NonSerialized]
    public bool isCanMove = true;
    [NonSerialized]
    public bool canBeset = false;
    [NonSerialized]
    public float armySize;
    [NonSerialized]
    public string troopType;
    [NonSerialized]
    public float hp = 20;
    [NonSerialized]
    public float maxHp = 20;
    [NonSerialized]
    public float deadVoSpeed = 0.3f;


    private float _maxMoveSpeed = 20f;
    [NonSerialized]
    public float endDistanceCheck = 0.3f;
    [NonSerialized]
    public float maxStupidTime = 0.6f;
    [NonSerialized]
    public bool isCanAttack = false;
    [NonSerialized]
    public bool isDamaging = false;
    protected List<SiegeTroopBase> _attackTargets = new List<SiegeTroopBase>();
    private bool _isAttack = true;
    public Action<System.Object> onMoveEndHandler;
    public Func<System.Object, float, SiegeArmyBehaviorBase, bool> onDamageHandler;
    public Action<System.Object, Vector3, bool> onInitHandler;
    public Action<System.Object> onDestroyHandler;
    [NonSerialized]
    public Vector3 yOfferSet;
    [NonSerialized]
    public bool isBackMove = false;

    private bool _isIgnoreTimeScale = false;

    private List<SiegeArmyBehaviorBase> _armyList = new List<SiegeArmyBehaviorBase>();

    [NonSerialized]
    public int maxArmyNum;
    [NonSerialized]
    public float normalMoveSpeed;

    /// <summary>
    /// Opaque object passed as the first argument to every handler delegate.
    /// </summary>
    public System.Object parmSelf;
    bool _isDead = false;
    protected bool _isOrderAttack = false;

    private float _moveSpeedPercent = 1;
    protected float moveSpeedDampTime = 2;

    private float _moveSpeed = 0;
    protected bool _isReadyCelebrate;

    bool _isRandomMove = false;
    private Vector3 _moveTargetPos = Vector3.zero;
    protected Vector3 _myPos;

    public float maxMoveSpeed
    {
        get
        {
            return _maxMoveSpeed;
        }

        set
        {
            _maxMoveSpeed = value;
            foreach (SiegeArmyBehaviorBase army in _armyList)
            {
                // Each soldier gets the ratio to normalMoveSpeed; for example, 20 over 10 gives 2.
                // A normalMoveSpeed of zero gives an infinite ratio rather than an exception,
                // because this is float division.
                army.maxMoveMovieSpeed = _maxMoveSpeed / normalMoveSpeed;
            }
        }
    }

    public bool isIgnoreTimeScale
    {
        get
        {
            return _isIgnoreTimeScale;
        }

        set
        {
            _isIgnoreTimeScale = value;
            foreach (SiegeArmyBehaviorBase army in _armyList)
            {
                army.isIgnoreTimeScale = _isIgnoreTimeScale;
            }
        }
    }

    /// <summary>
    /// 需要攻击的目标队列（与客户端原始模拟仿真的结果队列）
    /// </summary>
    public List<SiegeTroopBase> attackTargets
    {
        get
        {
            return _attackTargets;
        }
    }

    public bool isAttack           { get { return _isAttack; } }
    public bool isDead             { get { return _isDead; } }

    /// <summary>
    /// 进攻命令，强制滞留或者攻占模拟结果，如果在攻击中那么进行直接进行攻击
    /// </summary>
    public bool isOrderAttack      { get { return _isOrderAttack; } set { _isOrderAttack = value; } }

    /// <summary>
    /// 移动速度百分比，用来调整部队的run速度
    /// </summary>
    public float moveSpeedPercent
    {
        get
        {
            return _moveSpeedPercent;
        }

        set
        {
            // Besides the soldiers' animation speed, this percentage also scales the troop's
            // target speed and its arrival distance in UpdateMoveToTarget.
            _moveSpeedPercent = value;
            foreach (SiegeArmyBehaviorBase army in _armyList)
            {
                army.moviePlaySpeed = _moveSpeedPercent;
            }
        }
    }

    /// <summary>
    /// 小兵队列，里面有具体的小兵行为
    /// </summary>
    public List<SiegeArmyBehaviorBase> armyList
    {
        get
        {
            return _armyList;
        }
    }

    public Vector3 myPos { get { return _myPos; } }

    /// <summary>
    /// Swaps oldTarget for newTarget at the same index, so target order is kept; if oldTarget is
    /// absent, the list is left unchanged. myUnitId is not read in this class.
    /// </summary>
    public virtual void ReplaceAndAddAttackTarget(int myUnitId, SiegeTroopBase oldTarget, SiegeTroopBase newTarget)
    {
        int index = _attackTargets.IndexOf(oldTarget);
        if (index >= 0)
        {
            _attackTargets.RemoveAt(index);
            _attackTargets.Insert(index, newTarget);
        }
    }

    public virtual void AddAttackTarget(int myUnitId, SiegeTroopBase target)
    {
        if (_attackTargets.Contains(target))
        {
            return;
        }
        _attackTargets.Add(target);
    }

    /// <summary>
    /// The elements are copied into the troop's own list, so later changes to the passed list have
    /// no effect.
    /// </summary>
    public virtual void SetAttackTargets(int myUnitId, List<SiegeTroopBase> list)
    {
        _attackTargets.Clear();
        _attackTargets.AddRange(list);
    }

    /// <summary>
    /// Position, side and full HP are all set before onInitHandler runs, so the handler sees a
    /// ready troop.
    /// </summary>
    public void Init(Vector3 curPos, bool isAttack, float hpNum)
    {
        _myPos = curPos;
        transform.position = curPos;
        _isAttack = isAttack;
        maxHp = hpNum;
        hp = hpNum;

        if (onInitHandler != null)
        {
            onInitHandler(parmSelf, curPos, isAttack);
        }
    }


    void Awake()
    {
        // Until Init is called, the troop position is whatever the scene gave it.
        _myPos = transform.position;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        // onDestroyHandler still runs here, before the handlers are cleared; soldiers are only
        // dropped from the list, not destroyed.
        if (onDestroyHandler != null)
        {
            onDestroyHandler(parmSelf);
        }

        _isDead = true;

        onInitHandler = null;
        onDamageHandler = null;
        onDestroyHandler = null;
        _attackTargets.Clear();
        armyList.Clear();
    }

    public void MoveTo(Vector3 targetPosVec3)
    {
        if (!isCanMove)
        {
            return;
        }

        // The stored target also drives the troop's own movement in UpdateMoveToTarget, and
        // leaving random mode makes StopMove use formation offsets again.
        _moveTargetPos = targetPosVec3;
        _isOrderAttack = false;
        _isRandomMove = false;
        foreach (SiegeArmyBehaviorBase army in armyList)
        {
            Vector3 armyTarget = _moveTargetPos + army.troopOffsetPos;
            army.MoveTo(armyTarget);
            
        }
    }

    /// <summary>
    /// 让每个小兵都走
    /// </summary>
    /// <param name="targetPosVec3"></param>
    public void MoveToAndAllEndCallBack(Vector3 targetPosVec3, Action<System.Object> callBack, System.Object parm)
    {
        if (!isCanMove)
        {
            return;
        }

        _moveTargetPos = targetPosVec3;
        _isOrderAttack = false;
        _isRandomMove = false;


        int armyNum = armyList.Count;
        bool isAllEnd = false;
        // armyList can shrink while soldiers are moving, so this snapshot is what lets every
        // soldier that might have subscribed be unsubscribed.
        SiegeArmyBehaviorBase[] moveArmys = armyList.ToArray();
        List<SiegeArmyBehaviorBase> waitArmys = new List<SiegeArmyBehaviorBase>(moveArmys);
        Action<System.Object, SiegeArmyBehaviorBase> moveEnd = null;
        Action allMoveEnd = () =>
        {
            // Guard so callBack runs at most once, even if several soldiers report after the last
            // waiter is gone.
            if (isAllEnd)
            {
                return;
            }
            isAllEnd = true;
            foreach (SiegeArmyBehaviorBase army in moveArmys)
            {
                army.onMoveEnd -= moveEnd;
                army.onDead -= moveEnd;
            }

            callBack(parm);
        };
        // A soldier that dies on the way, or leaves the troop, no longer holds the move back.
        moveEnd = (armyLuaObj, moveEndArmy) =>
        {
            waitArmys.Remove(moveEndArmy);
            waitArmys.RemoveAll(a => a == null || a.isDead || !armyList.Contains(a));
            if (waitArmys.Count == 0)
            {
                allMoveEnd();
            }
        };
        // With no soldiers, the callback fires at once.
        if (armyNum == 0)
        {
            allMoveEnd();
            return;
        }
        foreach (SiegeArmyBehaviorBase army in armyList)
        {
            Vector3 armyTarget = _moveTargetPos + army.troopOffsetPos;
            // A soldier whose MoveTo returns false counts as arrived straight away. Example: with
            // three soldiers and one refusing, two waiters remain, and the callback fires once
            // both have arrived or died.
            if (!army.MoveTo(armyTarget))
            {
                moveEnd(army.parmSelf, army);
            }
            else
            {
                army.onMoveEnd += moveEnd;
                army.onDead += moveEnd;
            }

        }
    }

    public void UpdateArmyMotion(SiegeMotionType motionType, bool isReset)
    {
        foreach (SiegeArmyBehaviorBase army in armyList)
        {
            army.UpdateAnim(motionType, isReset, -1f);
        }
    }

    public void RandomMoveTo(Vector3 targetPosVec3, float radius)
    {
        if (!isCanMove)
        {
            return;
        }

        _moveTargetPos = targetPosVec3;
        _isOrderAttack = false;
        _isRandomMove = true;
        foreach (SiegeArmyBehaviorBase army in _armyList)
        {
            // The distance is drawn from 0 to radius, and the angle is a random integer from 0 to
            // 359 passed straight to Cos and Sin. The offset is stored so that StopMove can send
            // the soldier back to the same spot.
            float rand1 = UnityEngine.Random.Range(0, radius);
            int rand2 = UnityEngine.Random.Range(0, 360);
            float relx = Mathf.Cos(rand2) * rand1;
            float rely = Mathf.Sin(rand2) * rand1;

            army.tempMoveOffsetPos = new Vector3(relx, 0, rely);
            Vector3 armyTarget = _moveTargetPos + army.tempMoveOffsetPos;
            army.MoveTo(armyTarget);
        }
    }

    /// <summary>
    /// 受到伤害，调用luatable定义的healthLoss，如果没有脚本层定义，那么使用本地healthLoss
    /// </summary>
    /// <param name="damageNum"></param>
    public bool DamageHandler(float damageNum, SiegeArmyBehaviorBase army)
    {
        // A troop already at zero HP or below reports true without calling any handler.
        if (hp <= 0)
        {
            return true;
        }

        bool isUpdate;
        if (onDamageHandler != null)
        {
            isUpdate = onDamageHandler(parmSelf, damageNum, army);
        }
        else
        {
            isUpdate = BaseDamageHandler(damageNum, army);
        }

        return isUpdate;
    }

    /// <summary>
    /// 受到群体伤害
    /// </summary>
    /// <param name="damageNum"></param>
    public void RangeDamageHandler(float damageNum, float randomImpact, Vector3 impactCenter, float impactForce, bool isDefaultImpact)
    {
        if (hp <= 0)
        {
            return;
        }

        // Damage that covers the remaining HP kills the troop outright instead of being spread
        // across soldiers.
        if (damageNum >= hp)
        {
            Dead(false);
        }
        else
        {
            // At this point damageNum is below hp, so Min keeps damageNum and each soldier gets an
            // even share: 6 damage over 3 soldiers is 2 each.
            float hpChange = Math.Min(damageNum, hp + 1) / armyList.Count;

            // Iterating over a copy keeps the loop valid if a soldier's damage call changes
            // armyList.
            SiegeArmyBehaviorBase[] thisArmyList = armyList.ToArray();
            foreach (SiegeArmyBehaviorBase army in thisArmyList)
            {
                // randomImpact is the chance that a soldier receives the impact centre and force;
                // the others get zero force.
                if (UnityEngine.Random.Range(0f, 1f) <= randomImpact)
                {
                    army.DamageHandler(hpChange, impactCenter, impactForce, isDefaultImpact);
                }
                else
                {
                    army.DamageHandler(hpChange, Vector3.zero, 0, isDefaultImpact);
                }
            }
        }
    }

    /// <summary>
    /// 模仿客户端
    /// </summary>
    /// <param name="damageNum"></param>
    /// <param name="army"></param>
    /// <returns>真 表示要更新行为动画，假表示忽略</returns>
    bool BaseDamageHandler(float damageNum, SiegeArmyBehaviorBase army)
    {
        hp -= damageNum;

        bool isUpdate = false;

        // deadPercent works out to d*p + (1-d)*p*p, where d is deadVoSpeed and p is the HP
        // fraction; it gives the share of maxArmyNum to keep. Example: d = 0.3 and p = 0.5 give
        // 0.325, so with maxArmyNum 10 the cap is ceil(3.25) = 4, and a troop still holding 5
        // soldiers drops the soldier that was hit.
        float percent = hp / maxHp;
        float myDeadLv = deadVoSpeed;
        float t1 = (1 - myDeadLv) * 2;
        float deadPercent = (float)(myDeadLv * percent + 0.5 * t1 * percent * percent);
        if (Mathf.Ceil(maxArmyNum * deadPercent) < armyList.Count)
        {
            isUpdate = true;
            // Only the soldier passed in is removed, so at most one soldier leaves per call,
            // however large the hit.
            armyList.Remove(army);
        }

        if (hp <= 0)
        {
            Dead(false);
            isUpdate = true;
        }

        return isUpdate;
    }

    /// <summary>
    /// 检测自己是否正在攻击target
    /// </summary>
    /// <param name="army"></param>
    /// <returns></returns>
    public bool IsArmyAttacking(SiegeArmyBehaviorBase army)
    {
        // Returns true only when attacking is enabled and one of this troop's own soldiers has
        // army as its current target.
        if (!isCanAttack)
        {
            return false;
        }

        foreach (SiegeArmyBehaviorBase hisArmy in armyList)
        {
            if (hisArmy.attackTargetArmy == army)
            {
                return true;
            }
        }

        return false;
    }

	public void Dead(bool isKill)
	{
        // isDead turns repeat calls into no-ops; it is set before anything else, so re-entry
        // through the calls below also returns early.
        if (isDead)
        {
            return;
        }
		_isDead = true;
		_isOrderAttack = false;

		// The script-side controller is told of the death before any soldier is killed.
		GameGlobalData.instance.callLuaFun("SiegeBattleControler", "TroopDead", this);
		SiegeArmyBehaviorBase[] armys = armyList.ToArray();
		foreach (SiegeArmyBehaviorBase army in armys)
		{
			if (army.isDead)
			{
				continue;
			}
			army.Dead();
			// Without isKill, the soldiers' GameObjects stay in the scene after Dead; with it,
			// they are destroyed as well.
			if (isKill)
			{
				Destroy(army.gameObject);
			}
		}

		armyList.Clear();
        // Unity destroys the troop at the end of the frame, and that runs OnDestroy and its
        // onDestroyHandler.
        Destroy(gameObject);
	}

    public void AttackNow()
    {
        // StopMove sends soldiers back to their slots around the troop before Attack is issued. It
        // does nothing when isCanMove is false, which is why the two resets below repeat part of
        // its work.
        StopMove();
        _moveSpeed = 0;
        _moveTargetPos = Vector3.zero;
        foreach (SiegeArmyBehaviorBase army in armyList)
        {
            if (army.isDead)
            {
                continue;
            }
            army.Attack(true);
        }
    }

    public void Celebrate()
    {
        // Celebrate runs only once until CancleCelebrate clears this flag.
        if (_isReadyCelebrate)
        {
            return;
        }
        // Passing false stops soldiers where they stand instead of sending them back to formation
        // slots.
        StopMove(false);
        _isReadyCelebrate = true;
        _isOrderAttack = false;
        _moveSpeed = 0;
        _moveTargetPos = Vector3.zero;
        foreach (SiegeArmyBehaviorBase army in armyList)
        {
            if (army.isDead)
            {
                continue;
            }
            army.Celebrate();
        }
    }

    public void CancleCelebrate()
    {
        foreach (SiegeArmyBehaviorBase army in armyList)
        {
            if (army.isDead)
            {
                continue;
            }
            army.CancleCelebrate();
        }
        _isReadyCelebrate = false;
    }

    public void StopMove(bool isUpdateArmy = true)
    {
        if (!isCanMove)
        {
            return;
        }
        _moveSpeed = 0;
        _moveTargetPos = Vector3.zero;
        foreach (SiegeArmyBehaviorBase army in armyList)
        {
            if (isUpdateArmy)
            {
                // Slots follow the kind of the last move: the random offsets from RandomMoveTo, or
                // formation offsets otherwise.
                Vector3 armyTarget = _myPos + (_isRandomMove ? army.tempMoveOffsetPos : army.troopOffsetPos);
                army.MoveTo(armyTarget);
            }
            else
            {
                army.StopMove();
            }
        }
    }

    public override void CustomUpdate()
    {
    }

    protected void UpdateMoveToTarget()
    {
        // Vector3.zero means no move is pending, so a target exactly at the world origin is
        // treated as no target.
        if (_moveTargetPos == Vector3.zero)
            return;

        Vector3 direction = _moveTargetPos - _myPos;

        // The arrival distance scales with moveSpeedPercent. On arrival the troop snaps to the
        // target, clears it, and fires onMoveEndHandler once.
        if (Vector3.Distance(_myPos, _moveTargetPos) < endDistanceCheck * moveSpeedPercent)
        {
            _myPos = _moveTargetPos;

            transform.position = _moveTargetPos;
            _moveTargetPos = Vector3.zero;
            if (onMoveEndHandler != null)
            {
                onMoveEndHandler(parmSelf);
            }
        }
        else
        {
            float t;
            if (isIgnoreTimeScale)
            {
                t = Time.unscaledDeltaTime;
            }
            else
            {
                t = Time.deltaTime;
            }
            _moveSpeed = Mathf.Lerp(_moveSpeed, maxMoveSpeed * moveSpeedPercent, t * moveSpeedDampTime);
            // The step is per call, not per second: at speed 20 and time scale 1 the troop
            // advances 20/1000 = 0.02 units. The time scale multiplies the step unless it is being
            // ignored.
            _myPos = _myPos + (Vector3.Normalize(direction) * _moveSpeed * (isIgnoreTimeScale ? 1 : Time.timeScale)) / 1000;

            transform.position = _myPos;
        }
    }

    public void ConfigBesetAngle(SiegeArmyBehaviorBase attacker)
    {
        // Spreads the soldiers that share the attacker's target evenly over besetAngle, adds one
        // random shift within half a slot, and turns the set by a quarter pi whose sign depends on
        // the side. Example: besetAngle pi with 4 soldiers gives slots of pi/4 and a shift in
        // [-pi/8, pi/8]; for the attacking side the angles start at shift - pi/4 and step by pi/4.
        List<SiegeArmyBehaviorBase> attackArmyList = new List<SiegeArmyBehaviorBase>();
        SiegeArmyBehaviorBase target = attacker.attackTargetArmy;
        foreach (SiegeArmyBehaviorBase army in armyList)
        {
            if (army.attackTargetArmy == target)
            {
                attackArmyList.Add(army);
            }
        }

        double oneDvalue = attackArmyList.Count == 0 ? 0 : besetAngle / attackArmyList.Count;
        float range = (float)oneDvalue / 2;
        double rangeOffset = UnityEngine.Random.Range(-range, range);
        rangeOffset = rangeOffset - besetAngle / 2 + (isAttack ? Math.PI / 4 : -Math.PI / 4);
        for (int i = 0; i < attackArmyList.Count; i++)
        {
            attackArmyList[i].besetAngle = oneDvalue * i + rangeOffset;
        }
    }
}
