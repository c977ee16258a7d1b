/*
 * Drives a row of daily login reward buttons. Each child of this object is a button, and that
 * button's own first child is a "claimed" marker. Progress lives in two saved values on Data.self:
 * saveGotAwardNum is the number of slots claimed, which is also the index of the next claimable
 * slot, and saveGotAwardDay is the day of year of the last claim. On enable the markers are synced
 * to that count, and a copy of LightTF highlights the next slot when it can be claimed. Clicking a
 * slot goes through GetAward, which grants that slot's reward, saves, and hides the seven panel.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;
using System;
using RoleSelect;

public class GetBtns : MonoBehaviour
{
    Button[] btns;
    Transform[] GotTF;
    public Transform LightTF;
    Transform LightClone;
    [SerializeField]
    Vector3[] OriPos;
    void Awake()
    {
        int l = transform.childCount;
        btns = new Button[l];
        GotTF = new Transform[l];
        for (int i = 0; i < l; i++)
        {
            // Per-iteration copy: the for loop shares i across iterations, so capturing i directly
            // would hand every listener the final count instead of its own index.
            int tem = i;
            btns[tem] = transform.GetChild(tem).GetComponent<Button>();
            GotTF[tem] = btns[tem].transform.GetChild(0);
            btns[tem].onClick.AddListener(()=>
            {
                GetAward(tem);
            }
            );
        }
    }
    void OnEnable()
    {
        ShowGotTF();
        ShowLight();
    }
    void OnDisable()
    {
        if (LightClone)
            GameObject.Destroy(LightClone.gameObject);
    }
    void ShowLight()
    {
        // Slots run 0 to 6, so a count of 7 or more means every slot is claimed and no highlight
        // is made; index 6 needs at least seven button children.
        int index = (int)Data.self.saveGotAwardNum;
        if(index <= 6)
        {
            // Same claim rule as GetAward: the day of year must differ from the stored one, except
            // for the very first slot, which is claimable at once.
            if (DateTime.Now.DayOfYear != Data.self.saveGotAwardDay || index == 0)
            {
                LightClone = GameObject.Instantiate(LightTF) as Transform;
                LightClone.SetParent(btns[index].transform, false);
                UiDepth.self.SetChangeRendersDepth(UiMgr.Self.seven.GetComponent<RectTransform>(), LightClone.GetComponentsInChildren<Renderer>(true));
                // OriPos[0] serves the first six slots and OriPos[1] the last one, so the
                // inspector array needs two entries.
                if (index < 6)
                {
                    LightClone.GetComponent<LightMove>().OriPos = OriPos[0];
                }
                else
                {
                    LightClone.GetComponent<LightMove>().OriPos = OriPos[1];
                }
                LightClone.GetComponent<LightMove>().ShowLight();
            }
        }
    }
    void ShowGotTF()                    //显示领取完成标识
    {
        // Example: with a count of 3, markers 0 to 2 are shown and every later marker is hidden.
        for (int i = 0; i < (int)Data.self.saveGotAwardNum; i++)
            GotTF[i].gameObject.SetActive(true);
        for (int i =(int) Data.self.saveGotAwardNum; i < GotTF.Length; i++)
            GotTF[i].gameObject.SetActive(false);
    }
    void GetAward(int i)
    {
        // Only the slot equal to the claimed count can be taken; with a count of 2, slot 1 reports
        // already claimed and slot 3 reports too few login days.
        if (i < (int)Data.self.saveGotAwardNum)                    //已领取
            UiMgr.Self.tipPanel.SetTip("奖励已领取");
        else if (i > (int)Data.self.saveGotAwardNum)               //未领取
            UiMgr.Self.tipPanel.SetTip("登录日期不足，无法领取");
        else                                                        //能领取
        {
            if (DateTime.Now.DayOfYear != Data.self.saveGotAwardDay || i == 0)
            {
                // Day and count are updated before the reward is granted so the single save below
                // stores progress and reward together.
                Data.self.saveGotAwardDay = DateTime.Now.DayOfYear;
                Data.self.saveGotAwardNum++;
                switch (i)
                {
                    case 0:
                        Data.self.saveCoin += 1000;
                        UiMgr.Self.achievePanel.showSendAchieve(achieveType.Coin, 1000);
                        break;
                    case 1:
                        Data.self.saveDiamond += 80;
                        UiMgr.Self.achievePanel.showSendAchieve(achieveType.Diamond, 80);
                        break;
                    case 2:
                        Data.self.saveCoin += 2000; 
                        UiMgr.Self.achievePanel.showSendAchieve(achieveType.Coin, 2000);
                        break;
                    case 3:
                        Data.self.savePetFood += 100;
                        UiMgr.Self.achievePanel.showSendAchieve(achieveType.PetFood, 100);
                        break;
                    case 4:
                        Data.self.saveDiamond += 120;
                        UiMgr.Self.achievePanel.showSendAchieve(achieveType.Diamond, 120);
                        break;
                    case 5:
                        Data.self.saveCoin += 5000; 
                        UiMgr.Self.achievePanel.showSendAchieve(achieveType.Coin, 5000);
                        break;
                    case 6:
                        //寻宝鼠
                        if (Data.self._savePlayers[2].level <= 0)
                        {
                            Data.self._savePlayers[2].level = 1;
                        }
                        if (UiMgr.Self.roleSelectPanel.gameObject.activeSelf)
                            UiMgr.Self.roleSelectPanel.playerMove.ShowRole(2);
                        UiMgr.Self.achievePanel.showSendAchieve(achieveType.Player,0, 0, 1);
                        break;
                    default:
                        break;
                }
                // Saves once after the switch, then closes the panel and the reward popup.
                Data.self.SetSaveData();
                UiMgr.Self.seven.gameObject.SetActive(false);
                UiMgr.Self.achievePanel.hideAchieve();
            }
            else
            {
                UiMgr.Self.tipPanel.SetTip("登录日期不足，无法领取");
            }
        }
    }
}
