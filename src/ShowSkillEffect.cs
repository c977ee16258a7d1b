/*
 * Spawns pooled effect objects for the owning Biont when enabled. Each Spawn entry fires at once
 * if its delayTime is not positive, otherwise after its delay counts down in Update. An entry is
 * placed at the Biont or at a target point and can be dropped to the ground below. It is then
 * shifted by a local offset turned by the Biont's facing and scaled by this object's X world
 * scale. Any spawned BulletMove is given the firing Biont.
 */
using UnityEngine;

public class ShowSkillEffect : MonoBehaviour 
{
	Transform thisTF;

	public Spawn[] spawns;

	public enum CreatPoint
	{
		Self,
		Target
	}

	[System.Serializable]
	public class Spawn
	{
		public GameObject[] Objs;
		public float delayTime;
		[System.NonSerialized]
		public float curDelayTime;
		public bool isOnGround;
		public Vector3 addPointLocalV3;
		public bool isChangeRotate;
		public CreatPoint startPoint;
	}

	protected Biont biont;

	float curFireTime;

	void Start() 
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
				spawns[i].curDelayTime = spawns[i].delayTime;
			else 
				SetSpawn(spawns, i);
		}
	}

	void SetCheckDelaySpawn()
	{
		for (int i = 0; i < spawns.Length; i++)
		{
			if (spawns[i].curDelayTime > 0)
			{
				// Only entries with time left count down, so each delayed entry spawns once per
				// enable when its time reaches zero.
				spawns[i].curDelayTime -= Tool.deltaTime;
				if (spawns[i].curDelayTime <= 0)
					SetSpawn(spawns, i);
			}
		}
	}

	void SetCheckSkilled()
	{
		curFireTime -= Tool.deltaTime;
		if (curFireTime <= 0)
			gameObject.SetActive(false);
	}
	void SetSpawn(Spawn[] spawns, int index)
	{
		Vector3 spawnPoint = Vector3.zero;

		if (spawns[index].startPoint == CreatPoint.Self)
			spawnPoint = biont.myTF.position;
		else
			spawnPoint = getTargetPosition();

		if (spawns[index].isOnGround)
		{
			RaycastHit hit;
			if (Physics.Raycast(spawnPoint, -Vector3.up, out hit, 100, Data.self.sceneLayerMask))
				spawnPoint = hit.point;
		}


		spawnPoint += biont.myTF.TransformDirection(spawns[index].addPointLocalV3 * thisTF.lossyScale.x);

		for (int i = 0; i < spawns[index].Objs.Length; i++)
		{
			GameObject obj = Data.self.objectPool.SetSpawn(spawns[index].Objs[i], spawnPoint, spawns[index].isChangeRotate ? Quaternion.Euler(biont.myTF.eulerAngles) : Quaternion.identity, null, true);
			if (obj.GetComponent<BulletMove>() != null)
				obj.GetComponent<BulletMove>().selfBiont = biont;
		}
	}

	Vector3 getTargetPosition()
	{
		// The Target point is the world origin when the owner is the player, otherwise the
		// player's position.
		if (biont.GetComponent<Player>() != null)
			return Vector3.zero;
		else 
			return Player.self.myTF.position;
	}

	void Update() 
	{
		SetCheckDelaySpawn();
	}
}
