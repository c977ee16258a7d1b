/*
 * Fires waves of pooled bullets from this object's position. Each _Spawns entry fires WaveNum
 * waves of SpawnNum bullets and waits WaveInterval after every wave. Once all entries have run,
 * the object returns itself to the pool. Each bullet gets the entry's offset, random jitter within
 * the spawn radii, a push along forward, and a rotation added to this object's own, plus a scale
 * when one is set.
 */
using UnityEngine;

public class SpawnBullet : MonoBehaviour 
{
	Transform ThisTF;

	public GameObject[] SpawnObjs = new GameObject[1];

	public Spawn[] _Spawns;

	public float SpawnRadiusX;
	public float SpawnRadiusY;
	public float SpawnRadiusZ;

	float CurWaveInterval;

	int CurSpawnI;
	int CurSpawnWaveI;

	bool isStarted;

	[System.Serializable]
	public class Spawn
	{
		public int WaveNum;
		public float WaveInterval;
		public int SpawnNum;
		public Vector3 AddRotateV3;
		public float AddPointForward;
		public Vector3 addPositionV3;
		public Vector3 LocalScaleV3;
	}

	void Awake()
	{
		ThisTF = transform;
	}

	void OnEnable()
	{
		// Start resets the counters on the first enable, and later enables, such as reuse from the
		// pool, reset them here.
		if (isStarted)
			SetInit();
	}

	void Start() 
	{
		isStarted = true;

		SetInit();
	}

	void SetInit()
	{
		CurWaveInterval = 0;
		CurSpawnI = 0;
		CurSpawnWaveI = 0;
	}

	void Update() 
	{
		CurWaveInterval -= Tool.deltaTime;

		if (CurWaveInterval <= 0)
		{ 
			if (CurSpawnI < _Spawns.Length)
			{
				for (int i = 0; i < _Spawns[CurSpawnI].SpawnNum; i++)
				{
					Vector3 BulletPos = ThisTF.position;

					if (_Spawns[CurSpawnI].addPositionV3 != Vector3.zero)
						BulletPos += _Spawns[CurSpawnI].addPositionV3;

					if (SpawnRadiusX > 0)
						BulletPos.x += Random.Range(-SpawnRadiusX, SpawnRadiusX);
					if (SpawnRadiusY > 0)
						BulletPos.y += Random.Range(-SpawnRadiusY, SpawnRadiusY);
					if (SpawnRadiusZ > 0)
						BulletPos.z += Random.Range(-SpawnRadiusZ, SpawnRadiusZ);

					if (_Spawns[CurSpawnI].AddPointForward != 0)
						BulletPos += ThisTF.forward * _Spawns[CurSpawnI].AddPointForward;



					GameObject spawnObj = Data.self.objectPool.SetSpawn(SpawnObjs[Random.Range(0, SpawnObjs.Length)], BulletPos, ThisTF.rotation * Quaternion.Euler(_Spawns[CurSpawnI].AddRotateV3), null, true).gameObject;

					if (_Spawns[CurSpawnI].LocalScaleV3 != Vector3.zero)
						spawnObj.transform.localScale = _Spawns[CurSpawnI].LocalScaleV3;
				}

				CurWaveInterval = _Spawns[CurSpawnI].WaveInterval;

				CurSpawnWaveI ++;
				// Example: WaveNum 3 with WaveInterval 0.5 fires three waves half a second apart,
				// and the next entry fires after the last 0.5-second wait.
				if (CurSpawnWaveI == _Spawns[CurSpawnI].WaveNum)
				{
					CurSpawnI ++;
					CurSpawnWaveI = 0;
				}
			}
			else
				Pool.SetRecycleOrDestroy(gameObject);
		}
	}
}
