/*
 * Runs a flying boss that moves only vertically, staying near the main camera's height, and casts
 * weighted-random skills. Each Update refreshes the body center, ticks the timers, chooses a move
 * mode and perhaps a skill in setSelectMove, and then applies movement or advances the skill and
 * death states in SetCheckAnimState. With probability searchTargetMuitiple it switches to chasing
 * the player's height and casts a skill once it is level with them. Skill index 2 is preceded by a
 * one-second warning coroutine, and isSetSpecialSkill blocks further skill choices until a skill
 * finishes. The last boss to die kills normal enemies near the player.
 */
using System.Collections;
using UnityEngine;

public class FlyModeBoss : Enemy {
    [System.Serializable]
    public class SkillClass {
        /// <summary>
        /// Relative weight for the skill roll, used the same way as the weights in Boss0B.
        /// </summary>
        public int multiple;
        public Skill skill;
    }

    public SkillClass[] mySkills;
    public GameObject[] HurtEffectObjs;
    public Transform SpawnParentTF;
    Transform targetTF;

    [Range(0f, 1f)]
    public float searchTargetMuitiple;
    public float moveSpeed;
    public float minSelectMoveCd;
    public float maxSelectMoveCd;
    public float SkillCD;

    float bodyRadius;
    float curSkillCD;
    float curSelectMoveCd;
    int curHp;
    int totalSkillMultiple;
    int curSkillI;
    int willSkillI;

    bool isSearchTarget;
    bool isWaitDead;
    bool isSkillFire;
    bool isSetSpecialSkill;

    Vector3 capsuleColliderCenterV3;
    CapsuleCollider thisCapsuleCollider;
    Animator myAnimator;

    public enum StateEnum {
        Fly,
        Dead,
        Skill,
    }
    public enum MoveMode {
        Stop,
        Up,
        Down,
    }
    public StateEnum curStateEnum;
    public MoveMode curMoveMode;

    public AudioClip bossAC;
    static string stateI_Str = "StateI";
    /// <summary>
    /// Half-height of the band around the camera's y that the boss is pushed back into.
    /// </summary>
    public float verticalScope = 2.5f;
    void Awake() {
        myTF = transform;
        thisCapsuleCollider = GetComponent<CapsuleCollider>();
        myAnimator = GetComponentInChildren<Animator>();

        // Only the x scale is applied to the capsule, so the collider size assumes uniform scale.
        bodyRadius = thisCapsuleCollider.radius * myTF.localScale.x;
        capsuleColliderCenterV3 = thisCapsuleCollider.center * myTF.localScale.x;

        for (int i = 0; i < mySkills.Length; i++) {
            totalSkillMultiple += mySkills[i].multiple;
        }
    }
    void OnEnable() {
        targetTF = Player.self.myTF;

        setChangeState(StateEnum.Fly);
        isWaitDead = false;
        isDead = false;

        curLevel = Data.self.curEnemyLevelI;
        curHp = _Levels[curLevel].maxHp;

        // The first skill may come anywhere from immediately to SkillCD + 5 seconds after
        // enabling.
        curSkillCD = Random.Range(0f, SkillCD + 5f);

        Data.self.curAttackModeBossEnemyNum++;
        // Counted in here and counted out in setDead.
        Data.self.curAttackModeEnemyBionts.Add(this);
    }
    void setChangeState(StateEnum stateEnum) {
        SetAnimParam(stateEnum);
    }
    void SetAnimParam(StateEnum stateEnum) {
        switch (stateEnum) {
            case StateEnum.Skill:
                isSkillFire = true;
                // Reset when a skill starts, so the cooldown overlaps the skill itself.
                curSkillCD = SkillCD;
                myAnimator.SetInteger("SkillI", curSkillI);
                break;

            case StateEnum.Dead:
                break;
        }

        myAnimator.SetInteger(stateI_Str, (int)stateEnum);
        curStateEnum = stateEnum;
    }

