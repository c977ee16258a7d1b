/*
 * Fills the stat panel of the selected role with current and next-level values for health, defense
 * and skill damage, plus its name and level. It recomputes when enabled and whenever Update sees
 * the selected role or its saved level change, using a cached pair that starts at -1. When a pet
 * is selected, that pet's buffs add to health and defense.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using LitJson;
using System;

namespace RoleSelect
{
    public class property : MonoBehaviour
    {
        [Serializable]
        public class ProText
        {
            public Text Now;
            public Text Next;
        }
        public ProText[] proTexts;
        public Text Name;
        public Text level;
        public string[] nameStr;
        private int RoleMaxlevel;
        int curPlayerI = -1;
        int curPlayerLevel = -1;
        void OnEnable()
        {
            setRoleProperty();
        }
        void Update()
        {
            if (curPlayerI != Data.self.curPlayerI || curPlayerLevel != (int)Data.self._savePlayers[Data.self.curPlayerI].level)
            {
                setRoleProperty();
            }
        }
        void setRoleProperty()
        {
            curPlayerI = Data.self.curPlayerI;
            curPlayerLevel = (int)Data.self._savePlayers[curPlayerI].level;
            RoleMaxlevel = UiMgr.Self.PlayerProperty[curPlayerI].RoleMaxlevel;

            // Example: pet health buff 20, maxHpBase 100, maxHpAddWithLevel 10 and level 5 give 20
            // + 100 + 50 = 170 now and 180 next.
            int NowHP = 0;         //生命加成万花筒宠物加成
            // A negative pet index means no pet is selected, so no buff is added.
            if ((int)Data.self.savePetI >= 0)
            {
                Buff[] buffers = Data.self.pets[(int)Data.self.savePetI].buffs;
                NowHP += (int)Data.self.GetBuffTotalNum(buffers, Buff.Type.MaxHp, (int)Data.self.savePetLevels[(int)Data.self.savePetI]);
            }
            NowHP += (Data.self.players[curPlayerI].maxHpBase + Data.self.players[curPlayerI].maxHpAddWithLevel * (int)Data.self._savePlayers[curPlayerI].level);
            // At max level the next value repeats the current one; defense and damage below follow
            // the same rule.
            int NextHP = (curPlayerLevel < RoleMaxlevel ? NowHP + Data.self.players[curPlayerI].maxHpAddWithLevel : NowHP);
            proTexts[0].Now.text = NowHP.ToString();
            proTexts[0].Next.text = NextHP.ToString();

            int NowAmor = 0;          //防御加成万花筒宠物加成
            if ((int)Data.self.savePetI >= 0)
            {
                Buff[] buffers = Data.self.pets[(int)Data.self.savePetI].buffs;
                NowAmor += (int)Data.self.GetBuffTotalNum(buffers, Buff.Type.Defense, (int)Data.self.savePetLevels[(int)Data.self.savePetI]);
            }
            NowAmor += (int)(UiMgr.Self.PlayerProperty[curPlayerI].maxDefenseBase + UiMgr.Self.PlayerProperty[curPlayerI].DefenseAddWithLevel * (int)Data.self._savePlayers[curPlayerI].level);
            int NextAmor = (curPlayerLevel < RoleMaxlevel ? NowAmor + (int)UiMgr.Self.PlayerProperty[curPlayerI].DefenseAddWithLevel : NowAmor);
            proTexts[1].Now.text = NowAmor.ToString();
            proTexts[1].Next.text = NextAmor.ToString();
            
            // Damage is read from the role's live stats rather than computed from the level, so
            // only the next value adds the per-level increment.
            float NowAtk = UiMgr.Self.playerStats[curPlayerI].curSkillHurt;
            float NextAtk = NowAtk + UiMgr.Self.PlayerProperty[curPlayerI].SkillHurtAddWithLevel;
            NextAtk = (curPlayerLevel < RoleMaxlevel) ? NextAtk : NowAtk;
            proTexts[2].Now.text = NowAtk.ToString();
            proTexts[2].Next.text = NextAtk.ToString();

            Name.text = nameStr[curPlayerI].ToString();
            level.text = "Lv" + Data.self._savePlayers[curPlayerI].level.ToString();
        }
    }
}
