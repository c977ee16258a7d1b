/*
 * A hazard that damages the player on contact, taking the amount from attackWithLevels by the
 * current enemy level. It can destroy itself on contact, and SetDead runs the same effect, sound
 * and destroy steps when called from outside.
 */
using UnityEngine;
using KV;


public class SceneProp : MonoBehaviour
{
    public bool isTriggerDestroy;
    public GameObject destroyEffectObj;
    public AudioClip destroyAC;
    public Transform destroyTF;
    private Transform thisTF;
    private int curAttack;

    public int[] attackWithLevels = new int[5];

    void Awake()
    {
        thisTF = transform;
    }
    void Start()
    {
        // Read once at Start: with curEnemyLevelI 2, damage is attackWithLevels[2]. The default
        // array holds five levels, indices 0 to 4.
        curAttack = attackWithLevels[Data.self.curEnemyLevelI];
    }
    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == Data.self.playerLayer)
        {
            other.GetComponent<Player>().SetReceiveAttack(curAttack, Vector3.zero);
            if (isTriggerDestroy)
            {
                if (destroyEffectObj != null)
                {
                    Data.self.objectPool.SetSpawn(destroyEffectObj, thisTF.position, Quaternion.identity);
                }
                if (destroyAC != null)
                {
                    Data.self.SetPlayEffectAC(destroyAC);
                }
                // When destroyTF is set, that object is destroyed instead of this one.
                Destroy(destroyTF == null ? gameObject : destroyTF.gameObject);
            }
        }
    }

    public void SetDead()
    {
        if (destroyEffectObj != null)
        {
            Data.self.objectPool.SetSpawn(destroyEffectObj, thisTF.position, Quaternion.identity);
        }
        if (destroyAC != null)
        {
            Data.self.SetPlayEffectAC(destroyAC);
        }
        Destroy(destroyTF == null ? gameObject : destroyTF.gameObject);
    }
}
