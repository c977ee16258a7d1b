/*
 * Each frame picks the parent GeneralEnemy's move mode by the same rules as its SetSelectMove:
 * stop when frozen, chase beyond MaxSearchTargetDistance, keep retreating until RetreatDistance,
 * or else choose at random.
 */
using UnityEngine;

public class GeneralEnemyMove : MonoBehaviour {
    GeneralEnemy myEnemy;
	// Use this for initialization
	void Awake () {
        myEnemy = GetComponentInParent<GeneralEnemy>();
	}

	void setSelectMove()
	{
		if (!this.myEnemy.isBorned)
		{
			return;
		}
		if (this.myEnemy.curDebuffType == DeBuff.Forzen)
		{
			if (myEnemy.curMoveMode != GeneralEnemy.MoveMode.Stop)
			{
				myEnemy.curMoveMode = GeneralEnemy.MoveMode.Stop;
			}
		}
		else
		{
			// Unlike the enemy's own check, the special-skill setup does not block starting a
			// chase here.
			if (Mathf.Abs(this.myEnemy.targetTF.position.z - myEnemy.myTF.position.z) >= this.myEnemy.MaxSearchTargetDistance
					&& !myEnemy.isSearchForTarget)
			{
				myEnemy.isSearchForTarget = true;
			}
			if (myEnemy.isSearchForTarget)
			{
				myEnemy.curMoveMode = (myEnemy.targetTF.position.z > myEnemy.myTF.position.z) ? GeneralEnemy.MoveMode.Right : GeneralEnemy.MoveMode.Left;
			}
			else if (myEnemy.isRetreat)
			{
				if (Mathf.Abs(myEnemy.targetTF.position.z - myEnemy.myTF.position.z) >= myEnemy.RetreatDistance)
				{
					myEnemy.isRetreat = false;
					myEnemy.choiceMoveMode();
				}
			}
			else
			{
				myEnemy.choiceMoveMode();
			}
		}
	}
	// Update is called once per frame
	void Update () {
        setSelectMove();
	}
}
