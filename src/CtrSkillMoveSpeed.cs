/*
 * Each frame copies SkillMoveSpeed into moveSpeed on the parent's Skill.
 */
using UnityEngine;

public class CtrSkillMoveSpeed : MonoBehaviour 
{
	public float SkillMoveSpeed;

	void Start() 
	{
	
	}
	
	void Update() 
	{
		transform.parent.GetComponent<Skill>().moveSpeed = SkillMoveSpeed;
	}
}
