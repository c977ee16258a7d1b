using UnityEngine;
using System.Collections;
using CodeStage.AntiCheat.ObscuredTypes;
using System;
using Random = UnityEngine.Random;

/// <summary>
/// Fields such as myTF, bodyCenterV3, shadowTF, isCollideGround, isCollideWall, curDebuffType and
/// isDead are inherited from Biont. This class writes them here and other code reads them.
/// </summary>
public class Player : Biont
{
    /// <summary>
    /// Every Player's Awake overwrites this, so it holds the most recently awakened instance; UI
    /// and other code reach the role through it.
    /// </summary>
    public static Player self;

    Animator _animator;
    /// <summary>
    /// Its height is switched between the value captured in Awake and 1 for fly mode by
    /// setCapsuleColliderHeight.
    /// </summary>
    CapsuleCollider thisCapsuleCollider;

    /// <summary>
    /// Recomputed in Update as the body center plus the scaled collider center offset once more, so
    /// it sits one offset above the body center.
    /// </summary>
    [NonSerialized]
    public Vector3 headV3;

    public Transform SpawnParentTF;
    public Transform[] forzenEffectTFs;
    public Transform wingTF;

    /// <summary>
    /// Index into Data.self._savePlayers for saved progress and into UiMgr.Self.PlayerProperty for
    /// the level cap that shows the wings.
    /// </summary>
    public int id;

    public float moveSpeed;
    public float jumpSpeed;
    /// <summary>
    /// Vertical velocity forced on the rigidbody every frame while in HoldWall, which gives a fixed
    /// slide speed down a wall.
    /// </summary>
    public float holdWallSpeed;

    /// <summary>
    /// Written only by SetWeapon: the weapon's base and per-level attack plus ten per role level.
    /// </summary>
    [System.NonSerialized]
    public int curWeaponAttack;
    /// <summary>
    /// Written only by SetWeapon; a 0..1 chance read by GetIsCrit.
    /// </summary>
    [System.NonSerialized]
    public float curCritRate;

    /// <summary>
    /// maxHp is rebuilt in SetInitAttribute as maxHpBase + curLevel * maxHpAddWithLevel, plus any
    /// pet MaxHp buff. For example, base 100, 10 per level and level 5 give 150.
    /// </summary>
    public int maxHpBase;
    public int maxHpAddWithLevel;

    public int maxHp;
    /// <summary>
    /// Set to maxHp by SetInit. Damage, fire ticks and healing change it; healing clamps it to
    /// maxHp, but nothing here clamps it at zero.
    /// </summary>
    public int curHp;

    /// <summary>
    /// Loaded in SetInit before SetWeapon and SetInitAttribute, both of which scale with it.
    /// </summary>
    int curLevel = 0;

    /// <summary>
    /// Index into weapons. It also offsets skill numbers in SetControlSkill and picks whose visuals
    /// SetShowCurWeapon and the frozen material swap touch.
    /// </summary>
    int curWeaponI = 0;
    /// <summary>
    /// Tracks whether the current weapon's transforms are active. SetCheckData compares against it
    /// to avoid toggling every frame, and SetWeapon only rebuilds visuals while it is true.
    /// </summary>
    bool isShowWeapen;
    bool isShowJumpEffect;

    /// <summary>
    /// Indexed by curSkillI. A skill counts as finished once its own GameObject is inactive again,
    /// which SetCheckAnimState polls.
    /// </summary>
    public Skill[] _Skills;
    public WeaponClass[] weapons;
    public GameObject[] attackEnemyEffectObjs;

    public AudioClip[] attackSpeakACs;
    public AudioClip[] attackMissACs;

    /// <summary>
    /// Normal ground combo steps; the Animator states are expected to be named "Attack" followed by
    /// the index.
    /// </summary>
    public AttackClass[] normalAttacks;
    /// <summary>
    /// Run-attack chain steps, played as Animator states "RunAttack" followed by the index.
    /// </summary>
    public AttackClass[] runAttacks;
    /// <summary>
    /// Rope attacks use a single Animator state named "OnRopeAttack"; SetAnimParam always starts at
    /// index 0.
    /// </summary>
    public AttackClass[] onRopeAttacks;

    public GameObject TripEffectObj;
    public GameObject NormalBeAttObj;



    /// <summary>
    /// Copied from Data.self.savePetI; a negative value skips all pet bonuses in SetInitAttribute.
    /// </summary>
    int curPetI = 0;

    /// <summary>
    /// Number of scene-layer triggers currently overlapped. Grounded stays true until the last one
    /// exits, so walking from one ground piece onto the next never drops the grounded flag in
    /// between.
    /// </summary>
    int collideGroundNum = 0;

    public bool isOnRope = false;
    	
	/// <summary>
	/// Raised when an attack step starts and cleared when its hit is applied at FireWithAima. Each
	/// swing therefore resolves exactly one hit.
	/// </summary>
	bool isAttackFire = false;
    /// <summary>
    /// A press buffered during the current swing; consumed when the clip ends to chain into the
    /// next step.
    /// </summary>
    bool isNextAttack = false;
    /// <summary>
    /// Step index for run and rope attacks. curNewAttackI tracks the normal ground combo separately
    /// so that it can persist between presses.
    /// </summary>
    int curAttackI = 0;
    int curNewAttackI = 0;
    int curSkillI = 0;
    /// <summary>
    /// Staged values that SetAnimParam copies into curSkillI and curHurtI only when the state is
    /// actually entered. A request that SetState rejects therefore leaves the playing indices
    /// untouched.
    /// </summary>
    int willSkillI = 0;
    int willHurtI = 0;
    int curHurtI = 0;

    bool isSkillFire = false;

    bool isFlySkillFire = false;

    /// <summary>
    /// Written only at the end of SetAnimParam; every guard in the class reads it.
    /// </summary>
    public StateEnum curStateType = StateEnum.Move;

    [NonSerialized]
    public Rigidbody thisRigidbody;

    [NonSerialized]
    public float bodyRadius;
    /// <summary>
    /// The collider center scaled by localScale.x once in Awake, then added to the position each
    /// frame to find the body center and head.
    /// </summary>
    Vector3 capsuleColliderCenterV3;

    /// <summary>
    /// After the last SetAddCombo, curComboNumResetCD counts down from this many seconds; when it
    /// reaches zero, Data.self.curComboNum is cleared.
    /// </summary>
    float comboNumResetCD = 5f;
    float curComboNumResetCD = 0f;

    /// <summary>
    /// Blocks movement, jumping, attacks and skills. It is raised by ShowRobot, Win, Revive,
    /// freezing and heavy hurt, and cleared when the matching animation or debuff ends.
    /// </summary>
    public bool IsDisControl = false;

    /// <summary>
    /// Set by a wall jump and makes SetControlMove ignore input. Update clears it on landing,
    /// except during Roll, and whenever control is disabled.
    /// </summary>
    bool isJumpWall = false;

    /// <summary>
    /// Reset to 2 on the first ground contact. A ground jump spends one, which leaves one air jump;
    /// a wall jump sets it to 0.
    /// </summary>
    int curJumpNum;

    [NonSerialized]
    public bool isLookRight = true;
    [NonSerialized]
    public bool isKeyBoardControl = false;

    int curRollLoopI;
    /// <summary>
    /// Staged by SetRollLoopState and copied to curRollLoopI, and into the Animator, when RollLoop
    /// is entered.
    /// </summary>
    int willRollLoopI;

    /// <summary>
    /// Raised after Dead is entered and cleared when the Dead clip ends. While it is true, SetState
    /// refuses every request.
    /// </summary>
    bool isWaitDead = false;

    int curWeaponsLevel = 0;
    int curWeaponStageI = 0;

    public Transform runTrailTF;
    public Transform runTrailShieldTF;
    public Transform runTrailSmokeTF;
    public Transform SprintEffectTF;
    public GameObject jumpEffect;
    public Transform secondJumpEffect;

    /// <summary>
    /// Mirrors whether runTrailTF is active, so showRunTrailEffect only calls SetActive on changes.
    /// </summary>
    bool isRunTrailShowed = false;

    /// <summary>
    /// Seconds until the next fly-mode burst may start; SetFireFlyAttack counts it down and sets it
    /// to 0.5 after each burst.
    /// </summary>
    float curFlyAttackCd = 0;

    int FlyAttackNum = 0;

    /// <summary>
    /// 是否处于自动打小怪的状态。
    /// </summary>
    bool isAutoAttack = false;

    public Biont autoAttackTargetBiont;

    [NonSerialized]
    public DG.Tweening.Tween moveTween;

    [NonSerialized]
    public Transform pathTF;

    /// <summary>
    /// Set to 2 seconds at each normal attack step. When setComboInterval runs it down to zero,
    /// curNewAttackI returns to 0, so a late press restarts the combo from the first swing.
    /// </summary>
    public float ComboInterval;

    public Transform beStrongBuffTF;

    /// <summary>
    /// 狂暴的时间
    /// </summary>
    public float beStrongBuffTime = 60f;

    /// <summary>
    /// Remaining berserk seconds, counted down in checkBeStrongState.
    /// </summary>
    [NonSerialized]
    public float beStrongTm;

    /// <summary>
    /// While true, outgoing damage is multiplied by 1.5 in getRealAttack, and incoming hits no
    /// longer trigger the Hurt state.
    /// </summary>
    [NonSerialized]
    public bool isBeStrong = false;

    /// <summary>
    /// Threshold on an incoming hit's force.y. Above it the role plays Hurt1, which trips, spawns
    /// the trip effect and leads to ComeBack; otherwise it plays Hurt0.
    /// </summary>
    public float SeriousInjuryForce = 0f;

    public AudioClip beStrongAudio;

    /// <summary>
    /// Flat bonus from the pet's Attack buff, added to weapon attack before multipliers.
    /// </summary>
    int curAttackAttach = 0;

    /// <summary>
    /// Multiplies incoming damage; starts at 1 and is scaled by a pet HurtMultiple passive.
    /// </summary>
    float curHurtMultiple;

    /// <summary>
    /// Damage factor on a critical hit. It starts at 1.5, and a pet CritDamageMultiple passive
    /// replaces it rather than multiplying it.
    /// </summary>
    float curCritDamageMultiple;

    float oriThisCapsuleColliderHeight;

    /// <summary>
    /// HP restored once per second by SetCheckData. curRecoverHpCdTime holds the Tool.time at which
    /// the next tick may run.
    /// </summary>
    int curRecoverHpNum = 0;
    float curRecoverHpCdTime = 0f;

    /// <summary>
    /// Extra coins added to the run's coin count per pickup, but not to the saved total.
    /// </summary>
    int curCoinAttach = 0;

