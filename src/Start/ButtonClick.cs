/*
 * Drives the start screen's menu buttons. Awake binds each button to a handler, and the settings
 * button folds a column of child buttons in and out with DOTween while rotating its icon. The
 * music button turns the background, effect and speech volumes between 0 and 1 together, swaps the
 * on/off icons and saves the choice through Data.self. Most handlers also play UI click clip index
 * 1.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Start
{
	public class ButtonClick : MonoBehaviour
	{
		public RectTransform buttonFather;
		public RectTransform setIma;
		public Image BgAudioToOn;
		public Image BgAudioToOff;

		public Button MoreGamebtn;
		public Button Musicbtn;
		public Button Aboutbtn;
		public Button Helpbtn;
		public Button Cdkeybtn;
		public Button Settingbtn;

		/// <summary>
		/// True while the child buttons are spread out; Setting flips it and OnDisable resets it to
		/// folded.
		/// </summary>
		private bool ishow = false;
		// 创建时间间隔
		public float intervalCreatTime = 0.2f;

		void Start()
		{
			// Off Android, the More Games button keeps whatever active state the scene gave it.
			if (Application.platform == RuntimePlatform.Android)
			{
				if (Payment.self.GetIsMoreGame())
				{
					MoreGamebtn.gameObject.SetActive(true);
				}
				else
				{
					MoreGamebtn.gameObject.SetActive(false);
				}
			}
		}
		void Update()
		{

		}
		void Awake()
		{
			MoreGamebtn.onClick.AddListener(SetMoreGame);
			Musicbtn.onClick.AddListener(SetBgAudio);
			Aboutbtn.onClick.AddListener(showAbout);
			Helpbtn.onClick.AddListener(showHelpPanel);
			Cdkeybtn.onClick.AddListener(showCdKeyPanel);
			Settingbtn.onClick.AddListener(Setting);
			// Applies the saved music flag at load, so volumes and icons start in step with the
			// save.
			refreshAudio(Data.self.saveIsMusic);
		}

		private void SetMoreGame()
		{
			Payment.self.SetMoreGame();
			Data.self.SetPlayEffectAC(UiMgr.Self.uiBtnAudioClip[1]);
		}

		private void showAbout()
		{
			Data.self.SetPlayEffectAC(UiMgr.Self.uiBtnAudioClip[1]);
			UiMgr.Self.startPanel.AboutPanel.gameObject.SetActive(true);
			
		}

		private void showHelpPanel()
		{ 
			Data.self.SetPlayEffectAC(UiMgr.Self.uiBtnAudioClip[1]);
			UiMgr.Self.startPanel.HelpPanel.gameObject.SetActive(true);
			
		}


		private void showCdKeyPanel()
		{
			Data.self.SetPlayEffectAC(UiMgr.Self.uiBtnAudioClip[1]);
			UiMgr.Self.startPanel.CdKeyPanel.gameObject.SetActive(true);
			
		}


		//首页点击活动时获取数据
		private void getPublicMessage()
		{
			AldeniaManager.self.setActivityUI(0, (int)Data.self.saveDayPayRmbNum, (int)Data.self.saveAllPayRmbNum, (int)Data.self.savePassChapterI + 1,
				((Data.self.curPlayerI == 0) ? 7 : 8).ToString() + "_1_" + Data.self._savePlayers[Data.self.curPlayerI].level.ToString() + ",3_" + Data.self.saveBeStrongNum.ToString()+"_0");
			AldeniaManager.self.getAcyivityUI();
		}

		private void Setting()
		{
			if (!ishow)
			{
				buttonMove(true);
				ishow = true;
				setIma.DORotate(new Vector3(0, 0, -90), intervalCreatTime);
			}
			else
			{
				setIma.DORotate(new Vector3(0, 0, 0), intervalCreatTime);
				buttonMove(false);
				ishow = false;
			}
			Data.self.SetPlayEffectAC(UiMgr.Self.uiBtnAudioClip[1]);
		}

		private void buttonMove(bool b)
		{
			// When spreading, child i moves to y = -(i+1)*75, so children 0, 1 and 2 land at -75,
			// -150 and -225. Folding sends every child back to the origin. Each tween runs for
			// intervalCreatTime seconds.
			for (int i = 0; i < buttonFather.childCount; i++)
			{
				if (b)
				{
					float y = -(i + 1) * 75;
					buttonFather.GetChild(i).GetComponent<RectTransform>().DOAnchorPos3D(new Vector3(0, y, 0), intervalCreatTime);				
				}
				else
				{
					buttonFather.GetChild(i).GetComponent<RectTransform>().DOAnchorPos3D(new Vector3(0, 0, 0), intervalCreatTime);
				}
			}
		}

		public void refreshAudio(bool open)
		{
			if (open)
			{
				Data.self.SetBgAudioVolume(1);
				Data.self.SetEffectAudioVolume(1);
				Data.self.SetSpeakAudioVolume(1);
				BgAudioToOn.gameObject.SetActive(true);
				BgAudioToOff.gameObject.SetActive(false);
			}
			else
			{
				Data.self.SetBgAudioVolume(0);
				Data.self.SetEffectAudioVolume(0);
				Data.self.SetSpeakAudioVolume(0);
				BgAudioToOn.gameObject.SetActive(false);
				BgAudioToOff.gameObject.SetActive(true);
			}
		}
		void SetBgAudio()
		{
			// The background source's volume stands in for the on/off state, so any nonzero volume
			// counts as on and a press turns everything off.
			if (Data.self.bgAS.volume == 0)
			{
				refreshAudio(true);
				Data.self.saveIsMusic = true;
			}
			else
			{
				refreshAudio(false);
				Data.self.saveIsMusic = false;
			}
			// Persists saveIsMusic so the next Awake restores the same state.
			Data.self.SetSaveData();
		}


		void OnDisable()
		{
			// Resets the menu to folded, so the panel reopens closed however it was left.
			buttonMove(false);
			ishow = false;
			setIma.DORotate(new Vector3(0, 0, 0), intervalCreatTime);
		}
	}
}
