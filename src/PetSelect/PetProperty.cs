/*
 * Fills the pet detail panel for MidPetCtl's selection: name, level, skill texts, purchase price,
 * and three stat rows for the current player, now and after the next pet level. Each stat is the
 * player's own value plus the pet's buffs at its level. An unowned pet previews level 1, and a pet
 * at maxLevel shows the same value twice. Update redraws when the selection or that pet's saved
 * level changes.
 */
using UnityEngine;
using UnityEngine.UI;

namespace PetSelect
{
    public class PetProperty : MonoBehaviour
    {
        /// <summary>
        /// A Now and Next label pair; proTexts rows 0, 1 and 2 hold health, attack and defense.
        /// </summary>
        [System.Serializable]
        public class ProText
        {
            public Text Now;


            public Text Next;
        }
        [System.Serializable]
        public class SkillDsc
        {
            public string passivity;
            public string initiative;
        }
        public ProText[] proTexts;
        public SkillDsc[] skillDscs;
        public Text NameText;
        public Text PowerText;
        public Text LevelText;
        public Text PassivityText;
        public Text InitiativeText;
        public Text MoneyText;


        /// <summary>
        /// Cached by GetValue on each redraw and compared in Update to detect changes.
        /// </summary>
        int curPlayerI = -1;
        int tempSelectNum = -1;
        int petLevel = -1;



        void OnEnable()
        {
            showProperty();
        }
        void Update()
        {
            // The level is read at the cached index, so a selection change is caught by the first
            // test and a level change by the second.
            if (tempSelectNum != UiMgr.Self.petSelectPanel.midPetCtl.tempSelectNum || petLevel != Data.self.savePetLevels[tempSelectNum])
            {

                showProperty();
            }
        }
        //获得相关值的变化
        void GetValue()
        {
            curPlayerI = Data.self.curPlayerI;
            tempSelectNum = UiMgr.Self.petSelectPanel.midPetCtl.tempSelectNum;
            petLevel = Data.self.savePetLevels[tempSelectNum];
        }

