/*
 * Steps the owning Biont's local rotation through Rotates, applying one entry each time the
 * previous entry's nextInterval runs out, and deactivates this object once all entries are
 * applied. The rotation held before the first step is kept so an isToInitRotate entry can snap
 * back to it.
 */
using UnityEngine;

using DG.Tweening;

public class CtrSkillRotate : MonoBehaviour 
{
	public Rotate[]	Rotates;
	int curRotateI;
	float curRotateInterval;
	
	Vector3 initLocalRotateV3;

	protected Biont biont;

	void Awake()
	{
		biont = GetComponentInParent<Biont>();
	}

	void OnEnable()
	{
		curRotateI = 0;
		curRotateInterval = 0;
	}

	void SetCheckRotate()
	{
		curRotateInterval -= Tool.deltaTime;

		if (curRotateInterval <= 0)
		{ 
			if (curRotateI < Rotates.Length)
			{
				if (curRotateI == 0)
					initLocalRotateV3 = biont.myTF.localEulerAngles;

				if (Rotates[curRotateI].isToInitRotate)
					biont.myTF.localEulerAngles = initLocalRotateV3;
				else 
					biont.myTF.localEulerAngles = Rotates[curRotateI].localRotateV3;
				
				curRotateInterval = Rotates[curRotateI].nextInterval;
				
				curRotateI++;
			}
			else
				gameObject.SetActive(false);
		}
	}

	[System.Serializable]
	public class Rotate
	{
		public Vector3 localRotateV3;
		public bool isToInitRotate;
		public float nextInterval;
	}
	
	void Update() 
	{
		SetCheckRotate();
	}
}
