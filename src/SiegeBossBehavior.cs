/*
 * Drives a boss army's attacks in two halves. The threaded update measures the edge-to-edge gap to
 * the troop's first target and either steps toward it on the y/z plane or stops. Once the cooldown
 * has passed, it raises `_isAttack`. The main-thread update consumes that flag and fires
 * `Attack(false)`. Hit effects are shown only while `canGetHit` is set, and impacts are passed on
 * through the `onImpact` callback with no default reaction.
 */
using UnityEngine;

public class SiegeBossBehavior : SiegeArmyBehavior
{
    [HideInInspector]
    public bool canGetHit = false;

    /// <summary>
    /// 受击效果
    /// </summary>
    [SerializeField]
    private Transform[] hitPositions;
    [SerializeField]
    private float hitPositionOffset = 2.1f;

    /// <summary>
    /// Bullets aimed at this army pick one of these transforms at random and add a random offset of
    /// up to `hitPosOffset` on each axis.
    /// </summary>
    public override Transform[] hitPos { get { return hitPositions; } }
    public override float hitPosOffset { get { return hitPositionOffset; } }

    #region    状态机
    protected override void UpdateAttackState()
    {
        if (!SiegeBattleData.isBattling)
        {
            return;
        }
        if (!_myTroop.isOrderAttack)
        {
            return;
        }
        if (_isAttack)
        {
            // The flag is cleared before attacking, so each flag raised by the threaded update
            // yields exactly one attack.
            _isAttack = false;
            Attack(false);
        }
    }

    protected override void ThreadUpdateAttackState(float time)
    {
        if (!SiegeBattleData.isBattling)
        {
            return;
        }
        if (!_myTroop.isOrderAttack)
        {
            return;
        }
        if (_myTroop.isCanMove)
        {
            var tragetTroop = _myTroop.attackTargets[0];
            float attackDistance = maxAttackDistance * SiegeBattleData.gridSizeY;
            Vector3 targetPos = tragetTroop.myPos;
            // Body radii are subtracted so the gap is edge to edge. For example, centres 10 apart
            // with sizes 3 and 4 give 3, and overlapping bodies clamp to 0.
            float distance = Mathf.Max(0f, Vector3.Distance(targetPos, myPos) - _myTroop.armySize - tragetTroop.armySize);
            if (distance > attackDistance)
            {
                // Keeping its own x means the boss closes in only along y and z.
                targetPos.x = myPos.x;
                MoveTo(targetPos);
            }
            else
            {
                StopMove();
                // The cooldown must strictly exceed `attackCD`, so a count equal to it does not
                // attack yet.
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
    }

    /// <summary>
    /// Left empty, so the boss never turns toward its target.
    /// </summary>
    protected override void UpdateThreadAttackRotation(float time)
    {
    }
    #endregion

    public override void GetHitEffect()
    {
        if (canGetHit)
            base.GetHitEffect();
    }

    public override void Light(bool isLight)
    {
        base.Light(isLight);
        foreach (GPUSkinningPlayerMono p in _anims)
        {
            // While unlit, the skinned players refresh material properties on every update;
            // lighting switches that off.
            p.Player.isAlwayUpdateMaterialProperty = !isLight;
        }
    }

    public override void Impact(float distance, Vector3 impactCenter, bool isDefaultImpact)
    {
        if (_isDead)
        {
            return;
        }
        // Only the callback runs here: no knockback or other default impact handling is applied.
        if (onImpact != null) onImpact(parmSelf, this, distance);
    }
}
