/*
 * Enabling tweens localScale to ScaleV3 over Time seconds, looping forever if IsLoop is set and
 * ignoring Time.timeScale if isUnscaled; disabling kills the tween and puts back the scale saved
 * in Awake.
 */
using UnityEngine;
using DG.Tweening;

public class DoScale : MonoBehaviour
{
	private Transform ThisTF;
	private Vector3 InitV3;
	public Vector3 ScaleV3;
	public float Time=1;
	public bool IsLoop;
	public LoopType _LoopType;
	public bool isUnscaled;
	void Awake()
	{
		ThisTF=transform;
		InitV3=ThisTF.localScale;
	}
	void OnEnable()
	{
		Tweener _Tweener=ThisTF.DOScale(ScaleV3,Time);
		if(IsLoop)
		{
			_Tweener.SetLoops(-1,_LoopType);
		}
		if(isUnscaled)
		{
			_Tweener.SetUpdate(true);
		}
	}
	void OnDisable()
	{
		ThisTF.DOKill();
		ThisTF.localScale=InitV3;
	}
}
