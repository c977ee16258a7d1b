/*
 * Each time this object is enabled, it computes a value from a base plus a per-level bonus,
 * applies it once as a skill effect, then deactivates its own GameObject, so the effect fires each
 * time the object is switched on.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class AssistantSkill : Skill
{

    #region Fields

    public SelfType selfType;
    public SkillType skillType;
    public float baseNum;
    public float addNumWithLevel;
    private float totalNum;

    #endregion Fields

    #region EnumStruct

    public enum SelfType
    {
        Player,
        Enemy,
        Pet
    }

    public enum SkillType
    {
        RecoverHpWithMultiple,

    }

    #endregion EnumStruct

    #region Methods

    private void OnEnable()
    {

        if (selfType == SelfType.Pet)
        {
            // Pet level scales the value: baseNum 2, addNumWithLevel 0.5 and level 4 give 2 + 0.5
            // * 4 = 4. For Player or Enemy, totalNum keeps whatever it held, zero at first.
            totalNum = baseNum + addNumWithLevel * Data.self.savePetLevels[Data.self.curPetI];
        }
        SetSkill(skillType, totalNum);
        gameObject.SetActive(false);
    }

    private void SetSkill(SkillType type, float Num)
    {
        switch (type)
        {

            case SkillType.RecoverHpWithMultiple:
                // Only a Pet skill reaches Player.self here; other owners pass through the switch
                // with no effect.
                if (selfType == SelfType.Pet)
                {
                    Player.self.SetRecoverHp(totalNum);
                }
                break;
        }
    }

    #endregion Methods
}
