/*
 * Base for enemies that holds per-level hp and coin data plus death effect settings. SetSpawnCoin
 * scatters a random number of coins when an enemy dies.
 */
using UnityEngine;

public class Enemy : Biont {
    public DeadClass _Dead;
    [System.Serializable]
    public class LevelClass {
        public int maxHp;
        public int coinNum;
    }
    [System.Serializable]
    public class DeadClass {
        public GameObject EffectObj;
        public AudioClip[] speakACs;
        public AudioClip effectAC;
        public int EffectNum;
        public float EffectCD;
        public Transform effectPointTF;
        public float effectRange;
        public bool isShakeCamera;
    }
    public GameObject silverCoinObj;
    public GameObject goldCoinObj;
    protected int curLevel;
    public LevelClass[] _Levels = new LevelClass[6];
    protected void SetSpawnCoin() {
        // Adds 0 to 3 extra coins on top of the level's coinNum.
        int coinNum = _Levels[curLevel].coinNum + Random.Range(0, 4);
        for (int i = 0; i < coinNum; i++) {
            int valueC = Random.Range(0,10);
            // The roll is 0 to 9, so only 8 and 9 give gold: about 20% gold and 80% silver.
            if (valueC > 7) {
                Data.self.objectPool.SetSpawn(goldCoinObj, myTF.position + Vector3.up, myTF.rotation).GetComponent<Coin>().CoinExplode();
            }
            else {
                Data.self.objectPool.SetSpawn(silverCoinObj, myTF.position + Vector3.up, myTF.rotation).GetComponent<Coin>().CoinExplode();
            }
        }
    }
}
