/*
 * Popup that advertises one pet for purchase. showRecommdItem fills the name, price and skill text
 * for a pet index and shows that pet's model, and OnSure starts the payment. While open, it pauses
 * time and registers OnBack as UiMgr's back action. A successful payment raises the pet's level,
 * makes it both the saved and current pet, spawns it and reports the achievement.
 */
using UnityEngine;
using UnityEngine.UI;
public class RecommdItem : MonoBehaviour
{
    public Text NameText;
    public Text skillText;
    public Text PriceText;
    public GameObject[] Pets;
    int PetI;
    void OnEnable()
    {
        TimeScale.SetPause(true);
        UiMgr.Self.PanelAction.Add(() =>
        {
            OnBack();
        });
    }

    void OnDisable()
    {
        TimeScale.SetPause(false);
        if (UiMgr.Self.PanelAction.Count >= 1)
        {
            UiMgr.Self.PanelAction.RemoveAt(UiMgr.Self.PanelAction.Count - 1);
        }
    }
    void ShowPet(int PetI)
    {
        for (int i = 0; i < Pets.Length; i++)
        {
            Pets[i].SetActive(false);
        }
        Pets[PetI].SetActive(true);
    }
    public void showRecommdItem(int i)
    {
        PetI = i;
        gameObject.SetActive(true);
        NameText.text = ReadData.self.DicData[UiMgr.Self.petSelectPanel.PetSdkId[PetI]].name.ToString();
        PriceText.text = "仅需" + ReadData.self.DicData[UiMgr.Self.petSelectPanel.PetSdkId[PetI]].Price + "元即可获得宠物，专属宠物技能任你使用";
        skillText.text = UiMgr.Self.gamePanel.petSkill[PetI].ToString();
        ShowPet(PetI);

    }
    public void OnSure()
    {
        buyPet();
    }
    public void OnBack()
    {
        gameObject.SetActive(false);
    }



    void buyPet()
    {
        // Time stays paused through the payment, and both the success callback and the second
        // callback resume it.
        TimeScale.SetPause(true);
        int SdkId = UiMgr.Self.petSelectPanel.PetSdkId[PetI];
        Payment.self.SetBuy(SdkId, () =>
        {
            buyPetBack();
            ChargeLog temCharge = new ChargeLog(SdkId, 1);
            Logment.self.setCharge(temCharge);
            TimeScale.SetPause(false);
        }, () =>
        {
            TimeScale.SetPause(false);
        });

    }

    void buyPetBack()
    {
        Data.self.savePetLevels[PetI]++;
        Data.self.savePetI = PetI;
        Data.self.curPetI = PetI;
        Data.self.SetSaveData();
        //召唤宠物
        Instantiate(Data.self.pets[Data.self.savePetI].gameObject);
        //开启成就系统
        UiMgr.Self.achievePanel.showSendAchieve(achieveType.Pet, (int)achieveAction.enabealPet, PetI);
        UiMgr.Self.achievePanel.hideAchieve();
        // Deactivating runs OnDisable, which also resumes time and pops the back action.
        gameObject.SetActive(false);
    }

}
