/*
 * Flies the object along a tweened arc when enabled. Y rises by moveY with ease-out over half of
 * moveTm and then falls with ease-in, while Z travels moveZ over the whole moveTm. When the Z
 * tween ends, an explosion object is spawned and this object goes back to its pool.
 */
using UnityEngine;

using DG.Tweening;

public class FlyBullet : MonoBehaviour 
{
	public GameObject bulletBoomObj;

	[System.NonSerialized]
	public Vector3 ForceV3;

	Rigidbody myRigidbody;

	public float moveY;
	public float moveZ;
	public float moveTm;
	
	float initY;
	float initZ;

	void Awake()
	{
		myRigidbody = GetComponent<Rigidbody>();
	}

	void Start() 
	{
	
	}

	void OnEnable()
	{
		initY = transform.position.y;
		initZ = transform.position.z;		

		setMove();
	}

	void setMove()
	{
		transform.DOMoveY(initY + moveY, moveTm * .5f).SetEase(Ease.OutQuad).OnComplete(()=>
			transform.DOMoveY(getMoveY(), moveTm * .5f).SetEase(Ease.InQuad));
		transform.DOMoveZ(getMoveZ(), moveTm).OnComplete(()=>setBulletBoom());
	}


	float getMoveZ()
	{
		// Forward is +Z only at a Y rotation of exactly 0, and any other angle moves toward -Z.
		return transform.eulerAngles.y == 0 ? initZ + moveZ : initZ - moveZ;
	}
	float getMoveY()
	{
		// Called when the rise completes, so the ray starts at the peak. With no ground hit within
		// 100 units, the fall targets Y -0.4.
		float groundY = 0;

		RaycastHit hit;
		if (Physics.Raycast(transform.position, -Vector3.up, out hit, 100, Data.self.sceneLayerMask))
			groundY = hit.point.y;

		return groundY - .4f;
	}

	void setBulletBoom()
	{
		if (UiMgr.Self.weaponSelectPanel.gameObject.activeSelf)
			Data.self.uiPool.SetSpawn(bulletBoomObj, transform.position, Quaternion.identity, null, true);
		else
			Data.self.objectPool.SetSpawn(bulletBoomObj, transform.position, Quaternion.identity, null, true);

		Pool.SetRecycleOrDestroy(gameObject);
	}
}
