/*
 * A "get stronger" panel with three routes: role, weapon and pet upgrades. Outside a finished
 * level, each route logs the page jump through Logment and opens the matching panel directly.
 * While the win panel is showing, the route runs StartGoBackCapter instead, which leaves the level
 * by loading the "Clear" scene before opening the target. Enabling pushes closeStrongTF onto
 * PanelAction and refreshes the three level labels.
 */
using System.Collections;
using UnityEngine;
namespace Strong
{
	public class StrongPanel : MonoBehaviour
	{
		public enum goType
		{
			RoleUp,
			WeaponUp,
			petUp,
		}

		/// <summary>
		/// Index of the player that the weapon checks use; goRoleUp and each HaveBuyAnyWeapon call
		/// set it from Data.self.curPlayerI.
		/// </summary>
		int curPlayerI;
		
		public UnityEngine.UI.Text[] Levels;
		

		void OnEnable()
		{
			UiMgr.Self.PanelAction.Add(closeStrongTF);
			ShowLevel();
		}

		void OnDisable()
		{
			if (UiMgr.Self.PanelAction.Count > 0)
			{
				UiMgr.Self.PanelAction.RemoveAt(UiMgr.Self.PanelAction.Count - 1);
			}

		}
		public void goRoleUp()
		{
			curPlayerI = Data.self.curPlayerI;
			if (UiMgr.Self.GameWinPanelTF.gameObject.activeSelf)
			{
				StartCoroutine(StartGoBackCapter(goType.RoleUp));
			}
			else
			{
				PageLog pgl = new PageLog();
				pgl.type = 2;
				pgl.OriPage = "我要变强";
				pgl.GoalPage = "角色选择";
				pgl.remark = UiMgr.Self.uId;
				Logment.self.setPageGoto(pgl);
				gameObject.SetActive(false);
				UiMgr.Self.roleSelectPanel.gameObject.SetActive(true);
				UiMgr.Self.roleSelectPanel.playerMove.ShowRole(curPlayerI);
			}
		}
		public void goWeaponUp()
		{
			// From the win panel too, the upgrade opens only on an owned weapon; with none, the offer shows.
			if (UiMgr.Self.GameWinPanelTF.gameObject.activeSelf && HaveBuyAnyWeapon() > 0)
			{
				// If the equipped weapon is not owned, this switches to the highest owned one and
				// recomputes fighting power, so the upgrade panel opens on a weapon the player
				// has.
				if (!Data.self._savePlayers[curPlayerI].saveWeapons[Data.self._savePlayers[curPlayerI].weaponI].isHave)
				{
					Data.self._savePlayers[curPlayerI].weaponI = HaveBuyAnyWeapon();
					UiMgr.Self.setFightingPower();
				}
				StartCoroutine(StartGoBackCapter(goType.WeaponUp));
			}
			else
			{
				//判断已购买的武器
				if (HaveBuyAnyWeapon() > 0)
				{
					//去武器选择界面
					PageLog pgl = new PageLog();
					pgl.type = 2;
					pgl.OriPage = "我要变强";
					pgl.GoalPage = "武器选择";
					pgl.remark = UiMgr.Self.uId;
					Logment.self.setPageGoto(pgl);
					gameObject.SetActive(false);
					if (!Data.self._savePlayers[curPlayerI].saveWeapons[Data.self._savePlayers[curPlayerI].weaponI].isHave)
					{
						Data.self._savePlayers[curPlayerI].weaponI = HaveBuyAnyWeapon();
						UiMgr.Self.setFightingPower();
					}
					UiMgr.Self.weaponupgradePanel.gameObject.SetActive(true);
				}
				else if (HaveBuyAnyWeapon() == 0)
				{
					//去武器商店界面
					gameObject.SetActive(false);
					// With no weapon owned at indices 1 to 3, the purchase offer replaces the
					// upgrade screen.
					UiMgr.Self.timeLimit.ShowRMB();
				}
			}
			
		}
		//判断已购买的武器
		int HaveBuyAnyWeapon()
		{
			curPlayerI = Data.self.curPlayerI;
			// Scans indices 3 down to 1 and returns the highest one owned, so owning 1 and 2 gives
			// 2. Index 0 is not checked, so 0 also serves as the none-found result.
			for (int i = 3; i > 0; i--)
			{
				if (Data.self._savePlayers[curPlayerI].saveWeapons[i].isHave)
				{
					return i;
				}
			}
			return 0;
		}
		public void goPetUp()
		{
			if (UiMgr.Self.GameWinPanelTF.gameObject.activeSelf)
			{
				StartCoroutine(StartGoBackCapter(goType.petUp));
			}
			else
			{
				PageLog pgl = new PageLog();
				pgl.type = 2;
				pgl.OriPage = "我要变强";
				pgl.GoalPage = "宠物选择";
				pgl.remark = UiMgr.Self.uId;
				Logment.self.setPageGoto(pgl);
				gameObject.SetActive(false);
				UiMgr.Self.petSelectPanel.OpenPetSelectPanel();
			}
		}

		IEnumerator StartGoBackCapter(goType gt)
		{
			// Flags the game as over and hides every pooled object before loading, so nothing from
			// the level stays visible over the menus.
			Data.self.isGameOver = true;
			Data.self.objectPool.SetHideAll();
			Data.self.uiPool.SetHideAll();
			UiMgr.Self.loadPanel.gameObject.SetActive(true);
			// Waits for the load panel's coroutine to finish before switching panels.
			yield return StartCoroutine(UiMgr.Self.loadPanel.StartLoadScene("Clear"));
			gameObject.SetActive(false);
			UiMgr.Self.GameWinPanelTF.gameObject.SetActive(false);
			switch (gt)
			{
				case goType.RoleUp:
					UiMgr.Self.roleSelectPanel.gameObject.SetActive(true);
					break;
				case goType.WeaponUp:
					UiMgr.Self.weaponupgradePanel.gameObject.SetActive(true);
					break;
				case goType.petUp:
					UiMgr.Self.petSelectPanel.gameObject.SetActive(true);
					break;
			}
			Data.self.SetPlayBgAC(UiMgr.Self.uiBgAudioClip);

		}
		public void closeStrongTF()
		{
			gameObject.SetActive(false);
		}

		void ShowLevel()
		{
			Levels[0].text = "等级 " + Data.self._savePlayers[Data.self.curPlayerI].level.ToString();
			Levels[1].text = "等级 " + Data.self._savePlayers[Data.self.curPlayerI].saveWeapons[(int)Data.self._savePlayers[Data.self.curPlayerI].weaponI].weaponLevel.ToString();
			// A negative savePetI means no pet is chosen; it shows as level 0 instead of indexing
			// savePetLevels.
			if ((int)Data.self.savePetI < 0)
			{
				Levels[2].text = "等级 0";
			}
			else
			{
				Levels[2].text = "等级 " + Data.self.savePetLevels[(int)Data.self.savePetI].ToString();
			}
		}
	}
}
