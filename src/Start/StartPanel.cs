/*
 * The title screen. On enable it records the start position in UiMgr.Self.UiPos, pushes an
 * exit-game callback onto PanelAction and shows the start, settings and close buttons after a 2.5
 * second delay. Start plays the menu music and shows the player ID fetched from AldeniaManager.
 */
using System.Collections;
using UnityEngine;

namespace Start
{
	public class StartPanel : MonoBehaviour
	{
		public ButtonClick buttonClick;
		public Transform AboutPanel;
		public Transform HelpPanel;
		public Transform CdKeyPanel;

		public UnityEngine.UI.Text uidText;

		public Transform StartBtn;
		public Transform SetBtn;
		public Transform CloseBtn;

		void Start()
		{
			Data.self.SetPlayBgAC(UiMgr.Self.uiBgAudioClip);
			UiMgr.Self.uId = AldeniaManager.self.GetUserId();
			uidText.text = "玩家ID：" + UiMgr.Self.uId;
		}

		void Awake()
		{
		}

		void OnEnable()
		{
			StartCoroutine(ShowStart());
			UiMgr.Self.UiPos.Add(LogUiPos.start);
			UiMgr.Self.PanelAction.Add(
				delegate ()
				{
					SetExitGame();
				}
			);
		}

		void OnDisable()
		{
			if (UiMgr.Self.UiPos.Count >= 1)
			{
				UiMgr.Self.UiPos.RemoveAt(UiMgr.Self.UiPos.Count - 1);
			}
			if (UiMgr.Self.PanelAction.Count >= 1)
			{
				UiMgr.Self.PanelAction.RemoveAt(UiMgr.Self.PanelAction.Count - 1);
			}
			// Hiding the buttons here makes each re-enable replay the delayed reveal in ShowStart.
			StartBtn.gameObject.SetActive(false);
			SetBtn.gameObject.SetActive(false);
			CloseBtn.gameObject.SetActive(false);
		}

		IEnumerator ShowStart()
		{
			yield return new WaitForSeconds(2.5f);
			StartBtn.gameObject.SetActive(true);
			SetBtn.gameObject.SetActive(true);
			CloseBtn.gameObject.SetActive(true);
		}
		public void StartGame()
		{
			// Deactivating here runs OnDisable, which pops this panel's UiPos and PanelAction
			// entries.
			gameObject.SetActive(false);
			UiMgr.Self.roleSelectPanel.gameObject.SetActive(true);
			Data.self.SetPlayEffectAC(UiMgr.Self.uiBtnAudioClip[2]);
		}
		public  void SetExitGame()
		{
			Payment.self.ExitGame();
			Data.self.SetPlayEffectAC(UiMgr.Self.uiBackBtnAudioClip);
		}


	}
}
