using UnityEngine;

/// <summary>
/// The battle pet: its buffs and passive skill raise the player's stats (Player, Data), it keeps
/// beside the player and casts its skill from the pet button.
/// </summary>
public class Pet : Biont
{
	public static Pet self;

	//属性加成（按宠物等级）
	public Buff[] buffs;
	//被动技能
	public PassiveSkill passiveSkill;
	//主动技能（子物体，结束时自己关闭）
	public Skill skill;
	//相对角色的位置（角色朝向的本地坐标）
	public Vector3 followV3;

	[System.Serializable]
	public class PassiveSkill
	{
		public Type type;
		public float baseNum;
		public float addNumWithLevel;
		public enum Type
		{
			HurtMultiple,
			CritDamageMultiple,
			RecoverHp,
			CoinAttach,
			Revive,
		}
	}

	private Animator _animator;
	private bool isSkillFire;

	void Awake()
	{
		self = this;
		myTF = transform;
		_animator = GetComponentInChildren<Animator>();
	}

	void Update()
	{
		myTF.rotation = Player.self.myTF.rotation;
		myTF.position = Player.self.myTF.position + myTF.rotation * followV3;
		bodyCenterV3 = myTF.position;
		curAnimatorStateInfo = _animator.GetCurrentAnimatorStateInfo(0);
		// The skill opens once the animator is in its Skill clip, whose progress it follows.
		if (isSkillFire && curAnimatorStateInfo.IsName("Skill") && curAnimatorStateInfo.normalizedTime < 1)
		{
			isSkillFire = false;
			skill.gameObject.SetActive(true);
		}
	}

	//释放主动技能
	public void SetSkill()
	{
		isSkillFire = true;
		_animator.Play("Skill", 0, 0);
	}
}
