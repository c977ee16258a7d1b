/*
 * Spawns UI-layer skill effects for a Biont found among its parents. On enable, each Spawn entry
 * with no delay fires at once, and the rest count down in Update by Tool.deltaTime, each firing
 * once. Every spawned object comes from Data.self.uiPool, is depth-sorted against the weapon
 * select panel and gets an AutoDestorySkillEffects component.
 */
using System;
using UnityEngine;

public class UIShowSkillEffect : MonoBehaviour
{   
	Transform thisTF;
	[Serializable()]
	public class Spawn
	{
		public GameObject[] Objs;
		public float delayTime;
		[NonSerialized]
		public float curDelayTime;
		public Vector3 addPointLocalV3;
		public bool isChangeRotate;
	}
	public Spawn[] spawns;

	protected Biont biont;
	float curFireTime;
	private void Start()
	{
		
	}
	void Awake()
	{
		thisTF = transform;
		biont = GetComponentInParent<Biont>();
	}
	void OnEnable()
	{
		for (int i = 0; i < spawns.Length; i++)
		{
			if (spawns[i].delayTime > 0)
			{
				spawns[i].curDelayTime = spawns[i].delayTime;
			}
			else
			{
				SetSpawn(spawns, i);
			}
		}
	}

	private void SetCheckDelaySpawn()
	{
		for (int j = 0; j < spawns.Length; j++)
		{
			if (spawns[j].curDelayTime > 0)
			{
				spawns[j].curDelayTime -= Tool.deltaTime;
				// Fires once as the countdown crosses zero. The value then stays at or below zero,
				// so the outer check skips it until the next OnEnable.
				if (spawns[j].curDelayTime <= 0)
				{
					SetSpawn(spawns, j);
				}
			}
		}
	}


	void SetCheckSkilled()
	{
		curFireTime -= Tool.deltaTime;
		if (curFireTime <= 0)
		{
			gameObject.SetActive(false);
		}
	}

	private void SetSpawn(Spawn[] spawns, int index)
	{
		Vector3 spawnPos = biont.myTF.position;
		// The local offset is scaled by this object's world x scale and turned into the Biont's
		// frame. For example, an offset of (0, 1, 0) at scale 2 lands 2 units along the Biont's up
		// axis.
		spawnPos += biont.myTF.TransformDirection(spawns[index].addPointLocalV3 * thisTF.lossyScale.x);
		for (int i = 0; i < spawns[index].Objs.Length; i++)
		{
			GameObject newObj;
			if (spawns[index].isChangeRotate)
			{
				newObj = Data.self.uiPool.SetSpawn(spawns[index].Objs[i], spawnPos, Quaternion.Euler(biont.myTF.eulerAngles));
			}
			else
			{
				newObj = Data.self.uiPool.SetSpawn(spawns[index].Objs[i], spawnPos);
			}
			UiDepth.self.SetChangeRendersDepth(UiMgr.Self.weaponSelectPanel.GetComponent<RectTransform>(),newObj.GetComponentsInChildren<Renderer>(true));
			if (newObj.GetComponent<AutoDestorySkillEffects>() == null)
			{
				newObj.AddComponent<AutoDestorySkillEffects>();
			}
		}
	}
	void Update()
	{
		SetCheckDelaySpawn();
	}
}