    void SetCheckAnimState() {
        curAnimatorStateInfo = myAnimator.GetCurrentAnimatorStateInfo(0);
        switch (curStateEnum) {
            case StateEnum.Fly:
                if (curAnimatorStateInfo.IsName("Fly")) {
                    if (curMoveMode == MoveMode.Up) {
                        myTF.Translate(Vector3.up * moveSpeed * Tool.deltaTime, Space.World);
                    }
                    else if (curMoveMode == MoveMode.Down) {
                        myTF.Translate(-Vector3.up * moveSpeed * Tool.deltaTime, Space.World);
                    }
                }
                break;

            case StateEnum.Skill:
                if (curAnimatorStateInfo.IsName("Skill" + curSkillI)) {
                    // isSkillFire activates the skill object only once; the boss returns to Fly
                    // after the skill's GameObject has been deactivated.
                    if (isSkillFire) {
                        isSkillFire = false;
                        mySkills[curSkillI].skill.gameObject.SetActive(true);
                    }
                    else {
                        if (!mySkills[curSkillI].skill.gameObject.activeSelf) {
                            // Clearing isSetSpecialSkill here lets new skills be chosen again.
                            isSetSpecialSkill = false;
                            SetAnimParam(StateEnum.Fly);
                        }
                    }
                }
                break;

            case StateEnum.Dead:
                if (isWaitDead && curAnimatorStateInfo.normalizedTime >= 1 && curAnimatorStateInfo.IsName("Dead")) {
                    isWaitDead = false;
                    StartCoroutine(StartDead());
                    SetSpawnCoin();
                }
                break;
        }
    }
    void SetCheckData() {
        // After death the move and skill timers stop.
        if (isWaitDead) {
            return;
        }
        if (curSelectMoveCd > 0) {
            curSelectMoveCd -= Tool.deltaTime;
        }
        if (mySkills.Length > 0 && curSkillCD > 0) {
            curSkillCD -= Tool.deltaTime;
        }
    }
    void setSelectMove() {
        if (isDead) {
            return;
        }
        // Forces the boss back into the band, e.g. with the camera at y 10 and verticalScope 2.5
        // it turns down above 12.5 and up below 7.5.
        if (myTF.position.y >= Camera.main.transform.position.y + verticalScope) {
            curMoveMode = MoveMode.Down;
            curSelectMoveCd = Random.Range(minSelectMoveCd, maxSelectMoveCd);
        }
        else if (myTF.position.y <= Camera.main.transform.position.y - verticalScope) {
            curMoveMode = MoveMode.Up;
            curSelectMoveCd = Random.Range(minSelectMoveCd, maxSelectMoveCd);
        }

        // A chase is only rolled when the move timer has expired, e.g. 0.3 gives a chase about 30%
        // of the time.
        if (curSelectMoveCd <= 0 && !isSearchTarget) {
            isSearchTarget = searchTargetMuitiple > Random.Range(0f, 1f) ? true : false;
            if (isSearchTarget) {
                curSelectMoveCd = Random.Range(minSelectMoveCd, maxSelectMoveCd);
            }
        }
        if (isSearchTarget) {
            // Level with the player means body center and player within 1 unit on y; otherwise the
            // boss keeps moving toward the player's height.
            if (Mathf.Abs(bodyCenterV3.y - targetTF.position.y) <= 1f) {
                if (curStateEnum != StateEnum.Skill && !isSetSpecialSkill) {
                    setSelectSkill();
                    isSearchTarget = false;
                }
            }
            else {
                if (bodyCenterV3.y < targetTF.position.y) {
                    curMoveMode = MoveMode.Up;
                }
                else {
                    curMoveMode = MoveMode.Down;
                }
            }
        }
        else {
            selectMove();
            // Outside a chase, skills are cast as soon as the cooldown allows.
            if (!isSetSpecialSkill && curSkillCD <= 0) {
                setSelectSkill();
            }
        }
    }
    void selectMove() {
        if (curSelectMoveCd <= 0) {
            // Roll 0, 1 or 2 picks Stop, Up or Down with equal odds.
            int value = Random.Range(0, 3);
            if (value == 0) {
                curMoveMode = MoveMode.Stop;
            }
            else if (value == 1) {
                curMoveMode = MoveMode.Up;
            }
            else {
                curMoveMode = MoveMode.Down;
            }
            curSelectMoveCd = Random.Range(minSelectMoveCd, maxSelectMoveCd);
        }
    }
    void setSelectSkill() {
        int selectW = Random.Range(0, totalSkillMultiple);

        for (int i = 0; i < mySkills.Length; i++) {
            if (mySkills[i].multiple > selectW) {
                curSkillI = i;
                break;
            }
            else {
                selectW -= mySkills[i].multiple;
            }
        }
        // Index 2 goes through the warning coroutine; isSetSpecialSkill blocks re-picking during
        // the one-second wait.
        if (curSkillI == 2) {
            StartCoroutine(setSpecialSkill());
        }
        else {
            setChangeState(StateEnum.Skill);
        }
    }
    IEnumerator setSpecialSkill() {
        isSetSpecialSkill = true;
        UiMgr.Self.gamePanel.showBossWarning(true);
        if (bossAC) {
            Data.self.SetPlayEffectAC(bossAC);
        }
        yield return new WaitForSeconds(1);
        // A boss killed during the warning never casts the skill.
        if (isDead) {
            yield break;
        }
        UiMgr.Self.gamePanel.showBossWarning(false);
        setChangeState(StateEnum.Skill);
    }
    protected IEnumerator StartDead() {
        for (int i = 0; i < _Dead.EffectNum; i++) {
            yield return new WaitForSeconds(_Dead.EffectCD);
            if (_Dead.effectRange > 0) {
                // Spawns EffectNum effects EffectCD seconds apart, jittered on y and z when
                // effectRange is positive, and then deactivates rather than destroys the boss.
                Data.self.objectPool.SetSpawn(_Dead.EffectObj, (_Dead.effectPointTF == null ? myTF.position : _Dead.effectPointTF.position) + new Vector3(0,Random.Range(-_Dead.effectRange, _Dead.effectRange),Random.Range(-_Dead.effectRange, _Dead.effectRange)), Quaternion.identity);
            }
            else {
                Data.self.objectPool.SetSpawn(_Dead.EffectObj, _Dead.effectPointTF == null ? myTF.position : _Dead.effectPointTF.position, Quaternion.identity);
            }
            if (_Dead.effectAC != null) {
                Data.self.SetPlayEffectAC(_Dead.effectAC);
            }
        }
        gameObject.SetActive(false);
    }
    void Update() {
        // bodyCenterV3 is updated first because the move choice and the hit effects use it this
        // frame.
        bodyCenterV3 = myTF.position + capsuleColliderCenterV3;
        SetCheckData();
        setSelectMove();
        SetCheckAnimState();
    }

