/*
 * A Skill that runs four timed sequences from each enable: local-position tweens of the owning
 * Biont, steps of its local rotation, skill-camera toggles, and pooled spawns that fire at once or
 * after a delay. The move, rotate and camera sequences each apply one entry, wait its
 * nextInterval, and set their done flag on the first check after the last entry. The object
 * deactivates only when FireTime has run out and those three are done. Gravity on the Biont's
 * rigidbody is off from the first move until the last move starts.
 */
using UnityEngine;
using System;

using DG.Tweening;

public class SpawnSkill : Skill 
{
	Transform thisTF;

	Rigidbody playerRigidbody;

	public Spawn[] spawns;
	
	public Move[]	moves;
	Tweener moveTweener;
	
	Vector3 lastConfirmLocalV3;
	int curMoveI;
	float curMoveInterval;

	bool isMoved;

	public Rotate[]	rotates;
	
	Vector3 initLocalRotateV3;
	int curRotateI;
	float curRotateInterval;
	
	bool isRotated;

	public BlackCamera[] blackCameras;
	int curBlackCameraI;
	float curBlackCameraInterval;
	
	bool isBlackCameraed;

	void Awake()
	{
		thisTF = transform;
		biont = GetComponentInParent<Biont>();
		playerRigidbody = biont.GetComponent<Rigidbody>();
	}

	void OnEnable()
	{
		curMoveInterval = 0;
		curMoveI = 0;
		curRotateInterval = 0;
		curRotateI = 0;

		curBlackCameraI = 0;
		curBlackCameraInterval = 0;

		isMoved = false;
		isRotated = false;
		isBlackCameraed = false;

		// FireTime is not serialized; at its default of 0, the end depends only on the three
		// sequences.
		curFireTime = FireTime;
		for (int i = 0; i < spawns.Length; i++)
		{
			if (spawns[i].delayTime > 0)
				spawns[i].curDelayTime = spawns[i].delayTime;
			else 
				SetSpawn(spawns, i);
		}
	}

	void Update()
	{
		SetCheckMove();
		SetCheckRotate();
		SetCheckBlackCamera();
		SetCheckDelaySpawn();
		SetCheckSkilled();
	}
	void SetCheckMove()
	{
		if (isMoved)
			return;

		curMoveInterval -= Tool.deltaTime;

		if (curMoveInterval <= 0)
		{ 
			if (curMoveI < moves.Length)
			{
				if (playerRigidbody != null)
				{ 
					// With a single move gravity goes off and back on at once.
					if (curMoveI == 0)
						playerRigidbody.useGravity = false;
					if (curMoveI == moves.Length - 1)
						playerRigidbody.useGravity = true;
				}

				// After a yoyo step the Biont is mid-loop, so the next step tweens from the
				// earlier anchor. The Kill below ends the endless loop before the next tween
				// starts.
				if (curMoveI == 0 || !moves[curMoveI-1].isLoopYoyo)
					lastConfirmLocalV3 = biont.myTF.localPosition;

				moveTweener.Kill();
				moveTweener = biont.myTF.DOLocalMove(lastConfirmLocalV3 + moves[curMoveI].addLocalV3, moves[curMoveI].duration);

				
				if (moves[curMoveI].isLoopYoyo)
					moveTweener.SetLoops(-1, LoopType.Yoyo);

				// Example: nextInterval values 0.2 and 0.3 start the moves at 0 s and about 0.2 s,
				// and isMoved is set on the first frame about 0.3 s later.
				curMoveInterval = moves[curMoveI].nextInterval;

				curMoveI++;
			}
			else
				isMoved = true;
		}
	}
	void SetCheckRotate()
	{
		if (isRotated)
			return;

		curRotateInterval -= Tool.deltaTime;

		if (curRotateInterval <= 0)
		{ 
			if (curRotateI < rotates.Length)
			{
				// The rotation held before the first step is kept so isToInitRotate entries can
				// restore it.
				if (curRotateI == 0)
					initLocalRotateV3 = biont.myTF.localEulerAngles;

				if (rotates[curRotateI].isToInitRotate)
					biont.myTF.localEulerAngles = initLocalRotateV3;
				else {
					biont.myTF.localEulerAngles = rotates[curRotateI].localRotateV3;
				}
				
				curRotateInterval = rotates[curRotateI].nextInterval;
				
				curRotateI++;
			}
			else
			{
				isRotated = true;
			}
		}
	}

	void SetCheckBlackCamera()
	{
		if (isBlackCameraed)
			return;

		curBlackCameraInterval -= Tool.deltaTime;

		if (curBlackCameraInterval <= 0)
		{ 
			if (curBlackCameraI < blackCameras.Length)
			{
				// Each entry switches the skill camera effect on or off through CameraMgr.
				CameraMgr.self.skillCameraOpen(blackCameras[curBlackCameraI].isShow);
				
				curBlackCameraInterval = blackCameras[curBlackCameraI].nextInterval;
				
				curBlackCameraI++;
			}
			else
			{
				isBlackCameraed = true;
			}
		}
	}
	void SetCheckDelaySpawn()
	{
		for (int i = 0; i < spawns.Length; i++)
		{
			// Pending spawns count down here, and each fires once when its delay reaches zero.
			if (spawns[i].curDelayTime > 0)
			{
				spawns[i].curDelayTime -= Tool.deltaTime;
				if (spawns[i].curDelayTime <= 0)
					SetSpawn(spawns, i);
			}
		}
	}

	void SetCheckSkilled()
	{
		curFireTime -= Tool.deltaTime;
		if (curFireTime <= 0 && isMoved && isRotated && isBlackCameraed)
			gameObject.SetActive(false);
	}
	void SetSpawn(Spawn[] spawns, int index)
	{
		Vector3 spawnPoint = biont.myTF.position;
		
		if (spawns[index].isOnGround)
		{
			RaycastHit hit;
			if (Physics.Raycast(biont.myTF.position, -Vector3.up, out hit, 100, Data.self.sceneLayerMask))
				spawnPoint = hit.point;
		}
		
		// The offset is applied after grounding, so it can lift the point off the ground again.
		// Its length scales with this object's X world scale.
		spawnPoint += biont.myTF.TransformDirection(spawns[index].addPointLocalV3 * thisTF.lossyScale.x);

		for (int i = 0; i < spawns[index].Objs.Length; i++)
		{
			Data.self.objectPool.SetSpawn(spawns[index].Objs[i], spawnPoint, spawns[index].isChangeRotate ? Quaternion.Euler(biont.myTF.eulerAngles) : Quaternion.identity, null, true);
		}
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
	}

	[System.Serializable]
	public class Move
	{
		public Vector3 addLocalV3;
		public float duration;
		public bool isLoopYoyo;
		public float nextInterval;
	}

	[System.Serializable]
	public class Rotate
	{
		public Vector3 localRotateV3;
		public bool isToInitRotate;
		public float nextInterval;
	}

	[System.Serializable]
	public class BlackCamera
	{
		public bool isShow;
		public float nextInterval;
	}
}
