/*
 * Plain serializable data classes that the inspector fills: stat bonuses that grow with level,
 * per-debuff settings grouped by creature type, and hit effects grouped by hurt type.
 */
using UnityEngine;

//属性加成：numBase + numAddWithLevel * 等级
[System.Serializable]
public class Buff
{
	public Type type;
	public float numBase;
	/// <summary>
	/// For example, numBase 10 and numAddWithLevel 2 give 16 at level 3.
	/// </summary>
	public float numAddWithLevel;
	public enum Type
	{
		MaxHp,
		Attack,
		Critical,
		Defense,
	}
}

//一种Debuff的效果
[System.Serializable]
public class DebuffEffect
{
	public DeBuff Debuff;
	//持续时间
	public float debuffTm;
	public GameObject effect;
	//灼烧间隔
	public float intervalTm;
	//穿透增伤比例（0.5 为 +50%）
	public float reducingNum;
	//灼烧伤害范围（不含最大值）
	public int reducingNumMin;
	public int reducingNumMax;
}

//一类生物的Debuff效果
[System.Serializable]
public class BiontDebuffNum
{
	public BiontType biontType;
	public DebuffEffect[] DebuffEffects;
}

//一种受击类型的特效（随机取一个）
[System.Serializable]
public class HurtEffect
{
	public hurtEffectType hurtType;
	public GameObject[] effects;
}
