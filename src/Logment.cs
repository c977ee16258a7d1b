/*
 * Forwards analytics records to a Java logging class through the Unity Android bridge. Awake
 * stores the instance in the static self and creates the Java class handle, on Android only. Each
 * set method takes one of the plain record objects (DeathLog, ConsumeLog, ChargeLog or PageLog).
 * On Android it opens a log of the matching LogParam type, copies each field through a static
 * setter and sends it. On other platforms every method returns without doing anything.
 */
using UnityEngine;

public class Logment : MonoBehaviour
{
    /// <summary>
    /// Numeric type codes passed to initLogT and sendLogT; the methods here use only the death,
    /// consume, charge and page codes.
    /// </summary>
    public enum LogParam
    {
        DEATH_TYPE = 1,
        CONSUME_TYPE = 2,
        CHARGE_TYPE = 3,
        OUTPUT_TYPE = 5,
        SNAP_TYPE = 6,
        CLICK_TYPE = 7,
        PAGE_TYPE = 8,
    }

    private AndroidJavaClass mJavaClass;
    public static Logment self;
    void Awake()
    {
        self = this;
        self.Initialize();
    }
    public void Initialize()
    {
        // The class handle exists only on Android, so each set method repeats this platform check
        // before it touches mJavaClass.
        if (Application.platform == RuntimePlatform.Android)
        {
            mJavaClass = new AndroidJavaClass("com.aldenia.gamecenter.sdk.offline.api.LogAPI");
            using (AndroidJavaClass jclass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
            }
        }
    }

    /// <summary>
    /// Sets the death Log.
    /// </summary>
    /// <param name="deathlog">Deathlog.</param>
    public void setDeathLog(DeathLog deathlog)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            // The calls keep a fixed order: initLogT with the type, then the field setters, then
            // sendLogT with the same type and an empty string.
            mJavaClass.CallStatic("initLogT",(int)LogParam.DEATH_TYPE);
            mJavaClass.CallStatic("setDeathScore",deathlog.score);
            mJavaClass.CallStatic("setDeathDistance",deathlog.distance);
            // Java setter names don't map one to one onto field names: the chapter level goes to
            // setDeathRoadName, and the hard value goes to setDeathPath below.
            mJavaClass.CallStatic("setDeathRoadName",deathlog.capterLevel);
            mJavaClass.CallStatic("setDeathRevieveCount",deathlog.reviveCnt);
            mJavaClass.CallStatic("setDeathItemCosts",deathlog.itemConsume);
            mJavaClass.CallStatic("setDeathDiamondNum",deathlog.diamond);
            mJavaClass.CallStatic("setDeathResult",deathlog.result);
            mJavaClass.CallStatic("setDeathItems",deathlog.itemHave);
            mJavaClass.CallStatic("setDeathGameStar",deathlog.achieveStar);
            mJavaClass.CallStatic("setDeathCoinCollection",deathlog.coinGet);
            mJavaClass.CallStatic("setDeathGameTime",deathlog.capterTime);
            mJavaClass.CallStatic("setDeathPath",deathlog.hard);
            mJavaClass.CallStatic("setDeathHeroId",deathlog.heroProperty);
            mJavaClass.CallStatic("sendLogT",(int)LogParam.DEATH_TYPE,string.Empty);
        }
    }

    /// <summary>
    /// Sets the consume Log.
    /// </summary>
    /// <param name="consumelog">Consumelog.</param>
    public  void setConsumeLog(ConsumeLog consumelog)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            mJavaClass.CallStatic("initLogT",(int)LogParam.CONSUME_TYPE);
            // Field mapping: capterLevel goes to setConsumeDistance, consumeItem to
            // setConsumeHeroId, and uiPos to setConsumePath.
            mJavaClass.CallStatic("setConsumeItemId",consumelog.itemID);
            mJavaClass.CallStatic("setConsumeDistance",consumelog.capterLevel);
            mJavaClass.CallStatic("setConsumeMaxLevel",consumelog.capterMaxLevel);
            mJavaClass.CallStatic("setConsumeCardNum",consumelog.ConsumeCardNum);
            mJavaClass.CallStatic("setConsumeDiamondNum",consumelog.consumeDiamond);
            mJavaClass.CallStatic("setConsumeHeroId",consumelog.consumeItem);
            mJavaClass.CallStatic("setConsumePath",consumelog.uiPos);
            mJavaClass.CallStatic("sendLogT",(int)LogParam.CONSUME_TYPE,string.Empty);
        }
    }
    /// <summary>
    /// Sets the charge.
    /// </summary>
    /// <param name="chargelog">Chargelog.</param>
    public void setCharge(ChargeLog chargelog)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            mJavaClass.CallStatic("initLogT",(int)LogParam.CHARGE_TYPE);
            // chargeCnt is a float, so setChargeMoney receives the price as a float; consumeItem
            // goes to setChargeHeroId and uiPos to setChargePath.
            mJavaClass.CallStatic("setChargeMoney",chargelog.chargeCnt);
            mJavaClass.CallStatic("setChargeId",chargelog.sdkId);
            mJavaClass.CallStatic("setChargeLevel",chargelog.capterLevel);
            mJavaClass.CallStatic("setChargeMaxLevel",chargelog.capterMaxLevel);
            mJavaClass.CallStatic("setChargeHeroId",chargelog.consumeItem);
            mJavaClass.CallStatic("setChargePath",chargelog.uiPos);
            mJavaClass.CallStatic("sendLogT",(int)LogParam.CHARGE_TYPE,string.Empty);
        }
      }
    /// <summary>
    /// Sets the page go to.
    /// </summary>
    /// <param name="pageLog">Page log.</param>
    public void setPageGoto(PageLog pageLog)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            // A page record has four fields (type, origin page, target page and remark), so only
            // four setters run between init and send.
            mJavaClass.CallStatic("initLogT",(int)LogParam.PAGE_TYPE);
            mJavaClass.CallStatic("setPageType",pageLog.type);
            mJavaClass.CallStatic("setPageFrom",pageLog.OriPage);
            mJavaClass.CallStatic("setPageTo",pageLog.GoalPage);
            mJavaClass.CallStatic("setPageRemark",pageLog.remark);
            mJavaClass.CallStatic("sendLogT",(int)LogParam.PAGE_TYPE,string.Empty);
        }
    }
}
