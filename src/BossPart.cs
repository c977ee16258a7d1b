/*
 * Forwards hits from a separate hit collider to its Boss0B, scaling the damage by the boss's
 * hurtMultiple. Along the way it shows a damage number and hurt effects and briefly switches on a
 * hurt-skin overlay. It leaves the shared list of attackable targets once the boss has died.
 */
using UnityEngine;

public class BossPart : Biont {
    public Boss0B boss0B;
    public GameObject[] HurtEffectObjs;
    public Transform hurtSkinEffectTF;
    float curChangeMaterialTime;
    void Awake() {
        myTF = transform;
    }
    void Start() {
        Data.self.curAttackModeEnemyBionts.Add(this);
    }
    void Update() {
        SetCheckData();
    }
    void SetCheckData() {
        if(curChangeMaterialTime > 0) {
            curChangeMaterialTime -= Tool.deltaTime;
            if(curChangeMaterialTime <= 0) {
                hurtSkinEffectTF.gameObject.SetActive(false);
            }
        }
    }
    public override void SetReceiveAttack(int attack, Vector3 force, bool isCrit, hurtEffectType hurtType, DeBuff deBuff) {
        if(boss0B._stateEnum == Boss0B.StateEnum.Dead) {
            return;
        }
        // Multiplying in floating point and going through long clamps overflow, e.g. 2,000,000,000
        // × 1.5 becomes int.MaxValue instead of wrapping negative.
        attack = (int)System.Math.Min((long)(attack * boss0B.hurtMultiple), int.MaxValue);
        // Damage of 9999 or more, such as instant-kill values, shows no number.
        if(attack < 9999) {
            if (isCrit) {
                Data.self.uiPool.SetSpawn(Data.self.uiCritHurtNumObj, myTF.position, Quaternion.identity).GetComponent<UINumber>().SetImaNum(attack);
            }
            else {
                Data.self.uiPool.SetSpawn(Data.self.uiHurtNumObj, myTF.position, Quaternion.identity).GetComponent<UINumber>().SetImaNum(attack);
            }
        }

        for (int i = 0; i < HurtEffectObjs.Length; i++) {
            Data.self.objectPool.SetSpawn(HurtEffectObjs[i], myTF.position, Quaternion.identity);
        }

        SetChangeMaterial();
        boss0B.SetReceiveAttack(attack, force, isCrit, hurtType, deBuff);
        // This checks again after relaying the hit, because the hit just dealt may have killed the
        // boss.
        if(boss0B._stateEnum == Boss0B.StateEnum.Dead) {
            isDead = true;
            Data.self.curAttackModeEnemyBionts.Remove(this);
        }
    }

    void SetChangeMaterial() {
        // Each hit keeps the overlay on for 0.15 seconds from the latest hit, and Update hides it
        // once the timer runs out.
        if(curChangeMaterialTime <= 0) {
            hurtSkinEffectTF.gameObject.SetActive(true);
            curChangeMaterialTime = 0.15f;
        }
        else {
            curChangeMaterialTime = 0.15f;
        }
    }
}
