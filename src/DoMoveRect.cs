using UnityEngine;
using DG.Tweening;

/// <summary>
/// DoMove for UI: moves anchoredPosition on real time, so it also moves while a tutorial stage
/// pauses the game.
/// </summary>
public class DoMoveRect : MonoBehaviour
{
	private RectTransform ThisTF;
	private Vector3 InitAnchoredPositionV3;
	public Vector3 addAnchoredMoveV3;
	public float time=1;
	public bool isLoop;
	public LoopType _looptype=LoopType.Yoyo;
	void Awake()
	{
		ThisTF=transform.GetComponent<RectTransform>();
		InitAnchoredPositionV3=ThisTF.anchoredPosition3D;
	}
	void OnEnable()
	{
		ThisTF.anchoredPosition3D=InitAnchoredPositionV3;
		Tweener _Tweener=ThisTF.DOAnchorPos3D(InitAnchoredPositionV3+addAnchoredMoveV3,time).SetUpdate(true);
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
