/*
 * Runs a regular troop's per-frame combat. After moving, it drops null or dead targets and asks
 * for a new search when none remain. It then measures the edge-to-edge gap to the first target and
 * decides: attack within the range band, handle a target that is too close, or move toward it.
 * Troops that fight up close, or that cannot move, measure the gap only along z.
 */
using System;
using UnityEngine;

public class SiegeNormalTroop : SiegeTroopBase
{
    #region    战斗

    private Vector3 _distanceVec1 = Vector3.zero;
    private Vector3 _distanceVec2 = Vector3.zero;

    public override void CustomUpdate()
    {
        if (isDead || isDamaging)
        {
            return;
        }
        UpdateMoveToTarget();
        UpdateBattleState();
    }

    private void UpdateBattleState()
    {
        if (!SiegeBattleData.isBattling)
        {
            return;
        }

        if (!isCanAttack)
        {
            return;
        }

        _isOrderAttack = false;
        if (_isReadyCelebrate)
        {
            return;
        }

        // The index advances only when the entry is kept, because `RemoveAt` shifts the next entry
        // into place.
        for (int i = 0; i < attackTargets.Count;)
        {
            if (attackTargets[i] == null)
            {
                attackTargets.RemoveAt(i);
            }
            else if (attackTargets[i].isDead)
            {
                attackTargets.RemoveAt(i);
            }
            else
            {
                i++;
            }
        }
        if (attackTargets.Count <= 0)
        {
            if (onClientSimulateSearchTarget != null)
            {
                onClientSimulateSearchTarget(this);
            }
            return;
        }
        var targetArmy = attackTargets[0];
        // Close attack applies when the troop is not a back mover, or cannot move.
        bool isClosedAttact = !this.isBackMove || !isCanMove;
        Vector3 targetPos = targetArmy.myPos;
        _distanceVec1.x = targetPos.x;
        _distanceVec1.z = targetPos.z;
        _distanceVec2.x = _myPos.x;
        _distanceVec2.z = _myPos.z;
        float distance;
        if (isClosedAttact)
        {
            // Only the z gap counts here. For example, z positions 5 and 15 with sizes 2 and 3
            // give 5.
            distance = Mathf.Max(0f,
                           Mathf.Abs(_myPos.z - targetPos.z) - armySize - targetArmy.armySize);
        }
        else
        {
            distance = Mathf.Max(0f,
                           Vector3.Distance(_distanceVec1, _distanceVec2) - armySize - targetArmy.armySize);
        }

        float attackMin = SiegeBattleData.gridSizeY * minAttackDistance;
        if (distance < attackMin)
        {
            // A close-attack troop that is nearer than the minimum range drops that target instead
            // of attacking. Other troops still attack.
            if (isClosedAttact)
            {
                attackTargets.RemoveAt(0);
                StopMove(true);
            }
            else
            {
                _isOrderAttack = true;
                StopMove(true);
            }
        }
        else if (distance < SiegeBattleData.gridSizeY * maxAttackDistance)
        {
            _isOrderAttack = true;
            StopMove(true);
        }
        else
        {
            // Unlike the boss, the troop heads to the target's full position.
            MoveTo(targetPos);
        }
    }

    #endregion
}
