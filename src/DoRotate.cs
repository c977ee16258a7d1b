/*
 * Tweens the local rotation to RotateV3 each time the object is enabled, looping forever if IsLoop
 * is set and ignoring Time.timeScale when isUnscaled; OnDisable kills the tween and restores the
 * rotation saved in Awake.
 */
using UnityEngine;
using DG.Tweening;

public class DoRotate : MonoBehaviour
{
	private Transform ThisTF;
	private Vector3 InitV3;
	public Vector3 RotateV3;
	public float time=1;
	public bool IsLoop;
	public LoopType _looptype;
	public bool isUnscaled;
	void Awake()
	{
		ThisTF=transform;
		InitV3=ThisTF.localEulerAngles;
	}
	void OnEnable()
	{
		Tweener _Tweener=ThisTF.DOLocalRotate(RotateV3,time,RotateMode.FastBeyond360);
		if(IsLoop)
		{
			_Tweener.SetLoops(-1,_looptype);
		}
		if(isUnscaled)
		{
			_Tweener.SetUpdate(true);
		}
	}
	void OnDisable()
	{
		ThisTF.DOKill();
		ThisTF.localEulerAngles=InitV3;
	}
}
