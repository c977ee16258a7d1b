/*
 * Tweens the object by addLocalMoveV3 from the local position saved in Awake, restoring that start
 * on every enable so repeated enables do not drift; a loop count of -1 repeats forever, and
 * OnDisable kills the tween.
 */
using UnityEngine;
using DG.Tweening;

public class DoMove : MonoBehaviour
{
	private Transform ThisTF;
	private Vector3 InitLocalPositionV3;
	public Vector3 addLocalMoveV3;
	public float time=1;
	public bool isLoop;
	public LoopType _looptype=LoopType.Yoyo;
	void Awake()
	{
		ThisTF=transform;
		InitLocalPositionV3=ThisTF.localPosition;
	}
	void OnEnable()
	{
		ThisTF.localPosition=InitLocalPositionV3;
		Tweener _Tweener=ThisTF.DOLocalMove(ThisTF.localPosition+addLocalMoveV3,time);
		if(isLoop)
		{
			_Tweener.SetLoops(-1,_looptype);
		}
	}
	void OnDisable()
	{
		ThisTF.DOKill();
	}
}
