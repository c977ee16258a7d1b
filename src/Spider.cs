/*
 * An enemy that caches its collider size, rigidbody and animator in Awake, and takes the player's
 * transform as its target each time it is enabled. Start and Update here do nothing.
 * setAnimatorState only raises isAttackFire for the Attack state, so no state here drives movement
 * or animation on its own.
 */
using UnityEngine;

/// <summary>
/// 蜘蛛
/// </summary>
public class Spider : Enemy
{
    [System.NonSerialized]
    public Rigidbody thisRigidbody;
    private CapsuleCollider thisCapsuleCollider;

    private Animator _Animator;
    [System.NonSerialized]
    public float bodyRadius;
    private Vector3 capsuleColliderCenterV3;
    private Transform targetTF;
    private bool isAttackFire;

    public float HurtEffectWithAnim = 0.6f;

    void Awake()
    {
        myTF = transform;
        thisCapsuleCollider = GetComponent<CapsuleCollider>();
        _Animator = GetComponentInChildren<Animator>();
        bodyRadius = thisCapsuleCollider.radius * myTF.localScale.x;
        thisRigidbody = GetComponent<Rigidbody>();
        capsuleColliderCenterV3 = thisCapsuleCollider.center * myTF.localScale.x;
    }

    void OnEnable()
    {
        targetTF = Player.self.myTF;
    }

    /// <summary>
    /// Only Attack has a case; any other state leaves isAttackFire unchanged.
    /// </summary>
    private void setAnimatorState(StateEnum stateEnum)
    {
        switch (stateEnum)
        {
            case StateEnum.Attack:
                isAttackFire = true;
                break;
        }
    }


    void Start()
    {
    }

    void Update()
    {
    }

    public enum MoveMode
    {
        Stop = 0,
        Left,
        Right,
    }

    public enum StateEnum
    {
        Move,
        Dead,
        Attack,
        Hurt,
        Skill,
        Retreat,
    }
}
