/*
 * Holds a boss troop's targets in priority tiers. `getAttackIndex` assigns each incoming target a
 * tier. Tier 0 joins the active list at once, while higher tiers wait in `_readyTargetMap`. Each
 * `CustomUpdate` first moves, then prunes dead active targets. When the active list is empty, it
 * promotes the lowest waiting tier as a whole, or requests a new search if nothing is waiting.
 * With a live first target, the boss either orders an attack when it is within range or slides
 * along z toward it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SiegeBossTroop : SiegeTroopBase
{
    /// <summary>
    /// Maps a target to its tier. 0 means attack now; any other value queues the target under that
    /// key.
    /// </summary>
    public Func<SiegeTroopBase, int> getAttackIndex = null;

    /// <summary>
    /// The tier most recently promoted from the waiting map. It keeps that value after the tier's
    /// list is exhausted.
    /// </summary>
    private int _curAttackListIndex = 0;
    public int curAttackListIndex { get { return _curAttackListIndex; } }

    private Vector3 _distanceVec1 = Vector3.zero;
    private Vector3 _distanceVec2 = Vector3.zero;
    private Vector3 _moveTargetVector = Vector3.zero;

    /// <summary>
    /// Tier key to waiting targets. Each list is handed over whole and removed when promoted.
    /// </summary>
    private Dictionary<int, List<SiegeTroopBase>> _readyTargetMap =
        new Dictionary<int, List<SiegeTroopBase>>();

    #region 战斗逻辑

    public override void AddAttackTarget(int myUnitId, SiegeTroopBase target)
    {
        // Without a tier selector, every target goes straight to the active list, with duplicates
        // ignored.
        if (getAttackIndex == null)
        {
            if (_attackTargets.Contains(target))
            {
                return;
            }
            _attackTargets.Add(target);
            return;
        }
        int index = getAttackIndex(target);
        if (index == 0)
        {
            if (_attackTargets.Contains(target))
            {
                return;
            }
            _attackTargets.Add(target);
        }
        else
        {
            if (!_readyTargetMap.ContainsKey(index))
            {
                _readyTargetMap.Add(index, new List<SiegeTroopBase>());
            }
            if (_readyTargetMap[index].Contains(target))
            {
                return;
            }
            _readyTargetMap[index].Add(target);
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        _readyTargetMap.Clear();
    }

    public override void CustomUpdate()
    {
        if(isDead || isDamaging)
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

        // The attack order is reset on every update and set again only when a target is within
        // range this update.
        _isOrderAttack = false;
        if (_isReadyCelebrate)
        {
            return;
        }

        int count = attackTargets.Count;
        // The list is walked backwards so that `RemoveAt` does not shift entries not yet checked.
        for (int i = count - 1; i >= 0; --i)
        {
            if (attackTargets[i] == null
                || attackTargets[i].isDead)
            {
                attackTargets.RemoveAt(i);
            }
        }
        if (attackTargets.Count <= 0)
        {
            if (_readyTargetMap.Count <= 0)
            {
                if (onClientSimulateSearchTarget != null)
                {
                    onClientSimulateSearchTarget(this);
                }
                return;
            }
            // The keys are sorted to find the smallest tier. For example, waiting keys {3, 1}
            // promote tier 1 first, and tier 3 waits until tier 1 is cleared.
            List<int> keys = new List<int>();
            keys.AddRange(_readyTargetMap.Keys);
            keys.Sort();
            _curAttackListIndex = keys[0];
            SetAttackTargets(0, _readyTargetMap[_curAttackListIndex]);
            _readyTargetMap.Remove(_curAttackListIndex);
            // The promoted targets are only evaluated on the next update.
            return;
        }

        var targetArmy = attackTargets[0];
        Vector3 targetPos = targetArmy.myPos;
        // Only x and z are copied, and y stays 0 in both vectors, so the distance is measured on
        // the ground plane.
        _distanceVec1.x = targetPos.x;
        _distanceVec1.z = targetPos.z;
        _distanceVec2.x = _myPos.x;
        _distanceVec2.z = _myPos.z;
        // Edge-to-edge gap, clamped at 0. For example, centres 12 apart with sizes 2 and 3 give 7,
        // which is compared with `gridSizeY` × `maxAttackDistance`.
        float distance = Mathf.Max(0f,
                       Vector3.Distance(_distanceVec1, _distanceVec2) - armySize - targetArmy.armySize);
        if (distance < SiegeBattleData.gridSizeY * maxAttackDistance)
        {
            _isOrderAttack = true;
            StopMove(true);
        }
        else
        {
            // The move target keeps the troop's own x and y, so the boss advances only along z.
            _moveTargetVector.y = _myPos.y;
            _moveTargetVector.x = _myPos.x;
            _moveTargetVector.z = targetPos.z;
            MoveTo(_moveTargetVector);
        }
    }
    #endregion
}
