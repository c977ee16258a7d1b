/*
 * Moves a projectile forward at speed each frame and manages its timers. These are an optional
 * stop-attack time, a 0.1 second attack window in Once mode, and an optional auto-destroy that
 * spawns an effect and recycles the object. SetInit rebases the timers on Tool.time at Start and
 * on every later enable, so reused bullets restart their clocks.
 */
using UnityEngine;
using KV;

[RequireComponent(typeof(BoxCollider))]
public class UIBullet0 : MonoBehaviour
{
    protected Transform thisTF;

    [System.Serializable]
    public class AutoDestroy
    {
        public bool isAutoDestroy;
        public float delayTime;
        [System.NonSerialized]
        public float curDelayTime;
    }

    public enum AttackMode
    {
        Once = 0,//一次攻击
        Loop = 1,//循环攻击
        Collider = 2,//持续攻击
    }

    [System.Serializable]
    public class AutoStopAttack
    {
        public bool isAutoStopAttack;
        [VisibilityWithBool("isAutoStopAttack", true)]
        public float time;
        [System.NonSerialized]
        public float curTime;
    }

    public enum SceneAffectMode
    {
        Null,//无效果
        Destroy,//撞墙销毁，将物体加上Collider组件，并设为非Trigger
        Stay,//撞墙停止不动，将物体加上Collider组件，并设为Trigger

    }

    public AutoDestroy autoDestroy;
    public AudioClip hitAC;
    public SceneAffectMode sceneAffectMode;
    private bool curIsStay;
    public AttackMode attackMode;
    public float attackCd;
    public bool curIsStopAttack;
    public AutoStopAttack autoStopAttack;
    public float speed;
    public GameObject destroyEffectObj;

    private bool isStarted;

    /// <summary>
    /// Runs in the editor when the component is added or reset, making the required BoxCollider a
    /// trigger.
    /// </summary>
    private void Reset()
    {
        GetComponent<BoxCollider>().isTrigger = true;
    }

    private void OnValidate()
    {
        // Adds a Rigidbody with gravity off once a mode other than Null is chosen and the object
        // has none.
        if (sceneAffectMode != SceneAffectMode.Null && GetComponent<Rigidbody>() == false)
        {
            Rigidbody rigidbody = gameObject.AddComponent<Rigidbody>();
            rigidbody.useGravity = false;
        }
    }

    private void Awake()
    {
        thisTF = transform;
    }

    private void OnEnable()
    {
        // The first enable happens before Start, so isStarted skips it and Start does the setup
        // once.
        if (isStarted)
        {
            SetInit();
        }
    }

    private void Start()
    {
        isStarted = true;

        SetInit();
    }

    private void SetInit()
    {
        // Deadlines are absolute: delayTime 2 set at Tool.time 10 recycles the object on the first
        // frame at time 12 or later.
        autoDestroy.curDelayTime = autoDestroy.delayTime + Tool.time;

        autoStopAttack.curTime = autoStopAttack.time + Tool.time;
        curIsStopAttack = false;

        curIsStay = false;

        if (attackMode == AttackMode.Once)
        {
            Tool.SetCoroutine(this, () => { curIsStopAttack = true; }, 0.1f);
        }
    }

    private void Update()
    {
        if (curIsStay == false)
        {
            // Translate uses local forward, so the bullet travels along its own facing.
            thisTF.Translate(Vector3.forward * speed * Tool.deltaTime);
        }

        if (autoStopAttack.isAutoStopAttack)
        {
            if (curIsStopAttack == false && (autoStopAttack.curTime <= Tool.time))
            {
                curIsStopAttack = true;
            }
        }

        if (autoDestroy.isAutoDestroy)
        {
            if (autoDestroy.curDelayTime <= Tool.time)
            {
                if (destroyEffectObj != null)
                {
                    #region   自动销毁
                    GameObject destroyEffect = Data.self.uiPool.SetSpawn(destroyEffectObj, thisTF.position);
                    // The effect's renderers, including inactive ones, are re-depthed against the
                    // weapon select panel. AutoDestorySkillEffects is added only when missing, so
                    // a reused effect keeps a single copy.
                    UiDepth.self.SetChangeRendersDepth(UiMgr.Self.weaponSelectPanel.GetComponent<RectTransform>(), destroyEffect.GetComponentsInChildren<Renderer>(true));
                    if (destroyEffect.GetComponent<AutoDestorySkillEffects>() == null)
                    {
                        destroyEffect.AddComponent<AutoDestorySkillEffects>();
                    }
                    #endregion
                }
                Pool.SetRecycleOrDestroy(gameObject);
            }
        }
    }
}
