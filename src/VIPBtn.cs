/*
 * A button that, for players without VIP, logs a page-jump record naming the panel it was pressed
 * from and opens the VIP panel; once VIP is owned it hides itself whenever the mall is closed.
 */
using UnityEngine;
using UnityEngine.UI;
public class VIPBtn : MonoBehaviour
{
	private Button ThisBtn;
	void Awake ()
	{
		ThisBtn = GetComponent<Button>();
		ThisBtn.onClick.AddListener(OpenVIPPanel);
	}
	void Update ()
	{
		if(Data.self.saveIsVip3 && !UiMgr.Self.mallCenter .gameObject.activeSelf)
		{
			gameObject.SetActive(false);
		}
	}
	void OpenVIPPanel()
	{
		if(!Data.self.saveIsVip3)
		{
			// OriPage stays unset when none of the listed panels is active.
			PageLog pl = new PageLog();
			pl.type = 2;
			if(UiMgr.Self.roleSelectPanel.gameObject.activeSelf)
			{
				pl.OriPage = "角色选择";
			}
			else if(UiMgr.Self.weaponSelectPanel.gameObject.activeSelf)
			{
				pl.OriPage = "武器选择";
			}
			else if(UiMgr.Self.weaponupgradePanel.gameObject.activeSelf)
			{
				pl.OriPage = "武器升级";
			}
			else if(UiMgr.Self.petSelectPanel.gameObject.activeSelf)
			{
				pl.OriPage = "宠物选择";
			}
			else if(UiMgr.Self.DeadPanelTF.gameObject.activeSelf)
			{
				pl.OriPage = "死亡界面";
			}
			pl.GoalPage = "尊贵VIP礼包";
			pl.remark = UiMgr.Self .uId;
			Logment.self.setPageGoto(pl);
			UiMgr.Self.vipPanel.gameObject.SetActive(true);
		}
	}
}
