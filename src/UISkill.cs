/*
 * Plays a skill's visual steps in time with the parent Biont's current animation. Each frame it
 * starts at most the next step, once normalizedTime reaches that step's StartWithAnim, and hides
 * started auto-hide steps past their HideWithAnim. The object disables itself when the animation
 * completes; once the last step has started, it also waits for every step to be hidden. On disable
 * it re-enables clicks on the weapon select panel if that panel is open.
 */
using System;
using UnityEngine;

public class UISkill : MonoBehaviour
{
	protected Biont biont;
	[Serializable()]
	public class SkillStep
	{
		[Range(0, 1)]
		public float StartWithAnim;
		[Range(0, 1f)]
		public float HideWithAnim;
		public bool isAutoHide;
		public Transform skillStepTF;
	}
	public SkillStep[] SkillSteps;
	public AnimationCurve SkillAnimSpeed;

	SkillStep CurSkillStep;
	int CurSkillStepI;
	// 是否全部手动隐藏
	bool isAllSonHide;

	void Awake()
	{
		biont = GetComponentInParent<Biont>();
	}
	// 状态重置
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
		// Every started step is checked, as a later step may start before an earlier one hides.
		for (int i = 0; i < CurSkillStepI; i++)
		{
			if (SkillSteps[i].isAutoHide && biont.curAnimatorStateInfo.normalizedTime >= SkillSteps[i].HideWithAnim)
			{
				SkillSteps[i].skillStepTF.gameObject.SetActive(false);
			}
		}
		if (CurSkillStepI < SkillSteps.Length)
		{
			// Only one step starts per frame, so steps at 0.2 and 0.25, both reached by 0.3, start
			// on consecutive frames.
			if (biont.curAnimatorStateInfo.normalizedTime >= SkillSteps[CurSkillStepI].StartWithAnim)
			{
				CurSkillStep = SkillSteps[CurSkillStepI];
				CurSkillStep.skillStepTF.gameObject.SetActive(true);
				CurSkillStepI++;
			}
		}
	}
	// 隐藏自己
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
			{
				isAllSonHide = true;
			}
		}
		if (CurSkillStep == SkillSteps[SkillSteps.Length - 1])
		{
			if (isAllSonHide && biont.curAnimatorStateInfo.normalizedTime >= 1)
			{
				gameObject.SetActive(false);
			}
		}
		else
		{
			if (biont.curAnimatorStateInfo.normalizedTime >= 1)
			{
				gameObject.SetActive(false);
			}
		}
	}
	void OnDisable()
	{
		if (UiMgr.Self.weaponSelectPanel.gameObject.activeSelf)
		{
			UiMgr.Self.weaponSelectPanel.weapons.IsCanClick = true;
		}
	}
}
