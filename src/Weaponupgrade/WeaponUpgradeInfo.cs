/*
 * Reads weapon stats from Data.self.players and armour-piercing values from
 * UiMgr.Self.PlayerProperty, adds the equipped pet's attack and crit buffs, and writes each stat
 * at the current and next level into proTexts. Level 5 is the cap, where the next value equals the
 * current one.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

namespace Weaponupgrade
{
    /// <summary>
    /// Shows the current and next-level attack, crit and armour-piercing values of the selected
    /// weapon; refreshes when the role, the weapon or its level changes.
    /// </summary>
    public class WeaponUpgradeInfo : MonoBehaviour
    {
        [Serializable]
        public class ProText
        {
            public Text Now;
            public Text Next;
        }
        /// <summary>
        /// proTexts[0] holds attack, [1] crit and [2] armour piercing.
        /// </summary>
        public ProText[] proTexts;
        public Text NameText; public Text PowerText;

        /// <summary>
        /// Stay -1 until OnEnable fills them through setRoleProperty.
        /// </summary>
        int curPlayerI = -1; int curWeaponI = -1; int curWeaponLevel = -1;

        void OnEnable()
        {
            setRoleProperty();
        }

        void Update()
        {
            if (curPlayerI != Data.self.curPlayerI || curWeaponI != Data.self._savePlayers[Data.self.curPlayerI].weaponI ||
                curWeaponLevel != Data.self._savePlayers[Data.self.curPlayerI].saveWeapons[Data.self._savePlayers[Data.self.curPlayerI].weaponI].weaponLevel)
            {
                setRoleProperty();
            }
        }

        void setRoleProperty()
        {
            curPlayerI = Data.self.curPlayerI;
            curWeaponI = Data.self._savePlayers[curPlayerI].weaponI;
            curWeaponLevel = Data.self._savePlayers[curPlayerI].saveWeapons[curWeaponI].weaponLevel;

            int att = 0;
            int now = 0;
            int next = 0;

            // Indexed by role, then by weapon index.
            NameText.text = UiMgr.Self.weaponSelectPanel.weaponInfo.Names[curPlayerI].nameStr[curWeaponI].ToString();

            //攻击力
            if (Data.self.savePetI >= 0)
            {
                // A negative savePetI means no pet, so no buff is added.
                Buff[] buffs = Data.self.pets[Data.self.savePetI].buffs;
                att += (int)Data.self.GetBuffTotalNum(buffs, Buff.Type.Attack, Data.self.savePetLevels[Data.self.savePetI]);
            }
            // Attack = pet buff + base + per-level gain × level. For example, buff 10, base 100,
            // gain 20 and level 3 give 170 now and 190 next.
            now = att + Data.self.players[curPlayerI].weapons[curWeaponI].attackBase + Data.self.players[curPlayerI].weapons[curWeaponI].attackAddWithLevel * curWeaponLevel;
            if (curWeaponLevel >= 5)
            {
                next = now;
            }
            else
            {
                next = now + Data.self.players[curPlayerI].weapons[curWeaponI].attackAddWithLevel;
            }
            proTexts[0].Now.text = now.ToString();
            proTexts[0].Next.text = next.ToString();

            //暴击率
            float crtadd = 0; float crtnow = 0; float crtnext = 0;
            if (Data.self.savePetI >= 0)
            {
                Buff[] buffs = Data.self.pets[Data.self.savePetI].buffs;
                crtadd += Data.self.GetBuffTotalNum(buffs, Buff.Type.Critical, Data.self.savePetLevels[Data.self.savePetI]);
            }
            crtnow = crtadd + Data.self.players[curPlayerI].weapons[curWeaponI].critRateBase + Data.self.players[curPlayerI].weapons[curWeaponI].critRateAddWithLevel * curWeaponLevel;
            if (curWeaponLevel >= 5)
            {
                crtnext = crtnow;
            }
            else
            {
                crtnext = crtnow + Data.self.players[curPlayerI].weapons[curWeaponI].critRateAddWithLevel;
            }
            // Crit is a fraction scaled by 1000 and truncated, so 0.125 shows as 125.
            proTexts[1].Now.text = ((int)(crtnow * 1000)).ToString();
            proTexts[1].Next.text = ((int)(crtnext * 1000)).ToString();

            //穿甲率
            float arpbase = UiMgr.Self.PlayerProperty[curPlayerI].WeaponProperty[curWeaponI].arpBase;
            float arpadd = UiMgr.Self.PlayerProperty[curPlayerI].WeaponProperty[curWeaponI].arpAddWithLevel;
            float nextArp = 0;
            // Both values are rounded down to whole numbers; Next is the next level's value, as Now
            // shows it after the upgrade.
            int nowArp = (int)(arpbase + curWeaponLevel * arpadd);
            if (curWeaponLevel >= 5)
            {
                nextArp = nowArp;
            }
            else
            {
                nextArp = (int)(arpbase + (curWeaponLevel + 1) * arpadd);
            }
          
            proTexts[2].Now.text = nowArp.ToString();
            proTexts[2].Next.text = nextArp.ToString();

            // Taken from UiMgr.Self.playerStats for the role; it is not computed here.
            int fightPower = UiMgr.Self.playerStats[curPlayerI].FightingPower;
            PowerText.text = fightPower.ToString();
        }
    }
}