    /// <summary>
    /// One-shot flags. showTripEffect lets setTripEffect spawn once per heavy hurt; showNormalBeAtt
    /// lets the hit effect spawn once until the Hurt clip ends.
    /// </summary>
    bool showTripEffect = false;
    bool showNormalBeAtt = false;

    /// <summary>
    /// Origin of the second forward wall ray, which catches walls below head height.
    /// </summary>
    public Transform wallRaycastPointTF;

    Vector3 lastPositonV3;

    /// <summary>
    /// Position change over the last Update, computed at the end of the frame.
    /// </summary>
    public Vector3 curMoveV3;

    /// <summary>
    /// Time of the last bullet in the current fly burst; the next one waits _flyMode.continueTm
    /// after it.
    /// </summary>
    float ContinueCreatFlyBulletTm = 0;

    bool isCreatNewFlyBullet = false;
    int creatFlyBulletNum = 0;

    public GameObject CoinEffectObj;

    /// <summary>
    /// Normalized time in a Hurt clip at which the trip effect spawns.
    /// </summary>
    public float HurtEffectWithAnim = 0.6f;

    /// <summary>
    /// Center of the hit sphere: 0.2 units behind the role along z, against the facing.
    /// </summary>
    private Vector3 RevisedAttackPoint;

    public FlyMode _flyMode;


    #region 道具
    /// <summary>
    /// Seconds and radius for the prop that turns nearby silver coins into gold;
    /// curConvertCoinBuffTime counts the time remaining.
    /// </summary>
    float convertCoinBuffTime = 10f;
    float convertCoinBuffRadius = 6f;
    float curConvertCoinBuffTime = 0f;

    public GameObject PropEffectObj;

    /// <summary>
    /// Remaining and full magnet time and the radius in which coins are pulled.
    /// </summary>
    float curMagnetBuffTime = 0f;
    float magnetBuffTime = 10f;
    float magnetBuffRadius = 5f;
    public Transform magnetBuffEffectTF;

    public GameObject RecoverHpEffectObj;

    /// <summary>
    /// Seconds of shield left. While above zero, SetReceiveAttack ignores every hit.
    /// </summary>
    [NonSerialized]
    public float curShieldBuffTime = 0f;
    [NonSerialized]
    public float shieldBuffTime = 8f;

    public Transform shieldBuffEffectTF;

    public GameObject propOverEffectObj;
    #endregion

    public GameObject ReviveEffectObj;
    public AudioClip reviveAC;

    /// <summary>
    /// Seconds left on the current debuff; setDebuff refreshes it and setCheckCurDebuff counts it
    /// down.
    /// </summary>
    private float DebuffTm = 0;
    /// <summary>
    /// Pooled effect object for the active debuff. It is recycled when the debuff expires or a
    /// different one replaces it.
    /// </summary>
    private GameObject DebuffTFObj = null;
    private GameObject debuffObj;

    /// <summary>
    /// HP lost per fire tick, rolled once when Firing begins.
    /// </summary>
    private int FireReducingValue = 0;
    /// <summary>
    /// Fraction added to incoming damage while the Arp debuff is active.
    /// </summary>
    private float ArpReducingValue = 0;

    /// <summary>
    /// Tool.time of the last fire tick and the seconds between ticks.
    /// </summary>
    private float ReducingTm = 0;
    private float ReducingIntervalTm = 0;

    private DebuffEffect[] thisDebuffEffects;

    /// <summary>
    /// Name of the Animator integer that receives (int)curStateType.
    /// </summary>
    static string stateI_Str = "StateI";

	// Use this for initialization
	void Awake ()
    {
        // Assigned in Awake, before any Start, so other objects' Start methods can already use it.
        self = this;

        myTF = transform;
        thisRigidbody = GetComponent<Rigidbody>();
        _animator = GetComponentInChildren<Animator>();

        thisCapsuleCollider = GetComponent<CapsuleCollider>();

        // Radius and center are scaled once here, by z and x scale respectively. A later change of
        // scale is not reflected in them.
        bodyRadius = thisCapsuleCollider.radius * myTF.localScale.z;
        capsuleColliderCenterV3 = thisCapsuleCollider.center * myTF.localScale.x;
        // The ground height, restored when leaving fly mode.
        oriThisCapsuleColliderHeight = thisCapsuleCollider.height;
    }

    void Start()
    {
        // SetInit must run first, because the chapter branch below relies on the state and stats
        // it builds.
        SetInit();

        // Main chapters play the opening dialogue and hold the role in ShowRobot with control
        // locked; other chapter modes start the attack phase at once.
        if (Data.self.curChapterMode == ChapterMode.Main)
        {
            StartCoroutine(StartGame());
            SetGameStartState();
        }
        else
        {
            UiMgr.Self.gamePanel.StartAttack();
        }
    }

    IEnumerator StartGame()
    {
        // The coroutine waits for the dialogue to finish before the run is started.
        yield return UiMgr.Self.gamePanel.setPlayerDialogue(UiMgr.DialogueEnum.StartDia);
        UiMgr.Self.gamePanel.SetBeginRun();
    }

    /// <summary>
    /// Rebuilds the role from saved data; also called by SetRevive. The order matters: curLevel
    /// must be loaded before SetWeapon and SetInitAttribute scale with it, and curHp is filled only
    /// after SetInitAttribute has computed maxHp.
    /// </summary>
    public void SetInit()
    {
        IsDisControl = false;

        isDead = false;

        lastPositonV3 = myTF.position;

        // Coming out of Dead, this is the only transition SetState allows, which is how a revive
        // leaves the Dead state.
        SetState(StateEnum.Move);

        // First play of chapter 1 uses a fixed loadout (level 10, weapon 1 at level 3, stage 0)
        // instead of the save.
        if (Data.self.curChapterI == 1 && Data.self.savePassChapterI < 1)
        {
            curLevel = 10;
            curWeaponI = 1;
            curWeaponsLevel = 3;
            curWeaponStageI = 0;
        }
        else
        {
            curLevel = Data.self._savePlayers[id].level;
            curWeaponI = Data.self._savePlayers[id].weaponI;
            curWeaponsLevel = Data.self._savePlayers[id].saveWeapons[curWeaponI].weaponLevel;
            curWeaponStageI = Data.self._savePlayers[id].saveWeapons[curWeaponI].weaponStageI;
        }

        curPetI = Data.self.savePetI;

        SetWeapon(curWeaponI, curWeaponsLevel, curWeaponStageI);

        setCapsuleColliderHeight();

        SetInitAttribute();

        isBeStrong = false;
        beStrongTm = 0f;
        beStrongBuffTF.gameObject.SetActive(false);

        curHp = maxHp;

        // Wings are shown only at the role's level cap. checkBeStrongState restores the same rule
        // when berserk ends.
        wingTF.gameObject.SetActive(curLevel >= UiMgr.Self.PlayerProperty[id].RoleMaxlevel);

    }

    // Update is called once per frame
    void Update ()
    {
        // Body and head positions are refreshed first, because the wall rays and later steps in
        // this frame read them.
        bodyCenterV3 = myTF.position + capsuleColliderCenterV3;
        headV3 = bodyCenterV3 + capsuleColliderCenterV3;

        // Two forward rays, one from head height and one from wallRaycastPointTF, each 0.3 plus
        // bodyRadius long against scene geometry. Either hit counts as touching a wall.
        if (Physics.Raycast(bodyCenterV3 + capsuleColliderCenterV3, myTF.forward, 0.3f + bodyRadius, Data.self.sceneLayerMask) ||
            Physics.Raycast(wallRaycastPointTF.position, myTF.forward, 0.3f + bodyRadius, Data.self.sceneLayerMask))
        {
            isCollideWall = true;
        }
        else
        {
            isCollideWall = false;
        }

        if (IsDisControl)
        {
            isJumpWall = false;
        }

       // Landing ends Jump and HoldWall. It also clears the wall-jump lock, except during Roll, so
       // a roll started by a wall jump keeps its lock until it finishes.
       if (isCollideGround)
        {
            if (curStateType == StateEnum.Jump || curStateType == StateEnum.HoldWall)
            {
                SetState(StateEnum.Move);
            }

            if (curStateType != StateEnum.Roll)
            {
                isJumpWall = false;
            }

        }
        else
        {
            if (isCollideWall)
            {
                // Airborne and against a wall, the role grabs it only when not rising, so a jump
                // up a wall face is not cut short.
                if (thisRigidbody.velocity.y <= 0)
                {
                    if (curStateType != StateEnum.HoldWall)
                    {
                        SetState(StateEnum.HoldWall);
                    }
                }
            }
        }

       // Keyboard controls run only in the Windows editor.
       if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            SetCheckKeyboard();
        }

        // The shadow is left alone in FlyMode.
        if (curStateType != StateEnum.FlyMode)
        {
            SetShadow();
        }
        SetCheckData();

        SetCheckAnimState();

        setCheckCurDebuff();

        checkBeStrongState();

        if (Data.self.curGameMode == GameMode.Fly)
        {
            SetFlyModeMove();
        }

        // Measured after every step of this frame, so it includes movement from input, skills and
        // fly mode.
        curMoveV3 = myTF.position - lastPositonV3;

