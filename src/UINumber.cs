using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// Damage number: spawned from uiPool at the hit point, shows the digits, floats up, then goes back
/// to the pool.
/// </summary>
public class UINumber : MonoBehaviour
{
	public Image[] numImages;
	public UiMgr.NumSpriteEnum numSpriteEnum;
	public float moveUp=1;
	public float time=0.5f;
	public void SetImaNum(int num)
	{
		UiMgr.Self.SetImageNumber(num,numImages,numSpriteEnum);
		transform.DOKill();
		transform.DOMove(transform.position+Vector3.up*moveUp,time).OnComplete(()=>Pool.SetRecycleOrDestroy(gameObject));
	}
}
