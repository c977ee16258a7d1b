public class ChargeLog
{
    /// <summary>
    /// 消费价格
    /// </summary>
	public float chargeCnt;
    
    /// <summary>
    /// sdkid
    /// </summary>
	public int sdkId;

    /// <summary>
    /// 当前关卡
    /// </summary>
	public int capterLevel;

    /// <summary>
    /// 最大关卡
    /// </summary>
	public int capterMaxLevel;

    /// <summary>
    /// 商品信息
    /// </summary>
	public string consumeItem;

    /// <summary>
    /// 界面来源
    /// </summary>
	public int uiPos;

    public ChargeLog()
    {
    }

    /// <summary>
    /// 构造
    /// </summary>
    /// <param name="SdkId"></param>
    /// <param name="level"></param>
    public ChargeLog(int SdkId,int level = 0)
    {
        int petLevel = (int)Data.self.savePetI >= 0 ? Data.self.savePetLevels[(int)Data.self.savePetI] : 0;
        chargeCnt = ReadData.self.DicData[SdkId].Price;
        sdkId = SdkId;
        capterLevel = UiMgr.Self.gamePanel.gameObject.activeSelf ? Data.self.curChapterI + 1 : -9999;
        capterMaxLevel = Data.self.GetMaxUnlockChapterI() + 1;
        // The format is the same as in ConsumeLog, with a leading type of 1.
        consumeItem = "1_" + ReadData.self.DicData[SdkId].ItemId + "_"
            + level + "_" + petLevel + "_" + (Data.self._savePlayers[Data.self.curPlayerI].level) + "_1";
        uiPos = (int)UiMgr.Self.UiPos[UiMgr.Self.UiPos.Count - 1];
    }
}
