/*
 * Presents one troop in the scene. Position and rotation are written through ModifyPosition and
 * ModifyRotation under reader/writer locks, and Start and Update copy them onto the transform.
 * Move, idle, attack and die notices pick the animation played on all child MBAnimators, with a
 * short delay before walk gives way to idle. Health changes spawn hurt effects and create the life
 * bar on the first hit. Dying stops pose syncing, then sinks and destroys the body or moves it
 * into a scene container.
 */
using System;
using System.Threading;
using Bomb.Scripts.gui;
using DG.Tweening;
using PathologicalGames;
using UnityEngine;
using Random = UnityEngine.Random;

public class TroopController : MonoBehaviour
{
    private bool _isSampleMode;

    [Tooltip("发射飞弹的起点锚点")]
    public Transform missileSender;

    [Tooltip("模型高度（血条位置）")]
    public float height;

    private Transform _transform;
    public int meFaction;
    public byte meCombineStar;

    private LifeBar _lifeBar;
    public float moveSpeed;
    private bool isDying;
    [HideInInspector] public bool isAutoDestroyDeadBody = true;

    /// <summary>
    /// Writers go through ModifyPosition and ModifyRotation; Start, Update and OnAttackingInternal
    /// read under these locks.
    /// </summary>
    ReaderWriterLock dotsPosLock = new ReaderWriterLock();
    ReaderWriterLock dotsRotLock = new ReaderWriterLock();
    private Vector3 dotsPos = Vector3.zero;
    private Quaternion dotsRot = Quaternion.identity;

    private const float ROT_LERP_SPEED = 480f;
    private MBAnimator[] _childrenAnimators;
    private float keepMovingEndTime;
    private bool requestedIdle;
    private int curAct = -1;

    /// <summary>
    /// Plays the spawn scale-in, then applies the pose already written through the Modify methods,
    /// so the first frame shows the right place.
    /// </summary>
    private void Start()
    {
        Spawn();
        dotsPosLock.AcquireReaderLock(1000);
        this._transform.position = dotsPos;
        dotsPosLock.ReleaseReaderLock();
        dotsRotLock.AcquireReaderLock(1000);
        this._transform.rotation = dotsRot;
        dotsRotLock.ReleaseReaderLock();
    }

    private void Awake()
    {
        // Caches the transform that Start, Update and OnAttackingInternal use.
        _transform = transform;
    }

    public Vector3 CalcProjectileLaunchPos()
    {
        // Gives the launch anchor's local position times CalcSelfScale. For example, (0, 2, 0) at
        // the default 0.5 gives (0, 1, 0). Without an anchor, the troop's own local position is
        // used.
        return missileSender
            ? missileSender.localPosition * CalcSelfScale()
            : transform.localPosition * CalcSelfScale();
    }

    public void AddEffect(GameObject effPrefab, float autoRemoveInSec)
    {
        // The effect becomes a child of the troop and is destroyed after autoRemoveInSec.
        Destroy(Instantiate(effPrefab, transform), autoRemoveInSec);
    }

    public void ModifyPosition(Vector3 val)
    {
        // Only a 10 ms wait is allowed; AcquireWriterLock throws ApplicationException if the lock
        // isn't granted in time.
        dotsPosLock.AcquireWriterLock(10);
        dotsPos.x = val.x;
        dotsPos.y = val.y;
        dotsPos.z = val.z;
        dotsPosLock.ReleaseWriterLock();
    }

    public void ModifyRotation(Quaternion val)
    {
        dotsRotLock.AcquireWriterLock(10);
        dotsRot.x = val.x;
        dotsRot.y = val.y;
        dotsRot.z = val.z;
        dotsRot.w = val.w;
        dotsRotLock.ReleaseWriterLock();
    }

    private void Update()
    {
        // After death, the pose is no longer copied, so the sinking tween started in
        // OnDyingInternal can move the body.
        if (isDying)
        {
            return;
        }

        // An idle request that came too soon after movement is retried each frame until the walk
        // window ends.
        if (requestedIdle)
        {
            OnIdleInternal();
        }

        dotsPosLock.AcquireReaderLock(1000);
        this._transform.position = dotsPos;
        dotsPosLock.ReleaseReaderLock();

        dotsRotLock.AcquireReaderLock(1000);
        this._transform.rotation = dotsRot;
        dotsRotLock.ReleaseReaderLock();
    }

    public void ModifyFaction(int faction)
    {
        meFaction = faction;
        // Animators are looked up once and reused; only the first one is recolored.
        if (_childrenAnimators == null)
        {
            _childrenAnimators = GetComponentsInChildren<MBAnimator>();
        }

        var color = ConfigService.getInstance().GetFactionColor(faction);
        _childrenAnimators[0].ChangeColor(color);
        if (_lifeBar != null)
        {
            _lifeBar.ChangeColor(color);
        }
    }

    private void ChildrenPlayAnim(int act, bool isLoop, float timeOffsetRange = 0f)
    {
        // Repeating the current act is ignored, so the steady stream of move notices doesn't
        // restart the walk animation.
        if (curAct == act)
        {
            return;
        }

        curAct = act;
        if (_childrenAnimators == null)
        {
            _childrenAnimators = GetComponentsInChildren<MBAnimator>();
        }

        foreach (var animator in _childrenAnimators)
        {
            animator.PlayAnim(act, isLoop, timeOffsetRange);
        }
    }

    public void OnMovingInternal()
    {
        // Keeps walking for at least 0.2 s. For example, a move at t = 5.0 and an idle at 5.1 sets
        // requestedIdle, and Update switches to idle once t reaches 5.2.
        keepMovingEndTime = Time.time + 0.2f;
        requestedIdle = false;
        ChildrenPlayAnim(TroopActDefines.Walk, true);
    }

