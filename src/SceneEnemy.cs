/*
 * A stationary enemy driven by a small state machine that is mirrored into the Animator's StateI
 * integer. Each frame it updates its body center, advances the current state from animation
 * progress, and, unless it is dead or attacking, raycasts forward for the player to start an
 * attack. SetReceiveAttack lowers HP and switches to Dead at zero. Once the Dead clip finishes,
 * SetSpawnCoin is called and a coroutine spawns death effects over time and then destroys the
 * object.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;

/// <summary>
/// 场景上的小怪
/// </summary>
public partial class SceneEnemy : Enemy
{
    [System.NonSerialized]
    public Rigidbody thisRigidbody;
    private CapsuleCollider thisCC;
    private Animator _Animator;
    [System.NonSerialized]
    public float bodyRadius;
    public enum StateEnum
    {
        Idle,
        Dead,
        Attack
    }
    [System.NonSerialized]
    public StateEnum _stateEnum;

    /// <summary>
    /// Start picks the damage entry at Data.self.curEnemyLevelI, so the array needs an entry for
    /// every level index in use.
    /// </summary>
    public int[] attackWithLevels = new int[6];
    private int curAttack;

    public int maxHp;
    private int curHp;
    private bool isWaitDead;


    public GameObject[] hurtEffectObjs;

    private Vector3 capsuleColliderCenterV3;

    public float tardetSearchDistance;

    public Transform[] attackEffectTFs;
    [Range(0,1)]
    public float FireWithAima;
    private static string stateI_Str = "StateI";
    private bool isAttack;
    void Awake()
    {
        myTF = transform;
        _Animator = GetComponentInChildren<Animator>();
        thisRigidbody = GetComponent<Rigidbody>();
        thisCC = GetComponent<CapsuleCollider>();
    }

    void Start()
    {
        curLevel = Data.self.curEnemyLevelI;
        curAttack = attackWithLevels[curLevel];
        curHp = maxHp;
        isWaitDead = false;
        bodyRadius = thisCC.radius * myTF.localScale.x;
        capsuleColliderCenterV3 = thisCC.center * myTF.localScale.x;
    }

    void Update()
    {
        if (Data.self == null)
        {
            return;
        }

        // The forward raycast starts from this point, and hurt effects spawned in SetReceiveAttack
        // use it as well.
        bodyCenterV3 = myTF.position + capsuleColliderCenterV3;
        SetCheckState();
        SetShadow();
        setFindTarget();
    }

    void OnTriggerEnter(Collider other)
    {
    }

    /// <summary>
    /// 找目标
    /// </summary>
    private void setFindTarget()
    {
        // Dead and Attack block a new search, so an attack can't restart until its clip ends and
        // the state returns to Idle.
        if (_stateEnum == StateEnum.Dead || _stateEnum == StateEnum.Attack)
        {
            return;
        }
        if (Physics.Raycast(bodyCenterV3, myTF.forward, tardetSearchDistance, Data.self.playerLayerMask))
        {
            isAttack = true;
            SetChangeState(StateEnum.Attack);
        }
    }

    /// <summary>
    /// 检查状态
    /// </summary>
    private void SetCheckState()
    {
        curAnimatorStateInfo = _Animator.GetCurrentAnimatorStateInfo(0);
        switch (_stateEnum)
        {
            case StateEnum.Dead:
                // isWaitDead makes this run once: the killing hit sets it and this block clears
                // it. The IsName check waits until the Animator has really entered the Dead clip.
                if (isWaitDead && curAnimatorStateInfo.normalizedTime >= 1
                       && curAnimatorStateInfo.IsName("Dead"))
                {
                    isWaitDead = false;
                    StartCoroutine(StartDead());
                    SetSpawnCoin();
                }
                break;

            case StateEnum.Attack:
                if (curAnimatorStateInfo.IsName("Attack"))
                {
                    // Damage lands once per attack, when the clip passes FireWithAima; for
                    // example, 0.4 fires at 40% of the clip. isAttack, set by setFindTarget, stops
                    // repeat hits on later frames.
                    if (isAttack && curAnimatorStateInfo.normalizedTime >= FireWithAima)
                    {
                        isAttack = false;
                        for (int a = 0; a < attackEffectTFs.Length; a++)
                        {
                            attackEffectTFs[a].gameObject.SetActive(true);
                        }
                        Player.self.SetReceiveAttack(curAttack, Vector3.zero);
                    }
                    if (curAnimatorStateInfo.normalizedTime >= 1)
                    {
                        SetChangeState(StateEnum.Idle);
                    }
                }
                break;
        }
    }

    /// <summary>
    /// 设置动画状态参数,显示某个正在播放的动画(动画状态)
    /// </summary>
    private void SetAnimParamOpen(StateEnum stateEnum)
    {
        // The enum's integer is written to the Animator, so its transitions must read 0 as Idle, 1
        // as Dead and 2 as Attack.
        _Animator.SetInteger(stateI_Str, (int)stateEnum);
        _stateEnum = stateEnum;
    }

    /// <summary>
    /// 设置改变状态
    /// </summary>
    private void SetChangeState(StateEnum stateEnum)
    {
        SetAnimParamOpen(stateEnum);
    }

    /// <summary>
    /// 设置接受攻击
    /// </summary>
    public override void SetReceiveAttack(int attack, Vector3 force, bool isCrit = false, hurtEffectType hurtType = hurtEffectType.none, DeBuff deBuff = DeBuff.Null)
    {
        if (_stateEnum == StateEnum.Dead)
        {
            return;
        }
        // For example, maxHp 30 hit for 12 leaves 18 and swaps the material; a further 20 drops it
        // to -2 and starts death.
        curHp -= attack;

        thisRigidbody.AddForce(force, ForceMode.Impulse);

        Player.self.SetAddCombo();

        // 生成血特效
        for (int a = 0; a < hurtEffectObjs.Length; a++)
        {
            Data.self.objectPool.SetSpawn(hurtEffectObjs[a], bodyCenterV3,
                Quaternion.identity, null, true);
        }

        // 生成死亡特效
        if (curHp <= 0)
        {
            isWaitDead = true;

            // 死亡音效
            if (_Dead.speakACs.Length > 0)
            {
                Data.self.SetPlayEffectAC(_Dead.speakACs[UnityEngine.Random.Range(0, _Dead.speakACs.Length)]);
            }

            SetChangeState(StateEnum.Dead);
        }
        else
        {
            SetChangeMaterial();
        }
    }

    /// <summary>
    /// 开始死亡
    /// </summary>
    private IEnumerator StartDead()
    {
        // Spawns EffectNum effects, each after a wait of EffectCD seconds. For example, 3 effects
        // with a 0.2 s gap end 0.6 s after the start, and then the object is destroyed.
        for (int a = 0; a < _Dead.EffectNum; a++)
        {
            yield return new WaitForSeconds(_Dead.EffectCD);

            // 生成死亡特效
            if (_Dead.effectRange > 0)
            {
                // A positive effectRange offsets each effect randomly on y and z within plus or
                // minus that range; x is unchanged.
                Data.self.objectPool.SetSpawn(_Dead.EffectObj,
                (_Dead.effectPointTF == null ? myTF.position : _Dead.effectPointTF.position) + 
                new Vector3(0, UnityEngine.Random.Range(-_Dead.effectRange, _Dead.effectRange),
                    UnityEngine.Random.Range(-_Dead.effectRange, _Dead.effectRange)),    Quaternion.identity, null, true);
            }
            else
            {
                Data.self.objectPool.SetSpawn(_Dead.EffectObj,
                _Dead.effectPointTF == null ? myTF.position : _Dead.effectPointTF.position, Quaternion.identity, null, true);
            }


            if (_Dead.effectAC != null)
            {
                Data.self.SetPlayEffectAC(_Dead.effectAC);
            }
        }

        Destroy(gameObject);
    }
}
