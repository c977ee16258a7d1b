/*
 * Player contact applies the effect chosen by propEnum, plays effectAC if it is set, and destroys
 * the pickup. Bomb hits every enemy collider and every DangerProp-tagged trigger within
 * effectRadius, spawning effectObj at each; the other kinds call matching Player methods.
 */
using UnityEngine;

public class Prop : MonoBehaviour
{
    public enum PropEnum
    {
        /// <summary>
        /// 保护罩
        /// </summary>
        Shield,
        /// <summary>
        /// 爆炸
        /// </summary>
        Bomb,
        /// <summary>
        /// 金币增加效果
        /// </summary>
        ChangeCoin,
        /// <summary>
        /// 回复生命值
        /// </summary>
        Hp,
        /// <summary>
        /// 磁场
        /// </summary>
        Magnet
    }

    public PropEnum propEnum;
    public float effectRadius;
    public GameObject effectObj;
    public AudioClip effectAC;

    void Start()
    {
    }

    void OnTriggerEnter(Collider other)
    {
        // Destroy takes effect at the end of the frame, so the position Bomb uses is still valid.
        if (other.gameObject.layer == Data.self.playerLayer)
        {
            SetEffect();
            Destroy(gameObject);
        }
    }

    void SetEffect()
    {
        switch (propEnum)
        {
            case PropEnum.Shield:
                Player.self.SetShieldBuff();
                break;
            case PropEnum.Bomb:
                // Each collider in range is handled, so an enemy with two colliders inside gets
                // two effects and two hits; every collider on this mask must carry Enemy.
                Collider[] enemyCols = Physics.OverlapSphere(transform.position, effectRadius, Data.self.enemyLayerMask);

                foreach (var item in enemyCols)
                {
                    Data.self.objectPool.SetSpawn(effectObj, item.transform.position, Quaternion.identity);
                    // int.MaxValue is the largest damage value that can be passed, given with a
                    // zero vector.
                    item.GetComponent<Enemy>().SetReceiveAttack(int.MaxValue, Vector3.zero);
                }

                Collider[] triggerCols = Physics.OverlapSphere(transform.position, effectRadius, Data.self.triggerLayerMask);

                foreach (var item in triggerCols)
                {
                    // Only tagged colliders on the trigger mask are spawned on and told SetDead;
                    // others in range are ignored.
                    if (item.CompareTag("DangerProp"))
                    {
                        Data.self.objectPool.SetSpawn(effectObj, item.transform.position, Quaternion.identity);
                        item.GetComponent<SceneProp>().SetDead();
                    }
                }
                break;
            case PropEnum.ChangeCoin:
                Player.self.SetConvertCoinBuff();
                break;
            case PropEnum.Hp:
                Player.self.SetRecoverHp(0.35f);
                break;
            case PropEnum.Magnet:
                Player.self.SetMagnetBuff();
                break;
        }

        if (effectAC != null)
        {
            Data.self.SetPlayEffectAC(effectAC);
        }
    }
}
