//生物当前的Debuff（0 为无）
public enum DeBuff
{
	Null,
	Firing,
	Forzen,
	Arp,
}

//受击特效类型（对应 Data.HurtEffects）
public enum hurtEffectType
{
	Normal,
	none,
}

//生物类型（对应 Data.BiontDebuffNums）
public enum BiontType
{
	Player,
	NormalEnemy,
	Boss,
}

//当前游戏模式：跑酷、房间战斗、飞行、跳跃
public enum GameMode
{
	Run,
	Attack,
	Fly,
	Jump,
}

//章节模式（Player 以 0 判断主线）
public enum ChapterMode
{
	Main = 0,
}

//二次确认框类型
public enum secondSureType
{
	Gold,
	Diamond,
	Shield,
	Strength,
}

//奖励弹框的物品类型，顺序同 AchievePanel.AchiveItemTF
public enum achieveType
{
	Coin,
	Diamond,
	Player,
	Weapon,
	Strong,
	Pet,
	PetFood,
	Resurgence,
}

//奖励弹框的动作（作为数量传入，同其他调用的 1）
public enum achieveAction
{
	enabealPet = 1,
}

//统计用的界面位置
public enum LogUiPos
{
	start,
	selectRole,
	selectCapter,
	weaponUp,
	pet,
	shopPanel,
	gamePanel,
	dead,
}

//0：道具消费 1：钻石消费 2：金币消费
public enum PurchaseType
{
	Food = 0,
	Diamond = 1,
}

//0：商店 1：boss副本
public enum LogPetSource
{
	Expvoltage = 0,
}

//按钮音效，UiMgr.uiBtnAudioClip 的下标
public enum uiBtnSound
{
	yellow = 0,
}

//角色下标：1 香橙，2 土豪（小果）
public enum Uprotector
{
	小果 = 2,
}

//宠物下标
public enum Upet
{
	橙子 = 3,
}

//数据更新的下载状态
public enum IsDownload
{
	unDownload,
	success,
	fail,
}
