/*
 * Each frame, while the parent GeneralEnemy is in Move with its normal attack cooldown ready, this
 * looks for a player collider in the front half within half attack reach. The first one found
 * triggers a weighted pick of curAttackI and a change to Attack.
 */
using UnityEngine;
using LitJson;

public class GeneralEnemyAttack : MonoBehaviour
{
    GeneralEnemy myEnemy;
	// Use this for initialization
	void Awake () {
        myEnemy = GetComponentInParent<GeneralEnemy>();
	}


	void setChoiceAttack()
	{
		switch (this.myEnemy.CurStateEnum)
		{
            case GeneralEnemy.StateEnum.Move:
				if (myEnemy.NormalAttacks.Length > 0 && this.myEnemy.curNormalAttackCd <= 0f)
				{
					// Same half-reach, front-facing start test that GeneralEnemy.cs uses before changing
					// to Attack.
					var colliders = Physics.OverlapSphere(this.myEnemy.bodyCenterV3, this.myEnemy.bodyRadius + this.myEnemy.AttackDistance * 0.5f, Data.self.playerLayerMask);
					for (var i = 0; i < colliders.Length; i++)
					{
						if (Vector3.Angle(colliders[i].transform.position - this.myEnemy.myTF.position, this.myEnemy.myTF.forward) < 90)
						{
							setSelectAttack();
							myEnemy.setChangeState(GeneralEnemy.StateEnum.Attack);
							break;
						}
					}
				}
				break;
		}
	}


	/// <summary>
	/// Same weighted draw as the enemy's setSelectNormalAttacks, over the totalAttackMultiple
	/// computed in its Awake.
	/// </summary>
	void setSelectAttack()
	{
		int num = Random.Range(0, myEnemy.totalAttackMultiple);
		for (int i = 0; i < myEnemy.NormalAttacks.Length; i++)
		{
			if (myEnemy.NormalAttacks[i].multiple > num)
			{
				myEnemy.curAttackI = i;
				break;
			}
			num -= myEnemy.NormalAttacks[i].multiple;
		}
	}
	// Update is called once per frame
	void Update () {
        setChoiceAttack();
	}
}
