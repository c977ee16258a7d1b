/*
 * Moves a projectile through a list of tweened steps, each shifting its local position and scaling
 * it over the step's duration, then homes it back toward its owner's body center and destroys it
 * on arrival. selfBiont must be assigned before the first Update, and the bullet is also destroyed
 * once its owner is dead.
 */
using System;
using DG.Tweening;
using UnityEngine;

public class BulletMove : MonoBehaviour
{

    #region Fields

    public BulletStep[] BulletSteps;
    public float moveSpeed;
    public float destroyTm;
    [NonSerialized]
    public Biont selfBiont;
    private Tween moveTweener;
    Tween scalTweener;
    BulletStep CurSkillStep;
    int CurSkillStepI;
    float curBulletSetTm;
    Vector3 lastConfirmLocalV3;
    private bool isCanDestroy;

    #endregion Fields

    #region Methods

    void Start()
    {

    }

    void OnEnable()
    {
        curBulletSetTm = 0;
        CurSkillStepI = 0;
        isCanDestroy = false;
    }
    void Update()
    {
        setMove();

    }

    void setMove()
    {
        // Destroy takes effect at the end of the frame, so the rest of this method still runs
        // after a dead owner is found.
        if (selfBiont.isDead)
        {
            Destroy(gameObject);
        }
        curBulletSetTm -= Tool.deltaTime;
        // Each step starts from the current local position after the previous tweens are killed,
        // so two tweens never drive the transform at once; curBulletSetTm then waits out the
        // step's duration before the next step.
        if (curBulletSetTm <= 0)
        {
            if (CurSkillStepI < BulletSteps.Length)
            {
                lastConfirmLocalV3 = transform.localPosition;
                moveTweener.Kill();
                scalTweener.Kill();
                moveTweener = transform.DOLocalMove(lastConfirmLocalV3 + getMoveDistance(),
                    BulletSteps[CurSkillStepI].duration);
                scalTweener = transform.DOScale(BulletSteps[CurSkillStepI].scalGoal,
                    BulletSteps[CurSkillStepI].duration);
                curBulletSetTm = BulletSteps[CurSkillStepI].duration;
                CurSkillStepI++;
            }
            else
            {
                isCanDestroy = true;
            }
        }
        findTargetPlayer();
    }

    void findTargetPlayer()
    {
        if (!isCanDestroy)
        {
            return;
        }
        // Arrival is judged on z alone, within 1 unit of the owner's body center, and the bullet
        // keeps homing until the scheduled Destroy runs.
        if (Mathf.Abs(transform.position.z - selfBiont.bodyCenterV3.z)<1)
        {
            Tool.SetCoroutine(this, () => {
                Destroy(gameObject);
            }, destroyTm);
        }
        transform.position = Vector3.MoveTowards(transform.position, selfBiont.bodyCenterV3, moveSpeed * Tool.deltaTime);
    }

    private Vector3 getMoveDistance()
    {
        Vector3 _moveDistance = BulletSteps [CurSkillStepI].moveDistance;
        // Any nonzero owner rotation counts as facing the other way and mirrors z, so (0, 1, 3)
        // becomes (0, 1, -3).
        if (selfBiont.myTF.eulerAngles != Vector3.zero) {
            _moveDistance = new Vector3 (_moveDistance.x, _moveDistance.y, -_moveDistance.z);
        }
        return _moveDistance;
    }

    void OnDisable()
    {
        curBulletSetTm = 0;
    }
    #endregion Methods
    #region EnumStruct

    [Serializable]
    public class BulletStep
    {

        #region Fields

        public Vector3 moveDistance;
        public Vector3 scalGoal;
        public float duration;

        #endregion Fields

    }

    #endregion EnumStruct

}
