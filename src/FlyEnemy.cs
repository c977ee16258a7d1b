/*
 * A flying enemy that dies after a set number of hits, whatever their damage. On death it plays an
 * effect, drops coins and deactivates, and it also deactivates on its own after destroyTime
 * seconds.
 */
using UnityEngine;

public class FlyEnemy : Enemy {
    Rigidbody myRigidbody;
    public float maxMoveSpeed;
    public float minMoveSpeed;
    float curMoveSpeed;
    int curHp;
    public float destroyTime = 5F;
    void Awake() {
        myTF = transform;
        myRigidbody = GetComponent<Rigidbody>();
    }
    void OnEnable() {
        curLevel = Data.self.curEnemyLevelI;
        curHp = _Levels[curLevel].maxHp;
        curMoveSpeed = Random.Range(minMoveSpeed, maxMoveSpeed);
        // Passes Tool.SetCoroutine a callback that deactivates this object, together with
        // destroyTime.
        Tool.SetCoroutine(this, () => {
            gameObject.SetActive(false);
        }, destroyTime);
    }

    public override void SetReceiveAttack(int attack, Vector3 force, bool isCrit, hurtEffectType hurtType, DeBuff deBuff) {
        Player.self.SetAddCombo();
        // Every hit costs exactly 1 hp, so maxHp acts as a hit count.
        curHp -= 1;
        if (curHp <= 0) {
            Data.self.objectPool.SetSpawn(_Dead.EffectObj, myTF.position, Quaternion.identity);
            if (_Dead.effectAC != null) {
                Data.self.SetPlayEffectAC(_Dead.effectAC);
            }
            SetSpawnCoin();
            gameObject.SetActive(false);
        }
    }

    void Update() {

    }
}
