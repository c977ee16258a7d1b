/*
 * Drives a boss enemy's setup and per-frame timers. Awake caches the collider, animator and
 * rigidbody, and scales collider sizes by the x scale. OnEnable chooses a facing from the player's
 * position, scales attack damage and hit points to the current enemy level, randomizes the first
 * skill cooldown, hides skill effects and registers the boss in Data.self. Update then refreshes
 * the body centre and counts down the move, attack and skill timers, calling SetAnimParam for a
 * skill once its cooldown has run out.
 */
using UnityEngine;

public class Boss0 : Enemy
{
	public enum MoveMode
	{
		Stop,
		Left,
		Right,
	}
	public enum StateEnum
	{
		Move,
		Dead,
		Attack,
		Hurt,
		Skill,
		Up,
	}
	private static string stateI_Str="StateI";
	private static string Forward_Str="Forward",AttackI_Str="AttackI";
	[System.Serializable]
	public class AttackClass
	{
		public int attackBase;
		public int attackAddWithLevel;
		[System.NonSerialized]
		public int curAttack;
		[Range(0f,1f)]
		public float FireWithAima;
		public Vector3 Force;
		public Transform[] KnifeLightTFs;
	}
	public AttackClass[] normalAttacks;
	[System.Serializable]
	public class SkillClass
	{
		public int weight;
		public Skill skill;
	}
	public SkillClass[] _skills;

	[System.NonSerialized]
	public Rigidbody thisRigidbody;
	private CapsuleCollider thisCapsuleCollider;
	private	Animator _Animator;
	public Transform SpawnParentTF;
	public Transform hurtSkinEffectTF;
	public Transform[] forzenEffectTFs;
	private bool isBorned;
	public float WalkSpeed;
	public float attackCD;
	private float curAttackCD;
	public float attackDistance;
	public float skillCD;
	private float curSkillCD;
	public GameObject[] HurtEffectObjs;
	public GameObject TripEffectObj;
	public float SeriousInjuryForceY;
	public int curHp;
	private int curAttackI;
	private int willHurtI;
	private int curHurtI;
	private float curMoveSelectCd;
	private Transform targetTF;
	public StateEnum _stateEnum;
	private bool isWaitDead;
	[System.NonSerialized]
	public float bodyRadius;
	private Vector3 capsuleColliderCenterV3;
	private bool isAttackFire;
	private int curSkillI;
	private bool isSkillFire;
	private MoveMode curMoveMode;
	private bool isLookRight;
	private int collideGroundNum;
	private bool showTripEffect;
	public float hurtMultiple=1;
	private bool isForzen;
	
	
	public float HurtEffectWithAnim=0.6f;
	void Awake()
	{
		myTF=transform;
		thisCapsuleCollider=GetComponent<CapsuleCollider>();
		_Animator=GetComponentInChildren<Animator>();
		// Radius and centre are scaled by localScale.x alone, which gives world sizes while the
		// scale is uniform; for example, radius 0.5 at scale 2 gives 1.
		bodyRadius=thisCapsuleCollider.radius*myTF.localScale.x;
		thisRigidbody=GetComponent<Rigidbody>();
		capsuleColliderCenterV3=thisCapsuleCollider.center*myTF.localScale.x;

	}
	void OnEnable()
	{
		targetTF = Player.self.myTF;
		thisRigidbody.constraints=RigidbodyConstraints.FreezeRotationX|RigidbodyConstraints.FreezeRotationY|RigidbodyConstraints.FreezeRotationZ;
		// Exact equality of the x coordinates marks the boss as already in place, so it faces
		// right, stands still and may use skills. Otherwise Forward is set to 1 and isBorned stays
		// false, which blocks skills in SetCheckData.
		if(myTF.position.x==targetTF.position.x)
		{
			isBorned=true;
			myTF.eulerAngles=new Vector3(0,0,0);
			isLookRight=true;
			curMoveMode=MoveMode.Stop;
			_Animator.SetFloat(Forward_Str,0);
		}
		else
		{
			isBorned=false;
			_Animator.SetFloat(Forward_Str,1);
		}
		Data.self.curAttackModeEnemyNum++;
		isWaitDead=false;
		isDead=false;
		for(int i=0;i<normalAttacks.Length;i++)
		{
			// Damage grows linearly with level; for example, base 10, add 2 and level 3 give 16.
			normalAttacks[i].curAttack=normalAttacks[i].attackBase+normalAttacks[i].attackAddWithLevel*Data.self.curEnemyLevelI;
		}
		curLevel=Data.self.curEnemyLevelI;
		curHp=_Levels[curLevel].maxHp;
		// The float overload gives any value from 0 to skillCD+5 seconds, for example 0 to 15 for
		// a skillCD of 10.
		curSkillCD=Random.Range(0,skillCD+5);
		for(int i=0;i<_skills.Length;i++)
		{
			for(int j=0;j<_skills[i].skill.showEffects.Length;j++)
			{
				_skills[i].skill.showEffects[j].targetTF.gameObject.SetActive(false);
			}
		}
		Data.self.curAttackModeEnemyBionts.Add(this);
	}
	void Start()
	{
		
	}
	void Update()
	{
		// World-space body centre, rebuilt each frame from the scaled collider centre.
		bodyCenterV3=myTF.position+capsuleColliderCenterV3;
		SetCheckData();
	}
	void SetCheckData()
	{
		// While Dead, none of the timers advance.
		if(_stateEnum!=StateEnum.Dead)
		{
			if(curMoveSelectCd>0)
			{
				curMoveSelectCd-=Tool.deltaTime;
			}
			if(curAttackCD>0)
			{
				curAttackCD-=Tool.deltaTime;
			}
			if(_skills.Length>0)
			{
				if(curSkillCD>0)
				{
					curSkillCD-=Tool.deltaTime;
				}
				else if(isBorned&&!isForzen)
				{
					// Skills wait for both an expired cooldown and a boss that is in place and not
					// frozen.
					SetAnimParam(StateEnum.Skill);
				}
			}
		}
	}
	void SetAnimParam(StateEnum stateEnum)
	{
		switch(stateEnum)
		{
		case StateEnum.Attack:
			// Starting an attack restarts its cooldown and passes the chosen index to the
			// animator's AttackI parameter.
			curAttackCD=attackCD;
			_Animator.SetInteger(AttackI_Str,curAttackI);
			break;
		case StateEnum.Skill:
			break;
		case StateEnum.Hurt:
			break;
		}
	}
	void setSelectAttack()
	{
		
	}
}
