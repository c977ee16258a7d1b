/*
 * Drives a skill's child steps from the owning Biont's current animation progress. A step's object
 * is switched on once normalized time reaches its StartWithAnim, in order. Steps marked isAutoHide
 * are switched off at their HideWithAnim. The skill deactivates at the end of the animation, but
 * once the last step has started it also waits until every step object is hidden. If the Biont is
 * frozen and isStopByFrozen is set, it hides everything at once. SetEffectsFollow snaps effect
 * transforms to their followers.
 */
using UnityEngine;

public class Skill : MonoBehaviour 
{
	protected Biont biont;

	public ShowEffect[] showEffects;

	public float SkillCd;
	public int CostMp;
	public int CostMpUpWithLevel;

	[System.NonSerialized]
	public float FireTime;

	public SkillStep[] SkillSteps;

	protected float curFireTime;
	
	[System.NonSerialized]
	public float moveSpeed;

	public bool isAutoMove;

	public AnimationCurve SkillAnimSpeed;

	public bool isStopByFrozen;
	[System.Serializable]
	public class RangeLoopAnimClass
	{
		public bool isRangeLoop;

		[Range(0, 1)]
		public float start;
		[Range(0, 1)]
		public float end;
	}
	[System.Serializable]
	public class SkillStep
	{
		[Range(0, 1)]
		public float StartWithAnim;
		[Range(0, 1)]
		public float HideWithAnim;
		
		public bool isAutoHide;
		public Transform skillStepTF;

		public RangeLoopAnimClass _rangeLoopAnim;
	}

	SkillStep CurSkillStep;
	int CurSkillStepI;

	bool isAllSonHide;

	void Awake()
	{
		biont = GetComponentInParent<Biont>();
	}
	void OnEnable()
	{
		CurSkillStep = null;
		CurSkillStepI = 0;
	}

	void Update() 
	{
		SetCheckAnimState();
		HideSelf();
	}
	void SetCheckAnimState()
	{
		if (isStopByFrozen && biont.curDebuffType == DeBuff.Forzen)
		{ 
			for (int i = 0; i < SkillSteps.Length; i++)
				SkillSteps[i].skillStepTF.gameObject.SetActive(false);
			gameObject.SetActive(false);
			return;
		}
		// Every started step hides at its own time, also after a later step has started.
		for (int i = 0; i < CurSkillStepI; i++)
		{ 
			if (SkillSteps[i].isAutoHide && biont.curAnimatorStateInfo.normalizedTime >= SkillSteps[i].HideWithAnim)
			{
				SkillSteps[i].skillStepTF.gameObject.SetActive(false);
			}
		}
		// Only one step starts per frame, so steps that share a start time begin on consecutive
		// frames.
		if (CurSkillStepI < SkillSteps.Length && biont.curAnimatorStateInfo.normalizedTime >= SkillSteps[CurSkillStepI].StartWithAnim)
		{
			CurSkillStep = SkillSteps[CurSkillStepI];
			CurSkillStep.skillStepTF.gameObject.SetActive(true);
			CurSkillStepI ++;
		}
	}

	[System.Serializable]
	public class ShowEffect
	{
		public Transform targetTF;
		public Transform followTF;
		public Vector3 localOffsetV3;
	}

	public void SetEffectsFollow()
	{
		for (int i = 0; i < showEffects.Length; i++)
		{
			if (showEffects[i].followTF != null)
			{ 
				showEffects[i].targetTF.position = showEffects[i].followTF.position;
				// The offset is added in local space after the world position has been copied.
				showEffects[i].targetTF.localPosition += showEffects[i].localOffsetV3;
			}
		}
	}
	void HideSelf()
	{
		for (int i = 0; i < SkillSteps.Length; i++)
		{
			if (SkillSteps[i].skillStepTF.gameObject.activeSelf)
			{
				isAllSonHide = false;
				break;
			}
			else
				isAllSonHide = true;
			
		}
		
		// Example: with three steps and only two started when normalized time reaches 1, the skill
		// hides even if step objects are still active.
		if (CurSkillStep == SkillSteps[SkillSteps.Length - 1])
		{
			if (isAllSonHide && biont.curAnimatorStateInfo.normalizedTime >= 1)
				gameObject.SetActive(false);
		}
		else if (biont.curAnimatorStateInfo.normalizedTime >= 1)
			gameObject.SetActive(false);
	}

}
