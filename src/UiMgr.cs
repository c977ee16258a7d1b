/*
 * Acts as a persistent singleton hub for the menus. It holds editor-set cost and stat tables,
 * references to the panels, audio clips and dialogue, and computes each character's stats and
 * fighting power from the saved levels, weapon and pet data in Data.self. Its Update runs an
 * Escape-key back stack that panels push to and pop from, turns multi-touch off outside active
 * play, and refills stamina over real time. It also draws numbers with digit sprites, spawns role
 * and fruit models under UI elements, and starts level loading through a coroutine.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using CodeStage.AntiCheat.ObscuredTypes;

public class UiMgr : MonoBehaviour
{
    public enum NumSpriteEnum { Yellow, Red, White, Green }
    public PlayerWeaponCost[] playerWeaponCosts;
    public upPetNeedCost[] upPetCost;
    [System.Serializable]
    public class savaData
    {
        public int curHp;
      public  float damage;
      public float defense;
      public float arp;
      public float critical;
      public float curSkillHurt;
      public int FightingPower;
    }
    [System.NonSerialized]
    public savaData[] playerStats = new savaData[3];
    /// <summary>
    /// A stack of back handlers: panels add their Back on enable and remove the last entry on
    /// disable, and Escape calls the last one, so panels must close in reverse order of opening.
    /// </summary>
    public List<System.Action> PanelAction = new List<Action>();
    [System.Serializable]
    public class upNeedCost
    {
       public int CoinBase;
       public int CoinAddWithLevel;
		public int advanceNeedJewel;
		//每次一键进阶所需钻石最大值
		public int oneKeyAdvanceNeedJewel;
    }
    [System.Serializable]
    public class upCost
    {
        public upNeedCost[] Cost;
    }
    //武器升级、进阶花费
    public upCost[] weaponUpCost;

    [System.Serializable]
    public class playerProperty
    {
      public  float maxDefenseBase;
      public float DefenseAddWithLevel;

      public float maxSkillHurtBase;
      public float SkillHurtAddWithLevel;
      public weaponProperty[] WeaponProperty;
      public float powerCoeffi;
      public int RoleMaxlevel;

    }
    [System.Serializable]
    public class weaponProperty
    {
        public float arpBase;
        public float arpAddWithLevel;
    }
    public playerProperty[] PlayerProperty;
    #region  Panel
    public static UiMgr Self;
    public Camera UICamera;
    public Sprite[] YellowNumSprites;
    public Sprite[] RedNumSprites;
    public Sprite[] WhiteNumSprites;
    public Sprite[] GreenNumSprites;
    public RoleSelect.RoleSelectPanel roleSelectPanel;
    public WeaponSelect.WeaponSelectPanel weaponSelectPanel;
    public Weaponupgrade.WeaponupgradePanel weaponupgradePanel;
    public PetSelect.PetSelectPanel petSelectPanel;
    public Strong.StrongPanel strongPanel;
    public Mall.MallCenter mallCenter;
	public MaoPanel maoPanel;
	public XGPanel xgPanel;
    public PetBagPanel petBagPanel;
    public XCPanel xcPanel;
    public VIPPanel vipPanel;
    public GamePanel gamePanel;
    public Transform DeadPanelTF;
    public CapterPanel.CapterPanel CapterPanelTF;
    public TeachPanel teachPanel;
    public Start.StartPanel startPanel;
    public Seven seven;
    public LoadPanel loadPanel;
    public UpPanel upSuccessPanel;
    public AchievePanel achievePanel;
    public SecondSure secondSurePanel;
    public TipPanel tipPanel;
    public TimeLimit timeLimit;
    public TipMessage tipMessage;
    public RecommdItem recommdItemPanel;
    public WinPanel.WinPanel GameWinPanelTF;
    #endregion
    public Transform[] RolesPre;
    public Transform[] FruitPre;

    #region 角色所有武器
    [System.Serializable]
    public class Weapon
    {
        public Transform[] Weapons;
    }
    #endregion
    #region 声音
    public AudioClip uiBgAudioClip;
    public AudioClip gameBgAudioClip;
    public AudioClip[] uiBtnAudioClip;
    public AudioClip uiBackBtnAudioClip;
    public AudioClip upGradeAudioClip;
    public AudioClip gameWinAudioClip;
    public AudioClip[] petAudioClip;
    public AudioClip[] FruitAudioClip;
    [System.Serializable]
    public class SkillAudio
    {
        public AudioClip[] audioClips;
    }
    public SkillAudio[] skillAudios;
    public AudioClip BeforeUpgradeAudioClip;
    public AudioClip BagAudioClip;
    public AudioClip SelectRoleAudioClip;
    public AudioClip UseSkillAudioClip;
    public AudioClip SelectAudioClip;



    #endregion

    #region 公用变量
    [System.NonSerialized]
    public bool isShowBanners = false;
	[System.NonSerialized]
	public bool isMobile = false;
	[System.NonSerialized]
	public bool isFromStrong = false;
    [System.NonSerialized]
    public bool isFromWinPanel = false;
    #endregion
    /// <summary>
    /// 宠物Pre
    /// </summary>
    public GameObject[] petPrefs;
    #region 角色台词
    public enum SpeakerEnum
    {
        BoLuoMeiZi,
        BoLuoZhanBao,
        XiangChengZhanBao,
        HuoLongGuo
    }
    [System.Serializable]
    public class WordWithEnum
    {
        public SpeakerEnum speaker;
        [TextArea(1, 2)]
        public string word;
    }
    [System.Serializable]
    public class dialogue
    {
        public WordWithEnum[] start;
        public WordWithEnum[] end;
        public WordWithEnum[] boss;
        public WordWithEnum[] trigger;
    }
    public enum DialogueEnum
    {
        StartDia,
        EndDia,
        BossDia,
        TriggerDia
    }

    public dialogue[] PlayerDialogues;
    #endregion
    #region  是否游戏暂停

    private int PauseNum = 0;
    /// <summary>
    /// 暂停？
    /// </summary>
    [System.NonSerialized]
	public  bool isGamePause;

	/// <summary>
	/// 保存三个角色的旧战力
	/// </summary>
	[System.NonSerialized]
	public float[] playerOldPower;
	#endregion
	/// <summary>
    /// 武器升级花费
    /// </summary>
    [System.Serializable]
	public class OneWeaponCost
	{
		/// <summary>
		/// 金币消耗
		/// </summary>
		public int[] UpgradeCosts;
	}
	/// <summary>
	/// 角色武器
	/// </summary>
	[System.Serializable]
	public class PlayerWeaponCost
	{
		public OneWeaponCost[] oneWeaponCosts;
	}

	[System.NonSerialized]
	public string uId;

    void Awake()
    {
        // The object survives scene loads, and Self is how the other scripts reach it.
        DontDestroyOnLoad(gameObject);
        Self = this;
        for (int i = 0; i < playerStats.Length; i++)
        {
            playerStats[i] = new savaData();
        }
        // Stats are computed before the snapshot below, so playerOldPower starts equal to the
        // current fighting power.
        setFightingPower();
        playerOldPower = new float[playerStats.Length];
        for (int i = 0; i < playerStats.Length; i++)
        {
            playerOldPower[i] = playerStats[i].FightingPower;
        }
    }
    public void setFightingPower()
    {
        for (int i = 0; i < playerStats.Length; i++)
        {
            // Hp is base plus level times per-level gain, plus pet hp; damage and critical come
            // from the equipped weapon at its own level plus pets; defense and skill hurt come
            // from PlayerProperty at the character level; arp comes from the weapon alone.
            int tempLevel = Data.self._savePlayers[i].level;
            int tempHpAdd = Data.self.players[i].maxHpAddWithLevel;
            playerStats[i].curHp = Data.self.players[i].maxHpBase + tempLevel * tempHpAdd;
            float[] WeaponPro = getWeaponProperty(i, Data.self._savePlayers[i].weaponI, Data.self._savePlayers[i].saveWeapons[Data.self._savePlayers[i].weaponI].weaponLevel,false);
            // The pet totals do not depend on the character index, so every character gets the
            // same pet bonus.
            float[] petPro = getAllPetPrperty(false);
            playerStats[i].curHp += (int)petPro[0];
            playerStats[i].damage = WeaponPro[0] + petPro[1];
            playerStats[i].critical = WeaponPro[1] + petPro[2];
            playerStats[i].defense = PlayerProperty[i].maxDefenseBase + tempLevel * PlayerProperty[i].DefenseAddWithLevel + petPro[3];
            playerStats[i].curSkillHurt = PlayerProperty[i].maxSkillHurtBase + tempLevel * PlayerProperty[i].SkillHurtAddWithLevel;
            playerStats[i].arp = WeaponPro[2];
            // Half the hp plus damage, defense and arp, times the character coefficient, truncated
            // to int. For example, hp 1000, damage 200, defense 50, arp 30 and coefficient 1.2
            // gives (500+200+50+30)*1.2 = 936. Critical and skill hurt do not count.
            playerStats[i].FightingPower =(int)(((playerStats[i].curHp * 0.5f + playerStats[i].damage + playerStats[i].defense + playerStats[i].arp) ) * PlayerProperty[i].powerCoeffi);
        }
    }
    /// <summary>
    /// 计算武器属性
    /// </summary>
    /// <param name="playerI"></param>
    /// <param name="selectWeaponNum"></param>
    /// <param name="tempLvl"></param>
    /// <returns></returns>
    public float[] getWeaponProperty(int playerI,int selectWeaponNum,int tempLvl,bool isShowUI)
    {
        float attack = 0;
        float critRate = 0;
        float arp = 0;
        // The level is folded into steps 0 to 4: level 1 gives 0, level 5 gives 4, level 6 wraps
        // to 0 and level 7 gives 1. Level 0 gives -1, because the C# remainder keeps the sign of
        // the dividend.
        tempLvl = ((tempLvl - 1) % 5);
        //计算攻击力
        int attackBase = Data.self.players[playerI].weapons[selectWeaponNum].attackBase;
        int attackAdd = Data.self.players[playerI].weapons[selectWeaponNum].attackAddWithLevel;
        attack = attackBase + attackAdd * tempLvl;
        //计算暴击率
        float critRateBase = Data.self.players[playerI].weapons[selectWeaponNum].critRateBase;
        float critRateAdd = Data.self.players[playerI].weapons[selectWeaponNum].critRateAddWithLevel;
        critRate = critRateBase + critRateAdd * tempLvl;
        // With isShowUI the rate is scaled by 1000 for display, while setFightingPower passes
        // false.
        if (isShowUI)
            critRate *= 1000;
        arp = PlayerProperty[playerI].WeaponProperty[selectWeaponNum].arpBase + tempLvl * PlayerProperty[playerI].WeaponProperty[selectWeaponNum].arpAddWithLevel;
        // The order is attack, critical rate, arp, which setFightingPower reads as indexes 0, 1
        // and 2.
        return new float[] { attack, critRate,arp };
    }
	/// <summary>
	/// 计算所有宠物属性
	/// </summary>
	/// <param name="isShowUI"></param>
	/// <returns></returns>
	public float[] getAllPetPrperty(bool isShowUI)
	{
		// Sums, index by index, every pet in Data.self.pets at its saved level; getPetProperty is
		// called once per component, so four times per pet.
		float[] PePro = new float[4];
		for (int i = 0; i < Data.self.pets.Length; i++)
		{
			for (int j = 0; j < 4; j++)
			{
				PePro[j] += getPetProperty(i, Data.self.savePetLevels[i], isShowUI)[j];
			}
		}
		return PePro;
	}
	/// <summary>
	/// 获取宠物属性
	/// </summary>
	/// <param name="petI"></param>
	/// <param name="tlevel"></param>
	/// <param name="isShowUI"></param>
	/// <returns></returns>
    public float[] getPetProperty(int petI,int tlevel,bool isShowUI) {
        // A pet at level 0 or below adds nothing.
        if (tlevel <= 0)
        {
            return new float[4] { 0, 0, 0, 0 };
        }
        float maxHp = 0;
        float attack = 0;
        float defense = 0;
        float critical = 0;
       for (int i = 0, j = Data.self.pets[petI].buffs.Length; i < j; i++)
        {
            float numBase = Data.self.pets[petI].buffs[i].numBase;
            float numUp= Data. self.pets[petI].buffs[i].numAddWithLevel;
            // Each buff value is base plus level times per-level gain; a later buff of the same
            // type replaces the earlier value instead of adding to it.
            switch (Data.self.pets[petI].buffs[i].type)
            {
                case Buff.Type.MaxHp:
                    maxHp = numBase + tlevel * numUp;
                    break;
                case Buff.Type.Attack:
                    attack = numBase + tlevel * numUp;
                    break;
                case Buff.Type.Critical:
                    critical = numBase + tlevel * numUp;
                    if (isShowUI)
                        critical *= 1000;
                    break;
                case Buff.Type.Defense:
                    defense = numBase + tlevel * numUp;
                    break;
            }
        }
        // The order is maxHp, attack, critical, defense, read by setFightingPower as indexes 0 to
        // 3.
        return new float[] { maxHp, attack, critical, defense };
    }
    /// <summary>
    /// 显示图片数字
    /// </summary>
    /// <param name="number"></param>
    /// <param name="images"></param>
    /// <param name="numSpriteEnum"></param>
    /// <param name="isCell"></param>
    /// <param name="isShowZero">是否显示0</param>
    public void SetImageNumber(int number, UnityEngine.UI.Image[] images, NumSpriteEnum numSpriteEnum, bool isCell = false,bool isShowZero = false)
    {
        // Digits are right-aligned into the images by filling from the last image backward, so 507
        // in four images gives 0,5,0,7; digits beyond the image count are dropped.
        int[] valueIndex = new int[images.Length];
        bool isZero = number == 0;
        // Zero forces display so every image gets a zero sprite before the pass below hides all
        // but the last.
        isShowZero = (number == 0)?true: isShowZero;
        for (int i = valueIndex.Length - 1; i >= 0; --i)
        {
            valueIndex[i] = number % 10;
            number /= 10;
        }
        bool isAlreadyShow = false;
        for (int i = 0; i < valueIndex.Length; i++)
        {
            // Leading zeros stay hidden until the first nonzero digit, after which every digit
            // shows, so 0,5,0,7 shows as 507; with isShowZero the leading zeros show too.
            if (valueIndex[i] > 0 || isShowZero|| isAlreadyShow)
            {
                isAlreadyShow = true;

                images[i].sprite = GetnumberSprite(numSpriteEnum, valueIndex[i]);
                // With isCell the image's parent is toggled instead of the image itself.
                if (isCell)
                {
                    images[i].transform.parent.gameObject.SetActive(true);
                }
                else
                {
                    images[i].gameObject.SetActive(true);
                }


            }
            else
            {
                if (isCell)
                {
                    images[i].transform.parent.gameObject.SetActive(false);
                }
                else
                {
                    images[i].gameObject.SetActive(false);
                }
            }
        }

        // For zero, all but the last image are hidden again, so only the final digit stays
        // visible.
        if (isZero)
        {
            for (int i=0;i< images .Length-1; i++)
            {
                if (isCell)
                {
                    images[i].transform.parent.gameObject.SetActive(false);
                }
                else
                {
                    images[i].gameObject.SetActive(false);
                }
            }
        }

    }


    /// <summary>
    /// 获取数字图片
    /// </summary>
    /// <param name="numSpriteType"></param>
    /// <param name="i"></param>
    /// <returns></returns>
    private Sprite GetnumberSprite(NumSpriteEnum numSpriteType, int i)
    {
        switch (numSpriteType)
        {
            // Yellow is also the fallback for any other value; the index must be a digit within
            // the chosen sprite array.
            default: //黄色数字
                return YellowNumSprites[i];
            case NumSpriteEnum.Red://红色数字
                return RedNumSprites[i];
            case NumSpriteEnum.White://白色数字
                return WhiteNumSprites[i];
            case NumSpriteEnum.Green://绿色数字
                return GreenNumSprites[i];
        }


    }
    [System.NonSerialized]
    public List<LogUiPos> UiPos = new List<LogUiPos>();

    private bool curIsMultiTouch = true;

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape does nothing during a tutorial, during a payment, or when no panel has
            // registered a back handler.
            if (!Self.teachPanel.isTeaching && !Payment.self.isPaying && PanelAction.Count > 0)
                PanelAction[PanelAction.Count - 1]();
        }
        // Checked every fifth frame; curIsMultiTouch mirrors the last value set, so the input
        // setting is written only when it changes.
        if (Time.frameCount % 5 == 0)
        {
            if (!gamePanel.gameObject.activeSelf || TimeScale.GetCurIsPause())
            {
                //游戏还未开始或者游戏暂停
                if (curIsMultiTouch)
                {
                    Input.multiTouchEnabled = false;
                    curIsMultiTouch = false;
                }
            }
            else if (!curIsMultiTouch)
            {
                Input.multiTouchEnabled = true;
                curIsMultiTouch = true;
            }
        }
        UpdateStrength();
    }
    //体力更新
    /// <summary>
    /// 更新体力倒计时 5分钟
    /// </summary>
    private void UpdateStrength()
	{
		// Stamina refills only below the cap, which is 40 with VIP and 20 without.
		if ((Data.self.saveIsVip3 && Data.self.saveStrength < 40) ||
			(!Data.self.saveIsVip3 && Data.self.saveStrength < 20))
		{
            // Ticks are 100 ns, so dividing by 10,000,000 gives whole seconds, the same unit as
            // the saved timestamp string.
            NowTime = DateTime.Now.Ticks / 10000000;
			IntervalTime = NowTime - Convert.ToInt64((string) Data.self.saveStrengthAddTm);

			if (IntervalTime >= 300)//开始+1
			{
				// One point per full 300 seconds, so 750 seconds gives 2; the timestamp is reset
				// to now, so the 150 seconds past the last full step are not kept.
				int plusValue = (int)(IntervalTime / 300);
				Data.self.saveStrengthAddTm = NowTime.ToString();
                Data.self.saveStrength = Data.self.saveStrength + plusValue;
				// The new total is clamped to the cap before saving.
				if (Data.self.saveIsVip3)
				{
					if (Data.self.saveStrength > 40)
						Data.self.saveStrength = 40;
				}
				else
				{
					if (Data.self.saveStrength > 20)
						Data.self.saveStrength = 20;
				}
                Data.self.SetSaveData();
			}
		}
	}
    private Transform RoleTF;
    private Transform FruitTF;
    long NowTime;
    long IntervalTime;

    public void goIntoLevel(int level)
    {
        StartCoroutine(StartSelectChapter(level));
    }
    #region 选择关卡
    private IEnumerator StartSelectChapter(int level)
    {
        // Waits for the chapter load to finish before showing the game panel and running the start
        // and second-chapter tutorial checks.
        yield return ChapterMgr.self.SetLoadMainChapter(level);

        Self.gamePanel.gameObject.SetActive(true);
        Self.teachPanel.SetCheckAndNextTeach(TeachPanel.TeachEnum.Start);
        Self.teachPanel.SetCheckAndNextTeach(TeachPanel.TeachEnum.SecondCapter);
    }
    #endregion
    #region 克隆角色
    public Transform CloneRole(int RoleI, Transform RolePos, Transform RTF)
    {
        // RoleTF keeps only the latest clone; the prefab is parented without keeping world
        // position so it takes the slot's local layout.
        RoleTF = Instantiate(RolesPre[RoleI]) as Transform;
        RoleTF.SetParent(RolePos, false);

        // The clone's renderers and the rect of RTF are passed to UiDepth.self so the model's
        // depth is set against that UI element.
        UiDepth.self.SetChangeRendersDepth(RTF.GetComponent<RectTransform>(), RoleTF.GetComponentsInChildren<Renderer>());

        return RoleTF;
    }
    #endregion
    #region 克隆果实
    public Transform CloneFruit(int FruitI, Transform FruitPos, Transform RTF)
    {
        FruitTF = Instantiate(FruitPre[FruitI]) as Transform;
        FruitTF.SetParent(FruitPos, false);
        UiDepth.self.SetChangeRendersDepth(RTF.GetComponent<RectTransform>(), FruitTF.GetComponentsInChildren<Renderer>());
        return FruitTF;
    }
    #endregion
    #region PlayParticleEffects
    /// <summary>
    /// 添加特效控制（忽略全局时间处理）
    /// </summary>
    /// <param name="obj"></param>
    public void SetParticleUnscaleTime(GameObject obj)
    {
        // Null or destroyed objects are skipped; inactive children are included, and a second call
        // adds another component to each particle system.
        if (!obj)
            return;
        ParticleSystem[] ps = obj.GetComponentsInChildren<ParticleSystem>(true);
        for (int i = 0; i < ps.Length; i++)
        {
            ps[i].gameObject.AddComponent<ParticleIgnoreTimeScale>();
        }
    }
    #endregion  

}

/// <summary>
/// 宠物升级花费
/// </summary>
[System.Serializable]
public class upPetNeedCost
{
	//升级金币基础
	public int coinBase;
	//每级升级金币增加额度
	public int coinAddWithLevel;
	//升级能量果实
	public int petFoodBase;
	//进阶钻石基础消耗
	public int diamondBase;
	//悬崖点
	public float costCliff;
	//最大等级
	public int maxLevel;
}
