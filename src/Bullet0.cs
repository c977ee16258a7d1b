/*
 * Runs a trigger-based projectile that moves forward each frame, computes its damage when spawned
 * or re-enabled from the pool, and hits targets on the layer the base class picked. Damage lands
 * in one of three ways: on contact, repeatedly on a cooldown while overlapping, or only within a
 * short window after spawn. Time limits are stored as absolute deadlines against Tool.time, set in
 * SetInit and checked in Update. Scene geometry can either recycle the bullet or stop it in place,
 * and every exit goes through the shared pool.
 */
using UnityEngine;
using System;
using KV;

[RequireComponent(typeof(BoxCollider))]
public class Bullet0 : Bullet
{
    #region Fields
    public AutoDestroy autoDestroy;
    public bool isCameraShake;
    public AudioClip hitAC;
    /// <summary>
    /// When set, damage is fixed at 1, and the level-based fields below are hidden in the
    /// inspector.
    /// </summary>
    public bool isAttackOneHp;
        [VisibilityWithBool("isAttackOneHp", false)]
    public int attackBase;
        [VisibilityWithBool("isAttackOneHp", false)]
    public int attackAddWithLevel;
    public DeBuff debuff;
    public bool isAllAttack;
    private int attack;
	public bool isPenetrateTarget;
    public SceneAffectMode sceneAffectMode;
    public AttackMode attackMode;
    public float attackCd;
	/// <summary>
	/// Once true, no further damage is dealt. It is set by the Once window or by autoStopAttack,
	/// and cleared by SetInit.
	/// </summary>
	public bool curIsStopAttack;
    public AutoStopAttack autoStopAttack;

    private float curAttackCdTime;
    public float speed;
    public ForceType forceType;
    public Vector3 forceV3;
    public GameObject destroyEffectObj;
    private bool isStarted;
    public float weaponAttackMultiple = 1;
    private bool curIsStay;
    #endregion Fields

    #region EnumStruct

    public enum SceneAffectMode
    {
        Null,
        Destroy,
        Stay
    }
    public enum ForceType
    {
        RelativeWorld,
        RelativeSelf,
        RandomZ
    }
    public enum AttackMode
    {
        Once,
        Loop,
        Collider
    }

    [Serializable]
    public class AutoDestroy
    {

        #region Fields

        public bool isAutoDestroy;
        public float delayTime;
        [NonSerialized]
        public float curDelayTime;

        #endregion Fields

    }

    [Serializable]
    public class AutoStopAttack
    {

        #region Fields

        public bool isAutoStopAttack;
		[VisibilityWithBool("isAutoStopAttack", true)]
        public float time;
        [NonSerialized]
        public float curTime;

        #endregion Fields

    }

    #endregion EnumStruct

    #region Methods

    /// <summary>
    /// Editor hook that runs when the component is added; all hits arrive through OnTrigger
    /// callbacks, so the collider must be a trigger.
    /// </summary>
    void Reset()
    {
        GetComponent<BoxCollider>().isTrigger = true;
    }

    /// <summary>
    /// Trigger events need a Rigidbody on one side, so any scene interaction gets a gravity-free
    /// body added in the editor.
    /// </summary>
    void OnValidate()
    {
        if (sceneAffectMode != SceneAffectMode.Null)
        {
            if (!GetComponent<Rigidbody>())
            {
                Rigidbody _rigidby = gameObject.AddComponent<Rigidbody>();
                _rigidby.useGravity = false;
            }
        }
    }

    void Awake()
    {
        thisTF = transform;
        SetCheckTargetLayerMask();
    }

    /// <summary>
    /// OnEnable runs before Start on the first activation. isStarted skips that first call so
    /// SetInit runs only once then, while later re-enables from the pool reinitialise the bullet.
    /// </summary>
    void OnEnable()
    {
        if (isStarted)
        {
            SetInit();
        }
    }

    void Start()
    {
        isStarted = true;
        SetInit();
    }

