/*
 * Drives one enemy along a lane on the world z axis: it turns and walks toward or away from the
 * player, attacks, casts skills, reacts to hits and debuffs, and dies. Update runs a fixed
 * sequence each frame: debuff timers, move choice, shadow, the per-state animator checks, the
 * boss's frozen-player skill, then cooldowns. Every state change goes through setChangeState,
 * which writes the StateI animator parameter. Each state then acts only once the animator is
 * playing the matching clip, using normalizedTime to time hits and exits. Damage arrives through
 * SetReceiveAttack, which picks a hurt clip from the force, applies debuffs and calls setDead when
 * hp runs out.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using System;
using LitJson;

public class GeneralEnemy : Enemy
{
    [NonSerialized]
    public MoveMode curMoveMode;
    public AttackClass[] NormalAttacks;
    /// <summary>
    /// For a boss, slot 0 is the close-range cast from setChoiceNormalAttackType and slot 2 is the
    /// cast from setSkillWithSpecialCondition; slot 0 is left out of the random skill draw.
    /// </summary>
    public SkillClass[] mySkills;
    public GameObject[] dropItems;
    public GameObject[] HurtEffectObjs;
    public GameObject TripEffectObj;
    private GameObject hurtEffectObj;
    private GameObject DebuffTFObj;
    private GameObject debuffObj;
    [NonSerialized]
    public Transform targetTF;
    public Transform SpawnParentTF;
    public Transform[] forzenEffectTFs;
    public StateEnum CurStateEnum;
    public float WalkSpeed;
    public float NormalAttackCd;
    public float AttackDistance;
    public float SkillCd;
    /// <summary>
    /// Chance from 0 to 1 that setRetreat makes the enemy back away after an action.
    /// </summary>
    [Range(0, 1)]
    public float RetreatMultiple;
    /// <summary>
    /// Gap along z to the target at which a retreat ends.
    /// </summary>
    public float RetreatDistance;
    /// <summary>
    /// Gap along z at or beyond which the enemy starts chasing the target.
    /// </summary>
    public float MaxSearchTargetDistance;
    public float SeriousInjuryForceZ;
    public float SeriousInjuryForceY;
    /// <summary>
    /// Bounds for the random wait between free move choices in choiceMoveMode.
    /// </summary>
    public float MinMoveSelectCd;
    public float MaxMoveSelectCd;
    /// <summary>
    /// Seconds left on the current debuff; setCheckCurDebuff counts it down.
    /// </summary>
    private float CurDebuffTm;
    /// <summary>
    /// Extra damage fraction while Arp is on; 0.2 turns a 100 hit into 120.
    /// </summary>
    private float ArpReducingValue;
    /// <summary>
    /// Tool.time of the last burn tick; the next tick lands ReducingIntervalTm seconds later.
    /// </summary>
    private float ReducingTm;
    private float ReducingIntervalTm;
    [NonSerialized]
    public int curHp;
    private int FireReducingValue;
    /// <summary>
    /// Collider center scaled by the x scale; Update adds it to the position to get bodyCenterV3.
    /// </summary>
    private Vector3 myCapsuleColliderCenterV3;
    private DebuffEffect[] thisDebuffEffects;
    [NonSerialized]
    public float curNormalAttackCd;
    private float curSkillCd;
    private float curMoveSelectCd;
    [NonSerialized]
    public int curAttackI;
    /// <summary>
    /// Hurt clip index chosen in SetReceiveAttack; it is copied to curHurtI only when the Hurt
    /// state is actually applied.
    /// </summary>
    private int willHurtI;
    private int curHurtI;
    private int curSkillI;
    [NonSerialized]
    public int totalAttackMultiple;
    [NonSerialized]
    public int totalSkillMultiple;
    public bool isBoss;
    [KV.VisibilityWithBool("isBoss", true)]
    public bool isSetSkillWithSpecialCondition;
    [NonSerialized]
    public bool isBorned;
    [NonSerialized]
    public bool isSearchForTarget;
    [NonSerialized]
    public bool isRetreat;
    /// <summary>
    /// Tracks facing so the rotation is written only when it changes; true means yaw 0, facing +z.
    /// </summary>
    private bool isLookRight;
    /// <summary>
    /// Set by setDead, so the Dead branch starts the death sequence exactly once after the clip
    /// finishes.
    /// </summary>
    private bool isWaitDead;
    /// <summary>
    /// One-shot flags: the hit or the skill activation runs on the first qualifying frame after the
    /// state is entered, then the flag clears.
    /// </summary>
    private bool isAttackFire;
    private bool isSkillFire;
    /// <summary>
    /// Set by an upward knock; cleared when the ground effect spawns or on disable.
    /// </summary>
    private bool isShowTripEffect;
    /// <summary>
    /// True while the boss moves into place for its frozen-player skill. It blocks random moves,
    /// starting a chase, normal attacks and the timed skill.
    /// </summary>
    private bool isInSetSpecialSkill;
    [NonSerialized]
    public float bodyRadius;
    [NonSerialized]
    public Rigidbody myRigidbody;
    private CapsuleCollider myCapsuleCollider;
    private Animator myAnimator;
    /// <summary>
    /// Scales every incoming hit before the Arp bonus is added.
    /// </summary>
    public float HurtMultiple = 1f;
    /// <summary>
    /// Fraction of the hurt clip after which the ground trip effect may spawn.
    /// </summary>
    public float HurtEffectWithAnim = 0.6f;

    public GeneralEnemy()
    {
    }

    /// <summary>
    /// Caches components and derives sizes and weight totals once; later enables do not recompute
    /// the totals.
    /// </summary>
    private void Awake()
    {
        this.myTF = base.transform;
        this.myCapsuleCollider = base.GetComponent<CapsuleCollider>();
        this.myAnimator = base.GetComponentInChildren<Animator>();
        // Radius scaled by the x scale only; used in attack reach, facing checks, the ground ray
        // and effect offsets.
        this.bodyRadius = this.myCapsuleCollider.radius * this.myTF.localScale.x;
        this.myRigidbody = base.GetComponent<Rigidbody>();
        this.myCapsuleColliderCenterV3 = this.myCapsuleCollider.center * this.myTF.localScale.x;
        for (var i = 0; i < this.NormalAttacks.Length; i++)
        {
            this.totalAttackMultiple += this.NormalAttacks[i].multiple;
        }
        // A boss skips slot 0 to match setSelectSkills. Example: weights [5, 2, 3] give 10 for a
        // normal enemy and 5 for a boss.
        for (var i = ((!this.isBoss) ? 0 : 1); i < this.mySkills.Length; i++)
        {
            this.totalSkillMultiple += this.mySkills[i].multiple;
        }
    }

    /// <summary>
    /// Resets per-life state on each activation, so the enemy can spawn again after StartDead
    /// disables it.
    /// </summary>
    private void OnEnable()
    {
        this.targetTF = Player.self.myTF;
        setChangeState(StateEnum.Move);
        this.myRigidbody.constraints = RigidbodyConstraints.FreezeRotation;
        // Spawned exactly on the target's x line, it is already in the lane, facing +z and
        // standing. Otherwise it walks forward with Forward 1 until SetCheckAnimState snaps it
        // onto the line.
        if (this.myTF.position.x == this.targetTF.position.x)
        {
            this.isBorned = true;
            this.myTF.eulerAngles = Vector3.zero;
            this.isLookRight = true;
            this.curMoveMode = MoveMode.Stop;
            this.myAnimator.SetFloat("Forward", 0f);
        }
        else
        {
            this.isBorned = false;
            this.myAnimator.SetFloat("Forward", 1f);
        }
        this.isWaitDead = false;
        this.isDead = false;
        // Attack damage scales with the enemy level: base 20 plus 5 per level gives 35 at level 3.
        for (var i = 0; i < this.NormalAttacks.Length; i++)
        {
            this.NormalAttacks[i].curAttack = this.NormalAttacks[i].attackBase + this.NormalAttacks[i].attackAddWithLevel * Data.self.curEnemyLevelI;
        }

        curLevel = Data.self.curEnemyLevelI;
        // _Levels needs an entry for the current enemy level.
        curHp = _Levels[curLevel].maxHp;
        // The first skill delay is random between 0 and SkillCd + 5 seconds, so enemies enabled
        // together do not cast at the same moment.
        this.curSkillCd = UnityEngine.Random.Range(0f, this.SkillCd+ 5f);
        // Registered on every enable; setDead takes it out again.
        Data.self.curAttackModeEnemyNum++;
        Data.self.curAttackModeEnemyBionts.Add(this);
    }

    /// <summary>
    /// The only entry point for state changes. While frozen, only Move is accepted: it is applied
    /// directly with Forward 0 so the enemy stands. Any other request is ignored, and the attack,
    /// hurt and skill setup in SetAnimParam does not run.
    /// </summary>
    public void setChangeState(StateEnum stateEnum)
    {
        if (this.curDebuffType == DeBuff.Forzen)
        {
            if (stateEnum == StateEnum.Move)
            {
                this.myAnimator.SetInteger("StateI", (int)stateEnum);
                this.CurStateEnum = stateEnum;
                this.myAnimator.SetFloat("Forward", 0f);
            }
        }
        else
        {
            SetAnimParam(stateEnum);
        }
    }
    private static string stateI_Str = "StateI";
    /// <summary>
    /// Does the per-state setup before writing StateI, because SetCheckAnimState reads the flags
    /// and indices set here.
    /// </summary>
    void SetAnimParam(StateEnum stateEnum)
    { 
        switch (stateEnum)
        {
            case StateEnum.Attack:
                this.isAttackFire = true;
                // Entering Attack restarts the attack cooldown and draws which attack plays.
                this.curNormalAttackCd = this.NormalAttackCd;
                setSelectNormalAttacks();
                this.myAnimator.SetInteger("AttackI", this.curAttackI);
                break;
            case StateEnum.Hurt:
                this.curHurtI = this.willHurtI;
                this.myAnimator.SetInteger("HurtI", this.curHurtI);
                // A hit while already hurt leaves StateI unchanged, so the clip "Hurt" plus the
                // index is restarted by name from time 0.
                if (this.CurStateEnum == StateEnum.Hurt)
                {
                    myAnimator.Play("Hurt" + curHurtI.ToString(), 0, 0);
                }
                break;
            case StateEnum.Skill:
                this.isSkillFire = true;
                // Entering Skill restarts the skill cooldown; the caller must already have set
                // curSkillI.
                this.curSkillCd = this.SkillCd;
                this.myAnimator.SetInteger("SkillI", this.curSkillI);
                break;
        }
        myAnimator.SetInteger(stateI_Str, (int)stateEnum);
        this.CurStateEnum = stateEnum;
    }

    /// <summary>
    /// Per-frame logic of the current state. Each branch also checks the animator state name, so
    /// nothing happens in the transition frames before the matching clip starts.
    /// </summary>
    private void SetCheckAnimState()
    {
        curAnimatorStateInfo = myAnimator.GetCurrentAnimatorStateInfo(0);
        switch (this.CurStateEnum)
        {
            case StateEnum.Move:
                if (curAnimatorStateInfo.IsName("Move"))
                {
                    SetRotationToTarget();
                    SetChangeMoveAnimParam();
                    // In the lane, movement is in world space, so Right is always +z whatever the
                    // facing.
                    if (this.isBorned)
                    {
                        if (this.curMoveMode == MoveMode.Right)
                        {
                            this.myTF.Translate(Vector3.forward * this.WalkSpeed * Tool.deltaTime, Space.World);
                        }
                        else if (this.curMoveMode == MoveMode.Left)
                        {
                            this.myTF.Translate(-Vector3.forward * this.WalkSpeed  * Tool.deltaTime, Space.World);
                        }
                    }
                    else if (Mathf.Abs(this.myTF.position.x - this.targetTF.position.x)
                            <= this.WalkSpeed * Tool.deltaTime)
                    {
                        // Close enough to reach the target's x line this frame: snap onto it, face
                        // +z, stand, and freeze X on the rigidbody so the enemy stays in the lane.
                        var pos = this.myTF.position;
                        pos.x = this.targetTF.position.x;
                        this.myTF.position = pos;
                        this.myTF.eulerAngles = Vector3.zero;
                        this.isLookRight = true;
                        this.curMoveMode = MoveMode.Stop;
                        this.myAnimator.SetFloat("Forward", 0f);
                        this.myRigidbody.constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionX;
                        this.isBorned = true;
                    }
                    else
                    {
                        // Not yet in the lane: walk along its own forward axis until the x line is
                        // reached.
                        this.myTF.Translate(Vector3.forward * this.WalkSpeed * Tool.deltaTime);
                    }
                    // Starts an attack when the cooldown allows and a player collider lies within
                    // half attack reach and in the front half, under 90 degrees from forward. The
                    // hit itself uses the full reach.
                    if (this.NormalAttacks.Length > 0 && this.curNormalAttackCd <= 0f)
                    {
                        var colliders = Physics.OverlapSphere(bodyCenterV3, this.bodyRadius + this.AttackDistance * 0.5f, Data.self.playerLayerMask);
                        for (var i = 0; i < colliders.Length; i++)
                        {
                            if (Vector3.Angle(colliders[i].transform.position - this.myTF.position, this.myTF.forward) < 90f 
                                && !this.isInSetSpecialSkill)
                            {
                                setChoiceNormalAttackType();
                            }
                        }
                    }
                }
                break;
            case StateEnum.Attack:
                // The hit lands once, when the clip passes FireWithAima of its length (0.4 means
                // 40% in). The KnifeLightTFs objects turn on, and every player collider within
                // full reach in front takes the attack's damage and Force.
                if (this.isAttackFire && curAnimatorStateInfo.normalizedTime >= this.NormalAttacks[this.curAttackI].FireWithAima 
                    && curAnimatorStateInfo.IsName("Attack"+curAttackI.ToString()))
                {
                    this.isAttackFire = false;
                    for (var i = 0; i < this.NormalAttacks[curAttackI].KnifeLightTFs.Length; i++)
                    {
                        this.NormalAttacks[curAttackI].KnifeLightTFs[i].gameObject.SetActive(true);
                    }

                    var colliders = Physics.OverlapSphere(bodyCenterV3, this.bodyRadius + this.AttackDistance, Data.self.playerLayerMask);

                    for (var i = 0; i < colliders.Length; i++)
                    {
                        var direction = colliders[i].transform.position - myTF.position;
                        if (Vector3.Angle(direction, this.myTF.forward) < 90f)
                        {
                            colliders[i].GetComponent<Player>().SetReceiveAttack(NormalAttacks[curAttackI].curAttack, NormalAttacks[curAttackI].Force);
                        }
                    }
                }
                else if (curAnimatorStateInfo.normalizedTime >= 1.0f &&
                curAnimatorStateInfo.IsName("Attack" + curAttackI.ToString()))
                {
                    // The attack clip has finished: decide whether to back off, then return to
                    // Move.
                    setRetreat();
                }
                break;
            case StateEnum.Skill:
                // Skill effects follow the enemy on every frame of the skill. The first frame
                // activates the skill object; once that object is inactive again, the enemy
                // returns to Move and the shown effect targets are hidden.
                this.mySkills[this.curSkillI].skill.SetEffectsFollow();
                if (this.isSkillFire)
                {
                    this.isSkillFire = false;
                    this.mySkills[this.curSkillI].skill.gameObject.SetActive(true);
                }
                else if (!this.mySkills[this.curSkillI].skill.gameObject.activeSelf)
                {
                    setChangeState(StateEnum.Move);
                    for (var i = 0; i < this.mySkills[this.curSkillI].skill.showEffects.Length; i++)
                    {
                        this.mySkills[this.curSkillI].skill.showEffects[i].targetTF.gameObject.SetActive(false);
                    }
                }
                // Skills flagged isAutoMove carry the enemy along its local forward at the skill's
                // moveSpeed.
                if (this.mySkills[this.curSkillI].skill.isAutoMove)
                {
                    this.myTF.Translate(Vector3.forward * this.mySkills[this.curSkillI].skill.moveSpeed * Tool.deltaTime);
                }
                break;
            case StateEnum.Hurt:
                if (curAnimatorStateInfo.IsName("Hurt" + curHurtI.ToString()))
                {
                    // After an upward knock, the ground trip effect spawns once the clip passes
                    // HurtEffectWithAnim (0.6 by default).
                    if (this.curAnimatorStateInfo.normalizedTime > this.HurtEffectWithAnim
                        && this.isShowTripEffect)
                    {
                        setTripEffect();
                    }
                    if (this.curAnimatorStateInfo.normalizedTime >= 1.0f)
                    {
                        // Hurt2, an upward knock at or below SeriousInjuryForceY, is followed by
                        // the Up clip; every other hurt goes straight to setRetreat.
                        if (this.curHurtI == 2)
                        {
                            setChangeState(StateEnum.Up);
                        }
                        else
                        {
                            setRetreat();
                        }
                    }
                }
                break;
            case StateEnum.Up:
                if (this.curAnimatorStateInfo.normalizedTime >= 1.0f && 
                    curAnimatorStateInfo.IsName("Up"))
                {
                    setRetreat();
                }
                break;
            case StateEnum.Dead:
                // Once the Dead clip finishes, the death effects and the coin drop start;
                // isWaitDead limits this to one run.
                if (this.isWaitDead && this.curAnimatorStateInfo.normalizedTime >= 1.0f &&
                   curAnimatorStateInfo.IsName("Dead"))
                {
                    this.isWaitDead = false;
                    StartCoroutine(this.StartDead());
                    this.SetSpawnCoin();
                }
                break;
        }
    }

    /// <summary>
    /// Chooses curMoveMode each frame for an enemy already in the lane. A frozen enemy stops;
    /// otherwise it chases, keeps retreating or picks at random, checked in that order.
    /// </summary>
    private void SetSelectMove()
    {
        if (!this.isBorned)
        {
            return;
        }
        if (this.curDebuffType == DeBuff.Forzen)
        {
            if (this.curMoveMode != MoveMode.Stop)
            {
                this.curMoveMode = MoveMode.Stop;
            }
        }
        else
        {
            // A z gap of at least MaxSearchTargetDistance starts a chase, which lasts until
            // setRetreat or the special-skill setup clears it.
            if (Mathf.Abs(this.targetTF.position.z - this.myTF.position.z) >= this.MaxSearchTargetDistance
                        && !this.isInSetSpecialSkill && !this.isSearchForTarget)
            {
                this.isSearchForTarget = true;
            }
            if (this.isSearchForTarget)
            {
                this.curMoveMode = (this.targetTF.position.z > this.myTF.position.z) ? MoveMode.Right : MoveMode.Left;
            }
            else if (this.isRetreat)
            {
                // The retreat ends once the enemy is far enough away, and a fresh random move may
                // then be picked.
                if (Mathf.Abs(this.targetTF.position.z - this.myTF.position.z) >= this.RetreatDistance)
                {
                    this.isRetreat = false;
                    this.choiceMoveMode();
                }
            }
            else
            {
                this.choiceMoveMode();
            }
        }
    }

    /// <summary>
    /// Picks Stop, Left or Right with equal odds (the int Random.Range excludes 3). It then waits a
    /// random MinMoveSelectCd to MaxMoveSelectCd seconds before the next pick, and does nothing
    /// during the special-skill setup.
    /// </summary>
    public void choiceMoveMode()
    {
        if (this.curMoveSelectCd <= 0f && !this.isInSetSpecialSkill)
        {
            var num = UnityEngine.Random.Range(0, 3);
            if (num == 0)
            {
                this.curMoveMode = MoveMode.Stop;
                this.myAnimator.SetFloat("Forward", 0f);
            }
            else if (num == 1)
            {
                this.curMoveMode = MoveMode.Left;
            }
            else
            {
                this.curMoveMode = MoveMode.Right;
            }
            this.curMoveSelectCd = UnityEngine.Random.Range(this.MinMoveSelectCd, this.MaxMoveSelectCd);
        }
    }

    /// <summary>
    /// Runs when an attack, hurt or Up clip ends. With RetreatMultiple 0.3, a roll of 0.3 or more
    /// (about 70%) skips the retreat and zeroes the move cooldown, so the next selection picks a
    /// new move at once. Otherwise the enemy moves away from the target along z. Either way the
    /// chase ends and the state returns to Move.
    /// </summary>
    void setRetreat() {
        if (this.RetreatMultiple <= UnityEngine.Random.Range(0f, 1f))
        {
            this.curMoveSelectCd = 0f;
            this.isRetreat = false;
        }
        else
        {
            this.isRetreat = true;
            float toTargetZ = this.targetTF.position.z - this.myTF.position.z;
            curMoveMode = (toTargetZ < 0) ? MoveMode.Right : MoveMode.Left;
        }
        this.isSearchForTarget = false;
        setChangeState(StateEnum.Move);
    }

    /// <summary>
    /// Weighted draw. With weights [2, 3, 5] and a total of 10, a roll of 6 passes slot 0 (6−2=4),
    /// passes slot 1 (4−3=1) and lands on slot 2 because 5 &gt; 1. A boss starts at slot 1,
    /// matching the total from Awake.
    /// </summary>
    void setSelectSkills()
    {
        int num = UnityEngine.Random.Range(0, this.totalSkillMultiple);
        for (int i = (!this.isBoss) ? 0 : 1; i < this.mySkills.Length; i++)
        {
            if (this.mySkills[i].multiple > num)
            {
                this.curSkillI = i;
                break;
            }
            num -= this.mySkills[i].multiple;
        }
    }


    /// <summary>
    /// Same weighted draw over NormalAttacks, run each time Attack is entered.
    /// </summary>
    void setSelectNormalAttacks()
    {
        int num = UnityEngine.Random.Range(0, this.totalAttackMultiple);
        for (int i = 0; i < this.NormalAttacks.Length; i++)
        {
            if (this.NormalAttacks[i].multiple > num)
            {
                this.curAttackI = i;
                break;
            }
            num -= this.NormalAttacks[i].multiple;
        }
    }

    /// <summary>
    /// A boss answers a close target with skill slot 0 instead of a normal attack.
    /// </summary>
    private void setChoiceNormalAttackType()
    {
        if (isBoss)
        {
            this.curSkillI = 0;
            setChangeState(StateEnum.Skill);
        }
        else
        {
            setChangeState(StateEnum.Attack);
        }
    }

    /// <summary>
    /// Counts down the move, attack and skill cooldowns while the enemy is alive. When the skill
    /// cooldown runs out, a random skill starts from any state, provided the enemy is in the lane
    /// and not in the special-skill setup. Entering Skill resets the cooldown, so a change refused
    /// while frozen is retried every frame.
    /// </summary>
    private void SetCheckData()
    {
        if (this.CurStateEnum != StateEnum.Dead)
        {
            if (this.curMoveSelectCd > 0f)
            {
                this.curMoveSelectCd -= Tool.deltaTime;
            }
            if (this.curNormalAttackCd > 0f)
            {
                this.curNormalAttackCd -= Tool.deltaTime;
            }
            if (this.mySkills.Length > 0)
            {
                if (this.curSkillCd > 0f)
                {
                    this.curSkillCd -= Tool.deltaTime;
                }
                else if (this.isBorned && !this.isInSetSpecialSkill)
                {
                    setSelectSkills();
                    setChangeState(StateEnum.Skill);
                }
            }
        }
    }

    /// <summary>
    /// Boss behaviour while the player is frozen. The first frame enters the setup mode, clearing
    /// chase and retreat and returning to Move. Each frame the boss then steers to a point 3.5
    /// units from the player on its own side along z, standing within 0.5. Example: player at z 10
    /// and boss at z 2 give a point of 6.5, so the boss moves Right. Once in place with the skill
    /// ready, it casts slot 2 and leaves the mode; the mode also ends when the player is no longer
    /// frozen.
    /// </summary>
    private void setSkillWithSpecialCondition()
    {
        if (this.isSetSkillWithSpecialCondition)
        {
            if (Player.self.curDebuffType == DeBuff.Forzen)
            {
                float zPoint;
                if (!this.isInSetSpecialSkill)
                {
                    this.isInSetSpecialSkill = true;
                    this.isSearchForTarget = false;
                    this.isRetreat = false;
                    setChangeState(StateEnum.Move);
                }
                if (this.targetTF.position.z > this.myTF.position.z)
                {
                    zPoint = this.targetTF.position.z - 3.5f;
                    if (Mathf.Abs(this.myTF.position.z - zPoint) > 0.5)
                    {
                        if (this.myTF.position.z < zPoint)
                        {
                            this.curMoveMode = MoveMode.Right;
                        }
                        else
                        {
                            this.curMoveMode = MoveMode.Left;
                        }
                    }
                    else
                    {
                        this.curMoveMode = MoveMode.Stop;
                    }
                }
                else
                {
                    zPoint = this.targetTF.position.z + 3.5f;
                    if (Mathf.Abs(this.myTF.position.z - zPoint) > 0.5)
                    {
                        if (this.myTF.position.z < zPoint)
                        {
                            this.curMoveMode = MoveMode.Right;
                        }
                        else
                        {
                            this.curMoveMode = MoveMode.Left;
                        }
                    }
                    else
                    {
                        this.curMoveMode = MoveMode.Stop;
                    }
                }
                if (Mathf.Abs(this.myTF.position.z - zPoint) <= 0.5 && this.curSkillCd <= 0f 
                    && this.CurStateEnum != StateEnum.Dead)
                {
                    this.curSkillI = 2;
                    setChangeState(StateEnum.Skill);
                    this.isInSetSpecialSkill = false;
                }
            }
            else if (this.isInSetSpecialSkill)
            {
                this.isInSetSpecialSkill = false;
            }
        }
    }
    /// <summary>
    /// Faces the target along z by yaw 0 or 180. The facing stays as it is when the target is
    /// within 2 units, or is further above or below than half the attack reach.
    /// </summary>
    private void SetRotationToTarget()
    {
        if (isBorned)
        {
            if (Vector3.Distance(targetTF.position, myTF.position) < 2.0f)
            {
                return;
            }

            var direction = this.targetTF.position - this.myTF.position;
            if (Mathf.Abs(direction.y) > bodyRadius + this.AttackDistance * 0.5f)
            {
                return;
            }

            if (direction.z < 0)
            {
                if (this.isLookRight)
                {
                    this.myTF.eulerAngles = new Vector3(0f, 180f, 0f);
                    this.isLookRight = false;
                }
            }
            else if (!this.isLookRight)
            {
                this.myTF.eulerAngles = Vector3.zero;
                this.isLookRight = true;
            }
        }
    }

    /// <summary>
    /// Forward is 1 when moving toward the target and −1 when moving away, so the walk clip plays
    /// forward or backward; Stop leaves the value as it was set elsewhere. Example: target at lower
    /// z while moving Left gives 1.
    /// </summary>
    public void SetChangeMoveAnimParam()
    {
        if (isBorned)
        {
            float toTargetZ = this.targetTF.position.z - this.myTF.position.z;
            if (toTargetZ < 0f)
            {
                if (curMoveMode == MoveMode.Left)
                {
                    myAnimator.SetFloat("Forward", 1f);
                }
                else if (curMoveMode == MoveMode.Right)
                {
                    myAnimator.SetFloat("Forward", -1f);
                }
            }
            else if (curMoveMode == MoveMode.Left)
            {
                myAnimator.SetFloat("Forward", -1f);
            }
            else if (curMoveMode == MoveMode.Right)
            {
                myAnimator.SetFloat("Forward", 1f);

            }
        }
    }

    /// <summary>
    /// Spawns EffectNum death effects EffectCD seconds apart, each jittered by up to effectRange in
    /// y and z when the range is positive, with an optional sound. Then it disables the object,
    /// which runs OnDisable.
    /// </summary>
    protected IEnumerator StartDead()
    {
        for (var i = 0; i < _Dead.EffectNum; i++)
        {
            yield return new WaitForSeconds(_Dead.EffectCD);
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
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// Float division gives the bar fraction: 250 of 1000 hp shows 0.25, where integer division
    /// would give 0.
    /// </summary>
    public void SetUiBossHP()
    {
        UiMgr.Self.gamePanel.setShowBossHp(((float)curHp / (float)_Levels[curLevel].maxHp), myTF.name);
    }

    /// <summary>
    /// bodyCenterV3 is refreshed first because the hit, effect and attack checks below read it.
    /// Debuffs tick before the move choice, so a freeze that ends this frame frees movement in the
    /// same frame.
    /// </summary>
    private void Update()
    {
        this.bodyCenterV3 = myTF.position + this.myCapsuleColliderCenterV3;
        setCheckCurDebuff();
        this.SetSelectMove();
        this.SetShadow();
        this.SetCheckAnimState();
        this.setSkillWithSpecialCondition();
        this.SetCheckData();
    }

    public override void SetReceiveAttack(int attack, UnityEngine.Vector3 force, bool isCrit = false, hurtEffectType hurtType = hurtEffectType.Normal, DeBuff deBuff = DeBuff.Null)
    {
        // Hits on an enemy with no hp left are ignored, so damage cannot run setDead twice.
        if (this.curHp <= 0)
        {
            return;
        }
        // Scaled damage is capped at int.MaxValue. Example: 100 with HurtMultiple 1.5 gives 150,
        // and under Arp 0.2 it becomes 180.
        attack =(int)Math.Min((long)(attack * HurtMultiple), int.MaxValue);
        if (this.curDebuffType == DeBuff.Arp)
        {
            attack = (int)Math.Min(attack + (long)(attack * this.ArpReducingValue), int.MaxValue);
        }
        // Hits of 9999 or more, such as the boss's kill-all hit, show no floating number.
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
        this.curHp -= attack;

        // Knockback applies only to non-boss enemies that are not in a skill.
        if (this.CurStateEnum != StateEnum.Skill && !isBoss)
        {
            myRigidbody.AddForce(force, ForceMode.Impulse);
        }


        Player.self.SetAddCombo();
        for (var i = 0; i < HurtEffectObjs.Length; i++) {
            Data.self.objectPool.SetSpawn(HurtEffectObjs[i], bodyCenterV3, Quaternion.identity);
        }
        setHurtEffect(hurtType);
        if (this.curHp <= 0)
        {
            setDead();
        }
        else
        {
            if (deBuff != DeBuff.Null)
            {
                setDebuff(deBuff);
            }
            // The hurt clip comes from the force. Any upward push gives 2, or 3 above
            // SeriousInjuryForceY, and arms the trip effect. Otherwise a sideways push beyond
            // SeriousInjuryForceZ gives 1 and a lighter one gives 0.
            if (force.y > 0f)
            {
                if (force.y > this.SeriousInjuryForceY)
                {
                    this.willHurtI = 3;
                }
                else
                {
                    this.willHurtI = 2;
                }
                isShowTripEffect = true;
            }
            else if (Mathf.Abs(force.z) > this.SeriousInjuryForceZ)
            {
                this.willHurtI = 1;
            }
            else
            {
                this.willHurtI = 0;
            }
            // Hurt does not interrupt skills, and a frozen enemy keeps its pose.
            if (this.CurStateEnum != StateEnum.Skill && curDebuffType != DeBuff.Forzen)
            {
                setChangeState(StateEnum.Hurt);
            }
        }
    }

    /// <summary>
    /// Takes the enemy out of the shared counters, plays a random death voice if any exist and
    /// switches to Dead; the Dead branch of SetCheckAnimState finishes after the clip. A dying boss
    /// also hits every NormalEnemy-tagged collider within 50 units of the player for int.MaxValue
    /// with no force.
    /// </summary>
    void setDead() {
        isDead = true;
        Data.self.curAttackModeEnemyNum--;
        Data.self.curAttackModeEnemyBionts.Remove(this);
        isWaitDead = true;
        if (_Dead.speakACs.Length > 0)
        {
            Data.self.SetPlayEffectAC(_Dead.speakACs[UnityEngine.Random.Range(0, _Dead.speakACs.Length)]);
        }
        setChangeState(StateEnum.Dead);
        if (isBoss)
        {
            var enemys = Physics.OverlapSphere(Player.self.myTF.position, 50, Data.self.enemyLayerMask);
            for (var i = 0; i < enemys.Length; i++)
            {
                if (enemys[i].CompareTag("NormalEnemy"))
                {
                    enemys[i].GetComponent<Enemy>().SetReceiveAttack(int.MaxValue, Vector3.zero);
                }
            }
        }
    }

    /// <summary>
    /// Clears per-life flags and debuff visuals so a reused object starts fresh. isBoss is cleared
    /// too, so the object comes back as a non-boss unless it is set again.
    /// </summary>
    private void OnDisable()
    {
        this.isBoss = false;
        this.isShowTripEffect = false;
        this.isRetreat = false;
        this.isSearchForTarget = false;
        if (this.curDebuffType != DeBuff.Null)
        {
            this.curDebuffType = DeBuff.Null;
        }
        for (var i = 0; i < forzenEffectTFs.Length; i++)
        {
            this.forzenEffectTFs[i].gameObject.SetActive(false);
        }
        if (this.DebuffTFObj != null && this.DebuffTFObj.activeSelf)
        {
            Pool.SetRecycleOrDestroy(this.DebuffTFObj);
        }
    }

    /// <summary>
    /// Casts down from the enemy's position over bodyRadius against scene layers and spawns the
    /// trip effect once at the ground point. On a miss the flag stays set, and the cast repeats the
    /// next frame while the hurt clip is still past its threshold.
    /// </summary>
    void setTripEffect()
    {
        RaycastHit raycastHit;
        if (this.isShowTripEffect && Physics.Raycast(this.myTF.position, -Vector3.up, out raycastHit, this.bodyRadius, Data.self.sceneLayerMask))
        {
            Data.self.objectPool.SetSpawn(this.TripEffectObj, raycastHit.point, Quaternion.identity);
            this.isShowTripEffect = false;
        }
    }

    /// <summary>
    /// Spawns a random effect from the first Data.self.HurtEffects entry that matches hurtType,
    /// offset by bodyRadius along world x. If no entry matches, the object chosen on an earlier hit
    /// is spawned again.
    /// </summary>
    void setHurtEffect(hurtEffectType hurtType)
    {
        for (var i = 0; i < Data.self.HurtEffects.Length; i++)
        {
            if (hurtType == Data.self.HurtEffects[i].hurtType)
            {
                int randi = UnityEngine.Random.Range(0, Data.self.HurtEffects[i].effects.Length);
                this.hurtEffectObj = Data.self.HurtEffects[i].effects[randi];
                break;
            }
        }
        if (this.hurtEffectObj != null)
        {
            Data.self.objectPool.SetSpawn(this.hurtEffectObj, new Vector3(bodyCenterV3.x + bodyRadius, bodyCenterV3.y, bodyCenterV3.z), Quaternion.identity, this.SpawnParentTF);
        }
    }

    /// <summary>
    /// Looks the debuff up in the boss or normal-enemy table. A matching entry always resets the
    /// duration, but effects are swapped only when the debuff differs from the current one.
    /// Re-applying the same debuff therefore just extends it, with the burn damage unchanged.
    /// </summary>
    void setDebuff(DeBuff debuff)
    {
        if (isBoss)
        {
            thisDebuffEffects = Data.self.getDebuffEffects(BiontType.Boss);
        }
        else {
            thisDebuffEffects = Data.self.getDebuffEffects(BiontType.NormalEnemy);
        }
            for (var i = 0; i < thisDebuffEffects.Length; i++)
            {
                if (thisDebuffEffects[i].Debuff == debuff)
                {
                    this.CurDebuffTm = thisDebuffEffects[i].debuffTm;
                    if (debuff != this.curDebuffType)
                    {
                        this.debuffObj = thisDebuffEffects[i].effect;
                        // Switching from frozen to another debuff turns the forzenEffectTFs
                        // objects off.
                        if (this.curDebuffType == DeBuff.Forzen)
                        {
                            for (var j = 0; j < forzenEffectTFs.Length; j++)
                            {
                                this.forzenEffectTFs[j].gameObject.SetActive(false);
                            }
                        }
                        switch (debuff)
                        {
                            case DeBuff.Firing:
                                this.ReducingIntervalTm = thisDebuffEffects[i].intervalTm;
                                // Burn damage per tick is drawn once per application; the int
                                // Random.Range excludes reducingNumMax.
                                this.FireReducingValue = UnityEngine.Random.Range(thisDebuffEffects[i].reducingNumMin, thisDebuffEffects[i].reducingNumMax);
                                break;
                            case DeBuff.Forzen:
                                for (var j = 0; j < forzenEffectTFs.Length; j++)
                                {
                                    this.forzenEffectTFs[j].gameObject.SetActive(true);
                                }
                                // This runs before curDebuffType becomes Forzen, so the change to
                                // Move still goes through the normal setup.
                                setChangeState(StateEnum.Move);
                                break;
                            case DeBuff.Arp:
                                this.ArpReducingValue = thisDebuffEffects[i].reducingNum;
                                break;
                        }
                        if (this.debuffObj != null)
                        {
                            if (this.DebuffTFObj != null && this.DebuffTFObj.activeSelf)
                            {
                                Pool.SetRecycleOrDestroy(this.DebuffTFObj);
                            }
                            // The effect spawns 0.3 above the body center and replaces any
                            // previous debuff effect.
                            this.DebuffTFObj = Data.self.objectPool.SetSpawn(this.debuffObj, this.bodyCenterV3 + new Vector3(0f, 0.3f, 0f), Quaternion.identity, this.SpawnParentTF);
                        }
                        this.curDebuffType = debuff;
                        // The first burn tick lands one interval after this moment.
                        this.ReducingTm = Tool.time;
                    }
                    break;
                }
            }
    }

    /// <summary>
    /// Runs each frame from Update. It counts down the current debuff and, at zero, recycles its
    /// effect and clears it; burn ticks run only while time remains.
    /// </summary>
    void setCheckCurDebuff()
    {
        switch (this.curDebuffType)
        {
            case DeBuff.Firing:
                if (this.CurDebuffTm > 0f)
                {
                    this.setFireDebuff();
                    this.CurDebuffTm -= Tool.deltaTime;
                }
                else
                {
                    Pool.SetRecycleOrDestroy(this.DebuffTFObj);
                    this.curDebuffType = DeBuff.Null;
                }
                break;
            case DeBuff.Forzen:
                if (this.CurDebuffTm <= 0f)
                {
                    Pool.SetRecycleOrDestroy(this.DebuffTFObj);
                    for (var i = 0; i < forzenEffectTFs.Length; i++)
                    {
                        this.forzenEffectTFs[i].gameObject.SetActive(false);
                    }
                    this.curDebuffType = DeBuff.Null;
                }
                else
                {
                    this.CurDebuffTm -= Tool.deltaTime;
                }
                break;
            case DeBuff.Arp:
                if (this.CurDebuffTm <= 0f)
                {
                    Pool.SetRecycleOrDestroy(this.DebuffTFObj);
                    this.curDebuffType = DeBuff.Null;
                }
                else
                {
                    this.CurDebuffTm -= Tool.deltaTime;
                }
                break;
        }
    }

    void setFireDebuff()
    {
        // Burn ticks can drive hp to zero or below without calling setDead, so death is caught
        // here on the next frame.
        if (curHp <= 0)
        {
            if (!this.isDead)
            {
                setDead();
            }
        }
        else if (Tool.time >= this.ReducingTm + this.ReducingIntervalTm)
        {
            // Example: an interval of 0.5 and a value of 12 take 12 hp every half second, each
            // shown as a floating number.
            this.curHp -= this.FireReducingValue;
            Data.self.uiPool.SetSpawn(Data.self.uiHurtNumObj, bodyCenterV3, Quaternion.identity).GetComponent<UINumber>().SetImaNum(FireReducingValue);
            this.ReducingTm = Tool.time;
        }
    }
    /// <summary>
    /// Per-attack settings. multiple is the draw weight; curAttack is attackBase +
    /// attackAddWithLevel × level, set on enable; FireWithAima is the clip fraction at which the
    /// hit lands. Force goes to the player with the damage, and KnifeLightTFs are switched on at
    /// the hit.
    /// </summary>
    [Serializable]
    public class AttackClass
    {
        public int multiple;
        public int attackBase;
        public int attackAddWithLevel;
        [NonSerialized]
        public int curAttack;
        [Range(0, 1)]
        public float FireWithAima;
        public Vector3 Force;
        public Transform[] KnifeLightTFs;
    }
    /// <summary>
    /// multiple is the draw weight used by setSelectSkills.
    /// </summary>
    [Serializable]
    public class SkillClass
    {
        public int multiple;
        public Skill skill;
    }

    /// <summary>
    /// Once the enemy is in the lane, Left and Right are world −z and +z.
    /// </summary>
    public enum MoveMode
    {
        Stop = 0,
        Left = 1,
        Right = 2,
    }

    /// <summary>
    /// The values are written to the animator's StateI parameter, so they must match its
    /// transitions.
    /// </summary>
    public enum StateEnum
    {
        Move = 0,
        Dead = 1,
        Attack = 2,
        Hurt = 3,
        Skill = 4,
        Up = 5,
    }
}
