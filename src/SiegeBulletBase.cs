/*
 * Pools and flies projectiles. Static maps keyed by `bulletType` hold one prototype, a list of
 * idle instances, and any warm-up coroutine still creating instances one per frame. `GetBullet`
 * takes an idle instance from the pool or clones the prototype. `ReadyShot` then parks the bullet
 * on a launcher, and `Init` detaches it and computes its flight time and arc. `CustomUpdate` moves
 * it along a parabola toward a target that is tracked while it lives, and redraws a two-ribbon
 * tail mesh along the recent path. When the flight time runs out, `Damage` hands off to
 * `onDamageHandler` or calls `Recycle`, which parks the bullet far away and returns it to its
 * pool.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SiegeBulletBase : ThreadMonoBehavior
{
    /// <summary>
    /// In-flight warm-up coroutines per type, kept so that `ClearBuff` can stop them.
    /// </summary>
    private static Dictionary<string, Coroutine> _creatingBuff = new Dictionary<string, Coroutine>();
    private static Dictionary<string, GameObject> _bulletSrcMap = new Dictionary<string, GameObject>();
    private static Dictionary<string, List<SiegeBulletBase>> _bulletBuff = new Dictionary<string, List<SiegeBulletBase>>();

    /// <summary>
    /// Idle bullets are parked here, away from the battlefield.
    /// </summary>
    private static Vector3 POSITION = new Vector3(1000f, 1000f, 1000f);

    /// <summary>
    /// 清空buff
    /// </summary>
    public static void ClearBuff()
    {
        // clear _bulletSrcMap
        _bulletSrcMap.Clear();
        // clear _bulletBuff
        foreach (var item in _bulletBuff)
        {
            var bulletBehaviorList = item.Value;
            foreach (var bb in bulletBehaviorList)
            {
                // Unity's bool check skips entries whose objects were already destroyed.
                if (bb)
                {
                    UnityEngine.Object.Destroy(bb.gameObject);
                }
            }
        }
        _bulletBuff.Clear();
        // clear _creatingBuff
        foreach (var item in _creatingBuff)
        {
            // Each coroutine is stopped on the same `MonoBehaviour` that started it.
            GameFrameWork.AssetManager.gameStartMono.StopCoroutine(item.Value);
        }
        _creatingBuff.Clear();
    }
    /// <summary>
    /// 添加子弹原型
    /// </summary>
    /// <param name="bullet"></param>
    public static void AddBulletSrc(SiegeBulletBase bullet, int buffNum)
    {
        string bulletType = bullet.bulletType;
        // check _bulletSrcMap
        if (_bulletSrcMap.ContainsKey(bulletType))
        {
            // Only the first prototype per type is kept; later calls neither replace it nor start
            // another warm-up.
            return;
        }
        _bulletSrcMap[bulletType] = bullet.gameObject;
        // check _bulletBuff
        if (!_bulletBuff.ContainsKey(bulletType))
        {
            // The list may already exist, because `GetBullet` creates empty lists for unregistered
            // types.
            _bulletBuff[bulletType] = new List<SiegeBulletBase>();
        }
        // creat
        Coroutine co = GameFrameWork.AssetManager.gameStartMono.StartCoroutine(
            CreatBulletBuffer(bullet, bulletType, buffNum));
        _creatingBuff[bulletType] = co;
    }

    private static IEnumerator CreatBulletBuffer(SiegeBulletBase bullet, 
        string bulletType, int buffNum)
    {
        List<SiegeBulletBase> bulletList = _bulletBuff[bulletType];
        // The pool is filled only up to `buffNum`, counting instances already pooled. For example,
        // with 3 idle and `buffNum` 10, seven are created.
        int startIndex = bulletList.Count;
        for (int i = startIndex; i < buffNum; i++)
        {
            GameObject bulletObj = UnityEngine.Object.Instantiate(bullet.gameObject);
            SiegeBulletBase newBullet = bulletObj.GetComponent<SiegeBulletBase>();
            // Warm instances stay disabled and parked until they are handed out and readied.
            newBullet.enabled = false;
            newBullet.transform.position = POSITION;
            bulletList.Add(newBullet);
            // Creating one instance per frame spreads out the cost of instantiation.
            yield return null;
        }
        // remove
        _creatingBuff.Remove(bulletType);
    }

    public static SiegeBulletBase GetBullet(string bulletType)
    {
        // 检查列表
        if (!_bulletBuff.ContainsKey(bulletType))
        {
            // An unknown type gets an empty list. With no prototype registered either, the method
            // returns null.
            _bulletBuff[bulletType] = new List<SiegeBulletBase>();
        }
        List<SiegeBulletBase> bulletList = _bulletBuff[bulletType];

        SiegeBulletBase bullet = null;
        // try get buffer
        if (bulletList.Count > 0)
        {
            // Taking from the front while `RecycleBullet` appends at the back hands out the
            // longest-idle bullet first.
            bullet = bulletList[0];
            bulletList.RemoveAt(0);
        }
        // buffer empty, new bullet
        if (bullet == null && _bulletSrcMap.ContainsKey(bulletType))
        {
            GameObject src = _bulletSrcMap[bulletType];
            GameObject gameObj = UnityEngine.Object.Instantiate(src);
            bullet = gameObj.GetComponent<SiegeBulletBase>();
        }

        // Runs for both pooled and freshly cloned bullets.
        if (bullet != null && bullet.onUsedHandler != null)
        {
            bullet.onUsedHandler();
        }

        return bullet;
    }

    public static void RecycleBullet(SiegeBulletBase bullet)
    {
        if (!SiegeBattleData.isBattling)
        {
            // Outside a battle the bullet is not returned to the pool and `onRecycleHandler` does
            // not run.
            return;
        }
        if (bullet.onRecycleHandler != null)
        {
            bullet.onRecycleHandler();
        }

        List<SiegeBulletBase> bulletList = _bulletBuff[bullet.bulletType];
        _bulletBuff[bullet.bulletType].Add(bullet);
    }

    /// <summary>
    /// Negative values pull the arc downward. `Init` derives the launch speed from this so the arc
    /// ends at target height.
    /// </summary>
    public float gravity = -1f;
    /// <summary>
    /// Multiplies the flight time computed in `Init`.
    /// </summary>
    public float flyTimeDamp = 1.5f;

    public MeshFilter tail;
    [NonSerialized]
    public bool isTail = true;
    [NonSerialized]
    public float tailTimePercent = 0.2f;

    public string bulletType;

    public Action onReadyHandler = null;
    public Action onDamageHandler = null;
    public Action onUsedHandler = null;
    public Action onRecycleHandler = null;

    [NonSerialized]
    public bool isIgnoreTimeScale = false;

    /// <summary>
    /// Set by `ReadyShot` and cleared by `Damage`; `CustomUpdate` does nothing while it is false.
    /// </summary>
    private bool _isAlive = false;
    private Mesh _tailMesh;

    // 移动信息
    private Vector3 _startPos;

    private float _moveTimeCount;
    private float _startSpeedV; //初始速度
    private float _moveTime;    // 运动时间
    /// <summary>
    /// The tail's time span at full length, equal to `_moveTime` × `tailTimePercent`.
    /// </summary>
    private float _maxTailTime;
    /// <summary>
    /// The flight time at which the tail stops growing, equal to `_moveTime` × 0.66.
    /// </summary>
    private float _maxTailPos;

    private Vector3 _hitPostionOffset = Vector3.zero;

    /// <summary>
    /// True when `ReadyShot` got a look-at target. The bullet then turns to face its motion during
    /// flight.
    /// </summary>
    private bool _hasDir;

    /// <summary>
    /// True while the bullet sits on its launcher between `ReadyShot` and `Init`; flight updates
    /// are skipped.
    /// </summary>
    private bool _isReady;

    /// <summary>
    /// When set, the bullet follows the target troop's transform instead of an army hit point.
    /// </summary>
    private bool _isFocusTroop = false;
    private Transform _hitPostion = null;
    private SiegeArmyBehaviorBase _attackTargetArmy = null;
    private SiegeTroopBase _attackTargetTroop = null;
    public SiegeArmyBehaviorBase attackTargetArmy { get { return _attackTargetArmy; } }
    public SiegeTroopBase attackTargetTroop { get { return _attackTargetTroop; } }
    private Vector3 _targetPos;
    private SiegeTroopBase _myTroop = null;
    public SiegeTroopBase myTroop { get { return _myTroop; } }

    private DOTweenAnimation[] _tweens;

    void Awake()
    {
        _tweens = this.GetComponentsInChildren<DOTweenAnimation>();

        if (tail != null)
        {
            // Eight points run along the tail, forming two crossed ribbons with two vertices per
            // point: 32 vertices in total. Each ribbon has seven quads of six indices, giving 84
            // indices, and `list` (42) is where the second ribbon's indices begin.
            int dot = 8;
            int list = (dot - 1) * 6;

            _tailMesh = new Mesh();
            var vs = new Vector3[dot * 4];
            var ts = new int[(dot - 1) * 6 * 2];
            var uvs = new Vector2[dot * 4];

            float height = 0.05f;
            float width = 0.05f;

            for (int i = 0; i < dot; ++i)
            {
                float widthValue = i * width;
                // The first ribbon (vertices 0 to 15) spreads along y and the second (16 to 31)
                // along z. Each point sits 0.05 further back along −x.
                vs[i * 2] = new Vector3(-widthValue, height, 0);
                vs[1 + i * 2] = new Vector3(-widthValue, -height, 0);
                vs[dot * 2 + i * 2] = new Vector3(-widthValue, 0, height);
                vs[dot * 2 + i * 2 + 1] = new Vector3(-widthValue, 0, -height);

                // U runs from 0 at the front to 1 at the far end; V splits each vertex pair into 0
                // and 1.
                float per = i / (dot - 1f);
                uvs[i * 2] = new Vector2(per, 0);
                uvs[1 + i * 2] = new Vector2(per, 1);
                uvs[dot * 2 + i * 2] = new Vector2(per, 0);
                uvs[dot * 2 + i * 2 + 1] = new Vector2(per, 1);
            }
            int num = dot - 1;
            for (int i = 0; i < num; ++i)
            {
                // Two triangles per quad, built from the pairs of point `i` and point `i`+1.
                ts[i * 6 + 0] = i * 2;
                ts[i * 6 + 1] = i * 2 + 1;
                ts[i * 6 + 2] = i * 2 + 2;
                ts[i * 6 + 3] = i * 2 + 2;
                ts[i * 6 + 4] = i * 2 + 1;
                ts[i * 6 + 5] = i * 2 + 3;
                // The same pattern for the second ribbon, with vertices offset by `dot`×2 and
                // indices offset by `list`.
                ts[i * 6 + 0 + list] = i * 2 + 0 + dot * 2;
                ts[i * 6 + 1 + list] = i * 2 + 1 + dot * 2;
                ts[i * 6 + 2 + list] = i * 2 + 2 + dot * 2;
                ts[i * 6 + 3 + list] = i * 2 + 2 + dot * 2;
                ts[i * 6 + 4 + list] = i * 2 + 1 + dot * 2;
                ts[i * 6 + 5 + list] = i * 2 + 3 + dot * 2;
            }
            _tailMesh.vertices = vs;
            _tailMesh.triangles = ts;
            _tailMesh.uv = uvs;

            tail.mesh = _tailMesh;
        }
    }

    public void ReadyShot(SiegeArmyBehaviorBase army, Transform readyTranform, 
        Transform lookAtTranform)
    {
        _isReady = true;
        // Zero local position pins the bullet to the launch point until `Init` detaches it.
        this.transform.parent = readyTranform;
        this.transform.localPosition = Vector3.zero;
        if (lookAtTranform != null)
        {
            _hasDir = true;
            // The bullet faces along the launcher-to-lookAt direction, and in-flight steering is
            // enabled.
            Vector3 dir = lookAtTranform.position - readyTranform.position;
            Quaternion quaternion = Quaternion.LookRotation(dir, Vector3.up);
            this.transform.rotation = quaternion;
        }
        else
        {
            _hasDir = false;
        }
        // 特效粒子
        if (_tweens != null)
        {
            foreach (var item in _tweens)
            {
                // The effects stay paused while the bullet waits; `Init` restarts them.
                item.DOPause();
            }
        }

        this.enabled = true;
        if (onReadyHandler != null)
        {
            onReadyHandler();
        }
        // The bullet is alive but `_isReady` keeps it still until `Init`.
        _isAlive = true;
    }

    public void Init(SiegeArmyBehaviorBase targetArmy, 
        Vector3 targetPos, SiegeTroopBase myTroop, bool isFocusTroop)
    {
        _isReady = false;
        // Detaching before `_startPos` is read makes the flight start at the launcher's world
        // position and run in world space.
        this.transform.parent = null;

        _isFocusTroop = isFocusTroop;

        // 攻击目标部队 子弹拥有者 角度目标
        _attackTargetArmy = targetArmy;
        _hitPostion = null;
        // A random hit point is used only when not tracking the troop and the army supplies
        // points. Each axis gets an offset in ±`hitPosOffset`; a boss with 2.1 gives up to ±2.1.
        if (!_isFocusTroop 
            && _attackTargetArmy.hitPos != null 
            && _attackTargetArmy.hitPos.Length > 0)
        {
            int index = UnityEngine.Random.Range(0, _attackTargetArmy.hitPos.Length);
            _hitPostion = _attackTargetArmy.hitPos[index];
            _hitPostionOffset.x = UnityEngine.Random.Range(-_attackTargetArmy.hitPosOffset,
                                                       _attackTargetArmy.hitPosOffset);
            _hitPostionOffset.y = UnityEngine.Random.Range(-_attackTargetArmy.hitPosOffset,
                                                       _attackTargetArmy.hitPosOffset);
            _hitPostionOffset.z = UnityEngine.Random.Range(-_attackTargetArmy.hitPosOffset,
                                                       _attackTargetArmy.hitPosOffset);
        }
        // `targetArmy` must be non-null, since its hit points and troop are read here.
        _attackTargetTroop = _attackTargetArmy.myTroop;
        _targetPos = targetPos;

        _myTroop = myTroop;
        _moveTimeCount = 0;
        _startPos = this.transform.position;

        // 时间
        float distance = Vector3.Distance(_targetPos, _startPos);
        // This equals sqrt(distance) × `flyTimeDamp`. For example, a distance of 16 with damp 1.5
        // gives sqrt(1600) / 10 × 1.5 = 6 seconds.
        _moveTime = (float)(Math.Sqrt(distance * 100) / 10 * flyTimeDamp);
        // With a 6-second flight and the default 0.2, the tail spans 1.2 seconds and peaks in
        // length at 3.96 seconds.
        _maxTailTime = _moveTime * tailTimePercent;
        _maxTailPos = _moveTime * 0.66f;
        // This speed makes `_startSpeedV`×T + 0.5×g×T² equal 0, so the arc lands level with the
        // straight-line path. The peak is −g×T²/8 at T/2; gravity −1 with T = 6 rises 4.5.
        _startSpeedV = -0.5f * gravity * _moveTime;
        // 特效粒子
        if (_tweens != null)
        {
            foreach (var item in _tweens)
            {
                item.DORestart();
            }
        }
    }

    private void Damage()
    {
        // Clearing `_isAlive` stops further flight updates. When a handler is set, the bullet is
        // not recycled here.
        _isAlive = false;
        if (onDamageHandler != null)
        {
            onDamageHandler();
        }
        else
        {
            // 没有回调直接回收
            Recycle();
        }
    }

    public void Recycle()
    {
        // References are dropped so a pooled bullet holds no targets.
        _myTroop = null;
        _hitPostion = null;
        _attackTargetArmy = null;
        _attackTargetTroop = null;

        this.enabled = false;
        this.transform.position = POSITION;
        RecycleBullet(this);
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        _hitPostion = null;
        _attackTargetArmy = null;
        _attackTargetTroop = null;
        _myTroop = null;
    }

    public override void CustomUpdate()
    {
        if (!SiegeBattleData.isBattling)
        {
            // Leaving a battle recycles the bullet instead of moving it.
            Recycle();
            return;
        }
        if (!_isAlive)
        {
            return;
        }
        if (_isReady)
        {
            return;
        }
        // A paused game freezes the bullet unless it ignores the time scale.
        if (!isIgnoreTimeScale && Time.timeScale == 0f)
        {
            return;
        }
        _moveTimeCount += isIgnoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
        if (_moveTimeCount <= _moveTime)
        {
            // 计算位置 和当前位置的 方向
            Vector3 targetPos;
            if (_isFocusTroop)
            {
                // The bullet tracks the live troop. If the troop is gone or dead, it keeps flying
                // to the last stored position.
                if (_attackTargetTroop == null || _attackTargetTroop.gameObject == null ||
                    _attackTargetTroop.isDead)
                {
                    // 目标死亡 不更新位置
                    targetPos = _targetPos;
                }
                else
                {
                    targetPos = _attackTargetTroop.transform.position;
                }
                // The tracked point is stored so a later target death freezes the aim there.
                _targetPos = targetPos;
            }
            else
            {
                if (_attackTargetArmy == null || _attackTargetArmy.gameObject == null ||
                    _attackTargetArmy.isDead)
                {
                    // 目标死亡 不更新位置
                    targetPos = _targetPos;
                }
                else
                {
                    if (_hitPostion != null)
                    {
                        targetPos = _hitPostion.position + _hitPostionOffset;
                    }
                    else
                    {
                        targetPos = _attackTargetArmy.transform.position;
                    }
                    _targetPos = targetPos;
                }
            }

            // The start-to-target vector is covered linearly over `_moveTime`, while
            // `GetFlyPosition` adds the vertical arc on top.
            Vector3 hVec = targetPos - _startPos;
            Vector3 vecMove = GetFlyPosition(_moveTimeCount, hVec);
            // 设置方向
            if (_hasDir)
            {
                // Rotation is skipped when the bullet has not moved, since a zero direction has no
                // look rotation.
                if (vecMove != this.transform.position)
                {
                    Quaternion quaternion = Quaternion.LookRotation(vecMove - this.transform.position, Vector3.up);
                    this.transform.rotation = quaternion;
                }
            }
            // 设置位置
            this.transform.position = vecMove;
            // 设置尾焰
            if (isTail && tail != null)
            {
                float startPosPer;
                // The tail fraction rises from 0 to 1 until 66% of the flight, then follows (T −
                // t)/`_maxTailPos` down to 0 at impact. For T = 6 it drops to about 0.52 at t =
                // 3.96.
                if (_moveTimeCount >= _maxTailPos)
                {
                    startPosPer = (_moveTime - _moveTimeCount) / _maxTailPos;
                }
                else
                {
                    startPosPer = _moveTimeCount / _maxTailPos;
                }
                // The tail starts `_maxTailTime` × fraction seconds behind the current time on the
                // same trajectory.
                float startTime = _moveTimeCount - _maxTailTime * startPosPer;
                int dot = 8;
                int list = dot * 2;
                int count = dot * 4;

                // Samples run from `startTime` at point 0 up to the current position at point 7.
                float detalTime = (_moveTimeCount - startTime) / (dot - 1);
                Mesh mesh = tail.mesh;
                Vector3 moveVec;
                var vs = mesh.vertices;
                for (int i = 0; i < dot; i++)
                {
                    if (i == dot - 1)
                    {
                        moveVec = vecMove;
                    }
                    else
                    {
                        float t = startTime + detalTime * (i + 1);
                        moveVec = GetFlyPosition(t, hVec);
                    }
                    Vector3 startPos;
                    if (i == 0)
                    {
                        float t = startTime + detalTime * i;
                        startPos = GetFlyPosition(t, hVec);
                    }
                    else
                    {
                        startPos = moveVec;
                    }
                    // Vertices are stored in the tail's local space, so world samples are
                    // converted first.
                    Vector3 vecIndo = tail.transform.InverseTransformPoint(startPos);
                    int index = i * 2;
                    // Widths grow from 0.01 to 0.045. Point 0 (oldest) is written to the far
                    // vertex pair, and point 7 to the front pair next to the bullet.
                    float width = 0.01f + i * 0.005f;
                    Vector3 up = tail.transform.up * width;
                    Vector3 right = tail.transform.right * width;
                    vs[list - index - 2] = vecIndo + up;
                    vs[list - index - 1] = vecIndo - up;
                    vs[count - index - 2] = vecIndo + right;
                    vs[count - index - 1] = vecIndo - right;
                }
                // `mesh.vertices` returns a copy, so the edited array must be assigned back.
                mesh.vertices = vs;
            }
        }
        else
        {
            // Flight time is exhausted, so the bullet lands.
            Damage();
        }
    }

    private Vector3 GetFlyPosition(float curTime, Vector3 hVec)
    {
        // Vertical offset from launch speed and gravity. It is 0 at t = 0 and at t = `_moveTime`.
        float vy = _startSpeedV * curTime + 0.5f * gravity * curTime * curTime;
        Vector3 vecPos = _startPos + hVec * (curTime / _moveTime);
        vecPos.y += vy;
        return vecPos;
    }
}
