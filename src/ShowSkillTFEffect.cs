/*
 * Activates every transform in TFEffects delayTm seconds after each enable through
 * Tool.SetCoroutine, and deactivates all of them when this object is disabled.
 */
using UnityEngine;

public class ShowSkillTFEffect : MonoBehaviour 
{
	public Transform[] TFEffects;

	public float delayTm;

	void Start() 
	{
	
	}

	void OnEnable()
	{
		Tool.SetCoroutine(this, ()=>showEffect(), delayTm);
	}

	void Update() 
	{
	}

	void showEffect()
	{
		for (int i = 0; i < TFEffects.Length; i++)
		{
			TFEffects[i].gameObject.SetActive(true);
		}
	}
	void OnDisable()
	{
		for (int i = 0; i < TFEffects.Length; i++)
		{
			TFEffects[i].gameObject.SetActive(false);
		}
	}
}
