/*
 * A button that opens the bag purchase panel and, every frame, reflects whether saveXiaoguoBag is
 * set.
 */
using UnityEngine;
using UnityEngine.UI;

public class XGBtn : MonoBehaviour {
	private Button ThisBtn;
	public GameObject Buied;
	void Awake () {
		this.ThisBtn = this.GetComponent<Button> ();
		this.ThisBtn.onClick.AddListener (this.OpenXGPanel);
	}
    void Update()
    {
        // Once the bag is bought, the Buied marker shows while the mall is open, and outside the
        // mall the button hides itself. Before purchase, the marker is kept hidden.
        if (Data.self.saveXiaoguoBag)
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
                this.gameObject.SetActive(false);
            }
        }
        else {
            if (Buied && Buied.activeSelf)
            {
                Buied.SetActive(false);
            }
        }
    }
    void OpenXGPanel()
    {
        // Clicks after purchase do nothing. Otherwise a page visit is logged, with an origin page
        // set only when the panel is opened from the mall.
        if (!Data.self.saveXiaoguoBag)
        {
            PageLog pageLog = new PageLog();
            pageLog.type = 2;
            if (UiMgr.Self.mallCenter.gameObject.activeSelf)
            {
                pageLog.OriPage = "商店界面";
            }
            pageLog.GoalPage = "小果土豪礼包";
            pageLog.remark = UiMgr.Self.uId;
            Logment.self.setPageGoto(pageLog);

            UiMgr.Self.xgPanel.gameObject.SetActive(true);
        }
    }
}
