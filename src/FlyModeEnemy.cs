using UnityEngine;
using System;
using KV;

public class FlyModeEnemy : Enemy
{
    [Serializable]
    public class FlyBullet
    {
        public GameObject bulletObj;
        public Vector3 creatPoints;
        public Vector3 creatRotation;
        public float continueTm;
    }
    public FlyBullet[] FlyModeBullets;

    public float destroyTime = 5;

    private Rigidbody thisRigidbody;
    int curHp = 0;

    public float maxMoveSpeed;
    public float minMoveSpeed;

    public bool isCreatBullet = false;

    [VisibilityWithBool("isCreatBullet", true)]
    public float creatBulletInterval;

    float curMoveSpeed;
    float curFlyAttackCd;
    bool isCreatNewFlyBullet;
    int creatFlyBulletNum;
    float curHurtTime;
    public float HurtTime;
    public float HurtBackUpSpeed;
    float ContinueCreatFlyBulletTm;
    void Awake()
    {
        myTF = transform;
        thisRigidbody = GetComponent<Rigidbody>();
    }

    void OnEnable()
    {
        // Health is read from the level table at the shared current enemy level, and the move
        // speed is drawn once per activation between minMoveSpeed and maxMoveSpeed.
        curLevel = Data.self.curEnemyLevelI;
        curHp = _Levels[curLevel].maxHp;
        curMoveSpeed = UnityEngine.Random.Range(minMoveSpeed, maxMoveSpeed);
        isDead = false;
        // The callback handed over with destroyTime removes this enemy from the shared count and
        // list and deactivates it.
        Tool.SetCoroutine(this, () =>
        {
            Data.self.curAttackModeEnemyNum--;
            Data.self.curAttackModeEnemyBionts.Remove(this);
            gameObject.SetActive(false);
        }, destroyTime);

        // The shared counter and list are increased here and reduced again by each removal path
        // below.
        Data.self.curAttackModeEnemyNum++;

        Data.self.curAttackModeEnemyBionts.Add(this);
    }

    void Update()
    {
        bodyCenterV3 = myTF.position;

        if (isCreatBullet)
            creatBullet();

        // While the hurt timer runs, the enemy backs away at HurtBackUpSpeed instead of advancing.
        // Translate works in local space, so forward is the enemy's own facing.
        if (curHurtTime > 0)
        {
            myTF.Translate(-Vector3.forward * HurtBackUpSpeed * Tool.deltaTime);
            curHurtTime -= Tool.deltaTime;
        }
        else
        {
            myTF.Translate(Vector3.forward * curMoveSpeed * Tool.deltaTime);
        }

        checkRemoveThisEnemy();
    }
    public override void SetReceiveAttack(int attack, Vector3 force, bool isCrit, hurtEffectType hurtType, DeBuff deBuff)
    {
        // Once the enemy is dead, further hits are ignored, so the combo is not raised again.
        if (isDead) return;

        Player.self.SetAddCombo();
        // Each hit removes exactly one point whatever the attack value. With maxHp 3, the first
        // two hits start the knockback and the third kills.
        curHp--;
        if (curHp <= 0)
        {
            isDead = true;
            Data.self.objectPool.SetSpawn(_Dead.EffectObj, myTF.position);
            if (_Dead.effectAC != null)
            {
                Data.self.SetPlayEffectAC(_Dead.effectAC);
            }
            SetSpawnCoin();
            Data.self.curAttackModeEnemyNum--;
            Data.self.curAttackModeEnemyBionts.Remove(this);
            gameObject.SetActive(false);
        }
        else
        {
            curHurtTime = HurtTime;
        }
    }

    void creatBullet()
    {
       curFlyAttackCd -= Tool.deltaTime;
       // The cooldown counts down every frame. When it reaches zero and no volley is running, a
       // volley starts and its start time is recorded.
       if (curFlyAttackCd <= 0 && !isCreatNewFlyBullet)
        {

            isCreatNewFlyBullet = true;
            creatFlyBulletNum = 0;

            ContinueCreatFlyBulletTm = Tool.time;
        }

        if (isCreatNewFlyBullet)
        {
            if (creatFlyBulletNum < FlyModeBullets.Length)
            {
                // Each entry waits its continueTm after the previous shot. With delays 0 and 0.2,
                // the first shot fires on the frame the volley starts and the second fires 0.2
                // seconds later.
                if (Tool.time >= ContinueCreatFlyBulletTm + FlyModeBullets[creatFlyBulletNum].continueTm)
                {
                    Data.self.objectPool.SetSpawn(FlyModeBullets[creatFlyBulletNum].bulletObj, myTF.position + myTF.forward + FlyModeBullets[creatFlyBulletNum].creatPoints, myTF.rotation * Quaternion.Euler(FlyModeBullets[creatFlyBulletNum].creatRotation));
                    creatFlyBulletNum++;
                    ContinueCreatFlyBulletTm = Tool.time;
                }
            }
            else
            {
                // The cooldown restarts only after the last entry fires, so creatBulletInterval is
                // measured from the end of a volley.
                curFlyAttackCd = creatBulletInterval;
                isCreatNewFlyBullet = false;
            }
        }
    }

    void checkRemoveThisEnemy()
    {
        // The enemy is removed once it is more than 6 units behind the camera on z. The isDead
        // check keeps this from running again after a kill.
        if (myTF.position.z < Camera.main.transform.position.z - 6 && !isDead)
        {
            isDead = true;
            Data.self.curAttackModeEnemyNum--;
            Data.self.curAttackModeEnemyBionts.Remove(this);
            gameObject.SetActive(false);
        }
    }
}
