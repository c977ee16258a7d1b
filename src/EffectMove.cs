/*
 * Moves a projectile forward until scene geometry lies within 1 unit ahead, then spawns one impact
 * effect, waits 2 seconds, spawns a second effect at the same point and destroys itself.
 */
using UnityEngine;
using System.Collections;

public class EffectMove : MonoBehaviour
{
	public float Speed=10;
	public GameObject distroyEffect;
	public GameObject destroyEffect;
	private bool isDestroy;
	private Vector3 creatPoint;
	
	void Start ()
	{
	
	}
	void OnEnable()
	{
	
	}
	void Update ()
	{
		if(isDestroy)
		{
			return;
		}
		RaycastHit _hit;
		// It advances only while the 100-unit ray hits something on the scene mask, and isDestroy
		// stops all of this after impact.
		if(Physics.Raycast(transform.position,transform.forward,out _hit,100,Data.self.sceneLayerMask))
		{
			//如果小于1码就爆炸
			if(Vector3.Distance(transform.position,_hit.point)<=1)
			{
				creatPoint=_hit.point;
				GameObject _distroyEffect= (GameObject)Instantiate(distroyEffect,creatPoint,Quaternion.identity);
				Destroy(_distroyEffect,2);
				StartCoroutine(destroySelf());
				isDestroy=true;
			}
			else
			{
				transform.Translate(Vector3.forward*Speed*Tool.deltaTime);
			}
		}
	}
	IEnumerator destroySelf()
	{
		
		yield return new WaitForSeconds(2);
		
		GameObject _destroyEffect= (GameObject)Instantiate(destroyEffect,creatPoint,Quaternion.identity);
		Destroy(_destroyEffect,2);
		Destroy(gameObject);
	}
}
