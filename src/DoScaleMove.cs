/*
 * Tweens a RectTransform linearly to GoalV3 and GoalScale over Time seconds each time it is
 * enabled; on disable, it kills the tweens and restores the position and scale recorded in Awake.
 */
using DG.Tweening;
using UnityEngine;

public class DoScaleMove : MonoBehaviour {
    
    private RectTransform ThisTF;

    private Vector3 InitV3;
    private Vector3 InitScale;
    public Vector3 GoalV3;
    public Vector3 GoalScale;
    public bool isUnscaled;
    public float Time = 1;

    void Awake()
    {
        ThisTF = transform.GetComponent<RectTransform>();

        InitV3 = ThisTF.anchoredPosition3D;
        InitScale = ThisTF.localScale;
    }
    void OnEnable()
    {
        ThisTF.DOAnchorPos3D(GoalV3, Time).SetEase(Ease.Linear);
        ThisTF.DOScale(GoalScale, Time).SetEase(Ease.Linear);
    }
    void OnDisable()
    {
        ThisTF.DOKill();
        ThisTF.anchoredPosition3D = InitV3;
        ThisTF.localScale = InitScale;
    }
}