    public override void SetReceiveAttack(int attack, Vector3 force, bool isCrit, hurtEffectType hurtType, DeBuff deBuff) {
        // Hits after death are ignored so setDead runs once.
        if(curHp <= 0) {
            return;
        }

        // Large values such as int.MaxValue kills show no number.
        if (attack < 9999) {
            Data.self.uiPool.SetSpawn(Data.self.uiHurtNumObj, bodyCenterV3, Quaternion.identity).GetComponent<UINumber>().SetImaNum(attack);
        }

        curHp -= attack;
        SetUiBossHP();

        for (int i = 0; i < HurtEffectObjs.Length; i++) {
            Data.self.objectPool.SetSpawn(HurtEffectObjs[i], bodyCenterV3, Quaternion.identity);
        }

        if (curHp <= 0) {
            setDead();
        }
    }
    public void SetUiBossHP() {
        UiMgr.Self.gamePanel.setShowBossHp((float)curHp / _Levels[curLevel].maxHp, myTF.name);
    }
    /// <summary>
    /// Enters the Dead state; the death coroutine and the coins follow once the Dead animation ends.
    /// </summary>
    void setDead() {
        isDead = true;
        isWaitDead = true;
        // Plays one random death line, if any are set.
        if(_Dead.speakACs.Length > 0) {
            Data.self.SetPlayEffectAC(_Dead.speakACs[Random.Range(0, _Dead.speakACs.Length)]);
        }
        UiMgr.Self.gamePanel.showBossWarning(false);

        setChangeState(StateEnum.Dead);
        Data.self.curAttackModeBossEnemyNum--;

        // Only the last remaining boss clears normal enemies, here those within 50 units of the
        // player.
        if (Data.self.curAttackModeBossEnemyNum <= 0) {
            Collider[] cols = Physics.OverlapSphere(Player.self.myTF.position, 50f, Data.self.enemyLayerMask);
            for (int i = 0; i < cols.Length; i++) {
                if (cols[i].CompareTag("NormalEnemy")) {
                    cols[i].GetComponent<Enemy>().SetReceiveAttack(int.MaxValue, Vector3.zero);
                }
            }
        }
        Data.self.curAttackModeEnemyBionts.Remove(this);
    }

    void OnDisable() {
        // Resets the chase and special-skill flags so the next OnEnable does not start blocked.
        isSetSpecialSkill = false;
        isSearchTarget = false;
    }
}
