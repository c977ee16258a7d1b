/*
 * Runs the shop's goods buttons: the child button at position i buys the product SdkIds[i] through
 * Payment.self, and a successful payment credits the account and logs the charge. Positions 0 and
 * 1 grant coins, 2 grants item uses, and 3 to 5 grant diamonds, the amount being the level value
 * of the product's ReadData entry. Other panels use the coin and diamond lookups to pick a pack
 * covering a shortfall, read its amount and price, and credit it through CoinDiamondBuyBack.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;
namespace Mall
{
    public class CommonGoods : MonoBehaviour
    {
        Button[] Btns;
        [SerializeField]
        int[] SdkIds;
        void Awake()
        {
            int len = transform.childCount;
            Btns = new Button[len];
            for (int i = 0; i < len; i++)
            {
                // Copying i gives each listener its own index; the lambda would otherwise capture
                // the single loop variable, and every button would use its final value.
                int temi = i;
                Btns[temi] = transform.GetChild(temi).GetComponent<Button>();
                Btns[temi].onClick.AddListener(() => { SetBuyGoods(temi); });
            }
        }
        public void SetBuyGoods(int index)
        {
            BuyGoods(index);
            Data.self.SetPlayEffectAC(UiMgr.Self.uiBtnAudioClip[(int)uiBtnSound.yellow]);

        }
        //发起购买
        void BuyGoods(int index)
        {
            int sdkId = SdkIds[index];
            Payment.self.SetBuy(sdkId, () =>
            {
                DataProcess(index);
                ChargeLog temCharge = new ChargeLog(sdkId, 0);
                Logment.self.setCharge(temCharge);
            });
        }
        //购买成功的数据处理
        void DataProcess(int index)
        {
            // Branches on the button position, not the product id; positions 6 and above grant
            // nothing, although BuyGoods still logs the charge.
            int temSDKId = SdkIds[index];
            //金币
            if (index < 2)
            {
                CoinProcess(temSDKId);
            }
            //主角道具
            else if (index == 2)
            {
                PropProcess(temSDKId);
            }
            //钻石
            else if (index > 2 && index < 6)
            {
                DiamondProcess(temSDKId);
            }



        }
        void CoinProcess(int sdkId)
        {         
            Data.self.saveCoin += ReadData.self.DicData[sdkId].level;
            Data.self.SetSaveData();

        }
        /// <summary>
        /// The product id is not read: each item purchase adds 10 uses.
        /// </summary>
        void PropProcess(int sdkId)
        {
            //这里计算的是道具兑换次数
            Data.self.saveBeStrongNum += 10;
            Data.self.SetSaveData();
        }
        void DiamondProcess(int sdkId)
        {
            Data.self.saveDiamond += ReadData.self.DicData[sdkId].level;
            Data.self.SetSaveData();
        }
        /// <summary>
        /// Returns the first of the two coin packs whose amount covers the shortfall. With amounts
        /// 1000 and 5000, a shortfall of 3000 gives SdkIds[1], and a shortfall above 5000 also
        /// falls back to SdkIds[1].
        /// </summary>
        public int GetCoinSdkId(int lackCoinNum)
        {
            if (lackCoinNum <= ReadData.self.DicData[SdkIds[0]].level)
            {
                return SdkIds[0];
            }
            else if (lackCoinNum <= ReadData.self.DicData[SdkIds[1]].level)
            {
                return SdkIds[1];
            }
            else
            {
                print("找不到");
                return SdkIds[1];
            }
        }
        /// <summary>
        /// Same search over the diamond packs at positions 3, 4 and 5, falling back to position 5.
        /// </summary>
        public int GetDiamondSdkId(int lackDiamondNum)
        {
            if (lackDiamondNum <= ReadData.self.DicData[SdkIds[3]].level)
            {
                return SdkIds[3];
            }
            else if (lackDiamondNum <= ReadData.self.DicData[SdkIds[4]].level)
            {
                return SdkIds[4];
            }
            else if (lackDiamondNum <= ReadData.self.DicData[SdkIds[5]].level)
            {
                return SdkIds[5];
            }
            else
            {
                print("找不到");
                return SdkIds[5];
            }
        }
        /// <summary>
        /// Returns {amount, price truncated to int}, the pair the confirmation dialog is given.
        /// </summary>
        public int[] GetPriceOfGoods(int sdkId)
        {
            int[] returnValue = new int[2];
            returnValue = new int[2] { ReadData.self.DicData[sdkId].level, (int)ReadData.self.DicData[sdkId].Price };
            return returnValue;
        }
        //当钻石和金币不足，并且点完购买并补足差额后调用
        public void CoinDiamondBuyBack(int SdkId)
        {
            if (!ReadData.self.DicData.ContainsKey(SdkId))
            {
                return;
            }
            //账户加钱
            ProcessData(SdkId);
        }
        //购买成功的数据处理
        void ProcessData(int SdkId)
        {
            // Unlike DataProcess, this branches on the product id value itself: ids below 3 add
            // coins, ids 3 to 5 add diamonds, and any other id only saves.
            if (SdkId < 3)
            {
                Data.self.saveCoin += ReadData.self.DicData[SdkId].level;
            }
            else if (SdkId > 2 && SdkId < 6)
            {
                Data.self.saveDiamond += ReadData.self.DicData[SdkId].level;
            }

            Data.self.SetSaveData();

        }



    }
}
