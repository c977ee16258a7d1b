/*
 * Shows current and next-level stats for the selected player's equipped weapon. Update compares
 * the cached player index, weapon index and weapon level with Data.self and recomputes when any of
 * them differ. setRoleProperty builds max HP, attack, crit and defense from an optional saved
 * pet's buff (savePetI >= 0) plus a base value and per-level growth. It writes them to proTexts[0]
 * to proTexts[3].
 */
using UnityEngine;
using UnityEngine.UI;
using System;

namespace WeaponSelect
{
	public class WeaponInfo : MonoBehaviour
	{
		public ProText[] proTexts;

		public Name[] Names;

		public Text nameText;

		public Text PowerText;

		int curPlayerI = -1;
		int curPlayerLevel = -1;
		int curWeaponI = -1;
		int curWeaponLevel = -1;

		int RoleMaxlevel;

		void OnEnable ()
		{
			setRoleProperty ();
		}

		void Update ()
		{
			//如果当前玩家改变或者当前武器改变或者武器等级改变
			if (curPlayerI != Data.self.curPlayerI || curWeaponI != Data.self._savePlayers [curPlayerI].weaponI || curWeaponLevel != Data.self._savePlayers [Data.self.curPlayerI].saveWeapons [Data.self._savePlayers [Data.self.curPlayerI].weaponI].weaponLevel) {
				setRoleProperty ();
			}
		}

		private void setRoleProperty ()
		{
			curPlayerI = Data.self.curPlayerI;
			curWeaponI = Data.self._savePlayers [curPlayerI].weaponI;
			curWeaponLevel = Data.self._savePlayers [curPlayerI].saveWeapons [Data.self._savePlayers [curPlayerI].weaponI].weaponLevel;
			curPlayerLevel = Data.self._savePlayers [curPlayerI].level;
			RoleMaxlevel = UiMgr.Self.PlayerProperty [curPlayerI].RoleMaxlevel;

			//设定最大攻击力
			int nowMaxAttack = 0;
			int nmAttack=0;
			int nextMaxAttack=0;
			//显示当前武器名字
			nameText.text = Names[curPlayerI].nameStr[curWeaponI].ToString();

			//最大生命
			int nowMaxHp = 0;
			if (Data.self.savePetI >= 0) {
				var tempBuff = Data.self.pets [Data.self.savePetI].buffs;
				nowMaxHp += (int)Data.self.GetBuffTotalNum (tempBuff, Buff.Type.MaxHp, Data.self.savePetLevels [Data.self.savePetI]);
			}
			// Example: maxHpBase 100, growth 10 and level 3 give 130 plus the pet buff. The next
			// value is 140 unless the level has reached RoleMaxlevel.
			nowMaxHp += Data.self.players [curPlayerI].maxHpBase + Data.self.players [curPlayerI].maxHpAddWithLevel * Data.self._savePlayers [curPlayerI].level;
			int nextMaxHp;
			if (curPlayerLevel >= RoleMaxlevel) {
				nextMaxHp = nowMaxHp;
			} else {
				nextMaxHp = nowMaxHp + Data.self.players [curPlayerI].maxHpAddWithLevel;
			}

			var hpP = proTexts [0];
			hpP.Now.text = nowMaxHp.ToString ();
			hpP.Next.text = nextMaxHp.ToString ();

			//加上宠物加的属性
			if (Data.self.savePetI >= 0) {
				var tempBuff = Data.self.pets [Data.self.savePetI].buffs;
				nowMaxAttack += (int)Data.self.GetBuffTotalNum (tempBuff, Buff.Type.Attack, Data.self.savePetLevels [Data.self.savePetI]);
			}

			nmAttack=Data.self.players [curPlayerI].weapons [curWeaponI].attackBase + Data.self.players [curPlayerI].weapons [curWeaponI].attackAddWithLevel * curWeaponLevel;
			nowMaxAttack+=nmAttack;

			// The weapon cap is the literal 5 here, while player stats use RoleMaxlevel.
			if (curWeaponLevel >= 5) {
				nextMaxAttack=nowMaxAttack;
			} else {
				nextMaxAttack=nowMaxAttack+Data.self.players [curPlayerI].weapons [curWeaponI].attackAddWithLevel;
			}
				
			var attackP = proTexts [1];
			attackP.Now.text = nowMaxAttack.ToString ();
			attackP.Next.text = nextMaxAttack.ToString ();

			//暴击率
			float nowMaxCrit = 0;
			float nmCrit=0;
			float nextMaxCrit=0;
			if (Data.self.savePetI >= 0) {
				var tempBuff = Data.self.pets [Data.self.savePetI].buffs;
				nowMaxCrit += Data.self.GetBuffTotalNum (tempBuff, Buff.Type.Critical, Data.self.savePetLevels [Data.self.savePetI]);
			}

			nmCrit = Data.self.players [curPlayerI].weapons [curWeaponI].critRateBase + Data.self.players [curPlayerI].weapons [curWeaponI].critRateAddWithLevel * curWeaponLevel;
			nowMaxCrit+=nmCrit;

			if (curWeaponLevel >= 5) {
				nextMaxCrit=nowMaxCrit;
			} else {
				nextMaxCrit=nowMaxCrit+Data.self.players [curPlayerI].weapons [curWeaponI].critRateAddWithLevel;
			}
				
			var critP = proTexts [2];
			// Crit is kept as a fraction and shown times 1000, truncated. For example, 0.05 shows
			// as 50.
			critP.Now.text = ((int)(nowMaxCrit * 1000)).ToString ();
			critP.Next.text = ((int)(nextMaxCrit * 1000)).ToString ();

			//最大防御
			int nowMaxDefense = 0;
			if (Data.self.savePetI >= 0) {
				var tempBuff = Data.self.pets [Data.self.savePetI].buffs;
				nowMaxDefense += (int)Data.self.GetBuffTotalNum (tempBuff, Buff.Type.Defense, Data.self.savePetLevels [Data.self.savePetI]);
			}
				
			// The int cast applies to the whole base-plus-growth sum, so any fraction is dropped
			// once.
			nowMaxDefense += (int)(UiMgr.Self.PlayerProperty [curPlayerI].maxDefenseBase + UiMgr.Self.PlayerProperty [curPlayerI].DefenseAddWithLevel * Data.self._savePlayers [curPlayerI].level);

			int nextMaxDefense;
			if (curPlayerLevel >= RoleMaxlevel) {
				nextMaxDefense = nowMaxDefense;
			} else {
				nextMaxDefense = nowMaxDefense + (int)UiMgr.Self.PlayerProperty [curPlayerI].DefenseAddWithLevel;
			}
				
			var defenseP = proTexts [3];
			defenseP.Now.text = nowMaxDefense.ToString ();
			defenseP.Next.text = nextMaxDefense.ToString ();
			//战斗力
			int pw=UiMgr.Self.playerStats[curPlayerI].FightingPower;
			PowerText.text = pw.ToString ();
		}


		[Serializable]
		public class ProText
		{
			/// <summary>
			/// 当前
			/// </summary>
			public Text Now;
			/// <summary>
			///即将
			/// </summary>
			public Text Next;
		}

		[Serializable]
		public class Name
		{
			/// <summary>
			/// Names is indexed by player, and each nameStr by weapon index.
			/// </summary>
			public string[] nameStr;
		}



	}
}
