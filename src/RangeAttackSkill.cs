/*
 * Deals area damage to opposing-layer Biont colliders within Distance of the owning Biont. Attack
 * is computed once per enable. For the player it comes from base, level and weapon attack, times
 * 1.5 while strong; for an enemy it comes from base and the current enemy level. Without loop hurt
 * it hits once per enable. With loop hurt it hits every AttackCD seconds, starting after one full
 * cooldown. Front attacks only hit targets within 90 degrees of the Biont's forward, while Scope
 * hits all of them.
 */
using UnityEngine;

public class RangeAttackSkill : MonoBehaviour 
{
	public LoopAtt loopAtt;

	public enum AttackType
	{ 
		Front,
		Scope
	}
	public AttackType attackType;

	public enum SelfType
	{
		Player,
		Enemy
	}
	public SelfType selfType;

	[System.Serializable] public class LoopAtt
	{
		public bool isLoopHurt;
		
		[KV.VisibilityWithBool("isLoopHurt", true)]
		public float AttackCD = .25f;
	}

	LayerMask attackTargetLayerMask;



	public AudioClip hitAC;

	public int attackBase;
	public int attackAddWithLevel;

	public float weaponAttackMultiple = 1;

	int attack;

	public float ForceY;
	public float minForceZ;
	public float maxForceZ;

	public float Distance;

	public DeBuff debuff;

	float CurAttackCD;

	public bool isStopAtt;

	protected Biont biont;

	void Awake()
	{
		biont = GetComponentInParent<Biont>();
		if (selfType == SelfType.Player)
			attackTargetLayerMask = Data.self.enemyLayerMask;
		else if (selfType == SelfType.Enemy)
			attackTargetLayerMask = Data.self.playerLayerMask;
	}
	void OnEnable()
	{
		if (selfType == SelfType.Player)
		{ 
			// Example: base 10, 2 per level at level 5, and weapon attack 20 with multiple 1.5
			// give 10 + 10 + 30 = 50, or 75 when strong.
			attack = attackBase + attackAddWithLevel * (int)Data.self._savePlayers[Player.self.id].level + (int)(Player.self.curWeaponAttack * weaponAttackMultiple);
			if (Player.self.isBeStrong)
				attack = (int)(attack * 1.5f);
		}
		else if (selfType == SelfType.Enemy)
			attack = attackBase + attackAddWithLevel * Data.self.curEnemyLevelI;

		CurAttackCD = loopAtt.AttackCD;
	}

	void Update() 
	{
		if (!loopAtt.isLoopHurt)
		{
			if (!isStopAtt)
			{
				setTargetHurt();
				// isStopAtt latches the single hit, and OnDisable clears it so the next enable
				// hits again.
				isStopAtt = true;
			}
		}
		else if (CurAttackCD > 0)
			CurAttackCD -= Tool.deltaTime;
		else
		{
			CurAttackCD = loopAtt.AttackCD;

			setTargetHurt();
		}
	}

	void OnDisable()
	{
		isStopAtt = false;
	}

	void setTargetHurt()
	{
		Collider[] hitColliders = Physics.OverlapSphere(biont.myTF.position, Distance, attackTargetLayerMask);

		for(int i = 0; i < hitColliders.Length; i++)
		{
			float offsetZ = hitColliders[i].GetComponent<Biont>().myTF.position.z - biont.myTF.position.z;
			// Knockback pushes along Z away from this Biont. It is strongest at zero offset and
			// falls to minForceZ at Distance; e.g. max 10, min 2 and offset 2.5 of Distance 5 give
			// 6.
			Vector3 reboundForceV3 = new Vector3(0, ForceY, Mathf.Sign(offsetZ) * Mathf.Lerp(maxForceZ, minForceZ, Mathf.Abs(offsetZ) / Distance));

			if (attackType == AttackType.Front)
			{ 
				if (Vector3.Angle(hitColliders[i].GetComponent<Biont>().myTF.position - biont.myTF.position, biont.myTF.forward) < 90)
				{
					hitColliders[i].GetComponent<Biont>().SetReceiveAttack(Tool.GetAddRandom(attack), reboundForceV3, false, Player.self.weapons[(int)Data.self._savePlayers[Data.self.curPlayerI].weaponI].hurtType, debuff);

					if (hitAC != null)
						Data.self.SetPlayEffectAC(hitAC);

					CameraMgr.self.shakeScreen();
				}
			}
			else
			{
				hitColliders[i].GetComponent<Biont>().SetReceiveAttack(Tool.GetAddRandom(attack), reboundForceV3, false, Player.self.weapons[(int)Data.self._savePlayers[Data.self.curPlayerI].weaponI].hurtType, debuff);

				if (hitAC != null)
					Data.self.SetPlayEffectAC(hitAC);

				CameraMgr.self.shakeScreen();
			}
		}
	}

}