    void SetInit()
    {
        if (isAttackOneHp)
        {
            attack = 1;
        }
        else if (isAllAttack)
        {
            attack = attackBase;
        }
        else
        {

            if (selfType == SelfType.Player)
            {
                // Example: base 10, add 2, level 3, weapon attack 5 and multiple 1 give 10 + 6 + 5
                // = 21; with isBeStrong this becomes (int)(21 * 1.5) = 31.
                attack = attackBase + attackAddWithLevel * Data.self._savePlayers[Data.self.curPlayerI].level + (int)(Player.self.curWeaponAttack * weaponAttackMultiple);
                if (Player.self.isBeStrong)
                {
					attack = (int)(attack * 1.5f);
                }
            }
            else if (selfType == SelfType.Enemy)
            {
                attack = attackBase + attackAddWithLevel * Data.self.curEnemyLevelI;
            }
            else if (selfType == SelfType.Pet)
            {
                attack = attackBase + attackAddWithLevel * Data.self.savePetLevels[Data.self.curPetI];
            }
        }
        // Deadlines are absolute: with delayTime 3 and Tool.time 10, the bullet is recycled once
        // Tool.time reaches 13.
        autoDestroy.curDelayTime = autoDestroy.delayTime + Tool.time;
        autoStopAttack.curTime = autoStopAttack.time + Tool.time;
        curIsStopAttack = false;
        curIsStay = false;
        // Once mode gives Tool.SetCoroutine a callback that closes the hit window, with 0.1f, so
        // only contacts made before it runs deal damage.
        if(attackMode == AttackMode.Once)
        {
            Tool.SetCoroutine(this,() => {
                curIsStopAttack = true;
			},0.1f);
        }


    }
    void Update()
    {
        if (!curIsStay)
        {
            thisTF.Translate(Vector3.forward * speed * Tool.deltaTime);
        }
        if (autoStopAttack.isAutoStopAttack)
        {
            if (!curIsStopAttack)
            {
                if (autoStopAttack.curTime <= Tool.time)
                {
					curIsStopAttack = true;
                }
            }
        }
        if (autoDestroy.isAutoDestroy)
        {
            if (autoDestroy.curDelayTime <= Tool.time)
            {
                if (destroyEffectObj != null)
                {
                    Data.self.objectPool.SetSpawn(destroyEffectObj, thisTF.position, Quaternion.identity);
                }
                Pool.SetRecycleOrDestroy(gameObject);
            }
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == attackTargetLayer)
        {
            // Loop mode is left to OnTriggerStay. A bullet that has stopped on scene geometry
            // deals no contact damage here.
            if (attackMode == AttackMode.Collider ||  attackMode == AttackMode.Once)
            {
                if (!curIsStay)
                {
					if(!curIsStopAttack)
					{
						other.GetComponent<Biont>().SetReceiveAttack(Tool.GetAddRandom(attack), GetForceV3(), false, deBuff: debuff,hurtType : Player.self.weapons[Data.self._savePlayers[Data.self.curPlayerI].weaponI].hurtType);
						if (hitAC != null)
						{
							Data.self.SetPlayEffectAC(hitAC);
						}
						// A non-penetrating bullet is recycled right after its first damaging hit;
						// a penetrating one keeps flying and can hit more targets.
						if (!isPenetrateTarget)
						{
							if (destroyEffectObj != null)
							{
								Data.self.objectPool.SetSpawn(destroyEffectObj, thisTF.position, Quaternion.identity);
							}
							Pool.SetRecycleOrDestroy(gameObject);
						}
					}
                }
            }
        }
        else if (other.gameObject.layer == Data.self.sceneLayer)
        {
            // Scene contact matters only when sceneAffectMode is set. Destroy recycles the bullet,
            // Stay freezes its movement, and either one can shake the camera.
            if (sceneAffectMode != SceneAffectMode.Null)
            {
                if (sceneAffectMode == SceneAffectMode.Destroy)
                {
                    if (destroyEffectObj != null)
                    {
                        Data.self.objectPool.SetSpawn(destroyEffectObj, thisTF.position, Quaternion.identity);
                    }
                    Pool.SetRecycleOrDestroy(gameObject);
                }
                else if (sceneAffectMode == SceneAffectMode.Stay)
                {
                    curIsStay = true;
                }
                if (isCameraShake)
                {
                    CameraMgr.self.shakeScreen();
                }
            }
        }
    }

    void OnTriggerStay(Collider other)
    {
        if (attackMode == AttackMode.Loop)
        {
            if (other.gameObject.layer == attackTargetLayer)
            {
                // A single cooldown covers every overlapping target: with attackCd 0.5, a hit at
                // Tool.time 4 blocks all further hits until 4.5.
                if (curAttackCdTime <= Tool.time)
                {
					if(!curIsStopAttack)
					{
						curAttackCdTime = attackCd + Tool.time;
						other.GetComponent<Biont>().SetReceiveAttack(Tool.GetAddRandom(attack), GetForceV3(), false, deBuff: debuff,hurtType : Player.self.weapons[Data.self._savePlayers[Data.self.curPlayerI].weaponI].hurtType);
						if (hitAC != null)
						{
							Data.self.SetPlayEffectAC(hitAC);
						}
						if (!isPenetrateTarget)
						{
							if (destroyEffectObj != null)
							{
								Data.self.objectPool.SetSpawn(destroyEffectObj, thisTF.position, Quaternion.identity);
							}
							Pool.SetRecycleOrDestroy(gameObject);
						}
						if (isCameraShake)
						{
							CameraMgr.self.shakeScreen();
						}
					}
                }
            }
        }
    }

    /// <summary>
    /// RelativeSelf maps forceV3 from the bullet's local axes into world space. RandomZ keeps x and
    /// y and picks z between -z and z, so (0, 2, 5) gives any z from -5 to 5. RelativeWorld returns
    /// forceV3 unchanged.
    /// </summary>
    private Vector3 GetForceV3()
    {
        switch (forceType)
        {
            case ForceType.RelativeSelf:
                return thisTF.TransformDirection(forceV3);
            case ForceType.RandomZ:
                return new Vector3(forceV3.x, forceV3.y, UnityEngine.Random.Range(-forceV3.z, forceV3.z));
            default:
                return forceV3;
        }
    }
    #endregion Methods


}
