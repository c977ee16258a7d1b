public class ConsumeLog 
{
    /// <summary>
    /// 商品ID
    /// </summary>
	public int  itemID;

    /// <summary>
    /// 当前关卡
    /// </summary>
	public int capterLevel;

    /// <summary>
    /// 最大关卡
    /// </summary>
	public int capterMaxLevel;

    /// <summary>
    /// 卡牌数量
    /// </summary>
	public int  ConsumeCardNum;

    /// <summary>
    /// 钻石数量
    /// </summary>
	public int  consumeDiamond;

    /// <summary>
    /// 消耗道具
    /// </summary>
	public string consumeItem;

    /// <summary>
    /// 界面来源
    /// </summary>
	public int uiPos;

    public ConsumeLog()
    {
    }

    /// <summary>
    /// 接受
    /// </summary>
    /// <param name="ItemId">Item identifier.</param>
    /// <param name="consumeCardNum">Consume card number.</param>
    /// <param name="ConsumeNum">Consume number.</param>
    /// <param name="ConsumeType">Consume item type.</param>
    /// <param name="ConsumeItemId">Consume item identifier.</param>
    /// <param name="ConsumeItemLevel">Consume item level.</param>
    public ConsumeLog(int ItemId,int consumeCardNum,int ConsumeNum,int ConsumeType,int ConsumeItemId,int ConsumeItemLevel)
    {
        // petLevel is 0 when no pet is chosen, i.e. savePetI is negative.
        int petLevel = (int)Data.self.savePetI >= 0 ? Data.self.savePetLevels[(int)Data.self.savePetI] : 0;
        itemID = ItemId;
        // Chapters are sent counting from 1; -9999 marks an event outside the game panel.
        capterLevel = UiMgr.Self.gamePanel.gameObject.activeSelf ? Data.self.curChapterI + 1 : -9999;
        capterMaxLevel = Data.self.GetMaxUnlockChapterI() + 1;
        ConsumeCardNum = consumeCardNum;
        consumeDiamond = ConsumeNum;
        // The consume string joins type, id, level, pet level, hero level and a fixed 1 with
        // underscores, e.g. "2_5_3_0_7_1".
        consumeItem = ConsumeType + "_" + ConsumeItemId + "_" + ConsumeItemLevel + "_"
            + petLevel + "_" + (Data.self._savePlayers[Data.self.curPlayerI].level) + "_1";
        // The source is the last entry of UiPos, which must not be empty.
        uiPos = (int)UiMgr.Self.UiPos[UiMgr.Self.UiPos.Count - 1];
    }
}
