/*
 * Emits pooled objects in waves. Each Spawn entry fires WaveNum waves of SpawnNum objects,
 * WaveInterval seconds apart, then hands over to the next entry. Once every entry is done, the
 * object recycles itself through Pool. The counters reset on each enable, so a pooled instance
 * replays the whole sequence.
 */
using System;
using UnityEngine;

public class UISpawnBullet : MonoBehaviour
{
	Transform ThisTF;
	[Serializable]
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
	public Spawn[] _Spawns;
	public GameObject[] SpawnObjs = new GameObject[1];
	public float SpawnRadiusX;
	public float SpawnRadiusY;
	public float SpawnRadiusZ;

	float CurWaveInterval;
	int CurSpawnI;
	int CurSpawnWaveI;
	/// <summary>
	/// Keeps OnEnable from resetting on the first enable, which comes before Start; Start does that
	/// first reset, and later re-enables reset through OnEnable.
	/// </summary>
	bool isStarted;
	void Awake()
	{
		ThisTF = transform;
	}
	void OnEnable()
	{
		if (isStarted)
		{
			SetInit();
		}
	}
	void Start()
	{
		isStarted = true;
		SetInit();
	}
	void SetInit()
	{
		// Starting at zero makes the first wave fire on the first Update.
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
					Vector3 spawnPos = ThisTF.position;
					// 单独变换
					if (_Spawns[CurSpawnI].addPositionV3 != Vector3.zero)
					{
						spawnPos += _Spawns[CurSpawnI].addPositionV3;
					}
					// 发射范围
					if (SpawnRadiusX > 0)
					{
						spawnPos.x += UnityEngine.Random.Range(-SpawnRadiusX, SpawnRadiusX);
					}
					if (SpawnRadiusY > 0)
					{
						spawnPos.y += UnityEngine.Random.Range(-SpawnRadiusY, SpawnRadiusY);
					}
					if (SpawnRadiusZ > 0)
					{
						spawnPos.z += UnityEngine.Random.Range(-SpawnRadiusZ, SpawnRadiusZ);
					}
					// 发射点向前偏移
					if (_Spawns[CurSpawnI].AddPointForward != 0)
					{
						spawnPos += ThisTF.forward * _Spawns[CurSpawnI].AddPointForward;
					}

					GameObject newObj = Data.self.uiPool.SetSpawn(SpawnObjs[UnityEngine.Random.Range(0, SpawnObjs.Length)], spawnPos, ThisTF.rotation * Quaternion.Euler(_Spawns[CurSpawnI].AddRotateV3));
					UiDepth.self.SetChangeRendersDepth(UiMgr.Self.weaponSelectPanel.GetComponent<RectTransform>(),newObj.GetComponentsInChildren<Renderer>(true));
					if (newObj.GetComponent<AutoDestorySkillEffects>() == null)
					{
						newObj.AddComponent<AutoDestorySkillEffects>();
					}

					// A zero LocalScaleV3 keeps the prefab's own scale.
					if (_Spawns[CurSpawnI].LocalScaleV3 != Vector3.zero)
					{
						newObj.transform.localScale = _Spawns[CurSpawnI].LocalScaleV3;
					}
				}
				// The interval also runs after an entry's last wave. With WaveNum 3 and
				// WaveInterval 0.5, waves fire at 0, 0.5 and 1.0 s, and the next entry starts at
				// 1.5 s.
				CurWaveInterval = _Spawns[CurSpawnI].WaveInterval;

				CurSpawnWaveI++;
				if (CurSpawnWaveI == _Spawns[CurSpawnI].WaveNum)
				{
					CurSpawnI++;
					CurSpawnWaveI = 0;
				}
			}
			else
			{
				Pool.SetRecycleOrDestroy(gameObject);
			}
		}
	}
}
