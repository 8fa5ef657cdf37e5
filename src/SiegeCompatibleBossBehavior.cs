/*
 * Adapts an Animator-driven boss to the siege battle. Shader motion values from
 * _shaderMotionControl go to the skin materials, except movieSpeedPercent, which becomes
 * Animator.speed. ThreadUpdateAttackState moves toward the first attack target, or sets _isAttack
 * when in range and off cooldown, and UpdateAttackState consumes that flag to call Attack. Facing
 * updates are switched off, hit effects require canGetHit, and impacts only raise onImpact.
 */
using System;
using DynamicMeshCombine;
using UnityEngine;

/// <summary>
/// Description: 兼容老的动态boss
/// </summary>

public class SiegeCompatibleBossBehavior : SiegeCompatibleAnimatorBehavior
{
    private int _hitShaderColorId;
    private int _receiveLightShaderId;

    [System.NonSerialized]
    public string receiveLightShaderName = "_IsReceiveLight";

    /// <summary>
    /// Points other units aim at when hitting the boss, exposed through hitPos together with
    /// hitPosOffset.
    /// </summary>
    [SerializeField]
    private Transform[] hitPositions;

    [SerializeField]
    private float hitPositionOffset = 2.1f;

    public override Transform[] hitPos
    {
        get
        {
            return hitPositions;
        }
    }

    public override float hitPosOffset
    {
        get
        {
            return hitPositionOffset;
        }
    }

    protected override void Awake()
    {
        base.Awake();
        UpdateShaderName();

        // Hooks are installed only when a shader motion control exists; shader values are then
        // read and written through these two callbacks.
        if (_shaderMotionControl!=null)
        {
            _shaderMotionControl.onProtertyChange = OnShaderMotionChange;
            _shaderMotionControl.onGetProtertyValue = OnGetProtertyValue;
        }
    }

    [HideInInspector]
    public bool canGetHit;

    private object OnGetProtertyValue(ShaderPropertyType protertyType, int protertyId, string protertyName)
    {
        // Reads only from the first skin material, treating all skins as sharing values.
        // movieSpeedPercent always reads as 1, whatever speed the animators run at.
        if (protertyType == ShaderPropertyType.Color)
            return _skinMaterials[0].GetColor(protertyId);
        switch (protertyName)
        {
            case "movieSpeedPercent":
                return 1f;
            default:
                return _skinMaterials[0].GetFloat(protertyId);
        }
    }

    private void OnShaderMotionChange(ShaderPropertyType protertyType, int protertyId, string protertyName, object shaderValue)
    {
        // movieSpeedPercent sets speed on every Animator and is not written to the materials.
        // Other values go to every skin material, and property types other than Float and Color
        // are ignored.
        if (protertyName == "movieSpeedPercent")
        {
            foreach (Animator animator in _anims)
            {
                animator.speed = Convert.ToSingle(shaderValue);
            }
            return;
        }
        switch (protertyType)
        {
            case ShaderPropertyType.Float:
                float floatValue = Convert.ToSingle(shaderValue);
                for (int i = 0; i < _skinMaterials.Length; i++)
                {
                    Material meterial = _skinMaterials[i];
                    meterial.SetFloat(protertyId, floatValue);
                }
                break;
            case ShaderPropertyType.Color:
                Color color = (Color) shaderValue;
                for (int i = 0; i < _skinMaterials.Length; i++)
                {
                    Material meterial = _skinMaterials[i];
                    meterial.SetColor(protertyId, color);
                }
                break;
        }
    }

    public void UpdateShaderName()
    {
        _hitShaderColorId = Shader.PropertyToID(hitShaderColorName);
        _receiveLightShaderId = Shader.PropertyToID(receiveLightShaderName);
    }

    public override void Light(bool isLight)
    {
        for (int i = 0; i < _skinMaterials.Length; i++)
        {
            Material meterial = _skinMaterials[i];
            // The flag is inverted: Light(true) writes 0 to the receive-light property and
            // Light(false) writes 1.
            meterial.SetFloat(_receiveLightShaderId, isLight ? 0 : 1);
        }
    }

    protected override void UpdateAttackState()
    {
        if (!SiegeBattleData.isBattling)
        {
            return;
        }
        if (_myTroop.isOrderAttack == false)
        {
            return;
        }

        // Consumes the flag set by ThreadUpdateAttackState, so each set produces one Attack call.
        if (_isAttack)
        {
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
        if (_myTroop.isOrderAttack == false)
        {
            return;
        }

        if (_myTroop.isCanMove)
        {
            // Only the first attack target is considered. Distance is measured edge to edge:
            // centre distance minus both army sizes, floored at 0. For example, centres 10 apart
            // with sizes 2 and 3 give 5, compared against maxAttackDistance times gridSizeY.
            SiegeTroopBase targetTroop = _myTroop.attackTargets[0];
            float attackDistance = maxAttackDistance*SiegeBattleData.gridSizeY;
            Vector3 targetPos = targetTroop.myPos;
            float realDis = System.Math.Max(0, Vector3.Distance(targetPos, myPos) - _myTroop.armySize - targetTroop.armySize);
            if (realDis > attackDistance)
            {
                //npc坐标是根据配置的，有的不在一条线上，所以按单排攻击请求走到X相同的位置
                targetPos.x = myPos.x;
                MoveTo(targetPos);
            }
            else
            {
                StopMove();
                // An attack is flagged only once the cooldown counter exceeds attackCD. Troops
                // that cannot move skip the approach and attack from where they stand.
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
    /// Left empty, so the boss does not turn toward its target.
    /// </summary>
    protected override void UpdateThreadAttackRotation(float time)
    {
        
    }

    public override void GetHitEffect()
    {
        if (!canGetHit)
        {
            return;
        }
        base.GetHitEffect();
    }

    /// <summary>
    /// Dead bosses ignore impacts. Otherwise no knockback is applied here; the distance is only
    /// passed to onImpact when it is set.
    /// </summary>
    public override void Impact(float distance, Vector3 impactCenter, bool isDefaultImpact)
    {
        if (_isDead)
        {
            return;
        }
        if (onImpact != null)
        {
            onImpact(parmSelf, this, distance);
        }
    }
}
