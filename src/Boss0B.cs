/*
 * Runs a ground boss that paces back and forth along the world z axis between two marker
 * transforms, swings melee attacks at players in front of it, and casts weighted-random skills on
 * a timer. Each frame, Update first reacts to the Animator's current state in SetCheckAnimState
 * and then counts down the move, attack and skill timers in SetCheckData. SetAnimParam is the one
 * place that changes _stateEnum and the Animator's StateI integer, and it also arms the one-shot
 * fire flags the state handlers consume. Damage arrives through SetReceiveAttack, including hits
 * relayed by BossPart. At zero hp the boss sinks, flags the game as won and kills nearby normal
 * enemies; once the Dead clip ends it plays its death effects, drops coins and destroys itself.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;

public class Boss0B : Enemy {
    [System.NonSerialized]
    public Rigidbody thisRigidbody;
    Animator _Animator;
    public float WalkSpeed;
    public Transform moveRangeStartTF;
    public Transform moveRangeEndTF;

    public float attackCD;
    /// <summary>
    /// Counts down in SetCheckData; a new attack is only considered once it reaches zero, and
    /// SetAnimParam resets it to attackCD when an attack starts.
    /// </summary>
    float curAttackCD;
    public float attackDistance;
    public AttackClass[] _Attacks;

    /// <summary>
    /// Each skill cooldown is drawn uniformly between these two bounds, both on enable and again
    /// every time a skill starts.
    /// </summary>
    public float skillMinCd;
    public float skillMaxCd;
    float curSkillCD;
    public SkillClass[] _skills;
    [System.Serializable]
    public class AttackClass {
        /// <summary>
        /// Relative chance against the other entries; since the roll is never negative, an entry
        /// with weight 0 is never picked.
        /// </summary>
        public int weight;
        public int attackBase;
        public int attackAddWithLevel;
        [System.NonSerialized]
        public int curAttack;

        /// <summary>
        /// Normalized time within the Attack clip at which the hit is applied, e.g. 0.4 lands the
        /// hit after 40% of the clip has played.
        /// </summary>
        [Range(0f, 1f)]
        public float FireWithAima;
        public float Force;

        public Transform[] KnifeLightTFs;
    }
    [System.Serializable]
    public class SkillClass {
        public int weight;
        public Skill skill;
    }

    int curHp;
    public float hurtMultiple = 1f;
    /// <summary>
    /// Both totals are summed once in Awake, so changing weights later has no effect on the roll
    /// range.
    /// </summary>
    int totalAttackWeight;
    int totalSkillWeight;

    int curAttackI;
    /// <summary>
    /// Mirrors the Animator's StateI integer; BossPart reads it to ignore hits once the boss is
    /// Dead.
    /// </summary>
    public StateEnum _stateEnum;
    bool isWaitDead;
    [System.NonSerialized]
    public float bodyRadius;

    bool isAttackFire;
    int curSkillI;
    bool isSkillFire;

    /// <summary>
    /// -1 walks toward moveRangeStartTF, 0 stands still, and 1 walks toward moveRangeEndTF; the
    /// same value drives the Animator's Forward float.
    /// </summary>
    float curMoveSelectCD;
    int curMoveNum;
    int willMoveNum;
    
    public enum StateEnum {
        Move,
        Dead,
        Attack,
        /// <summary>
        /// The Animator receives these values cast to int, so Skill is sent as 4.
        /// </summary>
        Skill = 4,
    }

    static string stateI_Str = "StateI";
    void Awake() {
        myTF = transform;
        _Animator = GetComponentInChildren<Animator>();
        thisRigidbody = GetComponent<Rigidbody>();

        // Weight totals feed the exclusive upper bound of the rolls in SetSelectAttack and
        // SetSelectSkill.
        for (int i = 0; i < _Attacks.Length; i++) {
            totalAttackWeight += _Attacks[i].weight;
        }
        for (int i = 0; i < _skills.Length; i++) {
            totalSkillWeight += _skills[i].weight;
        }
    }
    void OnEnable() {
        SetChangeState(StateEnum.Move);
        curMoveNum = 0;
        _Animator.SetFloat("Forward", curMoveNum);
        // Counted in here and counted out once, inside SetReceiveAttack at death.
        Data.self.curAttackModeEnemyNum++;

        isWaitDead = false;

        for (int i = 0; i < _Attacks.Length; i++) {
            _Attacks[i].curAttack = _Attacks[i].attackBase + _Attacks[i].attackAddWithLevel * Data.self.curEnemyLevelI;
        }

        curLevel = Data.self.curEnemyLevelI;
        // The enemy level must be a valid index into _Levels, or this throws.
        curHp = _Levels[curLevel].maxHp;
        
        // Skill preview effects start hidden; SetAnimParam shows them when a skill is chosen.
        for (int i = 0; i < _skills.Length; i++) {
            for (int j = 0; j < _skills[i].skill.showEffects.Length; j++) {
                _skills[i].skill.showEffects[j].targetTF.gameObject.SetActive(false);
            }
        }

        SetUiBossHP();
        curSkillCD = Random.Range(skillMinCd, skillMaxCd);
        // The first pacing decision comes 3 seconds after enabling.
        curMoveSelectCD = 3f;
    }
    void Update() {
        SetCheckAnimState();
        SetCheckData();
    }
    void SetCheckData() {
        if (curMoveSelectCD > 0) {
            curMoveSelectCD -= Tool.deltaTime;
            // The decision fires only on the frame the timer crosses zero, and SetSelectMove
            // re-arms the timer, so choices repeat every 0.5 to 3 seconds.
            if(curMoveSelectCD <= 0) {
                SetSelectMove();
            }
        }
        if (curAttackCD > 0) {
            curAttackCD -= Tool.deltaTime;
        }
        if (_skills.Length > 0 && curSkillCD > 0) {
            curSkillCD -= Tool.deltaTime;
        }
    }
    void SetCheckAnimState() {
        curAnimatorStateInfo = _Animator.GetCurrentAnimatorStateInfo(0);
        switch (_stateEnum) {
            case StateEnum.Move:
                // Movement and new decisions wait until the Move clip is actually playing, not
                // while the Animator is still blending toward it.
                if (curAnimatorStateInfo.IsName("Move")) {
                    if (curMoveNum == 1) {
                        // Walking stops at the range markers, compared only on z; SetSelectMove
                        // then turns the boss around or holds it still.
                        if(myTF.position.z < moveRangeEndTF.position.z) {
                            myTF.Translate(Vector3.forward * WalkSpeed * Tool.deltaTime, Space.World);
                        }
                    } else if (curMoveNum == -1) {
                        if (myTF.position.z > moveRangeStartTF.position.z) {
                            myTF.Translate(-Vector3.forward * WalkSpeed * Tool.deltaTime, Space.World);
                        }
                    }

                    // A ready skill takes priority over a ready attack.
                    if(_skills.Length > 0 && curSkillCD <= 0) {
                        SetAnimParam(StateEnum.Skill);
                    }
                    else if (_Attacks.Length > 0 && curAttackCD <= 0) {
                        Vector3 offsetV3;
                        // The trigger radius uses only half of attackDistance while the hit uses
                        // all of it, e.g. bodyRadius 1 and attackDistance 4 start a swing at 3
                        // units and still hit at 5.
                        Collider[] cols = Physics.OverlapSphere(myTF.position, bodyRadius + attackDistance * 0.5f, Data.self.playerLayerMask);
                        for (int i = 0; i < cols.Length; i++) {
                            offsetV3 = cols[i].transform.position - myTF.position;
                            // An angle under 90 degrees keeps only players in the half-space in
                            // front of the boss.
                            if (Vector3.Angle(offsetV3, myTF.forward) < 90) {
                                SetAnimParam(StateEnum.Attack);
                            }
                        }
                    }
                }
                break;

            case StateEnum.Attack:
                // isAttackFire makes the hit land once per attack, at the first frame past
                // FireWithAima in the chosen Attack clip.
                if (isAttackFire && curAnimatorStateInfo.normalizedTime >= _Attacks[curAttackI].FireWithAima && curAnimatorStateInfo.IsName("Attack" + curAttackI)) {
                    isAttackFire = false;
                    // The blade trail objects are only switched on here.
                    for (int i = 0; i < _Attacks[curAttackI].KnifeLightTFs.Length; i++) {
                        _Attacks[curAttackI].KnifeLightTFs[i].gameObject.SetActive(true);
                    }

                    Vector3 offsetV3;
                    Collider[] cols = Physics.OverlapSphere(myTF.position, bodyRadius + attackDistance, Data.self.playerLayerMask);
                    for (int i = 0; i < cols.Length; i++) {
                        offsetV3 = cols[i].transform.position - myTF.position;
                        if (Vector3.Angle(offsetV3, myTF.forward) < 90) {
                            cols[i].GetComponent<Player>().SetReceiveAttack(_Attacks[curAttackI].curAttack, offsetV3.normalized * _Attacks[curAttackI].Force);
                        }
                    }
                }
                else if (curAnimatorStateInfo.normalizedTime >= 1 && curAnimatorStateInfo.IsName("Attack" + curAttackI)) {
                    SetAnimParam(StateEnum.Move);
                }
                break;

            case StateEnum.Skill:
                // The skill follows the boss for every frame its Skill clip is playing.
                if(curAnimatorStateInfo.IsName("Skill" + curSkillI)) {
                    _skills[curSkillI].skill.SetEffectsFollow();
                    if (isSkillFire) {
                        isSkillFire = false;
                        _skills[curSkillI].skill.gameObject.SetActive(true);
                    }
                    else {
                        // With FireTime 0 the skill ends with the clip; otherwise it lasts until
                        // the skill's GameObject has been deactivated.
                        if (_skills[curSkillI].skill.FireTime == 0) {
                            if (curAnimatorStateInfo.normalizedTime >= 1) {
                                SetAnimParam(StateEnum.Move);

                                for (int i = 0; i < _skills[curSkillI].skill.showEffects.Length; i++) {
                                    _skills[curSkillI].skill.showEffects[i].targetTF.gameObject.SetActive(false);
                                }
                            }
                        }
                        else if (!_skills[curSkillI].skill.gameObject.activeSelf) {
                            SetAnimParam(StateEnum.Move);

                            for (int i = 0; i < _skills[curSkillI].skill.showEffects.Length; i++) {
                                _skills[curSkillI].skill.showEffects[i].targetTF.gameObject.SetActive(false);
                            }
                        }
                    }
                }
                break;

            case StateEnum.Dead:
                // isWaitDead lets the death sequence start only once, after the Dead clip
                // finishes.
                if (isWaitDead && curAnimatorStateInfo.normalizedTime >= 1 && curAnimatorStateInfo.IsName("Dead")) {
                    isWaitDead = false;
                    StartCoroutine(StartDead());
                    SetSpawnCoin();
                }
                break;
        }
    }
    /// <summary>
    /// Stores the chosen state and sets StateI last, after the attack or skill index parameters, so
    /// the Animator sees the index together with the state change.
    /// </summary>
    void SetAnimParam(StateEnum stateEnum) {
        switch (stateEnum) {
            case StateEnum.Attack:
                isAttackFire = true;
                curAttackCD = attackCD;
                SetSelectAttack();
                _Animator.SetInteger("AttackI", curAttackI);
                break;

            case StateEnum.Skill:
                isSkillFire = true;
                // The next cooldown starts when the skill begins, not when it ends.
                curSkillCD = Random.Range(skillMinCd, skillMaxCd);
                SetSelectSkill();
                _Animator.SetInteger("SkillI", curSkillI);
                // Each preview effect is positioned before it is shown so it does not appear at a
                // stale spot.
                for (int i = 0; i < _skills[curSkillI].skill.showEffects.Length; i++) {
                    _skills[curSkillI].skill.SetEffectsFollow();
                    _skills[curSkillI].skill.showEffects[i].targetTF.gameObject.SetActive(true);
                }
                break;
        }

        _Animator.SetInteger(stateI_Str, (int)stateEnum);
        _stateEnum = stateEnum;
    }
    void SetChangeState(StateEnum stateEnum) {
        SetAnimParam(stateEnum);
    }
    void SetSelectAttack() {
        // Weighted pick: with weights 3 and 1 the total is 4, rolls 0 to 2 select entry 0, and
        // roll 3 falls through (3 − 3 = 0 < 1) to entry 1.
        int selectW = Random.Range(0, totalAttackWeight);

        for (int i = 0; i < _Attacks.Length; i++) {
            if (_Attacks[i].weight > selectW) {
                curAttackI = i;
                break;
            }
            else {
                selectW -= _Attacks[i].weight;
            }
        }
    }
    void SetSelectSkill() {
        int selectW = Random.Range(0, totalSkillWeight);

        for (int i = 0; i < _skills.Length; i++) {
            if (_skills[i].weight > selectW) {
                curSkillI = i;
                break;
            }
            else {
                selectW -= _skills[i].weight;
            }
        }
    }
    void SetSelectMove() {
        // Integer Random.Range excludes its max: at the end marker the result is -1 or 0, at the
        // start marker 0 or 1, and in between -1, 0 or 1, so the boss never walks past a marker.
        if (myTF.position.z >= moveRangeEndTF.position.z) {
            willMoveNum = Random.Range(-1, 1);
        }
        else if (myTF.position.z <= moveRangeStartTF.position.z) {
            willMoveNum = Random.Range(0, 2);
        }
        else {
            willMoveNum = Random.Range(-1, 2);
        }
        curMoveSelectCD = Random.Range(0.5f, 3f);

        // The Forward parameter is only written when the direction actually changes.
        if (curMoveNum != willMoveNum) {
            curMoveNum = willMoveNum;
            _Animator.SetFloat("Forward", curMoveNum);
        }
    }
    public override void SetReceiveAttack(int attack, Vector3 force, bool isCrit, hurtEffectType hurtType, DeBuff deBuff) {
        // Further hits after death are ignored so the death sequence runs once.
        if(curHp <= 0) {
            return;
        }
        curHp -= attack;

        SetUiBossHP();

        Player.self.SetAddCombo();

        if (curHp <= 0) {
            isWaitDead = true;
            UiMgr.Self.gamePanel.SetShowKillBoss();
            SetChangeState(StateEnum.Dead);
            // Sinks the boss 20 units over 4 seconds with DOTween while the Dead clip plays.
            myTF.DOLocalMoveY(myTF.localPosition.y -20f,4f);

            Data.self.isGameWin = true;
            // Normal enemies within 50 units receive int.MaxValue as damage when the boss dies.
            Collider[] cols = Physics.OverlapSphere(myTF.position, 50f, Data.self.enemyLayerMask);
            for (int i = 0; i < cols.Length; i++) {
                if (cols[i].CompareTag("NormalEnemy")) {
                    cols[i].GetComponent<Enemy>().SetReceiveAttack(int.MaxValue, Vector3.zero);
                }
            }
            Data.self.curAttackModeEnemyNum--;
        }
    }

    protected IEnumerator StartDead() {
        // Spawns EffectNum death effects, EffectCD seconds apart; with a positive effectRange each
        // one is jittered on y and z by up to ±effectRange.
        for (int i = 0; i < _Dead.EffectNum; i++) {
            yield return new WaitForSeconds(_Dead.EffectCD);
            if(_Dead.effectRange > 0) {
                Data.self.objectPool.SetSpawn(_Dead.EffectObj, (_Dead.effectPointTF == null ? myTF.position : _Dead.effectPointTF.position) + new Vector3(0, Random.Range(-_Dead.effectRange, _Dead.effectRange), Random.Range(-_Dead.effectRange, _Dead.effectRange)), Quaternion.identity);
            }
            else {
                Data.self.objectPool.SetSpawn(_Dead.EffectObj, _Dead.effectPointTF == null ? myTF.position : _Dead.effectPointTF.position, Quaternion.identity);
            }
            if(_Dead.effectAC != null) {
                Data.self.SetPlayEffectAC(_Dead.effectAC);
            }
        }
        // The win state and the destruction only happen after every death effect has been spawned.
        Player.self.SetWinState();
        Destroy(gameObject);
    }
    void SetUiBossHP() {
        // Reports remaining hp as a fraction, e.g. 250 of 1000 shows 0.25.
        UiMgr.Self.gamePanel.setShowBossHp((float)curHp / _Levels[curLevel].maxHp, myTF.name);
    }
}
