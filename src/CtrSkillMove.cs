/*
 * Plays a timed sequence of local-position tweens on the owning Biont's transform. Each Moves
 * entry starts once the previous entry's nextInterval has run out. Update first advances the
 * sequence, then kills the running tween if the Biont touches a wall while the current step has a
 * Z offset. OnEnable restarts the sequence from the first entry.
 */
using UnityEngine;

using DG.Tweening;

public class CtrSkillMove : MonoBehaviour 
{
	Transform thisTF;
	Rigidbody playerRigidbody;

	public Move[]	Moves;
	Tweener moveTweener;
	Vector3 lastConfirmLocalV3;

	int curMoveI;
	float curMoveInterval;

	protected Biont biont;

	void Awake()
	{
		thisTF = transform;
		biont = GetComponentInParent<Biont>();
		playerRigidbody = biont.GetComponent<Rigidbody>();
	}

	void Start() 
	{
	
	}
	void OnEnable()
	{
		curMoveI = 0;
		curMoveInterval = 0;
	}

	void SetCheckMove()
	{
		curMoveInterval -= Tool.deltaTime;

		if (curMoveInterval <= 0)
		{ 
			if (curMoveI < Moves.Length)
			{
				// After a yoyo step the Biont is mid-loop, so the next step keeps the earlier
				// anchor instead of taking the current position.
				if (curMoveI == 0 || !Moves[curMoveI-1].isLoopYoyo)
					lastConfirmLocalV3 = biont.myTF.localPosition;

				moveTweener.Kill();
				if (!UiMgr.Self.weaponSelectPanel.gameObject.activeSelf)
					moveTweener = biont.myTF.DOLocalMove(lastConfirmLocalV3 + getMoveDistance(), Moves[curMoveI].duration);
				
				if (Moves[curMoveI].isLoopYoyo)
					moveTweener.SetLoops(-1, LoopType.Yoyo);

				curMoveInterval = Moves[curMoveI].nextInterval;
				
				curMoveI++;
			}
		}
	}

	private float horizontalMoveDistance;
	void setCheckCanMove()
	{
		if (biont.isCollideWall && horizontalMoveDistance > 0 && moveTweener.IsActive())
			moveTweener.Kill();
	}
	Vector3 getMoveDistance()
	{
		Vector3 distanceV3 = Moves[curMoveI].MoveDistanceV3;
		// Any nonzero rotation counts as facing the other way, so only Z is mirrored and X and Y
		// keep their sign.
		if (biont.myTF.eulerAngles != Vector3.zero)
			distanceV3 = new Vector3(distanceV3.x, distanceV3.y, -distanceV3.z);

		// setCheckCanMove reads this, so a step with no Z offset is never stopped by a wall.
		horizontalMoveDistance = Mathf.Abs(distanceV3.z);
		
		return distanceV3;
	}

	[System.Serializable]
	public class Move
	{
		public Vector3 MoveDistanceV3;
		public float duration;
		public bool isLoopYoyo;
		public float nextInterval;
	}

	void OnDisable()
	{
		moveTweener.Kill();
		horizontalMoveDistance = 0;
	}

	void Update() 
	{
		SetCheckMove();
		setCheckCanMove();
	}
	
	
}
