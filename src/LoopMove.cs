/*
 * Moves a transform at constant speed through timed stages, translating by each stage's speedV3 in
 * local space every frame until that stage's duration ends. The transform is the parent Biont's if
 * there is one, otherwise this object's. After the last stage the list restarts for loopNum more
 * passes, or without end when loopNum is negative. After that the object hides itself if
 * isAutoHide is set.
 */
using UnityEngine;

public class LoopMove : MonoBehaviour 
{
	[System.NonSerialized]
	public Biont parentBiont;
	Transform parentTF;
	public MoveStage[] moveStages;

	int curMoveStageI;

	public int loopNum;

	int curLoopNum;

	float curDurationTime;

	public bool isAutoHide;

	bool isEndLessMove;


	void Awake()
	{
		parentBiont = GetComponentInParent<Biont>();
		if (parentBiont == null)
			parentTF = transform;
		else
			parentTF = parentBiont.transform;
	}
	void OnEnable()
	{
		curMoveStageI = 0;
		if (curMoveStageI < moveStages.Length)
		{
			curDurationTime = Tool.time + moveStages[curMoveStageI].duration;
			// A negative duration makes the stage endless: Update keeps moving with it and never
			// advances.
			isEndLessMove = moveStages[curMoveStageI].duration < 0;
		}

		curLoopNum = 0;
	}

	void Update() 
	{
		if (isEndLessMove)
			parentTF.Translate(moveStages[curMoveStageI].speedV3 * Tool.deltaTime);
		else if (curMoveStageI < moveStages.Length)
		{
			if (curDurationTime > Tool.time)
				parentTF.Translate(moveStages[curMoveStageI].speedV3 * Tool.deltaTime);
			else
			{
				curMoveStageI ++;
				if (curMoveStageI < moveStages.Length)
				{ 
					curDurationTime = Tool.time + moveStages[curMoveStageI].duration;
					isEndLessMove = moveStages[curMoveStageI].duration < 0;
				}
				else if (curLoopNum < loopNum || loopNum < 0)
				{ 
					// Example: with loopNum 2, restarts happen while curLoopNum is 0 and 1, so the
					// stages run three times in all.
					curMoveStageI = 0;
					if (curMoveStageI < moveStages.Length)
						curDurationTime = Tool.time + moveStages[curMoveStageI].duration;

					curLoopNum ++;
				}
				else if (isAutoHide)
					gameObject.SetActive(false);
			}
		}
	}

	[System.Serializable]
	public class MoveStage
	{
		public Vector3 speedV3;
		public float duration;
	}
}
