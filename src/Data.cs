/*
 * Holds the game's shared runtime state, the persisted save fields and the audio sources, and is
 * reached through the static self. Awake allocates the save slots, finds the object pool, builds
 * the layer masks, optionally wipes PlayerPrefs, then loads every save field with SetLoadData.
 * SetSaveData writes the same fields back under matching PlayerPrefs keys, so a key renamed in one
 * method must be renamed in the other. SetInitData resets the per-run counters, and the SetUse*
 * methods check a stock before spending it. The log methods read the current run and save fields
 * and hand the results to Logment.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class Data : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so other scripts can only use it once this component has woken.
    /// </summary>
    public static Data self;

    public AudioSource bgAS;
    public AudioSource effectAS;
    public AudioSource speakAS;

    /// <summary>
    /// Looked up in Awake by the scene object name "ObjectPool" rather than being assigned in the
    /// inspector.
    /// </summary>
    [NonSerialized]
    public Pool objectPool;
    public Pool uiPool;

    public UpdateGame updateGame;

    public Player[] players;
    /// <summary>
    /// Indexed by savePetI in SetInitData, so its order must match the pet indices stored in the
    /// save.
    /// </summary>
    public Pet[] pets;

    public NormalWing[] normalWings;

    public GameObject GoldCoinObj;

    public GameObject uiCritHurtNumObj;
    public GameObject uiHurtNumObj;

    public AttackEndlessMgr attackEndlessMgr;

    /// <summary>
    /// Searched by getDebuffEffects, which returns the first entry whose biontType matches.
    /// </summary>
    public BiontDebuffNum[] BiontDebuffNums;

    public HurtEffect[] HurtEffects;

    [NonSerialized]
    public int playerLayer;
    [NonSerialized]
    public int curPetI;
    [NonSerialized]
    public int enemyLayer;
    [NonSerialized]
    public int sceneLayer;
    /// <summary>
    /// Covers both the enemy and scene layers. For example, enemy layer 8 and scene layer 9 give
    /// 256 + 512 = 768.
    /// </summary>
    [NonSerialized]
    public LayerMask playerBullentLayerMask;
    [NonSerialized]
    public LayerMask enemyLayerMask;
    [NonSerialized]
    public LayerMask sceneLayerMask;
    [NonSerialized]
    public LayerMask playerLayerMask;
    [NonSerialized]
    public LayerMask triggerLayerMask;
    [NonSerialized]
    public int curAttackModeEnemyNum;
    [NonSerialized]
    public int curAttackModeBossEnemyNum;

    /// <summary>
    /// Emptied by SetInitData at the start of each run.
    /// </summary>
    [NonSerialized]
    public List<Biont> curAttackModeEnemyBionts = new List<Biont>();

    [NonSerialized]
    public bool isGameWin;
    [NonSerialized]
    public bool isGameOver;

    [NonSerialized]
    public int curPlayerI;
    [NonSerialized]
    public int curKillEnemyNum;

    [NonSerialized]
    public int curEnemyLevelI;
    [NonSerialized]
    public bool isBossChapter;

    [NonSerialized]
    public int curChapterI;
    public GameMode curGameMode;
    public ChapterMode curChapterMode;

    [NonSerialized]
    public int curComboNum;
    [NonSerialized]
    public int curMaxComboNum;

    /// <summary>
    /// Recomputed in SetInitData from the VIP flags and the selected pet's revive skill.
    /// </summary>
    [NonSerialized]
    public int curVipReviveNum;
    [NonSerialized]
    public int curCoinGetNum;
    [NonSerialized]
    public int curReviveNum;
    [NonSerialized]
    public int curUseBeStrongNum;

    //存档
    [NonSerialized]
    public SavePlayer[] _savePlayers = new SavePlayer[4];
    /// <summary>
    /// One entry per playable character; the array holds 4 and Awake creates each one. The level,
    /// weapon choice and wing choice are stored as obscured ints.
    /// </summary>
    [Serializable]
    public class SavePlayer
    {
        public ObscuredInt level;
        public ObscuredInt weaponI;
        public ObscuredInt normalWingI;

        /// <summary>
        /// The array has 4 slots, but its elements start out null; SetLoadData fills in any that
        /// are missing before reading into them.
        /// </summary>
        public WeaponProperty[] saveWeapons = new WeaponProperty[4];
    }
    /// <summary>
    /// Per-weapon saved state. The two flags are persisted as 1 or 0.
    /// </summary>
    [Serializable]
    public class WeaponProperty
    {
        public ObscuredInt weaponLevel;
        public ObscuredInt weaponStageI;
        public ObscuredBool isHave;
        public ObscuredBool isTempUse;
    }

    /// <summary>
    /// Holds 5 wing entries, each created in Awake before SetLoadData reads into it.
    /// </summary>
    [NonSerialized]
    public SaveNormalWing[] saveNormalWings = new SaveNormalWing[5];
    [Serializable]
    public class SaveNormalWing
    {
        public ObscuredInt stageI;
        public ObscuredInt stageLevel;
    }
    [NonSerialized]
    public ObscuredInt saveCoin;
    [NonSerialized]
    public ObscuredInt saveDiamond;

    [NonSerialized]
    public ObscuredInt savePetI;
    [NonSerialized]
    public ObscuredInt savePetFood;
    /// <summary>
    /// Indexed by pet number; savePetI and the revive bonus in SetInitData both read from it.
    /// </summary>
    [NonSerialized]
    public ObscuredInt[] savePetLevels = new ObscuredInt[5];

    [NonSerialized]
    public ObscuredBool saveIsVip0;
    [NonSerialized]
    public ObscuredBool saveIsVip1;
    [NonSerialized]
    public ObscuredBool saveIsVip2;
    [NonSerialized]
    public ObscuredBool saveIsVip3;
    [NonSerialized]
    public ObscuredBool saveYiMao;
    [NonSerialized]
    public ObscuredBool saveXiaoguoBag;
    [NonSerialized]
    public ObscuredBool saveXiangchengBag;
    [NonSerialized]
    public ObscuredBool savePetBag;

    [NonSerialized]
    public ObscuredBool saveIsTeachWeaponSelect;

    [NonSerialized]
    public ObscuredInt[] saveOrderWingDebs = new ObscuredInt[3];

    /// <summary>
    /// Its length of 24 also caps the unlockable chapter index in GetMaxUnlockChapterI. SetDeathLog
    /// reads the entry for the current chapter as achieveStar.
    /// </summary>
    [NonSerialized]
    public ObscuredInt[] saveMissions = new ObscuredInt[24];

    [NonSerialized]
    public ObscuredInt saveGameTeachI;
    [NonSerialized]
    public ObscuredBool saveIsTeachNormalAttack;

    [NonSerialized]
    public ObscuredBool saveIsFirstDead;

    [NonSerialized]
    public ObscuredBool saveIsWeaponUnlock;

    [NonSerialized]
    public ObscuredInt saveBeStrongNum;

    [NonSerialized]
    public ObscuredBool saveIsMusic;

    [NonSerialized]
    public ObscuredBool saveIsLeftHand;

    [NonSerialized]
    public ObscuredBool[] saveIsSkills = new ObscuredBool[3];

    [NonSerialized]
    public ObscuredInt saveEquipPetI;
    [NonSerialized]
    public ObscuredInt saveUpdateVersion;

    [NonSerialized]
    public ObscuredInt saveLastPayDayOfYear = 0;
    [NonSerialized]
    public ObscuredInt saveDayPayRmbNum = 0;
    [NonSerialized]
    public ObscuredInt saveAllPayRmbNum = 0;

    /// <summary>
    /// Loads as -1 when nothing is stored. Awake treats any value of 0 or more as meaning the
    /// tutorial has already been played.
    /// </summary>
    [NonSerialized]
    public ObscuredInt savePassChapterI;
    [NonSerialized]
    public ObscuredBool saveIsShowNewChapter;
    [NonSerialized]
    public ObscuredInt savePayNum;
    [NonSerialized]
    public ObscuredInt saveStrength;
    /// <summary>
    /// Stored as text. When no value is saved, the default is the current DateTime ticks divided by
    /// 10,000,000, which is a count of whole seconds.
    /// </summary>
    [NonSerialized]
    public ObscuredString saveStrengthAddTm;
    [NonSerialized]
    public ObscuredInt saveGotAwardDay;
    [NonSerialized]
    public ObscuredInt saveGotAwardNum;

    public int minNeedUpdateChapterI;
    public int willUpdateVersion;
    [TextArea]
    public string UpdateAddress;

    public AudioClip springAC;
    /// <summary>
    /// Inspector switches read in Awake. isClearData wipes PlayerPrefs before loading, and
    /// isAllChapterPass overrides the loaded pass index.
    /// </summary>
    public Build build;
    [Serializable]
    public class Build
    {
        public bool isClearData;
        public bool isAllChapterPass;
        public bool isDirectStart;
        public bool isWWW;
        public bool is1mao;
    }

    /// <summary>
    /// The save slots must exist before SetLoadData writes into their fields, so they are allocated
    /// first. Clearing data happens before loading, so the load sees only defaults.
    /// </summary>
    void Awake()
    {
        for (int i = 0; i < _savePlayers.Length; i++)
        {
            _savePlayers[i] = new SavePlayer();
        }
        for (int i = 0; i < saveNormalWings.Length; i++)
        {
            saveNormalWings[i] = new SaveNormalWing();
        }
        self = this;
        objectPool = GameObject.Find("ObjectPool").GetComponent<Pool>();

        playerLayer = LayerMask.NameToLayer("Player");
        enemyLayer = LayerMask.NameToLayer("Enemy");
        sceneLayer = LayerMask.NameToLayer("Scene");
        // Each mask sets bit N for layer N; adding the two single-bit values combines the enemy
        // and scene layers.
        playerBullentLayerMask = (1 << enemyLayer) + (1 << sceneLayer);
        sceneLayerMask = (1 << sceneLayer);
        enemyLayerMask = (1 << enemyLayer);
        playerLayerMask = (1 << playerLayer);
        triggerLayerMask = (1 << LayerMask.NameToLayer("Trigger"));

        if (build.isClearData)
        {
            PlayerPrefs.DeleteAll();
            print("存档已删除");
        }
        SetLoadData();

        if (build.isAllChapterPass)
        {
            // Only changes the in-memory value; it reaches PlayerPrefs only if SetSaveData runs
            // later.
            savePassChapterI = 23;
        }
        // On a fresh save the pass index is -1 and the tutorial values loaded from PlayerPrefs are
        // kept. Otherwise the tutorial index is forced to 2 and the normal-attack tutorial is
        // marked done.
        if (savePassChapterI >= 0)//已经玩过一次游戏
        {
            saveGameTeachI = 2;
            saveIsTeachNormalAttack = true;
        }
    }

    /// <summary>
    /// Writes every save field to PlayerPrefs. Booleans go in as 1 or 0, and keys are built from
    /// indices; for example, player 2, weapon 3, level becomes "Player2SaveWeaponI3Level". It
    /// relies on every saveWeapons element being non-null, which SetLoadData ensures.
    /// </summary>
    public void SetSaveData()
    {
        for (int i = 0; i < _savePlayers.Length; i++)
        {
            PlayerPrefs.SetInt("Player" + i + "Level", _savePlayers[i].level);
            for (int j = 0; j < _savePlayers[i].saveWeapons.Length; j++)
            {
                PlayerPrefs.SetInt("Player" + i + "SaveWeaponI" + j + "Level", _savePlayers[i].saveWeapons[j].weaponLevel);
                PlayerPrefs.SetInt("Player" + i + "SaveWeaponI" + j + "StageI", _savePlayers[i].saveWeapons[j].weaponStageI);
                PlayerPrefs.SetInt("Player" + i + "SaveWeaponI" + j + "IsHave", _savePlayers[i].saveWeapons[j].isHave ? 1 : 0);
                // This key spells "isTempUse" in lower camel case, unlike its neighbours;
                // SetLoadData reads exactly the same spelling.
                PlayerPrefs.SetInt("Player" + i + "SaveWeaponI" + j + "isTempUse", _savePlayers[i].saveWeapons[j].isTempUse ? 1 : 0);
            }
            PlayerPrefs.SetInt("Player" + i + "WeaponI", _savePlayers[i].weaponI);
        }

        for (int i = 0; i < saveNormalWings.Length; i++)
        {
            PlayerPrefs.SetInt("NormalWing" + i + "StageI", saveNormalWings[i].stageI);
            PlayerPrefs.SetInt("NormalWing" + i + "StageLevel", saveNormalWings[i].stageLevel);
        }

        PlayerPrefs.SetInt("Coin", saveCoin);
        PlayerPrefs.SetInt("Diamond", saveDiamond);
        for (int i = 0; i < savePetLevels.Length; i++)
        {
            PlayerPrefs.SetInt("PetLevels" + i, savePetLevels[i]);
        }

        PlayerPrefs.SetInt("IsVip0", saveIsVip0 ? 1 : 0);
        PlayerPrefs.SetInt("IsVip1", saveIsVip1 ? 1 : 0);
        PlayerPrefs.SetInt("IsVip2", saveIsVip2 ? 1 : 0);
        PlayerPrefs.SetInt("IsVip3", saveIsVip3 ? 1 : 0);
        PlayerPrefs.SetInt("saveYiMao", saveYiMao ? 1 : 0);
        PlayerPrefs.SetInt("saveXiaoguoBag", saveXiaoguoBag ? 1 : 0);
        PlayerPrefs.SetInt("saveXiangchengBag", saveXiangchengBag ? 1 : 0);
        PlayerPrefs.SetInt("savePetBag", savePetBag ? 1 : 0);

        for (int i = 0; i < saveMissions.Length; i++)
        {
            PlayerPrefs.SetInt("Missions" + i, saveMissions[i]);
        }

        PlayerPrefs.SetInt("GameTeachI", saveGameTeachI);
        PlayerPrefs.SetInt("saveIsTeachNormalAttack", saveIsTeachNormalAttack ? 1 : 0);
        PlayerPrefs.SetInt("saveIsFirstDead", saveIsFirstDead ? 1 : 0);
        PlayerPrefs.SetInt("saveIsWeaponUnlock", saveIsWeaponUnlock ? 1 : 0);

        // saveBeStrongNum is stored under the key "ShieldNum".
        PlayerPrefs.SetInt("ShieldNum", saveBeStrongNum);
        PlayerPrefs.SetInt("IsMusic", saveIsMusic ? 1 : 0);
        PlayerPrefs.SetInt("IsLeftHand", saveIsLeftHand ? 1 : 0);
        PlayerPrefs.SetInt("EquipPetI", saveEquipPetI);
        PlayerPrefs.SetInt("saveIsTeachWeaponSelect", saveIsTeachWeaponSelect ? 1 : 0);

        for (int i = 0; i < saveIsSkills.Length; i++)
        {
            PlayerPrefs.SetInt("IsSkill" + i, saveIsSkills[i] ? 1 : 0);
        }
        PlayerPrefs.SetInt("UpdateVersion", saveUpdateVersion);

        PlayerPrefs.SetInt("LastPayDayOfYear", saveLastPayDayOfYear);
        PlayerPrefs.SetInt("DayPayRmbNum", saveDayPayRmbNum);
        PlayerPrefs.SetInt("AllPayRmbNum", saveAllPayRmbNum);
        PlayerPrefs.SetInt("PassChapterI", savePassChapterI);

        PlayerPrefs.SetInt("PetI", savePetI);
        PlayerPrefs.SetInt("PetFood", savePetFood);

        for (int i = 0; i < saveOrderWingDebs.Length; i++)
        {
            PlayerPrefs.SetInt("OrderWingDeb" + i, saveOrderWingDebs[i]);
        }

        PlayerPrefs.SetInt("IsShowNewChapter", saveIsShowNewChapter ? 1 : 0);
        PlayerPrefs.SetInt("PayNum", savePayNum);
        PlayerPrefs.SetInt("saveStrength", saveStrength);
        PlayerPrefs.SetString("saveStrengthAddTm", saveStrengthAddTm);
        PlayerPrefs.SetInt("saveGotAwardDay", saveGotAwardDay);
        PlayerPrefs.SetInt("saveGotAwardNum", saveGotAwardNum);
    }

    /// <summary>
    /// Reads back each key written by SetSaveData. A missing key yields the default given here, or
    /// 0 when no default is passed. Stored booleans count as true only when the value equals 1, so
    /// any other number loads as false.
    /// </summary>
    public void SetLoadData()
    {
        for (int i = 0; i < _savePlayers.Length; i++)
        {
            _savePlayers[i].level = PlayerPrefs.GetInt("Player" + i + "Level");
            for (int j = 0; j < _savePlayers[i].saveWeapons.Length; j++)
            {
                if (_savePlayers[i].saveWeapons[j] == null)
                {
                    _savePlayers[i].saveWeapons[j] = new WeaponProperty();
                }
                // Weapon level defaults to 1, while the stage and both flags default to 0 or
                // false.
                _savePlayers[i].saveWeapons[j].weaponLevel = PlayerPrefs.GetInt("Player" + i + "SaveWeaponI" + j + "Level", 1);

                _savePlayers[i].saveWeapons[j].weaponStageI = PlayerPrefs.GetInt("Player" + i + "SaveWeaponI" + j + "StageI");
                _savePlayers[i].saveWeapons[j].isHave = PlayerPrefs.GetInt("Player" + i + "SaveWeaponI" + j + "IsHave") == 1 ? true : false;
                _savePlayers[i].saveWeapons[j].isTempUse = PlayerPrefs.GetInt("Player" + i + "SaveWeaponI" + j + "isTempUse") == 1 ? true : false;
            }
            _savePlayers[i].weaponI = PlayerPrefs.GetInt("Player" + i + "WeaponI");
        }

        // Only the first player gets a minimum level of 1; the other players stay at 0 until
        // something saves them.
        if (_savePlayers[0].level == 0)
        {
            _savePlayers[0].level = 1;
        }

        for (int i = 0; i < saveNormalWings.Length; i++)
        {
            saveNormalWings[i].stageI = PlayerPrefs.GetInt("NormalWing" + i + "StageI");
            saveNormalWings[i].stageLevel = PlayerPrefs.GetInt("NormalWing" + i + "StageLevel");
        }

        // A new save starts with 1000 coins and 20 diamonds.
        saveCoin = PlayerPrefs.GetInt("Coin", 1000);
        saveDiamond = PlayerPrefs.GetInt("Diamond", 20);
        for (int i = 0; i < savePetLevels.Length; i++)
        {
            savePetLevels[i] = PlayerPrefs.GetInt("PetLevels" + i);
        }

        saveIsVip0 = PlayerPrefs.GetInt("IsVip0") == 1 ? true : false;
        saveIsVip1 = PlayerPrefs.GetInt("IsVip1") == 1 ? true : false;
        saveIsVip2 = PlayerPrefs.GetInt("IsVip2") == 1 ? true : false;
        saveIsVip3 = PlayerPrefs.GetInt("IsVip3") == 1 ? true : false;
        saveYiMao = PlayerPrefs.GetInt("saveYiMao") == 1 ? true : false;
        saveXiaoguoBag = PlayerPrefs.GetInt("saveXiaoguoBag") == 1 ? true : false;
        saveXiangchengBag = PlayerPrefs.GetInt("saveXiangchengBag") == 1 ? true : false;
        savePetBag = PlayerPrefs.GetInt("savePetBag") == 1 ? true : false;

        saveIsTeachWeaponSelect = PlayerPrefs.GetInt("saveIsTeachWeaponSelect", 0) == 1 ? true : false;

        for (int i = 0; i < saveMissions.Length; i++)
        {
            saveMissions[i] = PlayerPrefs.GetInt("Missions" + i);
        }

        saveGameTeachI = PlayerPrefs.GetInt("GameTeachI", -1);
        // The -1 default is not 1, so a missing key loads as false.
        saveIsTeachNormalAttack = PlayerPrefs.GetInt("saveIsTeachNormalAttack", -1) == 1 ? true : false;
        saveIsFirstDead = PlayerPrefs.GetInt("saveIsFirstDead", -1) == 1 ? true : false;
        saveIsWeaponUnlock = PlayerPrefs.GetInt("saveIsWeaponUnlock", -1) == 1 ? true : false;

        saveBeStrongNum = PlayerPrefs.GetInt("ShieldNum");
        // Music defaults to on, because the default of 1 compares equal to 1.
        saveIsMusic = PlayerPrefs.GetInt("IsMusic", 1) == 1 ? true : false;
        saveIsLeftHand = PlayerPrefs.GetInt("IsLeftHand") == 1 ? true : false;
        saveEquipPetI = PlayerPrefs.GetInt("EquipPetI", -1);

        for (int i = 0; i < saveIsSkills.Length; i++)
        {
            saveIsSkills[i] = PlayerPrefs.GetInt("IsSkill" + i) == 1 ? true : false;
        }
        // Whatever was stored, skill 0 is always enabled after loading.
        saveIsSkills[0] = true;
        saveUpdateVersion = PlayerPrefs.GetInt("UpdateVersion");
        saveLastPayDayOfYear = PlayerPrefs.GetInt("LastPayDayOfYear");
        saveDayPayRmbNum = PlayerPrefs.GetInt("DayPayRmbNum");
        saveAllPayRmbNum = PlayerPrefs.GetInt("AllPayRmbNum");

        savePassChapterI = PlayerPrefs.GetInt("PassChapterI", -1);
        savePetI = PlayerPrefs.GetInt("PetI", -1);
        savePetFood = PlayerPrefs.GetInt("PetFood");

        for (int i = 0; i < saveOrderWingDebs.Length; i++)
        {
            saveOrderWingDebs[i] = PlayerPrefs.GetInt("OrderWingDeb" + i);
        }
        saveIsShowNewChapter = PlayerPrefs.GetInt("IsShowNewChapter") == 1 ? true : false;
        savePayNum = PlayerPrefs.GetInt("PayNum");
        saveStrength = PlayerPrefs.GetInt("saveStrength", 20);
        saveStrengthAddTm = PlayerPrefs.GetString("saveStrengthAddTm", (System.DateTime.Now.Ticks / 10000000).ToString());
        // Defaults to today's day of the year, so a save without this key counts as having claimed
        // today's award.
        saveGotAwardDay = PlayerPrefs.GetInt("saveGotAwardDay", DateTime.Now.DayOfYear);
        saveGotAwardNum = PlayerPrefs.GetInt("saveGotAwardNum");
    }

    /// <summary>
    /// Called per run. It zeroes the run counters, then rebuilds the revive allowance: one from VIP
    /// tier 2 or 3, plus the equipped pet's Revive skill, computed as baseNum + addNumWithLevel ×
    /// pet level and truncated to int. For example, base 1, add 0.5 and level 3 give 2.5, which
    /// becomes 2.
    /// </summary>
    public void SetInitData()
    {
        isGameOver = false;
        isGameWin = false;
        curAttackModeEnemyBionts.Clear();
        curAttackModeEnemyNum = 0;
        curAttackModeBossEnemyNum = 0;
        curMaxComboNum = 0;
        curComboNum = 0;
        curKillEnemyNum = 0;
        curCoinGetNum = 0;
        curReviveNum = 0;
        curUseBeStrongNum = 0;

        curVipReviveNum = 0;
        if (saveIsVip2 || saveIsVip3)
        {
            curVipReviveNum++;
        }
        if (savePetI >= 0)
        {
            // Guarded by savePetI >= 0, so the -1 "no pet" value never indexes pets.
            if (pets[savePetI].passiveSkill.type == Pet.PassiveSkill.Type.Revive)
            {
                curVipReviveNum += (int)(pets[savePetI].passiveSkill.baseNum + pets[savePetI].passiveSkill.addNumWithLevel * savePetLevels[self.savePetI]);
            }
        }
    }

    public void SetPlayEffectAC(AudioClip audioClip)
    {
        // PlayOneShot lets several effects overlap on this one source without changing its clip.
        effectAS.PlayOneShot(audioClip);
    }

    public void SetPlayEffectAC(AudioClip audioClip, float volume)
    {
        effectAS.PlayOneShot(audioClip, volume);
    }

    /// <summary>
    /// Replaces the current clip and restarts, so a new line cuts off any line that is still
    /// playing.
    /// </summary>
    public void SetPlaySpeakAC(AudioClip audioClip)
    {
        speakAS.clip = audioClip;
        speakAS.Play();
    }

    public void SetPlayBgAC(AudioClip audioClip)
    {
        bgAS.clip = audioClip;
        bgAS.Play();
    }

    /// <summary>
    /// Resumes whatever clip was last set; playing after Stop starts it from the beginning.
    /// </summary>
    public void SetPlayBgAC(bool isPlay)
    {
        if (isPlay)
        {
            bgAS.Play();
        }
        else
        {
            bgAS.Stop();
        }
    }

    public void SetBgAudioVolume(float volume)
    {
        bgAS.volume = volume;
    }

    public void SetSpeakAudioVolume(float volume)
    {
        speakAS.volume = volume;
    }

    public void SetEffectAudioVolume(float volume)
    {
        effectAS.volume = volume;
    }

    /// <summary>
    /// Spends only when the balance covers the amount, and returns false without changing anything
    /// otherwise. For example, 100 coins and a cost of 150 returns false and leaves 100.
    /// </summary>
    public bool SetUseCoin(int num)
    {
        if (saveCoin >= num)
        {
            saveCoin -= num;
            return true;
        }
        return false;
    }

    public bool SetUseDiamond(int num)
    {
        if (saveDiamond >= num)
        {
            saveDiamond -= num;
            return true;
        }
        return false;
    }

    /// <summary>
    /// Returns 0 and deducts both when both stocks suffice. Coins are checked before strength, so
    /// when both are short the result is 1 (coins); 2 means only strength is short. For example,
    /// strength 5, coins 100 and a request for 50 coins and 10 strength returns 2 with nothing
    /// deducted.
    /// </summary>
    public int SetUseStrength(int CoinNum, int StrengthNum)
    {
        if (saveStrength >= StrengthNum && saveCoin >= CoinNum)
        {
            saveStrength -= StrengthNum;
            saveCoin -= CoinNum;
            return 0;
        }
        else if (saveCoin < CoinNum)
        {
            return 1;
        }
        else if (saveStrength < StrengthNum)
        {
            return 2;
        }
        return 2;
    }

    /// <summary>
    /// Uses the same 0/1/2 result codes and checking order as SetUseStrength, applied to pet food.
    /// </summary>
    public int SetUsePetFood(int CoinNum, int PetFoodNum)
    {
        if (savePetFood >= PetFoodNum && saveCoin >= CoinNum)
        {
            savePetFood -= PetFoodNum;
            saveCoin -= CoinNum;
            return 0;
        }
        else if (saveCoin < CoinNum)
        {
            return 1;
        }
        else if (savePetFood < PetFoodNum)
        {
            return 2;
        }
        return 2;
    }

    /// <summary>
    /// type indexes saveOrderWingDebs, so it must be 0 to 2. The result codes follow
    /// SetUseStrength.
    /// </summary>
    public int SetUseWingDeb(int CoinNum, int FeatherNum, int type)
    {
        if (saveOrderWingDebs[type] >= FeatherNum && saveCoin >= CoinNum)
        {
            saveOrderWingDebs[type] -= FeatherNum;
            saveCoin -= CoinNum;
            return 0;
        }
        else if (saveCoin < CoinNum)
        {
            return 1;
        }
        else if (saveOrderWingDebs[type] < FeatherNum)
        {
            return 2;
        }
        return 2;
    }

    /// <summary>
    /// Wing definitions set in the inspector. Each stage has its own maximum level and buff list,
    /// which can be evaluated with GetBuffTotalNum.
    /// </summary>
    [Serializable]
    public class NormalWing
    {
        public Stage[] _stages;
        [Serializable]
        public class Stage
        {
            public Transform[] wingWithPlayers;
            public int maxLevel;
            public Buff[] _buffs;
        }
    }

    /// <summary>
    /// Builds an end-of-run record from the run counters and save fields. It reads Player.self,
    /// UiMgr.Self, ChapterMgr.self and ReadData.self, so all of them must be set before it is
    /// called.
    /// </summary>
    public void SetDeathLog()
    {
        DeathLog deathLog = new DeathLog();
        deathLog.score = Player.self.curHp;
        deathLog.distance = (int)UiMgr.Self.gamePanel.GetPlayerRunDistance();
        // The chapter is logged one-based; internal chapter 0 is logged as 1.
        deathLog.capterLevel = curChapterI + 1;
        deathLog.reviveCnt = curReviveNum;
        deathLog.itemConsume = "3_" + curUseBeStrongNum.ToString();
        deathLog.diamond = saveDiamond;
        deathLog.result = isGameWin ? 1 : 0;
        deathLog.itemHave = "3_" + saveBeStrongNum.ToString();
        deathLog.achieveStar = saveMissions[curChapterI];
        deathLog.coinGet = curCoinGetNum;
        deathLog.capterTime = (int)Time.timeSinceLevelLoad;
        deathLog.hard = ChapterMgr.self.mainChapters[curChapterI].enemyLevelI;
        // Joined with underscores in this order: character item id, character level, pet item id
        // (0 with no pet), pet level (0 with no pet), weapon item id, weapon level, then the fixed
        // tail "0_0_1".
        deathLog.heroProperty = UiMgr.Self.roleSelectPanel.PlayerItemId[curPlayerI].ToString() + "_" +
            _savePlayers[curPlayerI].level.ToString() + "_" + (savePetI < 0 ? 0 : ReadData.self.DicData[UiMgr.Self.petSelectPanel.PetSdkId[savePetI]].ItemId).ToString() + "_" +
            (savePetI < 0 ? 0 : (int)savePetLevels[savePetI]).ToString() + "_" + UiMgr.Self.weaponSelectPanel.weaponItemIds[curPlayerI].ItemId[self._savePlayers[curPlayerI].weaponI].ToString() + "_" +
            _savePlayers[curPlayerI].saveWeapons[self._savePlayers[curPlayerI].weaponI].weaponLevel.ToString() + "_0_0_1";
        Logment.self.setDeathLog(deathLog);
    }

    /// <summary>
    /// Sends a consume record with all fields zeroed or empty.
    /// </summary>
    public void SetConsumeLog()
    {
        ConsumeLog consumeLog = new ConsumeLog();
        consumeLog.itemID = 0;
        consumeLog.capterLevel = 0;
        consumeLog.ConsumeCardNum = 0;
        consumeLog.consumeDiamond = 0;
        consumeLog.consumeItem = string.Empty;
        consumeLog.uiPos = 0;
        Logment.self.setConsumeLog(consumeLog);
    }

    /// <summary>
    /// Sends a charge record with all fields zeroed or empty.
    /// </summary>
    public void SetChargeLog()
    {
        ChargeLog chargeLog = new ChargeLog();
        chargeLog.chargeCnt = 0;
        chargeLog.sdkId = 0;
        chargeLog.capterLevel = 0;
        chargeLog.consumeItem = string.Empty;
        chargeLog.uiPos = 0;
        Logment.self.setCharge(chargeLog);
    }

    /// <summary>
    /// Returns one past the last passed chapter, capped at the last mission slot. For example, -1
    /// gives 0, 5 gives 6, and 23 gives 23 because 24 is not below 24.
    /// </summary>
    public int GetMaxUnlockChapterI()
    {
        return self.savePassChapterI + 1 < self.saveMissions.Length ? self.savePassChapterI + 1 : self.saveMissions.Length - 1;
    }

    /// <summary>
    /// Uses only the first buff of the matching type: numBase + numAddWithLevel × level. For
    /// example, base 10, add 2 and level 3 give 16; with no match it returns 0.
    /// </summary>
    public float GetBuffTotalNum(Buff[] buffs, Buff.Type type, int level)
    {
        for (int i = 0; i < buffs.Length; i++)
        {
            if (buffs[i].type == type)
            {
                return buffs[i].numBase + buffs[i].numAddWithLevel * level;
            }
        }
        return 0;
    }

    /// <summary>
    /// Returns the per-level increment of the first buff of the matching type, or 0 when none
    /// matches.
    /// </summary>
    public float GetBuffNumAddWithLevel(Buff[] buffs, Buff.Type type)
    {
        for (int i = 0; i < buffs.Length; i++)
        {
            if (buffs[i].type == type)
            {
                return buffs[i].numAddWithLevel;
            }
        }
        return 0;
    }

    /// <summary>
    /// Returns null when no entry matches the type, so callers must handle that case.
    /// </summary>
    public DebuffEffect[] getDebuffEffects(BiontType biontType)
    {
        for (int i = 0; i < self.BiontDebuffNums.Length; i++)
        {
            if (biontType == self.BiontDebuffNums[i].biontType)
            {
                return self.BiontDebuffNums[i].DebuffEffects;
            }
        }
        return null;
    }
}
