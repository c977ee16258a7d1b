/*
 * A button that, before the gift behind saveXiangchengBag is owned, logs the page it was pressed
 * from and opens XCPanel. Once the gift is owned, it shows its bought marker while the mall is
 * open and otherwise hides itself.
 */
using UnityEngine;
using UnityEngine.UI;
public class XCBtn : MonoBehaviour
{
	private Button ThisBtn;
    /// <summary>
    /// 已购买
    /// </summary>
	public GameObject Buied;

	void Awake ()
	{
		ThisBtn = GetComponent<Button>();
		ThisBtn.onClick.AddListener(OpenXCPanel);
	}
	
	void Update ()
	{
		if(Data.self.saveXiangchengBag)
		{
            if (UiMgr.Self.mallCenter.gameObject.activeSelf)
            {
                if (Buied && !Buied.activeSelf)
                {
                    Buied.SetActive(true);
                }
            }
            else
            {
                gameObject.SetActive(false);
            }
		}
		else if (Buied && Buied.activeSelf)
        {
            Buied.SetActive(false);
        }
	}
	
	private void OpenXCPanel()
	{
		if(!Data.self.saveXiangchengBag)
		{
            PageLog pl = new PageLog();
            pl.type = 2;
            // Only the mall and chapter panels set OriPage; from anywhere else it stays unset.
            if (UiMgr.Self.mallCenter.gameObject.activeSelf)
            {
                pl.OriPage = "商店界面";
            }
            else if (UiMgr.Self.CapterPanelTF.gameObject.activeSelf)
            {
                pl.OriPage = "选关界面";
            }
            pl.GoalPage = "香橙王者礼包";
            pl.remark = UiMgr.Self.uId;
            Logment.self.setPageGoto(pl);
            UiMgr.Self.xcPanel.gameObject.SetActive(true);
		}
	}
}
