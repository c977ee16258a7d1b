using UnityEngine;
using DG.Tweening;

/// <summary>
/// Mode panel of the game screen (run/attack/fly/carnage): slides in when shown; hideThisTF slides
/// it out and hides it.
/// </summary>
public class PanelMove : MonoBehaviour
{
	private Transform ThisTF;
	private Vector3 InitLocalPositionV3;
	public Vector3 hideLocalMoveV3;
	public float time=0.3f;
	void Awake()
	{
		ThisTF=transform;
		InitLocalPositionV3=ThisTF.localPosition;
	}
	void OnEnable()
	{
		ThisTF.DOKill();
		ThisTF.localPosition=InitLocalPositionV3+hideLocalMoveV3;
		ThisTF.DOLocalMove(InitLocalPositionV3,time).SetUpdate(true);
	}
	public void hideThisTF()
	{
		if(!gameObject.activeInHierarchy)
		{
			gameObject.SetActive(false);
			return;
		}
		ThisTF.DOKill();
		ThisTF.DOLocalMove(InitLocalPositionV3+hideLocalMoveV3,time).SetUpdate(true).OnComplete(()=>gameObject.SetActive(false));
	}
}
