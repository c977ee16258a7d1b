/*
 * Drives one side-scrolling melee enemy each frame: it first walks along X until it lines up with
 * the player, then moves back and forth along Z, picks weighted random attacks and skills, reacts
 * to hits and debuffs, and dies through an animation and effect sequence. Update runs wall
 * detection, debuff ticking, the special-skill check, move selection, the animator-state handler
 * and cooldown bookkeeping in that order, all sharing this component's fields. Every state change
 * passes through SetChangeState, which filters it before SetAnimParam writes the animator
 * parameters, and SetCheckAnimState advances each state by reading the current clip's name and
 * normalized time. The enemy counters and the live-enemy list on Data.self are raised in OnEnable
 * and lowered in setDead.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
public class NormalEnemy : Enemy
{
    /// <summary>
    /// One normal attack entry: a selection weight, damage that grows with enemy level, and the
    /// timing, reach and forces used when the hit fires.
    /// </summary>
    [Serializable]
    public class AttackClass
    {
        public int multiple;  //攻击方式概率倍数
        public int attackBase;  //攻击力基数
        public int attackAddWithLevel;  //难度提升带来的攻击力增加值
        [NonSerialized]
        public int curAttack;  //当前攻击值
        [Range(0, 1)]
        public float FireWithAima;   //播放攻击动画，执行攻击时间所在攻击动画时间线的百分比
        /// <summary>
        /// Added to bodyRadius to give the radius of the overlap sphere that finds players to
        /// damage.
        /// </summary>
        public float Distance;         //受击范围
        public float selfForceForward;   //攻击时自己向前的位移力
		public float selfForceUp;   //攻击时自己向上的位移力
        public Vector3 Force;             //受击的力
        public Transform[] KnifeLightTFs;    //刀光
    }
    /// <summary>
    /// One skill entry: a selection weight and the Skill component, whose gameObject stays active
    /// while the skill is running.
    /// </summary>
    [Serializable]
    public class SkillClass
    {
        public int multiple; //技能概率倍数
        public Skill skill;  //技能脚本
		public AudioClip skillAudio;  //施法音效
    }
    /// <summary>
    /// Scales every incoming hit before the Arp bonus; 1.5 turns a hit of 100 into 150.
    /// </summary>
    public float HurtMultiple = 1;
    /// <summary>
    /// Right moves along world +Z and Left along -Z; Stop leaves the enemy in place.
    /// </summary>
    public enum MoveMode
    {
        Stop,
        Left,
        Right,
    };
    private MoveMode curMoveMode;
    public StateEnum curStateEnum;

    /// <summary>
    /// Cast to int and written to the StateI animator parameter, so Move through Up are sent as 0
    /// through 5; reordering the members changes those values.
    /// </summary>
    public enum StateEnum
    {
        Move,
        Dead,
        Attack,
        Hurt,
        Skill,
		Up
    }
    public AttackClass[] NormalAttacks;
    public SkillClass[] mySkills;
    public GameObject[] dropItems;
    public GameObject[] HurtEffectObjs;   //受击特效
    public GameObject TripEffectObj;   //倒地时的撞地烟特效
    public Transform SpawnParentTF;  //生成物体时指定父对象
    private GameObject hurtEffectObj;  //被击中时生成的特效物体
    private GameObject DebuffTFObj;    //当前Debuff的残余物体
    private GameObject debuffObj;    //当前Debuff生成的物体
    public Transform hurtSkinEffectTF;
    /// <summary>
    /// Collider radius times the x scale, set in Awake and used for every reach and ray length.
    /// </summary>
    [NonSerialized]
    public float bodyRadius;
    
    public float WalkSpeed;   //步行速度
    public float HurtEffectWithAnim = 0.6f;
    public float AttackCD;    //可播放攻击动作的间隔时间
    public float AttackDistance;   //可播放攻击动作的距离
    public float SkillCD;  //可释放技能的间隔时间
    [Range(0,1)]
    public float RetreatMultiple;   //后撤概率
    public float RetreatDistance; //退出攻击范围的距离
    public float MaxSearchTargetDistance;  //搜索目标的距离
    public float MutexDistance;   //互斥距离
    public Transform[] forzenEffectTFs;  //冰霜包围特效
    public float SeriousInjuryForceZ;  //受到伤害后受力的Z轴数值多大时算作受到较严重伤害，播放趴下动画
    public float SeriousInjuryForceY;  //受到伤害后受力的Y轴数值多大时算作受到较严重伤害，播放上浮动画
	public float MinMoveSelectCd;   //随机移动的选择方式间隔时间最小值
	public float MaxMoveSelectCd;   //随机移动的选择方式间隔时间最大值
    private Transform targetTF;   //追踪目标
    [NonSerialized]
     public Rigidbody thisRigidbody;
    private CapsuleCollider thisCapsuleCollider;
    private Animator myAnimator;

    /// <summary>
    /// Computed as an offset from the transform position (scaled by x scale), and added to the
    /// position each Update to give bodyCenterV3.
    /// </summary>
    private Vector3 capsuleColliderCenterV3; //胶囊碰撞体中心点的世界位置
    private float curDebuffTm;  //持续时间
    /// <summary>
    /// Extra damage fraction while the Arp debuff is active.
    /// </summary>
    private float ArpReducingValue;
    /// <summary>
    /// Time of the last fire tick (or of the debuff being applied); the next tick is due
    /// ReducingIntervalTm later.
    /// </summary>
    private float ReducingTm;
    private float ReducingIntervalTm;
    private float curAttackCD;
    private float curSkillCD;
    private float curMoveSelectCd;   //随机移动方式的选择间隔
    private int curHp;
	private int FireReducingValue;
    /// <summary>
    /// Sum of all attack weights, used as the exclusive upper bound of the random roll in
    /// SetSelectAttack.
    /// </summary>
    private int totalAttackMultiple;
    /// <summary>
    /// Sum of skill weights; for a boss index 0 is left out because that skill is only cast by the
    /// close-range check.
    /// </summary>
    private int totalSkillMultiple;
    /// <summary>
    /// Counts overlapping ground triggers so isCollideGround stays true until the last one is left.
    /// </summary>
    private int collideGroundNum;
	private int curAttackI;    //随机决定当前使用的普通攻击
	private int curSkillI;      //随机决定当前使用的技能
	private int willHurtI;     //将要进入的受击动画
	private int curHurtI;    //当前的受击动画
	/// <summary>
	/// 是否是镜头中的 BOSS 级敌人，如果是会影响计算方式
	/// </summary>
	public bool isBoss;
	[KV.VisibilityWithBool("isBoss", true)]
    public bool isSetSkillWithSpecialCondition;
    private bool isBorned;   //是否出生在与玩家相同的Z轴上 = false,开始走向Z轴;  = true，这时才加入状态播放逻辑。
    private bool isSearforTarget;
    private bool isRetreat;  //选择后撤时,该值为true.问什么不直接使用移动状态的反方向，因为当目标与自已出现巨大偏差时，为避免撞墙，使用反方向移动。
    private bool isWaitDead;
    private bool isAttackFire;  //攻击没有攻击启动之前，为true
    private bool isSkillFire;   //攻击没有攻击启动之前，为true
    private bool isLookRight;   //看向右侧
    private bool showTripEffect;  //当前是否可以播放倒地时的撞地烟特效
    private bool isInSetSpecialSkill; //当将要使用特殊的技能时

    /// <summary>
    /// Refreshed from Data.self on every setDebuff call, with the boss or normal table.
    /// </summary>
    private DebuffEffect[] thisDebuffEffects;

    /// <summary>
    /// Seconds left on the hurt skin flash; SetCheckData hides hurtSkinEffectTF when it reaches
    /// zero.
    /// </summary>
    private float curChangeMaterialTime;
    void Awake()
    {
        myTF = transform;
        thisCapsuleCollider = GetComponent<CapsuleCollider>();
        myAnimator = GetComponentInChildren<Animator>();
        // Scales use x only, so the collider radius and center assume uniform scale on this
        // object.
        bodyRadius = thisCapsuleCollider.radius * myTF.localScale.x;
        thisRigidbody = GetComponent<Rigidbody>();
        capsuleColliderCenterV3 = thisCapsuleCollider.center * myTF.localScale.x;
        // Totals are built once here, so weights changed after Awake are not reflected in the
        // rolls.
        for (int i = 0; i < NormalAttacks.Length; i++)
         {
            totalAttackMultiple += NormalAttacks[i].multiple;
        }
        for ( int i = isBoss?1:0; i < mySkills.Length; i++)
        {
            totalSkillMultiple += mySkills[i].multiple;
        }

    }

    void OnEnable()
    {
        // Re-runs on each activation, which lets a pooled enemy reset its target, state, counters
        // and health.
        targetTF = Player.self.myTF;
        SetChangeState(StateEnum.Move);
        thisRigidbody.constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ;
        // An enemy spawned exactly on the player's X is treated as already in the play lane and
        // starts facing +Z standing still; otherwise it walks toward the lane first.
        if (myTF.position.x == targetTF.position.x)
        {
            isBorned = true;
            myTF.eulerAngles = Vector3.zero;
            isLookRight = true;
            curMoveMode = MoveMode.Stop;
            myAnimator.SetFloat("Forward", 0);
        }
        else
        {
            isBorned = false;
            myAnimator.SetFloat("Forward", 1);
        }
		// Matched by the decrements in setDead, so every enabled enemy must end through setDead to
		// keep these counts right.
		if(isBoss){
			Data.self.curAttackModeBossEnemyNum ++;
		}else{
			Data.self.curAttackModeEnemyNum ++;
		}
        isWaitDead = false;
        isDead = false;
        for (int i = 0; i < NormalAttacks.Length; i++)
        {
            NormalAttacks[i].curAttack = NormalAttacks[i].attackBase + NormalAttacks[i].attackAddWithLevel * Data.self.curEnemyLevelI;
        }
        curLevel = Data.self.curEnemyLevelI;
        curHp = _Levels[curLevel].maxHp;
        // Float Range, so the first skill comes after a random delay between 0 and SkillCD + 5
        // seconds.
        curSkillCD = UnityEngine.Random.Range(0,SkillCD + 5);
        // Show effects stay hidden until SetAnimParam activates them for the chosen skill.
        for (int i = 0; i < mySkills.Length; i++)
        {
            for (int j = 0; j < mySkills[i].skill.showEffects.Length; j++)
            {
                mySkills[i].skill.showEffects[j].targetTF.gameObject.SetActive(false);
            }
        }
        Data.self.curAttackModeEnemyBionts.Add(this);
    }
    private void SetChangeState(StateEnum stateEnum)
    {
        //如果被冰冻，并且不是要播放死亡时，不改变状态
        if (curDebuffType == DeBuff.Forzen && stateEnum != StateEnum.Dead || isWaitDead)
        {
            return;
        }
        // Hurt and Up block a switch to Skill; all other transitions fall through to SetAnimParam.
        switch (curStateEnum)
        {
            case StateEnum.Hurt:
                //如果当前正在受击，则不播放技能
                if (stateEnum == StateEnum.Skill)
                {
                    return;
                }
                break;
            case StateEnum.Up:
                if (stateEnum == StateEnum.Skill)
                {
                    return;
                }
                break;
        }
        SetAnimParam(stateEnum);
    }
	private static string stateI_Str = "StateI";
    private void SetAnimParam(StateEnum stateEnum)
    {
        switch (stateEnum)
        {
            case StateEnum.Attack:
                // Arms the one-shot hit in SetCheckAnimState and restarts the attack cooldown
                // before picking which attack to play.
                isAttackFire = true;
                curAttackCD = AttackCD;
                SetSelectAttack();
                myAnimator.SetInteger("AttackI", curAttackI);
                break;
            case StateEnum.Hurt:
                curHurtI = willHurtI;
                myAnimator.SetInteger("HurtI", curHurtI);
                // A new hit during Hurt restarts the Hurt clip from time 0 so each hit plays its
                // reaction from the start.
                if (curStateEnum == StateEnum.Hurt)
                {
                    myAnimator.Play("Hurt" + curHurtI, 0, 0);
                }
                break;
            case StateEnum.Skill:
                isSkillFire = true;
                curSkillCD = SkillCD;
                myAnimator.SetInteger("SkillI", curSkillI);
                // Each show effect is made to follow and then shown; SetCheckAnimState hides them
                // again when the skill ends.
                for (int i = 0; i < mySkills[curSkillI].skill.showEffects.Length; i++)
                {
                    mySkills[curSkillI].skill.SetEffectsFollow();
                    mySkills[curSkillI].skill.showEffects[i].targetTF.gameObject.SetActive(true);
                }
                if (mySkills[curSkillI].skillAudio != null)
                {
                    Data.self.SetPlayEffectAC(mySkills[curSkillI].skillAudio);
                }
                break;
        }
		myAnimator.SetInteger(stateI_Str,(int)stateEnum);
		curStateEnum = stateEnum;
    }

    /// <summary>
    /// Per-frame handler for the current state; it checks the animator's layer 0 clip by name so it
    /// only acts once the matching clip is actually playing.
    /// </summary>
    private void SetCheckAnimState()
    {
        curAnimatorStateInfo = myAnimator.GetCurrentAnimatorStateInfo(0);
        switch (curStateEnum)
        {
            case StateEnum.Move:
                if (curAnimatorStateInfo.IsName("Move"))
                {
                    // Frozen enemies keep the Move clip but with Forward 0, and skip turning,
                    // moving and attack checks.
                    if (curDebuffType == DeBuff.Forzen)
                    {
                        //移动与动画速度为0
                        myAnimator.SetFloat("Forward", 0);
                    }
                    else
                    {
                        SetRotationToTarget();
                        SetChangeMoveAnimParam();
                        if (isBorned)
                        {
                            if (curMoveMode == MoveMode.Right)
                            {
                                // Moves in world space so Right and Left keep their +Z and -Z
                                // meaning whichever way the body faces.
                                myTF.Translate(Vector3.forward * WalkSpeed * Tool.deltaTime, Space.World);
                            }
                            else if (curMoveMode == MoveMode.Left)
                            {
                                myTF.Translate(-Vector3.forward * WalkSpeed * Tool.deltaTime, Space.World);
                            }
                            // A boss uses its close-range slot as skill 0 instead of a normal
                            // attack, gated by the skill cooldown.
                            if (isBoss)
                            {
                                if (curSkillCD <= 0)
                                {
                                    Collider[] colliders = Physics.OverlapSphere(bodyCenterV3, bodyRadius + AttackDistance * 0.5f, Data.self.playerLayerMask);
                                    for (int i = 0; i < colliders.Length; i++)
                                    {
                                        // Only players in the front half (under 90 degrees from
                                        // forward) inside bodyRadius + AttackDistance / 2 start
                                        // the action.
                                        if (Vector3.Angle(colliders[i].transform.position - myTF.position, myTF.forward) < 90 && !isInSetSpecialSkill)
                                        {
                                            curSkillI = 0;
                                            SetChangeState(StateEnum.Skill);
                                        }
                                    }
                                }
                            }
                            else if (NormalAttacks.Length > 0)
                            {
                                if (curAttackCD <= 0)
                                {
                                    Collider[] colliders = Physics.OverlapSphere(bodyCenterV3, bodyRadius + AttackDistance * 0.5f, Data.self.playerLayerMask);
                                    for (int i = 0; i < colliders.Length; i++)
                                    {
                                        if (Vector3.Angle(colliders[i].transform.position - myTF.position, myTF.forward) < 90 && !isInSetSpecialSkill)
                                        {
                                            SetChangeState(StateEnum.Attack);
                                        }
                                    }
                                }
                            }
                            
                        }
                        else
                        {
                            // Snaps onto the player's X once the remaining gap is within one
                            // frame's step, then freezes X so physics cannot push it out of the
                            // lane.
                            if (Mathf.Abs(myTF.position.x - targetTF.position.x) <= WalkSpeed * Tool.deltaTime)
                            {
                                Vector3 myV3 = myTF.position;
                                myV3.x = targetTF.position.x;
                                myTF.position = myV3;
                                myTF.eulerAngles = Vector3.zero;
                                isLookRight = true;
                                curMoveMode = MoveMode.Stop;
                                myAnimator.SetFloat("Forward", 0);
                                thisRigidbody.constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ;
                                isBorned = true;
                            }
                            else
                            {
                                // Moves along local forward, which SetRotationToTarget has pointed
                                // along X toward the player.
                                myTF.Translate(Vector3.forward * WalkSpeed * Tool.deltaTime);
                            }
                        } 
                    }
                }
                break;
            case StateEnum.Attack:
                // Fires once per attack: isAttackFire is cleared on the frame the clip passes
                // FireWithAima.
                if (isAttackFire && curAnimatorStateInfo.normalizedTime >= NormalAttacks[curAttackI].FireWithAima && curAnimatorStateInfo.IsName("Attack" + curAttackI))
                {
                    isAttackFire = false;
                    for (int i = 0; i < NormalAttacks[curAttackI].KnifeLightTFs.Length; i++)
                    {
                        NormalAttacks[curAttackI].KnifeLightTFs[i].gameObject.SetActive(true);
                    }
                    // VelocityChange adds speed directly regardless of mass, giving a lunge and
                    // hop of these sizes.
                    thisRigidbody.AddForce(myTF.forward * NormalAttacks[curAttackI].selfForceForward, ForceMode.VelocityChange);
                    thisRigidbody.AddForce(myTF.up * NormalAttacks[curAttackI].selfForceUp, ForceMode.VelocityChange);
                    Collider[] colliders = Physics.OverlapSphere(bodyCenterV3, bodyRadius + NormalAttacks[curAttackI].Distance, Data.self.playerLayerMask);
                    for (int i = 0; i < colliders.Length; i++)
                    {
                        Vector3 direction = colliders[i].transform.position - myTF.position;
                        if (Vector3.Angle(direction, myTF.forward) < 90)
                        {
                            // Each front-half player collider found in the sphere takes the
                            // attack's current damage and force.
                            colliders[i].GetComponent<Player>().SetReceiveAttack(NormalAttacks[curAttackI].curAttack, NormalAttacks[curAttackI].Force);
                        }
                    }
                }
                else if (curAnimatorStateInfo.normalizedTime >= 1 && curAnimatorStateInfo.IsName("Attack" + curAttackI))
                {
                    setRetreat();
                }
                break;
            case StateEnum.Skill:
                if (curAnimatorStateInfo.IsName("Skill" + curSkillI))
                {
                    mySkills[curSkillI].skill.SetEffectsFollow();
                    // The first frame in the Skill clip activates the skill object; afterwards the
                    // skill counts as finished once that object is inactive again.
                    if (isSkillFire)
                    {
                        isSkillFire = false;
                        mySkills[curSkillI].skill.gameObject.SetActive(true);
                    }
                    else
                    {
                        if (!mySkills[curSkillI].skill.gameObject.activeSelf)
                        {
                            if (isSearforTarget)
                            {
                                isSearforTarget = false;
                            }
                            // Ending a skill also drops target searching so SetSelectMove
                            // re-evaluates distance next frame.
                            SetChangeState(StateEnum.Move);
                            for (int i = 0; i < mySkills[curSkillI].skill.showEffects.Length; i++)
                            {
                                mySkills[curSkillI].skill.showEffects[i].targetTF.gameObject.SetActive(false);
                            }
                        }
                    }

                    // Skills flagged isAutoMove carry the enemy along its local forward at
                    // moveSpeed while the clip plays.
                    if (mySkills[curSkillI].skill.isAutoMove)
                    {
                        myTF.Translate(Vector3.forward * mySkills[curSkillI].skill.moveSpeed * Tool.deltaTime);
                    }
                }
                break;
            case StateEnum.Hurt:
                if (curAnimatorStateInfo.IsName("Hurt" + curHurtI))
                {
                    // The ground-hit smoke can appear once the hurt clip passes
                    // HurtEffectWithAnim, only for hits flagged in SetReceiveAttack.
                    if (curAnimatorStateInfo.normalizedTime > HurtEffectWithAnim && showTripEffect)
                    {
                        setTripEffect();
                    }
                    if (curAnimatorStateInfo.normalizedTime >= 1)
                    {
                        //椎挨打时
                        if (curHurtI == 2)
                        {
                            SetChangeState(StateEnum.Up);
                        }
                        else
                        {
                            setRetreat();
                        }
                    }
                }
                break;
            case StateEnum.Dead:
                // Handles death once: isWaitDead is cleared before starting the effect coroutine
                // so later frames do not repeat it.
                if (isWaitDead && curAnimatorStateInfo.normalizedTime >= 1 && curAnimatorStateInfo.IsName("Dead"))
                {
                    isWaitDead = false;
                    StartCoroutine(StartDead());
					SetSpawnCoin();
                }
                break;
			case StateEnum.Up:
				if(curAnimatorStateInfo.normalizedTime >= 1&& curAnimatorStateInfo.IsName("Up")){
					setRetreat();
				}
				break;
        }
    }
   
    //更换随机移动方式
    private void SetSelectMove()
    {
        //出生时不移动
        if (!isBorned)
        {
            return;
        }
        //如果被冰冻时不移动
        if (curDebuffType == DeBuff.Forzen)
        {
            if (curMoveMode != MoveMode.Stop)
            {
                curMoveMode = MoveMode.Stop;
            }
        }
        else
        {
            // A Z gap of at least MaxSearchTargetDistance switches to chasing, which walks
            // straight toward the player until something clears isSearforTarget.
            if (Mathf.Abs(targetTF.position.z - myTF.position.z) >= MaxSearchTargetDistance)
            {
                isSearforTarget = true;
            }
            if (isSearforTarget)
            {
                if (targetTF.position.z > myTF.position.z)
                {
                    curMoveMode = MoveMode.Right;
                }
                else
                {
                    curMoveMode = MoveMode.Left;
                }
            }
            else
            {
                if (isRetreat)
                {
                    // A retreat ends either by reaching RetreatDistance from the player, then
                    // picking a new random mode, or by hitting a wall, then stopping.
                    if (Mathf.Abs(targetTF.position.z - myTF.position.z) >= RetreatDistance)
                    {
                        isRetreat = false;
                        choiceMoveMode();
                    }
                    else if (isCollideWall)
                    {
                        isRetreat = false;
                        curMoveMode = MoveMode.Stop;
                    }
                }
                else
                {
                    // Standing within MutexDistance on the ground in Move triggers a possible
                    // retreat before the usual random choice.
                    if (Mathf.Abs(targetTF.position.z - myTF.position.z) <= MutexDistance && isCollideGround && curStateEnum == StateEnum.Move && !isInSetSpecialSkill)
                    {
                        setRetreat();
                    }
                    choiceMoveMode();
                }
            }
        }
    }
    private void choiceMoveMode()
    {
        // Only rolls when the cooldown has run out, so the chosen mode is kept for MinMoveSelectCd
        // to MaxMoveSelectCd seconds.
        if (curMoveSelectCd <= 0)
        {
            // Integer Range excludes the maximum, so 0, 1 and 2 each have a one-in-three chance of
            // Stop, Left or Right.
            int rad = UnityEngine.Random.Range(0,3);
            if (rad == 0)
            {
                curMoveMode = MoveMode.Stop;
                myAnimator.SetFloat("Forward", 0);
            }
            else if (rad == 1)
            {
                curMoveMode = MoveMode.Left;
            }
            else
            {
                curMoveMode = MoveMode.Right;
            }
			curMoveSelectCd = UnityEngine.Random.Range( MinMoveSelectCd, MaxMoveSelectCd );
        }
    }
     /// <summary>
     /// Weighted pick: rolls below totalSkillMultiple and subtracts each weight until one exceeds
     /// the remainder; a boss starts at index 1, and index 2 stays in this pool.
     /// </summary>
     private void SetSelectSkill()
    {
        int randomSkillValue = UnityEngine.Random.Range(0, totalSkillMultiple);
        for (int i = isBoss ? 1 : 0; i < mySkills.Length; i++)
        {
            if (mySkills[i].multiple > randomSkillValue)
            {
                curSkillI = i;
                break;
            }
            else
            {
                randomSkillValue -= mySkills[i].multiple;
            }
        }
    }
    private void SetSelectAttack()
    {
        // With weights 2, 1, 3 (total 6) a roll of 4 becomes 2 after index 0 and 1 after index 1,
        // and 3 > 1 selects index 2.
        int randomAttackValue = UnityEngine.Random.Range(0, totalAttackMultiple);
        for (int i = 0; i < NormalAttacks.Length; i++)
        {
            if (NormalAttacks[i].multiple > randomAttackValue)
            {
                curAttackI = i;
                break;
            }
            else
            {
                randomAttackValue -= NormalAttacks[i].multiple;
            }
        }
    }


    //攻击或受击结束后调用，设置进行后撤作战
    private void setRetreat()
    {
        // RetreatMultiple is the retreat chance; with 0.3 a roll of 0.5 skips retreating and
        // zeroes the move cooldown so a new random mode is picked at once.
        if (RetreatMultiple <= UnityEngine.Random.Range(0f, 1f))
        {
            //不进行后撤，重新刷新随机选择的方式
            curMoveSelectCd = 0;
            isRetreat = false;
        }
        else
        {
            isRetreat = true;
            // Retreat direction is away from the player along Z: a player at lower Z sends the
            // enemy Right.
            float toTargetZ = targetTF.position.z - myTF.position.z;
            if (toTargetZ < 0)
            {
                curMoveMode = MoveMode.Right;
            }
            else
            {
                curMoveMode = MoveMode.Left;
            }
        }
        isSearforTarget = false;
        SetChangeState(StateEnum.Move);
    }
    private void SetCheckData()
    {
        // Cooldowns pause while in the Dead state.
        if (curStateEnum != StateEnum.Dead)
        {
            if (curMoveSelectCd > 0)
            {
                curMoveSelectCd -= Tool.deltaTime;
            }
            if (curAttackCD > 0)
            {
                curAttackCD -= Tool.deltaTime;
            }
            if (mySkills.Length > 0)
            {
                if (curSkillCD > 0)
                {
                    curSkillCD -= Tool.deltaTime;
                }
                else if (isBorned && !isInSetSpecialSkill)
                {
                    SetSelectSkill();
                    SetChangeState(StateEnum.Skill);
                }
            }
        }
        if (!isDead)
        {
            // Falling 10 or more units below the player counts as death.
            if (myTF.position.y - Player.self.myTF.position.y <= -10)
            {
                setDead();
            }
        }
        if (curChangeMaterialTime > 0)
        {
            curChangeMaterialTime -= Tool.deltaTime;
            if (curChangeMaterialTime <= 0)
            {
                hurtSkinEffectTF.gameObject.SetActive(false);
            }
        }
    }
    /// <summary>
    /// While the player is frozen, steers the enemy to a point 3.5 units from the player on its own
    /// side along Z, then casts skill 2 there or when it meets a wall.
    /// </summary>
    private void setSkillWithSpecialCondition()
    {
        //特殊的技能设置,当玩家释放控制类技能时
        if (isSetSkillWithSpecialCondition)
        {
            if (Player.self.curDebuffType == DeBuff.Forzen)
            {
                //当将要配置时,停止自己当前的移动方式,并刷新移动设置
                if (! isInSetSpecialSkill&& curStateEnum != StateEnum.Skill)
                {
                    // Entering the setup once clears chasing and retreat so SetSelectMove does not
                    // override the steering.
                    isInSetSpecialSkill = true;
                    isSearforTarget = false;
                    isRetreat = false;
                    SetChangeState(StateEnum.Move);
                }
                float zPoint;
                if (targetTF.position.z > myTF.position.z)
                {
                    // Target at z 10 and enemy at z 4 give zPoint 6.5; the 2.5 gap exceeds 0.5 so
                    // it moves Right, and at z 6.2 it stops.
                    zPoint = targetTF.position.z - 3.5f; if (Mathf.Abs(myTF.position.z - zPoint) > 0.5)
                    {
                        if (myTF.position.z < zPoint)
                        {
                            curMoveMode = MoveMode.Right;
                        }
                        else
                        {
                            curMoveMode = MoveMode.Left;
                        }
                    }
                    else
                    {
                        curMoveMode = MoveMode.Stop;
                    }
                }
                else
                {
                    zPoint = targetTF.position.z + 3.5f;
                    if (Mathf.Abs(myTF.position.z - zPoint) > 0.5)
                    {
                        if (myTF.position.z < zPoint)
                        {
                            curMoveMode = MoveMode.Right;
                        }
                        else
                        {
                            curMoveMode = MoveMode.Left;
                        }
                    }
                    else
                    {
                        curMoveMode = MoveMode.Stop;
                    }
                }
                //当将要以完成移动时，或撞墙时进行释放准备的动作
                if ((Mathf.Abs(myTF.position.z - zPoint) <= 0.5 && curStateEnum != StateEnum.Dead && curStateEnum!= StateEnum.Skill) ||(isCollideWall && isInSetSpecialSkill))
                {
                    // isInSetSpecialSkill is cleared after the request so the attack, auto-skill
                    // and retreat checks resume.
                    curSkillI = 2;
                    SetChangeState(StateEnum.Skill);
                    isInSetSpecialSkill = false;
                }
            }
            else
            {
                if (isInSetSpecialSkill)
                {
                    isInSetSpecialSkill = false;
                }
            }
        }
    }

    //朝向指定对象,PS:这里有一个议题，朝向指定对象方式不同，如这里使用向量差值直接使其朝向，使用其它方式，如进行线性插值，进行简易的正弦曲线设置的值达到转身时间的方式也是可以
    private void SetRotationToTarget()
    {
        if (isBorned)
        {
            //与目标距离到一定值时暂停转身
            if (Vector3.Distance(targetTF.position, myTF.position) < 2)
            {
                return;
            }

            Vector3 myToTargetV3 = targetTF.position - myTF.position;

            //当与目标的Y轴偏差大到一定值时，暂停转身
            if (Mathf.Abs(myToTargetV3.y) > bodyRadius + AttackDistance * 0.5f)
            {
                return;
            }
            // In the lane the enemy only faces +Z (yaw 0) or -Z (yaw 180), tracked by isLookRight
            // so the rotation is set only on a change.
            if (myToTargetV3.z < 0)
            {
                if (isLookRight)
                {
                    myTF.eulerAngles = new Vector3(0, 180f, 0);
                    isLookRight = false;
                }
            }
            else
            {
                if (!isLookRight)
                {
                    myTF.eulerAngles = Vector3.zero;
                    isLookRight = true;
                }
            }
        }
        else
        {
            if (targetTF.position.x != myTF.position.x)
            {
                // Before reaching the lane it faces along world X toward the player's X.
                myTF.rotation = Quaternion.LookRotation(new Vector3(targetTF.position.x - myTF.position.x, 0, 0));
            }
        }
    }
    //根据与玩家的朝向位置不同，改变移动动画的调用值，以播放前后移动还是左右平移动作
    public void SetChangeMoveAnimParam()
    {
        // Forward 1 plays the walk toward the player and -1 the backward walk: with the player at
        // higher Z, Right gives 1 and Left gives -1; Stop leaves the value unchanged.
        if (isBorned)
        {
            float toTargetZ = targetTF.position.z - myTF.position.z;
            if (toTargetZ < 0)
            {
                if (curMoveMode == MoveMode.Left)
                {
                    myAnimator.SetFloat("Forward", 1);
                }
                else if (curMoveMode == MoveMode.Right)
                {
                    myAnimator.SetFloat("Forward", -1);
                }
            }
            else
            {
                if (curMoveMode == MoveMode.Left)
                {
                    myAnimator.SetFloat("Forward", -1);
                }
                else if (curMoveMode == MoveMode.Right)
                {
                    myAnimator.SetFloat("Forward", 1);
                }
            }

        }
    }


    protected IEnumerator StartDead()
    {
        // Spawns EffectNum death effects, one every EffectCD seconds, then deactivates the enemy
        // so the pool can reuse it.
        for (int i = 0; i < _Dead.EffectNum; i++)
         {
            yield return new WaitForSeconds(_Dead.EffectCD);
            // A positive effectRange scatters each effect randomly within plus or minus
            // effectRange in Y and Z around the effect point.
            if (_Dead.effectRange > 0)
            {
                Data.self.objectPool.SetSpawn(_Dead.EffectObj, (_Dead.effectPointTF == null ? myTF.position : _Dead.effectPointTF.position) + new Vector3(0, UnityEngine.Random.Range(-_Dead.effectRange, _Dead.effectRange), UnityEngine.Random.Range(-_Dead.effectRange, _Dead.effectRange)), Quaternion.identity);
            }
            else
            {
                Data.self.objectPool.SetSpawn(_Dead.EffectObj,_Dead.effectPointTF == null ? myTF.position : _Dead.effectPointTF.position, Quaternion.identity);
            }
            if (_Dead.effectAC != null)
            {
                Data.self.SetPlayEffectAC(_Dead.effectAC);
            }
        }
        gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        // bodyCenterV3 must be refreshed first because every check below reads it.
        bodyCenterV3 = myTF.position + capsuleColliderCenterV3;
        //检查前面和后方是否会撞击墙壁
        if (Physics.Raycast(bodyCenterV3 + capsuleColliderCenterV3, myTF.forward, 0.3f + bodyRadius, Data.self.sceneLayerMask) || Physics.Raycast(bodyCenterV3 + capsuleColliderCenterV3, -myTF.forward, 0.3f + bodyRadius, Data.self.sceneLayerMask))
        {
            isCollideWall = true;
        }
        else
        {
            isCollideWall = false;
        }
        // Debuffs are resolved before movement and state handling so a freeze or thaw applies
        // within the same frame.
        setCheckCurDebuff();
        setSkillWithSpecialCondition();
        SetSelectMove();
        SetShadow();
        SetCheckAnimState();
        SetCheckData();
    }
	/// <summary>
	/// 接受由Player发送的攻击信号
	/// </summary>
	/// <param name="attack">攻击值</param>
	/// <param name="force">受力方向和大小</param>
	/// <param name="isCrit">是否是暴击</param>
	/// <param name="hurtType">受击类型</param>
	/// <param name="deBuff">受击带来的Debuff</param>
    public override void SetReceiveAttack(int attack, Vector3 force, bool isCrit, hurtEffectType hurtType,DeBuff deBuff)
    {
        if (isWaitDead)
        {
            return;
        }
        // The float product is clamped through long to int.MaxValue to avoid overflow on huge
        // hits.
        attack = (int)Math.Min((long)(attack * HurtMultiple), int.MaxValue);
        if (curDebuffType == DeBuff.Arp)
        {
            // With ArpReducingValue 0.2 a hit of 150 becomes 150 + 30 = 180.
            attack = (int)Math.Min(attack + (long)(attack * ArpReducingValue), int.MaxValue);  //计算受到穿透伤害后损失的防御
        }
        //显示伤害UI
        if (attack < 9999)
        {
            if (isCrit)
            {
                Data.self.uiPool.SetSpawn(Data.self.uiCritHurtNumObj, bodyCenterV3, Quaternion.identity).GetComponent<UINumber>().SetImaNum(attack);
            }
            else
            {
                Data.self.uiPool.SetSpawn(Data.self.uiHurtNumObj, bodyCenterV3, Quaternion.identity).GetComponent<UINumber>().SetImaNum(attack);
            }
        }
        
        curHp -= attack;
		if(isBoss){
			SetUiBossHP();
		}
        // Knockback is skipped while casting a skill and for bosses.
        if (curStateEnum != StateEnum.Skill && !isBoss)
        {
            thisRigidbody.AddForce(force, ForceMode.Impulse);
        }
        Player.self.SetAddCombo();
        for (int i = 0; i < HurtEffectObjs.Length; i++)
        {
            Data.self.objectPool.SetSpawn(HurtEffectObjs[i], bodyCenterV3, Quaternion.identity);
        }
        if (curHp <= 0)
        {
            setDead();
        }
        else
        {
            if (deBuff != DeBuff.Null)
            {
                setDebuff(deBuff);
            }
            setHurtEffect(hurtType);
            // Upward force picks hurt clip 3 if above SeriousInjuryForceY, else 2, and enables the
            // ground smoke; otherwise clip 1 for a Z force above SeriousInjuryForceZ, else clip 0.
            if (force.y > 0)
            {
                //如果上浮的力大于某个值是 上浮动画，否则是倒地动画
                if (force.y > SeriousInjuryForceY)
                {
                    willHurtI = 3;
                }
                else
                {
                    willHurtI = 2;
                }
                showTripEffect = true;
            }
            else if(Mathf.Abs(force.z) > SeriousInjuryForceZ)
            {
                willHurtI = 1;
            }
            else
            {
                willHurtI = 0;
            }
            //如果不是在技能状态下且未被冰冻，播放受击
            if (curStateEnum != StateEnum.Skill && curDebuffType != DeBuff.Forzen)
            {
                SetChangeState(StateEnum.Hurt);
            }
            SetChangeMaterial();
        }
    }
    private void setDead()
    {
        //这个列表若有两处设置并播放死亡动画则会出错，故使用该值进行限制
        if (isDead)
        {
            return;
        }
        // The Dead state is requested before isWaitDead is set, because SetChangeState rejects
        // every change once isWaitDead is true.
        isDead = true;
        if (_Dead.speakACs.Length > 0)
        {
            Data.self.SetPlayEffectAC(_Dead.speakACs[UnityEngine.Random.Range(0, _Dead.speakACs.Length)]);
        }
        SetChangeState(StateEnum.Dead);
        //设置死亡状态后将isWaitDead设置为true，在动画播放结束后进行处理，之后不再进行其它操作
        isWaitDead = true;
		
        if (isBoss)
        {
            Data.self.curAttackModeBossEnemyNum--;
            Data.self.curAttackModeEnemyBionts.Remove(this);
            //如果敌人的Boss数量经过减法已经为0，则清空其它冲锋型的敌人，让其受到爆炸效果
            if (Data.self.curAttackModeBossEnemyNum <= 0)
            {
                // Iterates a copy because each setDead call removes that enemy from the shared
                // list.
                List<Biont> normalEnemys = new List<Biont>(Data.self.curAttackModeEnemyBionts);
                for (int i = 0; i < normalEnemys.Count; i++)
                {
                    if (normalEnemys[i].GetComponent<NormalEnemy>() != null)
                    {
                        if (!normalEnemys[i].GetComponent<NormalEnemy>().isBoss)
                        {
                            normalEnemys[i].GetComponent<NormalEnemy>().setDead();
                        }
                    }
                }
            }
        }
        else
        {
            Data.self.curAttackModeEnemyNum--;
            Data.self.curAttackModeEnemyBionts.Remove(this);
        }
    }
    /// <summary>
    /// Resets flags and debuff visuals so a pooled instance comes back clean; the boss bar is
    /// refreshed first while isBoss still holds.
    /// </summary>
    void OnDisable()
    {
        if (isBoss)
        {
            SetUiBossHP();
        }
        isBoss = false;
        showTripEffect = false;
        isRetreat = false;
        isSearforTarget = false;
        curDebuffType = DeBuff.Null;
        for (int i = 0; i < forzenEffectTFs.Length; i++)
        {
            forzenEffectTFs[i].gameObject.SetActive(false);
        }
        if (DebuffTFObj != null && DebuffTFObj.activeSelf)
        {
            Pool.SetRecycleOrDestroy(DebuffTFObj);
        }
    }
    private void SetChangeMaterial()
    {
        // Each hit restarts the 0.15 second skin flash; the object is only activated when no flash
        // is running.
        if (curChangeMaterialTime <= 0)
        {
            hurtSkinEffectTF.gameObject.SetActive(true);
            curChangeMaterialTime = 0.15f;
        }
        else
        {
            curChangeMaterialTime = 0.15f;
        }
    }

    public void SetUiBossHP()
    {
        // Passes remaining health as a fraction, e.g. 300 of 1200 gives 0.25.
        UiMgr.Self.gamePanel.setShowBossHp((float)curHp / _Levels[curLevel].maxHp, myTF.name);
    }
    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == Data.self.sceneLayer)
        {
            if (collideGroundNum == 0)
            {
                isCollideGround = true;
            }
            collideGroundNum++;
        }
    }
    void OnTriggerExit(Collider other)
    {
        if (other.gameObject.layer == Data.self.sceneLayer)
        {
            collideGroundNum--;
            if (collideGroundNum == 0)
            {
                isCollideGround = false;
            }
        }
    }

    void setTripEffect()
    {
        RaycastHit hitMessage;
        // Smoke is placed where a downward ray of bodyRadius length hits the scene, and only once
        // per flagged hit.
        if (showTripEffect && Physics.Raycast(myTF.position, -Vector3.up, out hitMessage, bodyRadius, Data.self.sceneLayerMask))
        {
            Data.self.objectPool.SetSpawn(TripEffectObj, hitMessage.point, Quaternion.identity);
            showTripEffect = false;
        }
    }
    private void setHurtEffect(hurtEffectType hurtType)
    {
        // Picks a random effect from the first table entry matching the hurt type; without a match
        // the previously picked effect, if any, is spawned again.
        for (int i = 0; i < Data.self.HurtEffects.Length; i++)
        {
            if (hurtType == Data.self.HurtEffects[i].hurtType)
            {
                int randNum = UnityEngine.Random.Range(0, Data.self.HurtEffects[i].effects.Length);
                hurtEffectObj = Data.self.HurtEffects[i].effects[randNum];
                break;
            }
        }
        if (hurtEffectObj != null)
        {
            // Spawned offset by bodyRadius on X and parented under SpawnParentTF.
            Data.self.objectPool.SetSpawn(hurtEffectObj, new Vector3(bodyCenterV3.x + bodyRadius, bodyCenterV3.y, bodyCenterV3.z), Quaternion.identity, SpawnParentTF);
        }
    }


    //下面是Debuff类的处理
    private void setDebuff(DeBuff debuff)
    {
        if (isBoss)
        {
            thisDebuffEffects = Data.self.getDebuffEffects(BiontType.Boss);
        }
        else
        {
            thisDebuffEffects = Data.self.getDebuffEffects(BiontType.NormalEnemy);
        }
        for (int i = 0; i < thisDebuffEffects.Length; i++)
        {
            if (thisDebuffEffects[i].Debuff == debuff)
            {
                // Any application refreshes the duration; the setup below runs only when the
                // debuff type changes.
                curDebuffTm = thisDebuffEffects[i].debuffTm;
                if (debuff != curDebuffType)
                {
                    debuffObj = thisDebuffEffects[i].effect;
                    if (curDebuffType == DeBuff.Forzen)
                    {
                        for (int j = 0; j < forzenEffectTFs.Length; j++)
                        {
                            forzenEffectTFs[j].gameObject.SetActive(false);
                        }
                    }
                    switch (debuff)
                    {
                        case DeBuff.Firing:
                            ReducingIntervalTm = thisDebuffEffects[i].intervalTm;
                            // The fire damage per tick is rolled once per application, with the
                            // integer maximum excluded.
                            FireReducingValue = UnityEngine.Random.Range(thisDebuffEffects[i].reducingNumMin,thisDebuffEffects[i].reducingNumMax);
                            break;
                        case DeBuff.Forzen:
                            for (int j = 0; j < forzenEffectTFs.Length; j++)
                            {
                                forzenEffectTFs[j].gameObject.SetActive(true);
                            }
                            // Called before curDebuffType becomes Forzen, so the frozen guard in
                            // SetChangeState does not block this switch to Move.
                            SetChangeState(StateEnum.Move);
                            break;
                        case DeBuff.Arp:
                            ArpReducingValue = thisDebuffEffects[i].reducingNum;
                            break;
                    }
                    if (debuffObj != null)
                    {
                        // Only one residue object is kept: the old one is recycled before the new
                        // one is spawned slightly above the body center.
                        if (DebuffTFObj != null && DebuffTFObj.activeSelf)
                        {
                            Pool.SetRecycleOrDestroy(DebuffTFObj);
                        }
                        DebuffTFObj = Data.self.objectPool.SetSpawn(debuffObj, bodyCenterV3 + new Vector3(0, 0.3f, 0), Quaternion.identity, SpawnParentTF);
                    }
                    curDebuffType = debuff;
                    // Starts the fire tick clock at the moment of application.
                    ReducingTm = Tool.time;
                }
                break;
            }
        }
        
    }
    /// <summary>
    /// Counts down the active debuff and, at expiry, recycles its residue and clears the type;
    /// Forzen also hides the frost shell.
    /// </summary>
    private void setCheckCurDebuff()
    {
        switch (curDebuffType)
        {
            case DeBuff.Firing:
                if (curDebuffTm > 0)
                {
                    setFireDebuff();
                    curDebuffTm -= Tool.deltaTime;
                }
                else
                {
                    Pool.SetRecycleOrDestroy(DebuffTFObj);
                    curDebuffType = DeBuff.Null;
                }
                break;
            case DeBuff.Forzen:
                if (curDebuffTm <= 0)
                {
                    Pool.SetRecycleOrDestroy(DebuffTFObj);
                    for (int i = 0; i < forzenEffectTFs.Length; i++)
                    {
                        forzenEffectTFs[i].gameObject.SetActive(false);
                    }
                    curDebuffType = DeBuff.Null;
                }
                else
                {
                    curDebuffTm -= Tool.deltaTime;
                }
                break;
            case DeBuff.Arp:
                if (curDebuffTm <= 0)
                {
                    Pool.SetRecycleOrDestroy(DebuffTFObj);
                    curDebuffType = DeBuff.Null;
                }
                else
                {
                    curDebuffTm -= Tool.deltaTime;
                }
                break;
        }
    }
    /// <summary>
    /// Every ReducingIntervalTm seconds subtracts FireReducingValue; interval 0.5, value 20 and
    /// duration 3 give about six ticks, roughly 120 damage.
    /// </summary>
    private void setFireDebuff()
    {
        // Health already below zero from burning triggers death here instead of another tick.
        if (curHp < 0)
        {
            if (!isDead)
            {
                setDead();
            }
        }
        else
        {
            if (Tool.time >= ReducingTm + ReducingIntervalTm)
            {
                curHp -= FireReducingValue;
				Data.self.uiPool.SetSpawn(Data.self.uiHurtNumObj, bodyCenterV3, Quaternion.identity).GetComponent<UINumber>().SetImaNum(FireReducingValue);
				if(isBoss){
					SetUiBossHP();
				}
                ReducingTm = Tool.time;
            }
        }

    }
}
