/*
 * Runs a boss that paces along world z between two marker transforms, uses weighted normal attacks
 * and skills, and after deadTime enters a death sequence that brings in a next part. Awake totals
 * the weights, and Start enters Move, scales damage to the enemy level and passes SetDead with
 * deadTime to Tool.SetCoroutine. Each frame Update waits for the player, counts down timers while
 * alive, and lets SetCheckAnimState act on the animator's layer-0 state. SetAnimParam is the only
 * place that assigns the state.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class Boss0A : Enemy
{
	public enum StateEnum
	{
		Move,
		Dead,
		Attack,
		/// <summary>
		/// Skill is pinned to 4, so the StateI animator parameter receives 0, 1, 2 or 4.
		/// </summary>
		Skill=4,
	}
	private static string stateI_Str="StateI";
	private static string Forward_Str="Forward",AttackI_Str="AttackI",SkillI_Str="SkillI";
	[System.Serializable]
	public class AttackClass
	{
		public int weight;
		public int attackBase;
		public int attackAddWithLevel;
		[System.NonSerialized]
		public int curAttack;
		[Range(0f,1f)]
		public float FireWithAima;
		public float Force;
		public Transform[] KnifeLightTFs;
	}
	public AttackClass[] _Attacks;
	[System.Serializable]
	public class SkillClass
	{
		public int weight;
		public Skill skill;
	}
	[System.NonSerialized]
	public Rigidbody thisRigidbody;
	private	Animator _Animator;
	public float WalkSpeed;
	public Transform moveRangeStartTF;
	public Transform moveRangeEndTF;
	public float attackCD;
	private float curAttackCD;
	public float attackDistance;
	public float skillMinCd;
	public float skillMaxCd;
	private float curSkillCD;
	public SkillClass[] _skills;
	private int totalAttackWeight;
	private int totalSkillWeight;
	private int curAttackI;
	private Transform targetTF;
	public StateEnum _stateEnum;
	private bool isWaitDead;
	[System.NonSerialized]
	public float bodyRadius;
	private bool isAttackFire;
	private int curSkillI;
	private bool isSkillFire;
	private bool isBurnOver;
	private float curMoveSelectCD;
	private int curMoveNum;
	private int willMoveNum;
	public Transform nextPartTF;
	public Transform intoPartTF;
	public float deadTime;//死的时候 出场位置重合
	public float hurtMultiple=1;

	
	
	void Awake()
	{
		myTF=transform;
		_Animator=GetComponentInChildren<Animator>();
		thisRigidbody=GetComponent<Rigidbody>();
		for(int i=0;i<_Attacks.Length;i++)
		{
			totalAttackWeight+=_Attacks[i].weight;
		}
		for(int i=0;i<_skills.Length;i++)
		{
			totalSkillWeight+=_skills[i].weight;
		}
	}
	void Start()
	{
		SetChangeState(StateEnum.Move);
		curMoveNum=0;
		_Animator.SetFloat(Forward_Str,curMoveNum);
		Data.self.curAttackModeEnemyNum++;
		isWaitDead=false;
		for(int i=0;i<_Attacks.Length;i++)
		{
			_Attacks[i].curAttack=_Attacks[i].attackBase+_Attacks[i].attackAddWithLevel*Data.self.curEnemyLevelI;
		}
		curLevel=Data.self.curEnemyLevelI;
		// The first skill waits a fixed 6 seconds; later cooldowns are drawn between skillMinCd
		// and skillMaxCd.
		curSkillCD=6;
		for(int i=0;i<_skills.Length;i++)
		{
			for(int j=0;j<_skills[i].skill.showEffects.Length;j++)
			{
				_skills[i].skill.showEffects[j].targetTF.gameObject.SetActive(false);
			}
		}
		// SetDead is passed to Tool.SetCoroutine with deadTime, and nothing else in this class
		// calls SetDead.
		Tool.SetCoroutine(this,()=>{
			SetDead();},
			deadTime,false);
	}
	void Update()
	{
		//添加目标
		if(targetTF==null)
		{
			//防止角色还没出来
			if(Player.self.myTF==null)
			{
				return;
			}
			targetTF=Player.self.myTF;
		}
		if(_stateEnum!=StateEnum.Dead)
		{
			SetCheckData();
		}
		SetCheckAnimState();
		
	}
	void SetCheckData()
	{
		if(curMoveSelectCD>0)
		{
			curMoveSelectCD-=Tool.deltaTime;
		}
		else if(curMoveSelectCD<=0)
		{
			// When the move timer runs out, SetSelectMove picks a new direction and a new timer of
			// 0.5 to 3 seconds.
			SetSelectMove();
		}
		//普攻
		if(curAttackCD>0)
		{
			curAttackCD-=Tool.deltaTime;
		}
		//技能
		if(_skills.Length>0&&curSkillCD>0)
		{
			curSkillCD-=Tool.deltaTime;
		}
		
	}
	//状态切换
	void SetCheckAnimState()
	{
		//状态
		curAnimatorStateInfo=_Animator.GetCurrentAnimatorStateInfo(0);//第一层
		switch(_stateEnum)
		{
		case StateEnum.Move:
			// Movement and new actions wait until the animator is actually in the Move state, so
			// frames still blending out of an attack or skill do nothing.
			if(curAnimatorStateInfo.IsName("Move"))
			{
				//移动
				if(curMoveNum==1)
				{
					if(myTF.position.z<moveRangeEndTF.position.z)
					{
						myTF.Translate(Vector3.forward*WalkSpeed*Tool.deltaTime,Space.World);
					}
				}
				else if(curMoveNum==-1)
				{
					if(myTF.position.z>moveRangeStartTF.position.z)
					{
						myTF.Translate(-Vector3.forward*WalkSpeed*Tool.deltaTime,Space.World);
					}
				}
				if(_skills.Length>0&&curSkillCD<=0)
				{
					SetAnimParam(StateEnum.Skill);
				}
				else if(_Attacks.Length>0&&curAttackCD<=0)
				{
					// Attacks start at half the reach used for the hit, and only for players in
					// front (angle under 90 degrees); for example, bodyRadius 1 and attackDistance
					// 4 trigger at 3 and hit up to 5.
					Collider[] _cols=Physics.OverlapSphere(myTF.position,bodyRadius+attackDistance*0.5f,Data.self.playerLayerMask);
					for(int i=0;i<_cols.Length;i++)
					{
						if(Vector3.Angle(_cols[i].transform.position-myTF.position,myTF.forward)<90f)
						{
							SetAnimParam(StateEnum.Attack);
						}
					}
				}
			}
			break;
		case StateEnum.Attack:
			// isAttackFire makes the hit land once per attack, on the first frame at or past
			// FireWithAima of the clip; the state-name check skips frames still in the previous
			// clip.
			if(isAttackFire&&curAnimatorStateInfo.normalizedTime>=_Attacks[curAttackI].FireWithAima&&curAnimatorStateInfo.IsName("Attack"+curAttackI.ToString()))
			{
				isAttackFire=false;
				for(int j=0;j<_Attacks[curAttackI].KnifeLightTFs.Length;j++)
				{
					_Attacks[curAttackI].KnifeLightTFs[j].gameObject.SetActive(true);
				}
				Collider[] _cols=Physics.OverlapSphere(myTF.position,bodyRadius+attackDistance,Data.self.playerLayerMask);
				for(int i=0;i<_cols.Length;i++)
				{
					Vector3 _offSetV3= _cols[i].transform.position-myTF.position;
					if(Vector3.Angle(_offSetV3,myTF.forward)<90f)
					{
						// Knockback points from the boss to the player, normalised and scaled by
						// Force; the hit collider's GameObject must carry a Player component.
						_cols[i].GetComponent<Player>().SetReceiveAttack(_Attacks[curAttackI].curAttack,_offSetV3.normalized*_Attacks[curAttackI].Force);
					}
				}
			}
			else if(curAnimatorStateInfo.normalizedTime>=1f&&curAnimatorStateInfo.IsName("Attack"+curAttackI.ToString()))
			{
				// Once the clip has played through, the boss returns to Move.
				SetAnimParam(StateEnum.Move);
			}
			
			break;
		case StateEnum.Skill:
			if(curAnimatorStateInfo.IsName("Skill"+curSkillI.ToString()))
			{
				_skills[curSkillI].skill.SetEffectsFollow();
				if(isSkillFire)
				{
					isSkillFire=false;
					_skills[curSkillI].skill.gameObject.SetActive(true);
				}
				else
				{
					// A FireTime of 0 ends the skill together with the clip; otherwise it ends
					// once the skill object is no longer active, and in both cases the show
					// effects are hidden.
					if(_skills[curSkillI].skill.FireTime==0)
					{
						if(curAnimatorStateInfo.normalizedTime>=1)
						{
							SetAnimParam(StateEnum.Move);
							for(int i=0;i<_skills[curSkillI].skill.showEffects.Length;i++)
							{
								_skills[curSkillI].skill.showEffects[i].targetTF.gameObject.SetActive(false);
							}
						}
					}
					else if(!_skills[curSkillI].skill.gameObject.activeSelf)
					{
						SetAnimParam(StateEnum.Move);
						for(int i=0;i<_skills[curSkillI].skill.showEffects.Length;i++)
						{
							_skills[curSkillI].skill.showEffects[i].targetTF.gameObject.SetActive(false);
						}
					}
				}
			}
			
			//等效果结束
			break;
			
		case StateEnum.Dead:
			if(isWaitDead)
			{
				// The death sequence runs once, after the Dead clip finishes; clearing isWaitDead
				// first keeps later frames from repeating it.
				if(curAnimatorStateInfo.normalizedTime>=1&&curAnimatorStateInfo.IsName("Dead"))
				{
				
				isWaitDead=false;
					StartCoroutine(StartDead());
				SetSpawnCoin();
				//动画结束
				myTF.SetParent(intoPartTF);
				// Disabling the component stops Update, but StartDead keeps running, because
				// disabling a MonoBehaviour does not stop its coroutines.
				this.enabled=false;
				}
			}
			break;
		}
	}
	//切换状态
	void SetAnimParam(StateEnum stateEnum)
	{
		switch(stateEnum)
		{
		case StateEnum.Attack:
			isAttackFire=true;
			curAttackCD=attackCD;
			SetSelectAttack();
			_Animator.SetInteger(AttackI_Str,curAttackI);
			break;
		case StateEnum.Skill:
			isSkillFire=true;
			curSkillCD=Random.Range(skillMinCd,skillMaxCd);
			SetSelectSkill();
			_Animator.SetInteger(SkillI_Str,curSkillI);
			for(int i=0;i<_skills[curSkillI].skill.showEffects.Length;i++)
			{
				_skills[curSkillI].skill.SetEffectsFollow();
				_skills[curSkillI].skill.showEffects[i].targetTF.gameObject.SetActive(true);
			}
			break;
		case StateEnum.Dead:
			isWaitDead=true;
			break;
		}
		// Every call, Move included, ends by writing the state to StateI and to _stateEnum.
		_Animator.SetInteger(stateI_Str,(int)stateEnum);
		_stateEnum=stateEnum;
	}
	void SetChangeState(StateEnum stateEnum)
	{
		SetAnimParam(stateEnum);
	}
	void SetSelectAttack()
	{
		// Weighted draw: with weights 3 and 1 the total is 4 and _random is 0 to 3. Values 0 to 2
		// pick index 0, while 3 drops to 0 after subtracting 3 and picks index 1. With a total of
		// 0 nothing is picked and curAttackI keeps its value.
		int _random=Random.Range(0,totalAttackWeight);
		
		for(int i=0;i<_Attacks.Length;i++)
		{
			if(_Attacks[i].weight>_random)
			{
				curAttackI=i;
				break;
			}
			else
			{
				_random-=_Attacks[i].weight;
			}
		}
	}
	void SetSelectSkill()
	{
		int _random=Random.Range(0,totalSkillWeight);
		
		for(int i=0;i<_skills.Length;i++)
		{
			if(_skills[i].weight>_random)
			{
				curSkillI=i;
				break;
			}
			else
			{
				_random-=_skills[i].weight;
			}
		}
	}
	void SetSelectMove()
	{
		// The integer Range excludes its upper bound. At or past the end marker the choice is -1
		// or 0, at or before the start it is 0 or 1, and in between it is -1, 0 or 1, so the boss
		// never picks a step beyond either marker.
		if(myTF.position.z>=moveRangeEndTF.position.z)
		{
			willMoveNum=Random.Range(-1,1);
		}
		else if(myTF.position.z<=moveRangeStartTF.position.z)
		{
			willMoveNum=Random.Range(0,2);
		}
		else
		{
			willMoveNum=Random.Range(-1,2);
		}
		curMoveSelectCD=Random.Range(0.5f,3);
	if(curMoveNum!=willMoveNum)
	{
	curMoveNum=willMoveNum;
	_Animator.SetFloat(Forward_Str,curMoveNum);
	}
	}
	void SetDead()
	{
		SetChangeState(StateEnum.Dead);
		//转身
		myTF.DORotate(new Vector3(0,90,0),0.5f);
		// The next part keeps its own x and y but takes the boss's current z before it is shown.
		nextPartTF.position=new Vector3(nextPartTF.position.x,nextPartTF.position.y,myTF.position.z);
		nextPartTF.gameObject.SetActive(true);
	}
	protected IEnumerator StartDead()
	{
		// Spawns EffectNum death effects, one every EffectCD seconds, at effectPointTF or the
		// boss's own position. They are scattered in y and z by up to effectRange when that is
		// positive, with an optional sound for each.
		for(int i=0;i<_Dead.EffectNum;i++)
		{
			yield return new WaitForSeconds(_Dead.EffectCD);
			if(_Dead.effectRange>0)
			{
				Data.self.objectPool.SetSpawn(_Dead.EffectObj,(_Dead.effectPointTF==null?myTF.position:_Dead.effectPointTF.position)+new Vector3(0,Random.Range(-_Dead.effectRange,_Dead.effectRange),Random.Range(-_Dead.effectRange,_Dead.effectRange)),Quaternion.identity,null,true);
			}
			else
			{
				Data.self.objectPool.SetSpawn(_Dead.EffectObj,_Dead.effectPointTF==null?myTF.position:_Dead.effectPointTF.position,Quaternion.identity,null,true);
			}
			if(_Dead.effectAC!=null)
			{
				Data.self.SetPlayEffectAC(_Dead.effectAC);
			}
		}
	}
}