        lastPositonV3 = myTF.position;
    }

    void SetInitAttribute()
    {
        // Rebuilt from scratch each time so that repeated SetInit calls do not stack pet bonuses.
        maxHp = maxHpBase + curLevel * maxHpAddWithLevel;
        
        curAttackAttach = 0;

        curHurtMultiple = 1f;

        curCritDamageMultiple = 1.5f;

        curRecoverHpNum = 0;

        curCoinAttach = 0;

        if (curPetI >= 0)
        {
            Pet _pet = Data.self.pets[curPetI];

            // Pet buffs are totalled by Data.self at the pet's saved level and truncated to int.
            curAttackAttach += (int)Data.self.GetBuffTotalNum(_pet.buffs, Buff.Type.Attack, Data.self.savePetLevels[curPetI]);
            maxHp += (int)Data.self.GetBuffTotalNum(_pet.buffs, Buff.Type.MaxHp, Data.self.savePetLevels[curPetI]);

            // The passive's value grows linearly with pet level. For example, base 2 with 1 per
            // level at level 3 gives 5, which for RecoverHp means 5 HP per second.
            SetAttributeWithPetPassiveSkill(_pet.passiveSkill.type, _pet.passiveSkill.baseNum + _pet.passiveSkill.addNumWithLevel * Data.self.savePetLevels[curPetI]);
        }
    }

    void SetAttributeWithPetPassiveSkill(Pet.PassiveSkill.Type type, float num)
    {
        // Types not listed leave the stats unchanged. RecoverHp and CoinAttach truncate the value,
        // so 2.7 becomes 2.
        switch(type)
        {
            case Pet.PassiveSkill.Type.HurtMultiple:
                curHurtMultiple *= num;
                break;
            case Pet.PassiveSkill.Type.CritDamageMultiple:
                curCritDamageMultiple = num;
                break;
            case Pet.PassiveSkill.Type.RecoverHp:
                curRecoverHpNum += (int)num;
                break;
            case Pet.PassiveSkill.Type.CoinAttach:
                curCoinAttach += (int)num;
                break;
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == Data.self.sceneLayer)
        {
            // Only the first overlapping ground piece resets the jump count; further overlaps just
            // raise the counter.
            if (collideGroundNum == 0)
            {
                isCollideGround = true;
                curJumpNum = 2;
            }

            collideGroundNum++;
        }
    }


    void OnTriggerExit(Collider other)
    {
        if (other.gameObject.layer == Data.self.sceneLayer)
        {
            // Leaving one of several overlapped pieces keeps the role grounded until the count
            // returns to zero.
            collideGroundNum--;
            if (collideGroundNum == 0)
            {
                isCollideGround = false;
            }
        }
    }

    void setComboInterval()
    {
        // Counts down only while positive. Reaching zero restarts the ground combo at its first
        // swing.
        if (ComboInterval > 0)
        {
            ComboInterval -= Tool.deltaTime;
            if (ComboInterval <= 0f)
            {
                if(curNewAttackI > 0)
                curNewAttackI = 0;
            }
        }
    }

    /// <summary>
    /// 使每个动作可以正常播放完，并且处理动画之间的关系
    /// </summary>
    void SetCheckAnimState()
    {

        // Runs each frame after contact checks. Most cases test IsName before acting, so frames
        // where the Animator has not yet entered the expected clip are ignored. Transitions made
        // here use SetAnimParam directly to bypass SetState's guards.
        setComboInterval();

        curAnimatorStateInfo = _animator.GetCurrentAnimatorStateInfo(0);

        switch (curStateType)
        {
            case StateEnum.Roll:
                // A finished roll returns to the rope if still attached, otherwise to Move.
                if (curAnimatorStateInfo.normalizedTime >= 1f && curAnimatorStateInfo.IsName("Roll"))
                    {
                        if (isOnRope)
                        {
                            SetAnimParam(StateEnum.OnRope);
                        }
                        else
                        {
                            SetAnimParam(StateEnum.Move);
                        }
                    }

                break;
            case StateEnum.HoldWall:

                // Overwrites the vertical velocity every frame to hold a constant slide; letting
                // go of the wall returns to Move.
                Vector3 vv = thisRigidbody.velocity;
                vv.y = holdWallSpeed;
                thisRigidbody.velocity = vv;

                if (!isCollideWall)
                {
                    SetAnimParam(StateEnum.Move);
                }

                break;
            case StateEnum.Attack:

                if (curAnimatorStateInfo.IsName("Attack" + curNewAttackI))
                {
                    // The swing's speed follows its curve over normalized time, which is why
                    // SetAnimParam does not reset speed for Attack.
                    _animator.speed = normalAttacks[curNewAttackI].attackAnimSpeed.Evaluate(curAnimatorStateInfo.normalizedTime);
                    if (isAttackFire)
                    {
                        if (curAnimatorStateInfo.normalizedTime >= normalAttacks[curNewAttackI].FireWithAima)
                        {
                            isAttackFire = false;
                            // Velocity is zeroed before SetAttackToEnemy adds the swing's self
                            // forces, so the lunge has the configured size rather than adding to
                            // current motion.
                            thisRigidbody.velocity = Vector3.zero;
                            SetAttackToEnemy(normalAttacks);
                        }
                    }
                    else
                    {
                        // At the end of a swing, a buffered press chains into the next step, and
                        // the last step wraps to 0 and returns to Move. Without a press the index
                        // still advances: with three steps, ending step 1 leaves index 2 for the
                        // next press, unless ComboInterval runs out first.
                        if (curAnimatorStateInfo.normalizedTime >= 1f)
                        {
                            if (isNextAttack)
                            {
                                if (curNewAttackI + 1 < normalAttacks.Length)
                                {
                                    isAttackFire = true;
                                    curNewAttackI++;
                                    _animator.SetInteger("AttackI", curNewAttackI);
                                    ComboInterval = 2f;
                                }
                                else
                                {
                                    curNewAttackI = 0;
                                    SetAnimParam(StateEnum.Move);
                                }

                                isNextAttack = false;
                            }
                            else
                            {
                                if (curNewAttackI + 1 < normalAttacks.Length)
                                {
                                    curNewAttackI++;
                                }
                                else
                                {
                                    curNewAttackI = 0;
                                }

                                SetAnimParam(StateEnum.Move);
                            }

                        }
                    }
                }


                break;
            case StateEnum.RunAttack:

                if (isAttackFire)
                {
                    // The hit is applied once, when the current run step reaches its fire point.
                    if (curAnimatorStateInfo.normalizedTime >= runAttacks[curAttackI].FireWithAima && curAnimatorStateInfo.IsName("RunAttack" + curAttackI))
                    {
                        isAttackFire = false;
                        SetAttackToEnemy(runAttacks);
                    }
                }

                // At the end of a step the index advances. A buffered press chains if a step
                // remains; otherwise the role returns to the rope, through SetState, or to Move.
                if (curAnimatorStateInfo.normalizedTime >= 1f && curAnimatorStateInfo.IsName("RunAttack" + curAttackI))
                {
                    thisRigidbody.velocity = Vector3.zero;
                    curAttackI++;
                    if (isNextAttack && curAttackI < runAttacks.Length)
                    {
                        isAttackFire = true;
                        isNextAttack = false;

                        _animator.SetInteger("RunAttackI", curAttackI);
                    }
                    else
                    {
                        if (isOnRope)
                        {
                            SetState(StateEnum.OnRope);
                        }
                        else
                        {
                            SetAnimParam(StateEnum.Move);
                        }
                    }
                }
            
                break;
            case StateEnum.OnRopeAttack:

                if (isAttackFire)
                {
                    // Rope attacks use a single clip, with its settings taken from onRopeAttacks
                    // at curAttackI, which SetAnimParam sets to 0.
                    if (curAnimatorStateInfo.normalizedTime >= onRopeAttacks[curAttackI].FireWithAima && curAnimatorStateInfo.IsName("OnRopeAttack"))
                    {
                        isAttackFire = false;
                        SetAttackToEnemy(onRopeAttacks);
                    }
                }

                // When the clip ends, velocity is zeroed and the role goes straight back to
                // OnRope.
                if (curAnimatorStateInfo.normalizedTime >= 1f && curAnimatorStateInfo.IsName("OnRopeAttack"))
                {
                    thisRigidbody.velocity = Vector3.zero;
                    SetAnimParam(StateEnum.OnRope);
                }

                break;
            case StateEnum.Skill:
                // The skill's speed follows its curve. On the first frame the Skill clip is
                // current, the skill object is activated. From then on, the object deactivating
                // itself ends the state, returning to FlyMode in fly mode or to Move otherwise.
                if (curAnimatorStateInfo.IsName("Skill" + curSkillI))
                {
                    _animator.speed = _Skills[curSkillI].SkillAnimSpeed.Evaluate(curAnimatorStateInfo.normalizedTime);

                    if (isSkillFire)
                    {
                        isSkillFire = false;
                        _Skills[curSkillI].gameObject.SetActive(true);
                    }
                    else
                    {
                        if (!_Skills[curSkillI].gameObject.activeSelf)
                        {
                            if(Data.self.curGameMode == GameMode.Fly)
                            {
                                SetAnimParam(StateEnum.FlyMode);
                            }
                            else
                            {
                                SetAnimParam(StateEnum.Move);
                            }
                        }
                    }

                    // Auto-moving skills carry the role forward at the skill's speed, stopping at
                    // walls.
                    if (_Skills[curSkillI].isAutoMove && !isCollideWall)
                    {
                        myTF.Translate(Vector3.forward * _Skills[curSkillI].moveSpeed * Tool.deltaTime);
                    }
                }

                break;
            case StateEnum.Hurt:
                if (curAnimatorStateInfo.IsName("Hurt" + curHurtI))
                {
                    // The trip effect spawns once the clip passes HurtEffectWithAnim, and only for
                    // heavy hurt.
                    if (curAnimatorStateInfo.normalizedTime >= HurtEffectWithAnim && showTripEffect)
                    {
                        setTripEffect();
                    }

                    if (curAnimatorStateInfo.normalizedTime >= 1f)
                    {

                        // Heavy hurt (index 1) locks control and plays ComeBack. Light hurt
                        // returns to Move.
                        if (curHurtI == 1)
                        {
                            IsDisControl = true;
                            SetAnimParam(StateEnum.ComeBack);
                        }
                        else
                        {
                            SetState(StateEnum.Move);

                        }
                        // Re-arms the hit effect so that the next hit spawns it again.
                        showNormalBeAtt = false;
                    }
                }



                break;
            case StateEnum.Bump:

                // When the bump clip ends, control returns.
                if (curAnimatorStateInfo.normalizedTime >= 1f && curAnimatorStateInfo.IsName("Bump"))
                {
                    SetAnimParam(StateEnum.Move);
                    IsDisControl = false;
                }

                break;
            case StateEnum.RollLoop:
                // RollLoop lasts while control is locked and drops to Jump once it is released.
                if (!IsDisControl)
                {
                    SetState(StateEnum.Jump);
                }
                break;
            case StateEnum.OnRope:
                // Detaching from the rope while idle on it drops to Jump.
                if (!isOnRope)
                {
                    SetState(StateEnum.Jump);
                }
                break;
            case StateEnum.Dead:
                // Acts once, when the Dead clip ends. A remaining VIP revive is spent to revive in
                // place; otherwise the dead panel opens.
                if(isWaitDead)
                if (curAnimatorStateInfo.normalizedTime >= 1f && curAnimatorStateInfo.IsName("Dead"))
                {
                        isWaitDead = false;
                        if(Data.self.curVipReviveNum > 0)
                        {
                            Data.self.curVipReviveNum--;
                            UiMgr.Self.gamePanel.SetVipRelive();
                            SetRevive();
                        }
                        else
                        {
                            UiMgr.Self.DeadPanelTF.gameObject.SetActive(true);
                        }
                }

                break;
            case StateEnum.Win:
                // Returns to Move when the Win clip ends. IsDisControl, raised by StartWinState,
                // is left as it is.
                if (curAnimatorStateInfo.normalizedTime >= 1f && curAnimatorStateInfo.IsName("Win"))
                {
                    SetState(StateEnum.Move);
                }

                break;
            case StateEnum.ShowRobot:
                if (curAnimatorStateInfo.normalizedTime >= 1f && curAnimatorStateInfo.IsName("ShowRobot"))
                {
                        IsDisControl = false;
                        SetState(StateEnum.Move);
                }

                break;
            case StateEnum.ComeBack:
                if (curAnimatorStateInfo.normalizedTime >= 1f && curAnimatorStateInfo.IsName("ComeBack"))
                {
                    // A role still frozen keeps control locked; the frozen debuff releases it when
                    // it expires.
                    if (curDebuffType != DeBuff.Forzen)
                    {
                        IsDisControl = false;
                    }
                    SetState(StateEnum.Move);
                }
                break;
            case StateEnum.Revive:
                if (curAnimatorStateInfo.normalizedTime >= 1f && curAnimatorStateInfo.IsName("Revive"))
                {
                    IsDisControl = false;
                    // When the Revive clip ends, control returns and the role resumes flying or
                    // running to match the game mode.
                    if (Data.self.curGameMode == GameMode.Fly)
                    {
                        SetState(StateEnum.FlyMode);
                    }
                    else
                    {
                        SetState(StateEnum.Move);
                    }
                }
                break;
            case StateEnum.Sprint:
                if(curAnimatorStateInfo.IsName("Sprint"))
                {
                    // Moves at three times moveSpeed along the facing while the clip plays. With
                    // moveSpeed 4, that is 12 units per second.
                    myTF.Translate(Vector3.forward * moveSpeed * 3 * Tool.deltaTime);
                    if (curAnimatorStateInfo.normalizedTime >= 1)
                    {
                        SetState(StateEnum.Move);
                    }
                }
                break;
            case StateEnum.Dash:
                if(curAnimatorStateInfo.IsName("Dash"))
                {
                    // Damages overlapping enemies every frame and ends, turning off the dash
                    // trail, once control is released.
                    setDashAttack();
                    if (!IsDisControl)
                    {
                        SetState(StateEnum.Move);
                        setShowDashEffect(false);
                    }
                }
                break;
            case StateEnum.FlyMode:
                if (curAnimatorStateInfo.IsName("FlyMode"))
                {
                    // In FlyMode, bullets fire only while the FlyMode clip is current.
                    SetFireFlyAttack();
                }
                break;
        }
    }

    /// <summary>
    /// Applies a state without any transition checks: per-state setup, Animator parameters, then
    /// curStateType. Callers outside SetCheckAnimState should use SetState instead.
    /// </summary>
    void SetAnimParam(StateEnum stateEnum)
    {
        switch (stateEnum)
        {
            case StateEnum.Attack:
                //攻击状态时，并且已经有一个动作正在执行，则播放下一个动作
                if (curStateType != StateEnum.Attack)
                {
                    isAttackFire = true;
                    isNextAttack = false;
                    _animator.SetInteger("AttackI", curNewAttackI);
                    ComboInterval = 2f;
                }
                else
                {
                    if (curAnimatorStateInfo.IsName("Attack" + curNewAttackI))
                    {
                        isNextAttack = true;
                    }
                }
                break;
            case StateEnum.RunAttack:
                // In the air, a press always restarts the run chain at step 0; on the ground, a
                // second press during a run attack buffers the next step.
                if (!isCollideGround || curStateType != StateEnum.RunAttack)
                {
                    isAttackFire = true;
                    isNextAttack = false;
                    curAttackI = 0;
                    _animator.SetInteger("RunAttackI", curAttackI);
                }
                else
                {
                    isNextAttack = true;
                }
                
                break;
            case StateEnum.OnRopeAttack:
                // A press while a rope attack is already playing changes nothing.
                if (curStateType != StateEnum.OnRopeAttack)
                {
                    isAttackFire = true;
                    curAttackI = 0;
                }
                break;
            case StateEnum.HoldWall:
                // Entering HoldWall clears momentum, so the slide starts from rest.
                thisRigidbody.velocity = Vector3.zero;
                break;
            case StateEnum.Skill:
                isSkillFire = true;
                curSkillI = willSkillI;
                _animator.SetInteger("SkillI", curSkillI);
                break;
            case StateEnum.RollLoop:
                curRollLoopI = willRollLoopI;
                _animator.SetInteger("RollLoopI", curRollLoopI);
                break;
            case StateEnum.Win:
                SetSelfRotation(true);
                break;
            case StateEnum.Hurt:
                // Being hit while already in Hurt replays the clip from its start, since setting
                // the same integer would not restart it.
                curHurtI = willHurtI;
                _animator.SetInteger("HurtI", curHurtI);
                if (curStateType == StateEnum.Hurt)
                {
                    _animator.Play("Hurt" + curHurtI, 0, 0);
                }
                break;
        }

        // Skill and Attack drive animator speed from curves every frame; every other state plays
        // at normal speed.
        if(stateEnum != StateEnum.Skill && stateEnum != StateEnum.Attack)
        {
            _animator.speed = 1f;
        }

        _animator.SetInteger(stateI_Str, (int)stateEnum);

        curStateType = stateEnum;
    }

    /// <summary>
    /// Filters requests against the current state, then applies them. A frozen role accepts only
    /// Dead, and nothing is accepted while a death is pending. Skill can be left only to Dead,
    /// which is why skills end through SetAnimParam. Dead accepts only Move. Attack and Sprint
    /// ignore light hurt but accept heavy hurt.
    /// </summary>
    public void SetState(StateEnum stateEnum)
    {
        if (curDebuffType == DeBuff.Forzen && stateEnum != StateEnum.Dead || isWaitDead) return;

        switch (curStateType)
        {
            case StateEnum.Skill:
                if (stateEnum != StateEnum.Dead) return;
                break;
            case StateEnum.HoldWall:
                if (stateEnum == StateEnum.Attack || stateEnum == StateEnum.RunAttack)
                {
                    return;
                }
                break;
            case StateEnum.Hurt:
                if (stateEnum == StateEnum.Attack || stateEnum == StateEnum.Hurt)
                {
                    return;
                }

                break;
            case StateEnum.RollLoop:
                {
                    if (stateEnum == StateEnum.HoldWall)
                    {
                        return;
                    }
                }
                break;
            case StateEnum.Dead:
                if (stateEnum != StateEnum.Move)
                {
                    return;
                }
                break;
            case StateEnum.Attack:
                if (stateEnum == StateEnum.HoldWall || (stateEnum == StateEnum.Hurt && willHurtI != 1))
                {
                    return;
                }
                break;
            case StateEnum.ComeBack:
                if(stateEnum == StateEnum.Hurt)
                {
                    return;
                }
                break;
            case StateEnum.Sprint:
                if (stateEnum == StateEnum.Hurt && willHurtI != 1)
                {
                    return;
                }
                break;
        }

        SetAnimParam(stateEnum);
    }

    void SetCheckData()
    {
        // The combo counter resets a fixed time after the last hit that added to it.
        if (curComboNumResetCD > 0f)
        {
            curComboNumResetCD -= Tool.deltaTime;
            if (curComboNumResetCD <= 0f)
            {
                Data.self.curComboNum = 0;
            }
        }


        // The weapon is always shown in attack mode or after a win. Elsewhere it is shown only
        // during run attacks, rope attacks and ShowRobot.
        if (Data.self.curGameMode == GameMode.Attack || Data.self.isGameWin)
        {
            if (!isShowWeapen)
            {

                SetShowCurWeapon(true);

            }
        }
        else
        {
            if (curStateType == StateEnum.RunAttack
                || curStateType == StateEnum.OnRopeAttack
                || curStateType == StateEnum.ShowRobot)
            {
                if (!isShowWeapen)
                {

                    SetShowCurWeapon(true);

                }
            }
            else
            {
                if (isShowWeapen)
                {

                    SetShowCurWeapon(false);

                }
            }
        }
        #region 道具buff

        // While active, silver coins in range are replaced each frame with pooled gold coins that
        // keep the old coin's movement flag. The frame the timer crosses zero spawns the end
        // effect once.
        if (curConvertCoinBuffTime > 0)
        {
            curConvertCoinBuffTime -= Tool.deltaTime;

            if (curConvertCoinBuffTime > 0)
            {
                Collider[] coliders = Physics.OverlapSphere(myTF.position, convertCoinBuffRadius, Data.self.triggerLayerMask);

                foreach (Collider collider in coliders)
                {
                    if (collider.CompareTag("Coin"))
                    {
                        if (collider.GetComponent<Coin>()._coinEnum == Coin.CoinEnum.SilverCoin)
                        {
                            Data.self.objectPool.SetSpawn(CoinEffectObj, collider.transform.position, Quaternion.identity, null, true);
                            Coin newCoin = Data.self.objectPool.SetSpawn(Data.self.GoldCoinObj, collider.transform.position, Quaternion.identity, null, true).GetComponent<Coin>();
                            Coin oldCoin = collider.GetComponent<Coin>();
                            if (oldCoin.IsCanCoinMove || oldCoin.stayForMove)
                            {
                                newCoin.IsCanCoinMove = true;
                            }
                            collider.gameObject.SetActive(false);

                        }
                    }

                }
            }
            else
            {
                Data.self.objectPool.SetSpawn(propOverEffectObj, bodyCenterV3, Quaternion.identity, SpawnParentTF, true);
            }
        }

        // While active, every coin in range is told to move toward the role; on expiry the magnet
        // effect hides and the end effect spawns once.
        if (curMagnetBuffTime > 0)
        {
            curMagnetBuffTime -= Tool.deltaTime;

            if (curMagnetBuffTime > 0)
            {
                Collider[] coliders = Physics.OverlapSphere(myTF.position, magnetBuffRadius, Data.self.triggerLayerMask);

                foreach (Collider collider in coliders)
                {
                    if (collider.CompareTag("Coin"))
                    {
                        collider.GetComponent<Coin>().SetCoinMove();
                    }

                }
            }
            else
            {
                magnetBuffEffectTF.gameObject.SetActive(false);
                Data.self.objectPool.SetSpawn(propOverEffectObj, bodyCenterV3, Quaternion.identity, SpawnParentTF, true);
            }
        }

        if (curShieldBuffTime > 0)
        {
            // The shield only counts down here; its protection is the check in SetReceiveAttack.
            curShieldBuffTime -= Tool.deltaTime;
            if (curShieldBuffTime <= 0)
            {
                shieldBuffEffectTF.gameObject.SetActive(false);
                Data.self.objectPool.SetSpawn(propOverEffectObj, bodyCenterV3, Quaternion.identity, SpawnParentTF, true);
            }
        }

        showRunTrailEffect();

        #endregion

        // Regeneration runs once per second of Tool.time and uses the integer overload, which
        // clamps at maxHp.
        if (curRecoverHpNum > 0 && curRecoverHpCdTime <= Tool.time)
        {
            SetRecoverHp(curRecoverHpNum);
            curRecoverHpCdTime = Tool.time + 1f;
        }

    }

    void showRunTrailEffect()
    {
        // Trails are shown in jump mode while control is free, and always in FlyModePre. The &&
        // binds before the ||.
        if (Data.self.curGameMode == GameMode.Jump && !IsDisControl || curStateType == StateEnum.FlyModePre)
        {
            if (curStateType == StateEnum.Move
                || curStateType == StateEnum.RunAttack
                || curStateType == StateEnum.Jump
                || curStateType == StateEnum.Bump
                || curStateType == StateEnum.FlyModePre
                )
            {
                if (!isRunTrailShowed)
                {
                    runTrailTF.gameObject.SetActive(true);
                    isRunTrailShowed = true;
                }
            }
            else
            {
                if (isRunTrailShowed)
                {
                    runTrailTF.gameObject.SetActive(false);
                    isRunTrailShowed = false;
                }
            }

            // Ground smoke follows the grounded flag only while the trail is shown.
            if (isRunTrailShowed)
            {
                runTrailSmokeTF.gameObject.SetActive(isCollideGround);
            }
        }
        else
        {
            if (isRunTrailShowed)
            {
                runTrailTF.gameObject.SetActive(false);
                isRunTrailShowed = false;
            }

            if (runTrailSmokeTF.gameObject.activeSelf)
            {
                runTrailSmokeTF.gameObject.SetActive(false);
            }
        }
    }

    void setShowDashEffect(bool isShow)
    {

            runTrailShieldTF.gameObject.SetActive(isShow);
    }

    void SetCheckKeyboard()
    {
        // Editor keys: D and A move in attack mode, Space jumps outside it, J attacks or
        // run-attacks by mode, Escape moves the role to the object named StartPoint, and 1 to 3
        // trigger skills.
        if(Data.self.curGameMode == GameMode.Attack)
        {
            if (Input.GetKey(KeyCode.D))
            {
                isKeyBoardControl = true;
                SetControlMove(true,true);
            }
            else if (Input.GetKey(KeyCode.A))
            {
                isKeyBoardControl = true;
                SetControlMove(true, false);
            }
            else
            {
                isKeyBoardControl = false;
            }
        }

        if (Input.GetKeyDown(KeyCode.Space) && Data.self.curGameMode != GameMode.Attack)
        {
            SetControlJump();
        }

        if (Input.GetKeyDown(KeyCode.J))
        {
            if (Data.self.curGameMode == GameMode.Attack)
            {
                SetControlAttack();
            }
            else
            {
                SetControlRunAttack();
            }
        }

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            myTF.position = GameObject.Find("StartPoint").transform.position;

            thisRigidbody.velocity = Vector3.zero;
        }

        if (Input.GetKeyDown(KeyCode.Alpha1))
        {
            SetControlSkill(0);

        }
        else if (Input.GetKeyDown(KeyCode.Alpha2))
        {
            SetControlSkill(1);

        }
        else if (Input.GetKeyDown(KeyCode.Alpha3))
        {
            SetControlSkill(2);
        }
    }

    public void SetControlMove(bool isMove, bool isRight)
    {
        // Ignored while wall-jumping, on a rope, or in a state that controls its own movement.
        if (isJumpWall || isOnRope || curStateType == StateEnum.Hurt || curStateType == StateEnum.Attack || curStateType == StateEnum.FlyMode || curStateType == StateEnum.Dead || curStateType == StateEnum.Dash || curStateType == StateEnum.ChangeBody || curStateType == StateEnum.Sprint) return;
        if (isMove && !IsDisControl)
        {
            if (curStateType != StateEnum.Skill)
            {
                // Facing changes only on the ground, so the role keeps its direction in the air.
                if (isCollideGround)
                {
                    SetSelfRotation(isRight);
                }

                if (!isCollideWall)
                {
                    // Translation follows the local forward, so the facing set above decides the
                    // direction. The Forward parameter is 1 in attack mode and 1.5 elsewhere.
                    myTF.Translate(Vector3.forward * moveSpeed * Tool.deltaTime);

                    if (Data.self.curGameMode == GameMode.Attack)
                    {
                        _animator.SetFloat("Forward", 1);
                    }
                    else
                    {
                        _animator.SetFloat("Forward", 1.5f);
                    }
                }
                else
                {
                    _animator.SetFloat("Forward", 0);
                }
            }
            else
            {
                // During a skill, the player can steer only skills that have a positive speed and
                // do not move themselves.
                if (_Skills[curSkillI].moveSpeed > 0 && !_Skills[curSkillI].isAutoMove)
                {
                    SetSelfRotation(isRight);
                    if (!isCollideWall)
                    {
                        myTF.Translate(Vector3.forward * _Skills[curSkillI].moveSpeed * Tool.deltaTime);
                    }
                }
            }

        }
        else
        {
            // Releasing input idles the run blend unless auto-attack is steering.
            if (!isAutoAttack)
            {
                _animator.SetFloat("Forward", 0);
            }
        }
    }

    void SetSelfRotation(bool isRight)
    {
        // Facing right is yaw 0 and facing left is yaw 180, so local forward runs along world z.
        if (isRight)
        {
            if (!isLookRight)
            {
                myTF.eulerAngles = Vector3.zero;
                isLookRight = true;
            }
        }
        else
        {
            if (isLookRight)
            {
                myTF.eulerAngles = new Vector3(0, 180, 0);
                isLookRight = false;
            }
        }
    }

    public void SetControlJump()
    {
        // Refused while locked or in states that own their motion.
        if (IsDisControl || curStateType == StateEnum.Bump || curStateType == StateEnum.Skill || curStateType == StateEnum.Dead || curStateType == StateEnum.Sprint || curStateType == StateEnum.Dash) return;

        if (isCollideGround)
        {
            // A ground jump spends one of the two jumps and sets the vertical speed directly,
            // replacing any current vertical speed.
            curJumpNum--;
            Vector3 v = thisRigidbody.velocity;
            v.y = jumpSpeed;
            thisRigidbody.velocity = v;

            SetState(StateEnum.Jump);
            Data.self.objectPool.SetSpawn(jumpEffect, shadowTF.position, Quaternion.identity, null, true);
        }
        else if (isCollideWall)
        {
            // A wall jump flips the facing and then pushes away and up. The velocity change is
            // (0.5 forward, 1 up) × 20, which is 10 away from the wall and 20 up. It also spends
            // all remaining jumps and locks steering until landing.
            curJumpNum = 0;
            
            if (isLookRight)
            {
                isLookRight = false;
                myTF.rotation =  Quaternion.Euler(new Vector3(0, 180, 0));
            }
            else
            {
                myTF.rotation =  Quaternion.Euler(Vector3.zero);
                isLookRight = true;
            }
            Vector3 forceV3 = myTF.forward * 0.5f;
            forceV3.y += 1;

            thisRigidbody.AddForce(forceV3 * 20, ForceMode.VelocityChange);
            SetState(StateEnum.Roll);
            isJumpWall = true;
        }
        else if (curJumpNum > 0)
        {
            // The air jump uses the jump left over from the ground jump and plays as a Roll.
            curJumpNum--;

            Vector3 v = thisRigidbody.velocity;
            v.y = jumpSpeed;
            thisRigidbody.velocity = v;

            SetState(StateEnum.Roll);
            secondJumpEffect.gameObject.SetActive(true);
            
        }
    }

    public void SetControlAttack()
    {
        // Attacks are refused while locked, dead, sprinting or casting. SetState filters the rest.
        if (IsDisControl || curStateType == StateEnum.Dead || curStateType == StateEnum.Skill || curStateType == StateEnum.Sprint) return;

        SetState(StateEnum.Attack);
    }

    void SetCheckAutoAttack()
    {
        if(checkEnemyAroundMyTF())
        {
            for (int i = 0; i < UiMgr.Self.gamePanel.skillIsInCD.Count; i++)
            {
                if (UiMgr.Self.gamePanel.skillIsInCD[i] <= 0)
                {
                    
                }
            }
            return;
        }
        
        autoAttackTargetBiont = GetAttackModeMinDistanceWithEnemyInAttackDistance();
        
        if (autoAttackTargetBiont == null)
        {
            isAutoAttack = false;
            return;
        }

        if (autoAttackTargetBiont.myTF.position.z - myTF.position.z > 0)
        {
            SetControlMove(true, true);
        }
        else
        {
            SetControlMove(true, false);
        }
    }

    public void SetControlRunAttack()
    {
        if (IsDisControl || curStateType == StateEnum.Bump || curStateType == StateEnum.Dead || curStateType == StateEnum.Dash) return;

        // A rope attack needs both the rope flag and gravity switched off; otherwise the press
        // becomes a run attack.
        if (isOnRope && !thisRigidbody.useGravity)
        {
            SetState(StateEnum.OnRopeAttack);
        }
        else
        {
            SetState(StateEnum.RunAttack);
        }
    }

    public void SetFireFlyAttack()
    {
        // The cooldown counts down only while this runs, which is each frame the FlyMode clip is
        // current.
        curFlyAttackCd -= Tool.deltaTime;

        // The first bullet of a burst waits one continueTm after the burst starts.
        if (curFlyAttackCd <= 0f && !isCreatNewFlyBullet)
        {
            isCreatNewFlyBullet = true;
            creatFlyBulletNum = 0;
            ContinueCreatFlyBulletTm = Tool.time;
        }

        if(isCreatNewFlyBullet)
        {
            // Each bullet spawns one unit ahead of the body center plus the creatPoints entry for
            // its order. creatPoints therefore needs at least continueNum entries. With 3 bullets
            // and continueTm 0.1, they appear about 0.1 s apart, and the 0.5 s cooldown starts
            // after the third.
            if(creatFlyBulletNum < _flyMode.continueNum)
            {
                if (Tool.time >= ContinueCreatFlyBulletTm + _flyMode.continueTm)
                {
                    Data.self.objectPool.SetSpawn(_flyMode.bulletObj, bodyCenterV3 + myTF.forward + _flyMode.creatPoints[creatFlyBulletNum], Quaternion.identity, null, true);
                    creatFlyBulletNum++;
                    ContinueCreatFlyBulletTm = Tool.time;
                }
            }
            else
            {
                curFlyAttackCd = 0.5f;
                isCreatNewFlyBullet = false;
            }
        }
    }


    /// <summary>
    /// 立即释放技能
    /// </summary>
    /// <returns>是否立即释放</returns>
    public bool SetControlSkill(int skillI)
    {
        // Refused while locked, dead, frozen or already casting.
        if (IsDisControl || curStateType == StateEnum.Skill || curStateType == StateEnum.Dead || curDebuffType == DeBuff.Forzen) return false;

        // Maps a button to a skill slot. With no weapon, only button 0 changes the slot. With
        // weapon w > 0, button 0 stays 0 and button k becomes k + (w - 1) * 2; for example, weapon
        // 2 maps buttons 1 and 2 to 3 and 4. Slots 7 and 8 are set only by setFlySkill and
        // setBeStrong.
        if (curWeaponI <= 0)
        {
            if (skillI == 0)
            {
                willSkillI = 0;
            }
        }
        else
        {
            if (skillI == 0)
            {
                willSkillI = skillI;
            }
            else
            {
                willSkillI = skillI + (curWeaponI - 1) * 2;
            }
        }



            SetState(StateEnum.Skill);

        return true;
    }

    public void setFlySkill()
    {
        willSkillI = 7;
        SetState(StateEnum.Skill);
    }

    public bool GetIsCrit(bool isTwice)
    {
        // Doubling is used against Arp-debuffed enemies, capped at certainty. A 0.3 rate becomes
        // 0.6, and 0.6 becomes 1.
        float rate = curCritRate;
        if (isTwice)
        {
            rate = rate * 2 >= 1 ? 1 : rate * 2;
        }
        
        return rate > Random.Range(0, 1f) ? true : false;
    }

    int getRealAttack(int attack)
    {
        // Berserk multiplies by 1.5 and truncates, so 25 becomes 37.
        if (isBeStrong)
        {
            return (int)(attack * 1.5f);
        }
        return attack;
    }

    /// <summary>
    /// 受到攻击时的状态
    /// </summary>
    public override void SetReceiveAttack(int attack, Vector3 force, bool isCrit = false, hurtEffectType hurtType = hurtEffectType.Normal,DeBuff deBuff = DeBuff.Null)
    {
        // Hits are ignored during a skill or dash, while shielded, when already at zero HP, or
        // when the attack is not positive.
        if (curStateType == StateEnum.Skill
            ||
            curShieldBuffTime > 0f
            ||
            curHp <= 0
            || attack <= 0
            || curStateType == StateEnum.Dash
            )
            return;

        thisRigidbody.AddForce(force, ForceMode.Impulse);

        // Arp increases the hit by its fraction, then curHurtMultiple scales the result. For
        // example, 100 with Arp 0.2 becomes 120, and a multiplier of 0.8 brings it to 96. HP drops
        // only when savePassChapterI is 0 or more.
        if (curDebuffType == DeBuff.Arp)
        {
            attack += (int)(attack * ArpReducingValue);
        }

        if (Data.self.savePassChapterI >= 0)
        {
            curHp -= (int)(attack * curHurtMultiple);
        }

        setNormalBeAtt();

        if (curHp > 0)
        {
            // Debuffs and hurt reactions apply only in attack mode. The force's vertical part
            // picks heavy or light hurt, and a frozen or berserk role takes the damage without the
            // Hurt state.
            if (Data.self.curGameMode == GameMode.Attack)
            {
                if(deBuff != DeBuff.Null && curStateType != StateEnum.Skill)
                {
                    setDebuff(deBuff);
                }

                willHurtI = force.y > SeriousInjuryForce ? 1 : 0;

                showTripEffect = willHurtI == 1 ? true : false;

                if (curDebuffType != DeBuff.Forzen && !isBeStrong)
                {
                    SetState(StateEnum.Hurt);
                }
            }
        }
        else
        {
            setDead();
        }

        // The UI is notified of every accepted hit, fatal or not.
        UiMgr.Self.gamePanel.setBeAttack();
    }

    private void setDead()
    {
        // isWaitDead is raised only after SetState(Dead), because it makes SetState refuse every
        // request.
        isDead = true;
        SetState(StateEnum.Dead);
        isWaitDead = true;
    }

    public void SetReceiveForce(Vector3 force)
    {
        // Knockback only; no damage or state change.
        thisRigidbody.AddForce(force, ForceMode.Impulse);
    }

    /// <summary>
    /// 装备武器
    /// </summary>
    public void SetWeapon(int weaponI, int weaponLevel,int weaponStageI)
    {
        // Visuals are rebuilt only while the weapon is shown: all weapons and stage effects are
        // hidden, then the chosen weapon and its stage's effects are shown. Stage 0 adds no
        // effects. curWeaponI is not changed here.
        if (isShowWeapen)
        {
            for (int i = 0; i < weapons.Length; i++)
            {
                for (int j = 0; j < weapons[i].TFs.Length; j++)
                {
                    weapons[i].TFs[j].gameObject.SetActive(false);
                }
                for (int j = 0; j < weapons[i].WeaponEffects.Length; j++)
                {
                    for (int k = 0; k < weapons[i].WeaponEffects[j].weaponEffects.Length; k++)
                    {
                        weapons[i].WeaponEffects[j].weaponEffects[k].gameObject.SetActive(false);
                    }
                }
            }

            for (int j = 0; j < weapons[weaponI].TFs.Length; j++)
            {
                weapons[weaponI].TFs[j].gameObject.SetActive(true);
            }

            if (weaponStageI > 0)
            {
                for (int k = 0; k < weapons[weaponI].WeaponEffects[weaponStageI].weaponEffects.Length; k++)
                {
                    weapons[weaponI].WeaponEffects[weaponStageI].weaponEffects[k].gameObject.SetActive(true);
                }
            }
        }

        // The stats use curLevel, so it must already be set. For example, base 50, 5 per level at
        // weapon level 3 and role level 10 give 50 + 15 + 100 = 165 attack. Crit 0.05 + 0.01 × 3
        // gives 0.08.
        curWeaponAttack = weapons[weaponI].attackBase + weapons[weaponI].attackAddWithLevel * weaponLevel + curLevel * 10;
        curCritRate = weapons[weaponI].critRateBase + weapons[weaponI].critRateAddWithLevel * weaponLevel;
    }

    void showCurWeaponEffect()
    {

    }



    void SetShowCurWeapon(bool isShow)
    {
        // Only the current weapon's transforms are toggled; stage effects are left as they are.
        for (int i = 0; i < weapons[curWeaponI].TFs.Length; i++)
        {
            weapons[curWeaponI].TFs[i].gameObject.SetActive(isShow);
        }
        isShowWeapen = isShow;
    }

    public void SetAddCombo()
    {
        // Raises the run's combo and its best combo, and restarts the reset countdown.
        Data.self.curComboNum++;
        if (Data.self.curMaxComboNum < Data.self.curComboNum)
        {
            Data.self.curMaxComboNum = Data.self.curComboNum;
        }

        curComboNumResetCD = comboNumResetCD;
    }

    public void SetAddCoin(int num)
    {
        // The saved total gets the raw amount, while the run count also gets the pet bonus. For
        // example, 5 coins with a bonus of 2 adds 5 and 7.
        Data.self.saveCoin += (ObscuredInt)num;
        Data.self.curCoinGetNum += num + curCoinAttach;
        Data.self.objectPool.SetSpawn(CoinEffectObj, bodyCenterV3, Quaternion.identity, SpawnParentTF, true);
    }

    public void SetJumpNum(int jumpNum)
    {
        // Lets outside code restore air jumps without landing.
        curJumpNum = jumpNum;
    }

    /// <summary>
    /// 普通攻击中播放攻击后的动画
    /// </summary>
    void SetAttackToEnemy(AttackClass[] attacks)
    {
        // Normal combos index by curNewAttackI, and run and rope attacks by curAttackI. Self
        // forces are velocity changes along facing and up.
        int attackI = attacks == normalAttacks ? curNewAttackI : curAttackI;
        thisRigidbody.AddForce(myTF.forward * attacks[attackI].selfForceForward, ForceMode.VelocityChange);
        thisRigidbody.AddForce(myTF.up * attacks[attackI].selfForceUp, ForceMode.VelocityChange);

        for (int i = 0; i < attacks[attackI].KnifeLightTFs.Length; i++)
        {
            attacks[attackI].KnifeLightTFs[i].gameObject.SetActive(true);
        }

        for (int i = 0; i < attacks[attackI].SelfEffectObjs.Length; i++)
        {
            // Self effects spawn on the ground found by a 100-unit downward ray, or at the role's
            // position if none is hit.
            RaycastHit hitGround;
            Vector3 effectV3 = myTF.position;
            if (Physics.Raycast(myTF.position, -Vector3.up, out hitGround, 100f, Data.self.sceneLayerMask))
            {
                effectV3 = hitGround.point;
            }
            
            Data.self.objectPool.SetSpawn(attacks[attackI].SelfEffectObjs[i], effectV3, myTF.rotation, null, true);
        }
        

        // A step with zero Distance deals no hits, only its self effects and voice.
        if (attacks[attackI].Distance > 0)
        {
            RevisedAttackPoint = isLookRight ? myTF.position - new Vector3(0, 0, 0.2f) : myTF.position + new Vector3(0, 0, 0.2f);

            // Hits enemies inside a sphere of radius bodyRadius + Distance around the shifted
            // point, and only in the front half, within 90 degrees of facing.
            Collider[] enemys = Physics.OverlapSphere(RevisedAttackPoint, bodyRadius + attacks[attackI].Distance, Data.self.enemyLayerMask);
            bool isAttackEnemy = false;
            for (int i = 0; i < enemys.Length; i++)
            {
                Biont attEnemy = enemys[i].GetComponent<Biont>();

                if (Vector3.Angle(attEnemy.myTF.position - RevisedAttackPoint, myTF.forward) < 90f)
                {
                    float distance = attEnemy.myTF.position.z - myTF.position.z;
                    // Knockback keeps the enemy's side along z. Its size falls linearly from
                    // maxForceZ at contact to minForceZ at Distance; Lerp clamps beyond that. For
                    // example, max 10, min 2, Distance 2 and an enemy 1 away give 6.
                    Vector3 v = new Vector3(0, attacks[attackI].ForceY, Mathf.Sign(distance) * Mathf.Lerp(attacks[attackI].maxForceZ, attacks[attackI].minForceZ, Mathf.Abs(distance) / attacks[attackI].Distance));

                    if (Data.self.curGameMode == GameMode.Attack)
                    {
                        bool isCrit = GetIsCrit(attEnemy.curDebuffType == DeBuff.Arp);
                        // Damage is (weapon attack + pet bonus) × step multiplier × crit factor,
                        // truncated, then raised by berserk and passed through Tool.GetAddRandom.
                        // Outside attack mode each hit deals 1.
                        attEnemy.SetReceiveAttack(Tool.GetAddRandom(getRealAttack((int)((curWeaponAttack + curAttackAttach) * attacks[attackI].attackMultiple * (isCrit ? curCritDamageMultiple : 1f)))), v, isCrit, weapons[curWeaponI].hurtType);
                    }
                    else
                    {
                        attEnemy.SetReceiveAttack(1, v);
                    }
                    for (int j = 0; j < attackEnemyEffectObjs.Length; j++)
                    {
                        Data.self.objectPool.SetSpawn(attackEnemyEffectObjs[j], attEnemy.myTF.position, Quaternion.identity, null, true);
                    }
                    isAttackEnemy = true;
                    if (attacks[attackI].hitAC != null)
                    {
                        Data.self.SetPlayEffectAC(attacks[attackI].hitAC);
                    }
                }
            }

            // The miss sound plays only when no enemy in the sphere was hit.
            if (!isAttackEnemy)
            {
                if (attackMissACs.Length > 0)
                {
                    Data.self.SetPlayEffectAC(attackMissACs[Random.Range(0, attackMissACs.Length)]);
                }
            }


        }


        // A voice line plays with a chance of one in the number of steps in this attack array.
        int speakRandom = Random.Range(0, attacks.Length);
        if (speakRandom == 0)
        {
            Data.self.SetPlayEffectAC(attackSpeakACs[Random.Range(0, attackSpeakACs.Length)]);
        }
    }

    public void SetFlyModeState(bool isToFlyMode)
    {
        // SetState can refuse the switch, but the collider and visuals below are changed anyway.
        if (isToFlyMode)
        {
            SetState(StateEnum.FlyMode);
        }
        else
        {
            SetState(StateEnum.Move);
        }


        // The height follows the current game mode, not the argument, so the mode must be set
        // before calling.
        setCapsuleColliderHeight();

        _flyMode.impactWaveTF.gameObject.SetActive(isToFlyMode);
        shadowTF.gameObject.SetActive(!isToFlyMode);
    }

    public void SetFlyModeMove()
    {

        // Paused games ignore fly steering.
        if (Time.timeScale == 0) return;

        Vector3 screenPos = CameraMgr.self.thisCamera.ScreenToViewportPoint(Input.mousePosition);

        // Steering reads the pointer only in the left half of the viewport and within its middle
        // 80 percent vertically.
        if (screenPos.y < 0.1f || screenPos.y > 0.9f || screenPos.x > 0.5f) { return;}

        Vector3 controlDirection = CameraMgr.self.thisCamera.ScreenPointToRay(Input.mousePosition).direction;
        controlDirection.z = 0;

        screenPos = myTF.position;
        // Only y changes. The target height is the camera height, minus the collider offset, plus
        // the x gap between camera and role times the tangent of the pointer ray's angle from the
        // camera's forward, signed by the ray's vertical direction. For example, a 10-unit gap and
        // a tangent of 0.1 give 1 unit.
        screenPos.y = CameraMgr.self.thisTF.position.y - capsuleColliderCenterV3.y + (CameraMgr.self.thisTF.position.x - myTF.position.x) * Mathf.Sign(controlDirection.y) * Mathf.Tan(Tool.GetAngleToRadian(Vector3.Angle(CameraMgr.self.thisTF.forward, controlDirection)));

        myTF.position = screenPos;
    }

    public void SetMoveState()
    {
        SetState(StateEnum.Move);
        // Forward is set to 1 even when SetState refused Move.
        _animator.SetFloat("Forward", 1);
    }

    public void SetOnRopeState(bool isToOnRope)
    {
        // Repeated calls with the same value do nothing, so a trigger may report contact every
        // frame.
        if(isToOnRope == isOnRope)
        {
            return;
        }

        isOnRope = isToOnRope;
        if (isToOnRope)
        {
            SetState(StateEnum.OnRope);
            // Attaching clears momentum; detaching drops into Jump.
            thisRigidbody.velocity = Vector3.zero;
        }
        else
        {
            SetState(StateEnum.Jump);
        }

    }

    public void SetWinState()
    {
        StartCoroutine(StartWinState());
    }

    /// <summary>
    /// Waits in 0.1 s steps while a skill plays, because Skill only accepts Dead. Then it runs the
    /// closing dialogue, locks control, plays Win, and opens the win panel two seconds later.
    /// </summary>
    IEnumerator StartWinState()
    {
        WaitForSeconds tempWFS = new WaitForSeconds(0.1f);
        while (curStateType == StateEnum.Skill)
        {
            yield return tempWFS;
        }

        yield return UiMgr.Self.gamePanel.setPlayerDialogue(UiMgr.DialogueEnum.EndDia);
        IsDisControl = true;
        SetState(StateEnum.Win);
        yield return new WaitForSeconds(2f);
        UiMgr.Self.GameWinPanelTF.gameObject.SetActive(true);
    }

    public void SetGameStartState()
    {
        // Control is locked after SetState, since SetState itself does not check IsDisControl.
        SetState(StateEnum.ShowRobot);
        IsDisControl = true;
    }

    /// <summary>
    /// 替换连招方式
    /// </summary>
    public void SetRollLoopState(bool isRollLoop, int rollLoopI)
    {
        // True enters the given roll loop unless it is already playing, turning off the dash trail
        // first. False enters Dash and shows the trail.
        if (isRollLoop)
        {
            if (curRollLoopI == rollLoopI && curStateType == StateEnum.RollLoop)
            {
                return;
            }
            if(curStateType == StateEnum.Dash)
            {
                setShowDashEffect(false);
            }
            willRollLoopI = rollLoopI;
            SetState(StateEnum.RollLoop);
        }
        else
        {
            SetState(StateEnum.Dash);
            setShowDashEffect(true);
        }
    }

    void setDashAttack()
    {
        // Deals 1 damage with no knockback to each enemy overlapping the body radius, once per
        // frame.
        Collider[] enemys = Physics.OverlapSphere(myTF.position, bodyRadius, Data.self.enemyLayerMask);

        for (int i = 0; i < enemys.Length; i++)
        {
            Biont attEnemy = enemys[i].GetComponent<Biont>();

            attEnemy.SetReceiveAttack(1, Vector3.zero);
        }
    }

    public void SetBumpState()
    {
        SetState(StateEnum.Bump);
        
    }

    public void SetConvertCoinBuff()
    {
        Data.self.objectPool.SetSpawn(PropEffectObj, bodyCenterV3, Quaternion.identity, SpawnParentTF, true);
        // Picking the prop again restarts the full duration rather than adding to it.
        curConvertCoinBuffTime = convertCoinBuffTime;
    }

    public void SetMagnetBuff()
    {
        magnetBuffEffectTF.gameObject.SetActive(true);
        curMagnetBuffTime = magnetBuffTime;
    }

    /// <summary>
    /// Heals a fraction of maxHp, truncated and clamped. For example, 0.25 of 200 HP heals 50.
    /// </summary>
    public void SetRecoverHp(float multiple)
    {
        Data.self.objectPool.SetSpawn(RecoverHpEffectObj, myTF.position, Quaternion.identity, SpawnParentTF, true);
        curHp = (int)(curHp + maxHp * multiple);
        if (curHp > maxHp)
        {
            curHp = maxHp;
        }
    }

    public void SetRecoverHp(int num)
    {
        // Flat heal clamped at maxHp; used by pet regeneration.
        curHp += num;
        if (curHp > maxHp)
        {
            curHp = maxHp;
        }
    }

    public void SetShieldBuff()
    {
        // Restarts the full shield time on every call.
        curShieldBuffTime = shieldBuffTime;
        shieldBuffEffectTF.gameObject.SetActive(true);
    }

    public void SetRevive()
    {
        Data.self.objectPool.SetSpawn(ReviveEffectObj, shadowTF.position, Quaternion.identity, SpawnParentTF, true);
        Data.self.SetPlayEffectAC(reviveAC);

        // A role that died frozen thaws first, as frozen refuses the move out of Dead.
        if (curDebuffType == DeBuff.Forzen)
        {
            Pool.SetRecycleOrDestroy(DebuffTFObj);
            curDebuffType = DeBuff.Null;
        }

        // SetInit refills HP, rebuilds stats and leaves Dead through Move. The revive shield then
        // covers the Revive clip.
        SetInit();

        SetShieldBuff();
        // Resets ice visuals and weapon materials in case freezing had changed them.
        RelieveFrozen();

        Data.self.curReviveNum++;
        UiMgr.Self.gamePanel.reSetSkillCd();

        SetSelfRotation(true);

        SetState(StateEnum.Revive);
        // Control stays locked until the Revive clip ends.
        IsDisControl = true;
        
    }

    void setCapsuleColliderHeight()
    {
        if (Data.self.curGameMode == GameMode.Fly)
        {
            thisCapsuleCollider.height = 1f;
        }
        else
        {
            thisCapsuleCollider.height = oriThisCapsuleColliderHeight;
        }
    }

    public void setBeStrong()
    {
        // Starts berserk for beStrongBuffTime seconds, forces the wings on, and plays skill slot 8
        // as its activation animation.
        isBeStrong = true;
        beStrongTm = beStrongBuffTime;

        if(!wingTF.gameObject.activeSelf)
        {
            wingTF.gameObject.SetActive(true);
        }

        beStrongBuffTF.gameObject.SetActive(true);
        willSkillI = 8;
        SetState(StateEnum.Skill);

        if (beStrongAudio != null)
        {
            Data.self.SetPlayEffectAC(beStrongAudio);
        }
    }

    private void checkBeStrongState()
    {
        if(isBeStrong)
        {
            // On expiry, the wings return to the level-cap rule from SetInit.
            beStrongTm -= Tool.deltaTime;
            if (beStrongTm <= 0)
            {
                isBeStrong = false;
                wingTF.gameObject.SetActive(curLevel >= UiMgr.Self.PlayerProperty[id].RoleMaxlevel);
                beStrongBuffTF.gameObject.SetActive(false);
            }
        }
    }

    Biont GetAttackModeMinDistanceWithEnemyInAttackDistance()
    {
        // Picks the nearest enemy by full distance among those in reach. Reach compares only the z
        // gap, because the comparison point uses the role's x and y with the enemy's z. It returns
        // null when none qualify or the list is empty.
        float minDis = int.MaxValue;
        Biont minDisBiont = null;
        for (int i = 0; i < Data.self.curAttackModeEnemyBionts.Count; i++)
        {
            Biont enemyBiont = Data.self.curAttackModeEnemyBionts[i];
            float dis = Vector3.Distance(myTF.position, enemyBiont.myTF.position);
            if (dis < minDis)
            {
                if (Vector3.Distance(enemyBiont.myTF.position, new Vector3(myTF.position.x, myTF.position.y, enemyBiont.myTF.position.z)) <= bodyRadius + normalAttacks[0].Distance)
                {
                    minDis = dis;
                    minDisBiont = enemyBiont;
                }
            }
        }

        return minDisBiont;
    }

    bool checkEnemyAroundMyTF()
    {
        // Same z-only reach test as above: bodyRadius plus the first normal step's Distance. It
        // returns on the first enemy in reach.
        for (int i = 0; i < Data.self.curAttackModeEnemyBionts.Count; i++)
        {
            if(Vector3.Distance(Data.self.curAttackModeEnemyBionts[i].myTF.position, new Vector3(myTF.position.x, myTF.position.y, Data.self.curAttackModeEnemyBionts[i].myTF.position.z)) <= bodyRadius + normalAttacks[0].Distance)
            {
                return true;
            }
        }

        return false;
    }

    void setTripEffect()
    {
        // Spawns the trip effect at the shadow once per heavy hurt.
        if(showTripEffect)
        {
            Data.self.objectPool.SetSpawn(TripEffectObj, shadowTF.position, Quaternion.identity, null, true);
            showTripEffect = false;
        }
    }

    void setNormalBeAtt()
    {

        // At most one hit effect per Hurt clip; the flag is re-armed when the Hurt clip ends.
        if(!showNormalBeAtt)
        {
            Data.self.objectPool.SetSpawn(NormalBeAttObj, bodyCenterV3, Quaternion.identity, null, true);
            showNormalBeAtt = true;
        }
    }

    public void setSprintState(int i)
    {
        // Only from Move. Index 0 means left and 1 means right: pressing toward the facing
        // sprints, and pressing the other way only turns. For example, facing right, i = 0 turns
        // left without sprinting.
        if (curStateType == StateEnum.Sprint || curStateType != StateEnum.Move)
            return;

        if (isLookRight)
        {
            if(i == 0)
            {
                SetSelfRotation(false);
            }
            if(i == 1)
            {
                setSprintState();
            }
        }
        else
        {
            if (i == 1)
            {
                SetSelfRotation(true);
            }
            if (i == 0)
            {
                setSprintState();
            }
        }
    }

    void setSprintState()
    {
        // A frozen role cannot sprint, and SetState would refuse it anyway.
        if (curDebuffType == DeBuff.Forzen)
        {
            return;
        }

        SetState(StateEnum.Sprint);
        SprintEffectTF.gameObject.SetActive(true);
    }

    void setDebuff(DeBuff debuff)
    {
        // Reloads the player's debuff table on each call. A matching entry always refreshes the
        // duration. Only a different debuff swaps effects and rolls new values, so repeating
        // Firing keeps its rolled damage.
        thisDebuffEffects = Data.self.getDebuffEffects(BiontType.Player);
        for (int i = 0; i < thisDebuffEffects.Length; i++)
        {
            if(thisDebuffEffects[i].Debuff == debuff)
            {
                DebuffTm = thisDebuffEffects[i].debuffTm;
                if (debuff != curDebuffType)
                {
                    if (DebuffTFObj != null)
                    {
                        Pool.SetRecycleOrDestroy(DebuffTFObj);
                    }
                    debuffObj = thisDebuffEffects[i].effect;
                    switch (debuff)
                    {
                        case DeBuff.Firing:
                            ReducingIntervalTm = thisDebuffEffects[i].intervalTm;
                            // The int overload excludes the maximum, so min 5 and max 10 give 5 to
                            // 9 per tick.
                            FireReducingValue = Random.Range(thisDebuffEffects[i].reducingNumMin, thisDebuffEffects[i].reducingNumMax);

                            // Getting Firing while frozen removes the frozen visuals and
                            // gives control back.
                            if (curDebuffType == DeBuff.Forzen)
                            {
                                RelieveFrozen();
                                IsDisControl = false;
                            }

                            break;
                        case DeBuff.Forzen:

                            // Frozen turns on the ice visuals, swaps the weapon material, and
                            // forces Move before locking control. That SetState still passes
                            // because curDebuffType becomes Forzen only further down.
                            for (int j = 0; j < forzenEffectTFs.Length; j++)
                            {
                                forzenEffectTFs[j].gameObject.SetActive(true);
                            }
                            for (int j = 0; j < weapons[curWeaponI].TFs.Length; j++)
                            {
                                weapons[curWeaponI].TFs[j].GetComponent<Renderer>().material = weapons[curWeaponI].ForzenMaterial;
                            }
                            SetState(StateEnum.Move);
                            IsDisControl = true;
                            break;
                        case DeBuff.Arp:

                            ArpReducingValue = thisDebuffEffects[i].reducingNum;

                            break;
                    }
                    // The effect spawns beside the body, offset by bodyRadius in x.
                    DebuffTFObj = Data.self.objectPool.SetSpawn(debuffObj, new Vector3(bodyCenterV3.x + bodyRadius, bodyCenterV3.y, bodyCenterV3.z), Quaternion.identity, SpawnParentTF, true);
                    curDebuffType = debuff;

                    // Restarting the tick clock makes the first fire damage land one interval
                    // after the debuff starts.
                    ReducingTm = Tool.time;
                }

                break;
            }
        }
    }

    void setCheckCurDebuff()
    {
        // Runs each frame from Update. Each debuff ends when its time runs out, recycling its
        // effect. Frozen also restores visuals and returns control.
        switch (curDebuffType)
        {
            case DeBuff.Firing:
                if (DebuffTm > 0)
                {
                    // The fire tick runs before the countdown, so the last frame with time left
                    // can still tick.
                    setFireDebuff();
                    DebuffTm -= Tool.deltaTime;
                }
                else
                {
                    Pool.SetRecycleOrDestroy(DebuffTFObj);
                    curDebuffType = DeBuff.Null;
                }
                break;
            case DeBuff.Forzen:
                if (DebuffTm <= 0)
                {
                    Pool.SetRecycleOrDestroy(DebuffTFObj);
                    RelieveFrozen();
                    curDebuffType = DeBuff.Null;
                    IsDisControl = false;
                }
                else
                {
                    DebuffTm -= Tool.deltaTime;
                }
                break;
            case DeBuff.Arp:
                if (DebuffTm <= 0)
                {
                    Pool.SetRecycleOrDestroy(DebuffTFObj);
                    curDebuffType = DeBuff.Null;
                }
                else
                {
                    DebuffTm -= Tool.deltaTime;
                }
                break;
            case DeBuff.Null:
                break;
        }
    }

    void RelieveFrozen()
    {
        // Only the visuals: the ice effects hide and the weapon gets its normal material back. The
        // debuff type and control lock are left to the caller.
        for (int j = 0; j < forzenEffectTFs.Length; j++)
        {
            forzenEffectTFs[j].gameObject.SetActive(false);
        }
        for (int j = 0; j < weapons[curWeaponI].TFs.Length; j++)
        {
            weapons[curWeaponI].TFs[j].GetComponent<Renderer>().material = weapons[curWeaponI].NormalMaterial;
        }
    }

    void setFireDebuff()
    {
        // Fire ticks do not go through SetReceiveAttack, so a tick that brings HP to zero or below
        // applies death itself, even on the timer's last frame; at zero or below nothing burns.
        if (curHp <= 0)
        {
            if(!isDead)
            {
                setDead();
            }
            return;
        }

        // Each tick removes the rolled amount. An interval of 0.5 and 10 per tick cost 20 HP per
        // second of burning.
        if (Tool.time >= ReducingTm + ReducingIntervalTm)
        {
            curHp -= FireReducingValue;
            ReducingTm = Tool.time;
            if (curHp <= 0)
            {
                setDead();
            }
        }
    }

    /// <summary>
    /// Tuning for one attack step, read by SetCheckAnimState and SetAttackToEnemy.
    /// </summary>
    [System.Serializable]
    public class AttackClass
    {
        /// <summary>
        /// Normalized clip time at which the hit resolves, from 0 to 1.
        /// </summary>
        [Range(0, 1)]
        public float
            FireWithAima;
    	/// <summary>
    	/// Reach beyond bodyRadius; also the span over which knockback fades from maxForceZ to
    	/// minForceZ.
    	/// </summary>
    	public float
            Distance;
        [UnityEngine.Serialization.FormerlySerializedAs("Move")]
    	public float
            selfForceForward;
    	public float
            selfForceUp;
        public float
            ForceY;
    	public float
            minForceZ;
    	public float
            maxForceZ;
        /// <summary>
        /// Scales weapon attack for this step before crit and berserk.
        /// </summary>
        public float
            attackMultiple = 1f;
        public Transform[]
            KnifeLightTFs;
    	public GameObject[]
            SelfEffectObjs; 
    	public AudioClip
            hitAC;
        /// <summary>
        /// Speed curve over normalized time; read only for normal ground attacks.
        /// </summary>
        public AnimationCurve attackAnimSpeed;
    }

    /// <summary>
    /// Visuals and stats of one weapon. TFs are toggled by SetShowCurWeapon and receive the frozen
    /// or normal material. WeaponEffects are indexed by stage.
    /// </summary>
    [System.Serializable]
    public class WeaponClass
    {
        public Transform[] TFs;
        public Material NormalMaterial;
        public Material ForzenMaterial;

        public WeaponEffect[] WeaponEffects;

        [System.Serializable]
        public class WeaponEffect
        {
            public Transform[] weaponEffects;
        }

        public int maxLevel;

        public int attackBase;
        public int attackAddWithLevel;

        /// <summary>
        /// Crit chance is critRateBase plus critRateAddWithLevel per weapon level.
        /// </summary>
        [Range(0, 1)]
        public float critRateBase = 0;
        [Range(0, 1)]
        public float critRateAddWithLevel = 0;

        public hurtEffectType hurtType;
    }

    /// <summary>
    /// Fly-mode burst settings. impactWaveTF shows while flying, and creatPoints needs at least
    /// continueNum offsets.
    /// </summary>
    [System.Serializable]
    public class FlyMode
    {
        public Transform impactWaveTF;
        public float continueTm;
        public int continueNum;
        public Vector3[] creatPoints;
        public GameObject bulletObj;
    }

    /// <summary>
    /// The values are written to the Animator's StateI integer, so they must match its transition
    /// conditions. Unnumbered members continue the count (HoldWall is 2, ShowRobot 18 through Dash
    /// 22), so inserting or reordering members shifts them.
    /// </summary>
    public enum StateEnum : int
    {
        Move = 0,
    	Jump = 1,
    	HoldWall,
        Roll = 3,
        Hurt = 4,
        Dead = 5,
        Attack = 6,
        Skill = 7,
        Celebrate = 8,
        Bump = 9,
        RunAttack = 10,
        FlyModePre = 11,
        FlyMode = 12,
        OnRope = 13,
        OnRopeAttack = 14,
        Win = 15,

        //连招
        RollLoop = 16,

        ChangeBody = 17,

        ShowRobot,

        ComeBack,

        Revive,

        Sprint,

        Dash
    }
}