    public void OnIdleInternal()
    {
        if (keepMovingEndTime > Time.time)
        {
            requestedIdle = true;
            return;
        }

        requestedIdle = false;
        ChildrenPlayAnim(TroopActDefines.Idle, true, 1.6f);
    }

    public void OnDyingInternal(TroopConfig troopConfig)
    {
        requestedIdle = false;
        ChildrenPlayAnim(TroopActDefines.Die, false);
        // Setting isDying stops Update from touching the transform from now on.
        isDying = true;
        if (isAutoDestroyDeadBody)
        {
            var delay = ConfigService.DEADBODY_STILLTIME;
            // After DEADBODY_STILLTIME, the body sinks to y = -1 over 2 s, and then the GameObject
            // is destroyed.
            DOTween.Sequence().Append(transform.DOMoveY(-1f, 2f)).AppendCallback(delegate
            {
                Destroy(gameObject, 0.01f);
            }).SetDelay(delay);
        }
        else
        {
            LevelService.getInstance().ThrowToSceneTempContainer(transform);
        }

        DestroyBars();

        if (FpsService.getInstance().EnableDecorationParticleSystems)
        {
            var effectPrefabs = troopConfig.DiedEffectPrefabs;
            if (effectPrefabs.Count > 0)
            {
                // The integer Range excludes its upper bound, so every index in the list can be
                // picked.
                var effPrefab = effectPrefabs[UnityEngine.Random.Range(0, effectPrefabs.Count)];
                var pool = PoolManager.Pools[ConfigService.POOL_PARTICLES];
                Transform decorObj = pool.Spawn(effPrefab);
                Vector3 pos = transform.position;
                pos.y += 1f;
                decorObj.position = pos;
                // The death effect is spawned 1 unit above the troop and returned to the pool
                // after 1.5 s.
                pool.Despawn(decorObj, 1.5f);
            }
        }
    }

    protected virtual void DestroyBars()
    {
        if (_lifeBar != null)
        {
            Destroy(_lifeBar.gameObject);
        }
    }

    public void ClearIgnoreDying()
    {
        // Finishes any running tweens, such as the spawn scale or the sink, before the object is
        // destroyed.
        transform.DOComplete();
        DestroyBars();
        Destroy(gameObject);
    }

    private static SpawnPool getParticlesPool()
    {
        return PoolManager.Pools[ConfigService.POOL_PARTICLES];
    }

    public void OnAttackingInternal(float attackBeginTimestamp, AttackingComponent.AttackPhraseDefines attackPhrase)
    {
        requestedIdle = false;
        // Only phases before ENDING play the attack loop and snap to the latest rotation.
        if (attackPhrase < AttackingComponent.AttackPhraseDefines.ENDING)
        {
            ChildrenPlayAnim(TroopActDefines.Attack, true);
            dotsRotLock.AcquireReaderLock(1000);
            try
            {
                if (_transform == null)
                {
                    Debug.Log("TroopController/204 transform is null  ,isDying=" + isDying);
                }
                this._transform.rotation = dotsRot;
            }
            finally
            {
                dotsRotLock.ReleaseReaderLock();
            }
        }
    }

    public void OnHealthInternal(TroopConfig troopConfig, float value)
    {
        // Only a drop that leaves health above zero counts as a hit. For example, 100 to 80 does;
        // a change to 0 or a rise does not.
        if (health > value && value > 0f)
        {
            if (FpsService.getInstance().EnableDecorationParticleSystems)
            {
                var effectPrefabs = troopConfig.HurtEffectPrefabs;
                if (effectPrefabs.Count > 0)
                {
                    var effPrefab = effectPrefabs[UnityEngine.Random.Range(0, effectPrefabs.Count)];

                    var pool = getParticlesPool();
                    Transform decorObj = pool.Spawn(effPrefab);
                    Vector3 pos = transform.position;
                    pos.y += 1f;
                    Vector3 euler = transform.rotation.eulerAngles;
                    euler.y += Random.Range(0f, 360f);
                    decorObj.SetPositionAndRotation(pos, Quaternion.Euler(euler));
                    pool.Despawn(decorObj, 1.5f);
                }
            }

            if (_lifeBar == null)
            {
                _lifeBar = UIService.getInstance().CreateLifeBar(this);
                // The new bar starts full at maxHealth, and the assignment below then sets it to
                // the new value.
                _lifeBar.health = _lifeBar.maxHealth = maxHealth;
            }
        }

        health = value;
        // Unity's object bool test is also false for a bar that has been destroyed.
        if (_lifeBar)
        {
            _lifeBar.health = value;
        }
    }

    public void OnHealthMaxInternal(float maxValue)
    {
        maxHealth = maxValue;
        if (_lifeBar)
        {
            _lifeBar.maxHealth = maxValue;
        }
    }

    public float maxHealth;
    public float health;

    public virtual float CalcSelfScale()
    {
        return 0.5f;
    }

    public virtual void Spawn()
    {
        // The target is the prefab scale times CalcSelfScale. For example, (1, 1, 1) gives (0.5,
        // 0.5, 0.5), reached from SpawnFromScale over 0.5 s with an OutBack ease.
        var sc = transform.localScale * CalcSelfScale();
        var trs = transform;
        trs.localScale = SpawnFromScale;
        trs.DOScale(sc, 0.5f).SetEase(Ease.OutBack);
    }

    static readonly Vector3 SpawnFromScale = new Vector3(1.01f, 2.01f, 1.01f);

    /// <summary>
    /// Adds 2% per star: star 3 gives 1.06.
    /// </summary>
    private static float ScaleByStar(byte star)
    {
        return 1f + star * 0.02f;
    }
}
