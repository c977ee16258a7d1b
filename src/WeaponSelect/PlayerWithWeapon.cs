/*
 * Shows a clone of the selected player on the weapon select screen. On enable it clones the prefab
 * indexed by Data.self.curPlayerI and shows the weapon list. On disable it destroys the clone,
 * stops the tweens and hides the list. GoNext plays the fly-away effect and, after the 0.8 s move,
 * closes the panel and opens chapter selection.
 */
using UnityEngine;
using DG.Tweening;
using System;

namespace WeaponSelect
{
	public class PlayerWithWeapon : MonoBehaviour
	{
		//玩家分身
		[NonSerialized]
		public Transform RoleClone;

		/// <summary>
		/// Points to the most recently awakened instance.
		/// </summary>
		static public PlayerWithWeapon self;

		void Awake ()
		{
			self = this;
		}

		void OnEnable ()
		{
			CloneRoles ();			
			UiMgr.Self.weaponSelectPanel.weapons.gameObject.SetActive (true);
		}
		/// <summary>
		/// 克隆玩家分身
		/// </summary>
		public void CloneRoles ()
		{
			// The old clone is destroyed first, so at most one clone exists.
			if (RoleClone) {
				Destroy (RoleClone.gameObject);
			}
			RoleClone = Instantiate (UiMgr.Self.RolesPre [Data.self.curPlayerI]) as Transform;
			RoleClone.SetParent (transform.GetChild (0), false);
			//调整深度
			UiDepth.self.SetChangeRendersDepth (UiMgr.Self.weaponSelectPanel.GetComponent<RectTransform> (), RoleClone.GetComponentsInChildren<Renderer> (true));
		}

		void OnDisable ()
		{
			if (RoleClone) {
				Destroy (RoleClone.gameObject);
			}
			GetComponent<RectTransform> ().DOKill ();
			UiMgr.Self.weaponSelectPanel.weapons.gameObject.SetActive (false);
		}

		public void GoNext ()
		{
			UiMgr.Self.weaponSelectPanel.DestoryParticle = true;
			//显示角色与剑的组合
			RoleClone.GetComponent<UIPlayers> ().ShowWeapon ((int)Data.self._savePlayers [Data.self.curPlayerI].weaponI);
			//播放飞走效果
			RoleClone.GetComponent<UIPlayers>().ShowFlyChange();
			Data.self.SetPlayEffectAC(UiMgr.Self.weaponSelectPanel.FlyAudio);
			RoleClone.GetComponent<UIPlayers> ().ShowEffect (1, true);
			RoleClone.GetComponent<UIPlayers> ().ShowWing (false);
			// The panel change waits for the tween's OnComplete, so chapter selection only opens
			// after the clone has flown off.
			RoleClone.DOMoveX (25, 0.8f).OnComplete (() => {
				UiMgr.Self.weaponSelectPanel.gameObject.SetActive (false);
				//显示选关
				UiMgr.Self.CapterPanelTF.capterTF.goSelectChapter();
			});
		}
	}

}
