/*
 * Drives a character model on UI screens through its child Animator. Public calls such as
 * ShowStart, ShowIdle, ShowFlyChange and SetControlSkill go through SetAnimParam, which writes the
 * animator parameters and records the current state. Update then watches animator layer 0 each
 * frame to set skill playback speed, switch on the skill object, time the sword flag and mark the
 * end of the start pose.
 */
using UnityEngine;

public class UIPlayers : Biont
{
	private Animator _animator;
	public UISkill[] _Skills;
	public WeaponClass[] weapons;
	public enum StateEnum { Skill, FlyModePre, Idle, Start}
	/// <summary>
	/// willSkillI holds the requested skill, and SetAnimParam copies it into curSkillI, which
	/// Update matches against the state named Skill plus that index.
	/// </summary>
	private int curSkillI = 0, willSkillI = 0;
	/// <summary>
	/// Set when a skill is requested and cleared on the first frame the animator is in the matching
	/// skill state, so the skill object is switched on once, after the state has begun.
	/// </summary>
	private bool isSkillFire = false;
	[System.NonSerialized]
	public StateEnum curStateType;
	public Transform WingPos;
    public Transform[] BlackSkin;
	public Transform[] EffectTF;
	public int id;
	/// <summary>
	/// Lets the 0.9 end check and the sword window run only until the skill hands back to Idle;
	/// SetControlSkill sets it again.
	/// </summary>
	private bool CanChangeSkillI = true;
	[System.NonSerialized]
	public bool IsStartOver;
	[System.NonSerialized]
	public bool IsShowSword = false;
	[System.Serializable]
	public class WeaponClass
	{
		public Transform[] TFs;
	}
	
	void Awake(){
		myTF = transform;
		_animator = this.GetComponentInChildren<Animator>();
	}

	void Update () {
		SetCheckAnimState ();
	}

	#region  SetCheckAnimState
	private void SetCheckAnimState()
	{
		
		curAnimatorStateInfo = _animator.GetCurrentAnimatorStateInfo(0);
		
		switch (curStateType)
		{
			case StateEnum.Skill:
				if(curAnimatorStateInfo .IsName("Skill" + curSkillI))
				{
					// Speed follows the skill's curve over normalized time, so a curve value of 2
					// at 0.5 plays that part twice as fast.
					_animator.speed = _Skills[curSkillI].SkillAnimSpeed.Evaluate(curAnimatorStateInfo.normalizedTime);
					if(CanChangeSkillI)
					{
						// At 90% the skill hands back to Idle, which resets speed to 1; SkillI is
						// set to -1 so the skill state is not entered again.
						if(curAnimatorStateInfo.normalizedTime >= 0.9f)
						{
							CanChangeSkillI = false;
							SetAnimParam(StateEnum.Idle);
							_animator.SetInteger ("SkillI",-1);
						}
						
						if(Data.self.curPlayerI == 1 && curSkillI == 1 )//伏特
						{
							// The sword flag is on from 0.3 to 0.8; at 0.8 or later the second
							// check clears it in the same frame.
							if(curAnimatorStateInfo.normalizedTime >= 0.3f)
							{
								IsShowSword = true;
							}
							if(curAnimatorStateInfo.normalizedTime >= 0.8f)
							{
								IsShowSword = false;
							}
						}
					}
					
					if(isSkillFire)
					{
						isSkillFire = false;
						_Skills[curSkillI].gameObject.SetActive(true);
					}
				}
				break;
			case StateEnum.Start:
				// IsStartOver latches once the Start state reaches 80%, and ShowStart or ShowIdle
				// clear it.
				if(!IsStartOver && curAnimatorStateInfo.normalizedTime >= 0.8f && curAnimatorStateInfo .IsName("Start"))
				{
					IsStartOver = true;
				}
				break;
		}
	}
	#endregion

	#region 按键设置
	private void SetAnimParam(StateEnum stateEnum)
	{
		switch (stateEnum)
		{
			case StateEnum.Skill:
			{
				isSkillFire = true;
				curSkillI = willSkillI;
				_animator.SetInteger ("SkillI",curSkillI);
				break;
			}
			case StateEnum.Start:
			{
				_animator.SetBool("ToPose",true);
				break;
			}
			case StateEnum.Idle:
			{
				_animator.SetBool("ToPose",false);
				break;
			}
			case StateEnum.FlyModePre:
			{
				_animator.SetInteger ("SkillI",-1);
				_animator.SetTrigger("ToFly");
				break;
			}
		}
		
		if(stateEnum != StateEnum.Skill)
			_animator.speed = 1;
		curStateType = stateEnum;
	}

	public void SetControlSkill(int skillI)
	{
		CanChangeSkillI = true;
		willSkillI = skillI;
		SetAnimParam(StateEnum.Skill);
	}

	#endregion
	public void HideAllWeapon()
	{
		for (int i = 0; i < weapons.Length; i++)
		{
			// Only the first two transforms of each weapon entry are toggled, so each entry needs
			// at least two.
			weapons[i].TFs[0].gameObject.SetActive(false);
			weapons[i].TFs[1].gameObject.SetActive(false);
		}
	}
	public void ShowWeapon(int WeaponI)
	{
		HideAllWeapon ();
		weapons[WeaponI].TFs[0].gameObject.SetActive(true);
		weapons[WeaponI].TFs[1].gameObject.SetActive(true);
	}

	public void ShowStart()
	{
		IsStartOver = false;
		SetAnimParam(StateEnum.Start);
	}
	public void ShowIdle()
	{
		IsStartOver = false;
		SetAnimParam(StateEnum.Idle);
	}
	public void ShowEffect(int index,bool IsShow){
		EffectTF [index].gameObject.SetActive (IsShow);
	}

	public void ShowFlyChange(){
		SetAnimParam(StateEnum.FlyModePre);
	}
	
	public void ShowWing(bool IsShow){
		WingPos.gameObject.SetActive (IsShow);
	}

    public void ShowBlack(bool IsShow)
    {
        for (int i = 0; i < BlackSkin.Length; i++)
        {
            BlackSkin[i].gameObject.SetActive(IsShow);
        }
    }

    void OnDisable()
    {
        // Black skins are switched off on disable, so they are not still on when the object is
        // next enabled.
        ShowBlack(false);
    }

}
