/*
 * When isHideWithTime is set, deactivates the object FireTime seconds after each enable. The
 * countdown uses up FireTime, so the inspector value is stored in Awake and restored in OnEnable.
 */
using UnityEngine;

public class SetSkillHide : MonoBehaviour 
{
	public float FireTime;
	public bool isHideWithTime;

	float OriFireTime;

	void Awake()
	{
		OriFireTime = FireTime;
	}

	void Start() 
	{
	
	}

	void OnEnable()
	{
		FireTime = OriFireTime;
	}

	void Update() 
	{
		if (!isHideWithTime)
			return;

		FireTime -= Tool.deltaTime;
		if (FireTime <= 0)
			gameObject.SetActive(false);
	}
}
