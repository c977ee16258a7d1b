/*
 * When Awake runs, builds DicData, a lookup from sdkId to the ThingItem entries set in the
 * inspector, and exposes it through the static self.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

//创建字典

[Serializable]
public class ThingItem
{
    public int sdkId;//索引
    public int ItemId;//购买到表格ID
    public float Price;//金额
    public int level;//等级
    public string name;//该商品名称 
}

public class ReadData : MonoBehaviour
{
    public static ReadData self;
    //1.定义字典对象
    public ThingItem[] thingItem;
    public Dictionary<int, ThingItem> DicData = new Dictionary<int, ThingItem>();

    //2.给内存里这个对象进行赋值
    public void Awake()
    {
        self = this;
        Initdata();
    }
    public void Initdata()
    {
        for (int i = 0; i < thingItem.Length; i++)
        {
            int key = thingItem[i].sdkId;
            // Add throws on a repeated sdkId, including on a second call to Initdata, since the
            // dictionary is not cleared.
            DicData.Add(key, thingItem[i]);
        }
    }
}