        //显示宠物属性
        void showProperty()
        {
            GetValue();
            //显示宠物名字
            NameText.text = ReadData.self.DicData[UiMgr.Self.petSelectPanel.PetSdkId[tempSelectNum]].name.ToString();
            //显示等级
            LevelText.text = "Lv" + petLevel.ToString();
            //显示血量
            int bloodNow = 0;
            // Health before the pet is maxHpBase plus maxHpAddWithLevel times the player's level
            // cast to int.
            bloodNow += Data.self.players[curPlayerI].maxHpBase + Data.self.players[curPlayerI].maxHpAddWithLevel * (int)(Data.self._savePlayers[curPlayerI].level);
            int bloodAfter = 0;
            // Owned pet: Now adds its buff total at its level, and Next adds the per-level buff
            // gain unless maxLevel is reached. Unowned pet: Now has no pet bonus, and Next
            // previews the buff total at level 1.
            if (petLevel > 0)
            {
                Buff[] temBuff = Data.self.pets[tempSelectNum].buffs;
                bloodNow += (int)Data.self.GetBuffTotalNum(temBuff, Buff.Type.MaxHp, petLevel);
                if (petLevel < UiMgr.Self.upPetCost[tempSelectNum].maxLevel)
                    bloodAfter = bloodNow + (int)Data.self.GetBuffNumAddWithLevel(temBuff, Buff.Type.MaxHp);
                else
                    bloodAfter = bloodNow;
            }
            else
            {
                Buff[] temBuff = Data.self.pets[tempSelectNum].buffs;
                bloodAfter += bloodNow + (int)Data.self.GetBuffTotalNum(temBuff, Buff.Type.MaxHp, petLevel + 1);
            }
            proTexts[0].Now.text = bloodNow.ToString();
            proTexts[0].Next.text = bloodAfter.ToString();

            //显示攻击力
            int attackNow = 0;
            // The weapon's level within a block of five, (weaponLevel − 1) % 5: level 7 gives 1
            // and level 5 gives 4, and attackAddWithLevel is added that many times to attackBase.
            int weaponI = ((int)Data.self._savePlayers[curPlayerI].saveWeapons[(int)Data.self._savePlayers[curPlayerI].weaponI].weaponLevel - 1) % 5;

            attackNow += Data.self.players[curPlayerI].weapons[(int)Data.self._savePlayers[curPlayerI].weaponI].attackBase + weaponI * Data.self.players[curPlayerI].weapons[(int)Data.self._savePlayers[curPlayerI].weaponI].attackAddWithLevel;
            int attackAfter = 0;
            if (petLevel > 0)
            {
                Buff[] temBuff = Data.self.pets[tempSelectNum].buffs;
                attackNow += (int)Data.self.GetBuffTotalNum(temBuff, Buff.Type.Attack, petLevel);

                if (petLevel < UiMgr.Self.upPetCost[tempSelectNum].maxLevel)
                    attackAfter = attackNow + (int)Data.self.GetBuffNumAddWithLevel(temBuff, Buff.Type.Attack);
                else
                    attackAfter = attackNow;
            }
            else
            {
                Buff[] temBuff = Data.self.pets[tempSelectNum].buffs;
                attackAfter += attackNow + (int)Data.self.GetBuffTotalNum(temBuff, Buff.Type.Attack, petLevel + 1);
            }
            proTexts[1].Now.text = attackNow.ToString();
            proTexts[1].Next.text = attackAfter.ToString();

            //显示防御力
            int defenseNow = 0;


            //防御力实际没有显示出来
            defenseNow += (int)(UiMgr.Self.PlayerProperty[curPlayerI].maxDefenseBase + UiMgr.Self.PlayerProperty[curPlayerI].DefenseAddWithLevel * (int)(Data.self._savePlayers[curPlayerI].level));
            int defenseAfter = 0;
            // Same pet buff steps as for health and attack, on a defense base taken from
            // UiMgr.PlayerProperty.
            if (petLevel > 0)
            {
                Buff[] temBuff = Data.self.pets[tempSelectNum].buffs;
                defenseNow += (int)Data.self.GetBuffTotalNum(temBuff, Buff.Type.Defense, petLevel);
                if (petLevel < UiMgr.Self.upPetCost[tempSelectNum].maxLevel)
                    defenseAfter = defenseNow + (int)Data.self.GetBuffNumAddWithLevel(temBuff, Buff.Type.Defense);
                else
                    defenseAfter = defenseNow;
            }
            else
            {
                Buff[] temBuff = Data.self.pets[tempSelectNum].buffs;
                defenseAfter += defenseNow + (int)Data.self.GetBuffTotalNum(temBuff, Buff.Type.Defense, petLevel + 1);
            }
            proTexts[2].Now.text = defenseNow.ToString();
            proTexts[2].Next.text = defenseAfter.ToString();

            //显示战力

            int powerTem = UiMgr.Self.playerStats[curPlayerI].FightingPower;

            // The power is read here, not computed; MidPetCtl.showAvatar and PetCtlBtn.showSuccess
            // refresh it through UiMgr.setFightingPower.
            PowerText.text = powerTem.ToString();

            //显示技能
            ShowSkill();
        }
        //显示技能
        void ShowSkill()
        {
            // skillDscs and PetSdkId share the pet index, so each needs an entry for every pet.
            PassivityText.text = skillDscs[tempSelectNum].passivity.ToString();
            InitiativeText.text = skillDscs[tempSelectNum].initiative.ToString();
            //显示所需要的资费
            MoneyText.text = "花费" + ReadData.self.DicData[UiMgr.Self.petSelectPanel.PetSdkId[tempSelectNum]].Price.ToString() + "元即可获得";

        }

    }
}
