/*
 * Shows a reward popup by switching on one icon per granted reward and writing counts into their
 * Text, and applies reward codes to the saved game data. ShowKeyAchieve reads a code from a string
 * array, changes fields on Data.self, lights the matching icons through the showSendAchieve
 * overloads, and saves. Each showSendAchieve call opens the panel if it is closed and adds its
 * icon to any already lit. hideAchieve closes the panel after waitTime, and OnDisable then clears
 * every icon so the next showing starts empty.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using LitJson;
using CodeStage.AntiCheat.ObscuredTypes;

public class AchievePanel : MonoBehaviour {
	/// <summary>
	/// Scene references for every reward icon. Player and Pet are indexed by the id argument of
	/// showSendAchieve, and Weapon by [playerI].itemPros[id], so these arrays must cover every
	/// index ShowKeyAchieve passes.
	/// </summary>
	public AchiveItemTF achiveItems;
	/// <summary>
	/// Seconds hideTF waits, measured with Tool.unscaledTime, before it deactivates the panel.
	/// </summary>
	public float waitTime;
	float intervalTm;
	static Dictionary<string, int> dn;

	[Serializable]
	public class ItemPro{
		public Transform TF, numTf;
	}

	[Serializable]
	public class ItemPros{
		public ItemPro[] itemPros;
	}

	[Serializable]
	public class AchiveItemTF{
		public ItemPro Coin;
		public ItemPro Diamond;
		public ItemPro[] Player;
		public ItemPros[] Weapon;
		public ItemPro Strong;
		public ItemPro[] Pet;
		public ItemPro PetFood;
		public ItemPro Resurgence;
	}

	// Use this for initialization
	void Start () {
	}

	void OnEnable(){
		// Runs only when the panel goes from inactive to active, so a batch of rewards shown
		// together plays the upgrade sound once rather than once per icon.
		Data.self.SetPlayEffectAC (UiMgr.Self.upGradeAudioClip);
	}

	/// <summary>
	/// Shows the send achieve.
	/// </summary>
	/// <param name="acType">Ac type.</param>
	/// <param name="achNum">Ach number.</param>
	public void showSendAchieve(achieveType acType, int achNum){
		// Counted rewards never read the id, so it is passed as 0.
		showSendAchieve (acType, achNum, 0);
	}
	/// <summary>
	/// Shows the send achieve.
	/// </summary>
	/// <param name="acType">Ac type.</param>
	/// <param name="achNum">Ach number.</param>
	/// <param name="id">Identifier.</param>
	public void showSendAchieve(achieveType acType, int achNum, int id){
		// The third argument is forwarded as id with playerI fixed at 0, so
		// showSendAchieve(Player, 1, 1) lights Player[1] and not a weapon row.
		showSendAchieve (acType, achNum, 0, id);
	}

	/// <summary>
	/// Shows the send achieve.
	/// </summary>
	/// <param name="acType">Ac type.</param>
	/// <param name="achNum">Ach number.</param>
	/// <param name="playerI">Player identifier.</param>
	/// <param name="id">Identifier.</param>
	public void showSendAchieve(achieveType acType, int achNum, int playerI, int id){
		// Activating the object here fires OnEnable before any icon is lit. A panel that is
		// already open keeps the icons from earlier calls, so successive calls accumulate icons.
		if (!gameObject.activeSelf) {
			gameObject.SetActive (true);
		}
		// Counted rewards write achNum into their Text. Player, Pet and Weapon only light an icon
		// and ignore achNum. An index outside the icon arrays throws IndexOutOfRangeException.
		switch (acType) {
		case achieveType.Coin:
			achiveItems.Coin.TF.gameObject.SetActive (true);
			achiveItems.Coin.numTf.GetComponent<Text> ().text = achNum.ToString ();
			break;
		case achieveType.Diamond:
			achiveItems.Diamond.TF.gameObject.SetActive (true);
			achiveItems.Diamond.numTf.GetComponent<Text> ().text = achNum.ToString ();
			break;
		case achieveType.Player:
			achiveItems.Player [id].TF.gameObject.SetActive (true);
			break;
		case achieveType.Weapon:
			achiveItems.Weapon[playerI].itemPros[id].TF.gameObject.SetActive (true);
			break;
		case achieveType.Strong:
			achiveItems.Strong.TF.gameObject.SetActive (true);
			// Strong and Resurgence show the count with a multiplication-sign prefix, so achNum 3
			// displays as "× 3".
			achiveItems.Strong.numTf.GetComponent<Text>().text = "× " + achNum.ToString ();
			break;
		case achieveType.Pet:
			achiveItems.Pet [id].TF.gameObject.SetActive (true);
			break;
		case achieveType.PetFood:
			achiveItems.PetFood.TF.gameObject.SetActive (true);
			achiveItems.PetFood.numTf.GetComponent<Text> ().text = achNum.ToString ();
			break;
		case achieveType.Resurgence:
			achiveItems.Resurgence.TF.gameObject.SetActive (true);
			achiveItems.Resurgence.numTf.GetComponent<Text>().text = "× " + achNum.ToString ();
			break;
		}
	}

	/// <summary>
	/// Hides the achieve.
	/// </summary>
	public void hideAchieve(){
		// Hiding is deferred rather than immediate. Callers light all their rewards first, then
		// call this once.
		StartCoroutine (hideTF ());
	}

	IEnumerator hideTF(){
		// The deadline is fixed when the coroutine starts, so with waitTime 2 the panel stays up
		// for at least two seconds. With a waitTime of zero or less the loop never yields, and the
		// panel closes at once. Deactivating the object stops this coroutine, as Unity does for
		// coroutines on an inactive object.
		float tempTime = Tool.unscaledTime + waitTime;
		while (Tool.unscaledTime < tempTime) {
			yield return null;
		}
		gameObject.SetActive (false);
	}

	// Update is called once per frame
	void Update () {
		
	}

	void OnDisable(){
		// Every icon is switched off here, so the next showing displays only the rewards sent
		// after it opens.
		achiveItems.Coin.TF.gameObject.SetActive (false);
		achiveItems.Diamond.TF.gameObject.SetActive (false);
		for (int i = 0; i < achiveItems.Player.Length; i++) {
			achiveItems.Player [i].TF.gameObject.SetActive (false);
		}
		for (int i = 0; i < achiveItems.Weapon.Length; i++) {
			for (int j = 0; j < achiveItems.Weapon[i].itemPros.Length; j++) {
				achiveItems.Weapon[i].itemPros[j].TF.gameObject.SetActive (false);
			}
		}
		achiveItems.Strong.TF.gameObject.SetActive (false);
		for (int i = 0; i < achiveItems.Pet.Length; i++) {
			achiveItems.Pet [i].TF.gameObject.SetActive (false);
		}
		achiveItems.PetFood.TF.gameObject.SetActive (false);
		achiveItems.Resurgence.TF.gameObject.SetActive (false);
	}

	/// <summary>
	/// data[1] selects the reward code. For codes 1, 2, 3, 8 and 26, data[2] holds the amount.
	/// data[0] is not read. Save fields are changed first and the icon is lit second. An unknown
	/// code changes nothing but still saves. int.Parse throws FormatException on non-numeric text;
	/// the addition then never happens and SetSaveData is skipped. The panel is not hidden here, so
	/// callers need hideAchieve.
	/// </summary>
	public void ShowKeyAchieve(string[] data){
		switch (data[1]) {
		case "1":
			Data.self.saveDiamond += int.Parse (data[2]);
			showSendAchieve (achieveType.Diamond, int.Parse (data[2]));
			break;
		case "2":
			Data.self.saveCoin += int.Parse (data[2]);
			showSendAchieve (achieveType.Coin, int.Parse (data[2]));
			break;
		case "3":
			Data.self.saveBeStrongNum += int.Parse (data[2]);
			showSendAchieve (achieveType.Strong, int.Parse (data[2]));
			break;
		case "4":
			// A player unlock only raises a level of 0 or less to 1, so repeating a code never
			// changes a level that is already set.
			if (Data.self._savePlayers [1].level <= 0) {
				Data.self._savePlayers [1].level = 1;
			}
			if (Data.self._savePlayers [2].level <= 0) {
				Data.self._savePlayers [2].level = 1;
			}
			Data.self.curVipReviveNum++;
			Data.self.saveCoin += 20000;
			Data.self.saveDiamond += 200;
			Data.self.saveIsVip3 = true;
			showSendAchieve (achieveType.Diamond, 200);
			showSendAchieve (achieveType.Coin, 20000);
			showSendAchieve (achieveType.Resurgence, 1);
			// Player icon ids sit one below the save index: Player[0] stands for _savePlayers[1]
			// and Player[1] for _savePlayers[2].
			showSendAchieve (achieveType.Player, 1, 0);
			showSendAchieve (achieveType.Player, 1, 1);
			break;
		case "6":
			//获得小哥
			if (Data.self._savePlayers [1].level <= 0) {
				Data.self._savePlayers [1].level = 1;
			}
			showSendAchieve (achieveType.Player, 1, 0);
			break;
		case "7":
			//获得雪智
			if (Data.self._savePlayers [2].level <= 0) {
				Data.self._savePlayers [2].level = 1;
			}
			showSendAchieve (achieveType.Player, 1, 1);
			break;
		case "8":
			// The revive count grows by data[2], while the icon always shows 1.
			Data.self.curVipReviveNum += int.Parse (data[2]);
			showSendAchieve (achieveType.Resurgence, 1);
			break;
		case "10":
			//获得虎灵
			Data.self._savePlayers [0].saveWeapons [1].isHave = true;
			Data.self._savePlayers [0].saveWeapons [1].isTempUse = false;
			showSendAchieve (achieveType.Weapon, 1, 0, 0);
			break;
		case "11":
			//获得龙渊
			Data.self._savePlayers [0].saveWeapons [2].isHave = true;
			Data.self._savePlayers [0].saveWeapons [2].isTempUse = false;
			showSendAchieve (achieveType.Weapon, 1, 0, 1);
			break;
		case "12":
			//获得鹰眼
			Data.self._savePlayers [0].saveWeapons [3].isHave = true;
			Data.self._savePlayers [0].saveWeapons [3].isTempUse = false;
			showSendAchieve (achieveType.Weapon, 1, 0, 2);
			break;
		case "14":
			//获得小哥虎灵
			Data.self._savePlayers [1].saveWeapons [1].isHave = true;
			Data.self._savePlayers [1].saveWeapons [1].isTempUse = false;
			showSendAchieve (achieveType.Weapon, 1, 1, 0);
			break;
		case "15":
			//获得小哥龙渊
			Data.self._savePlayers [1].saveWeapons [2].isHave = true;
			Data.self._savePlayers [1].saveWeapons [2].isTempUse = false;
			showSendAchieve (achieveType.Weapon, 1, 1, 1);
			break;
		case "16":
			//获得小哥鹰眼
			Data.self._savePlayers [1].saveWeapons [3].isHave = true;
			Data.self._savePlayers [1].saveWeapons [3].isTempUse = false;
			showSendAchieve (achieveType.Weapon, 1, 1, 2);
			break;
		case "18":
			//获得雪智虎灵
			Data.self._savePlayers [2].saveWeapons [1].isHave = true;
			Data.self._savePlayers [2].saveWeapons [1].isTempUse = false;
			showSendAchieve (achieveType.Weapon, 1, 2, 0);
			break;
		case "19":
			//获得雪智龙渊
			Data.self._savePlayers [2].saveWeapons [2].isHave = true;
			Data.self._savePlayers [2].saveWeapons [2].isTempUse = false;
			showSendAchieve (achieveType.Weapon, 1, 2, 1);
			break;
		case "20":
			//获得雪智鹰眼
			Data.self._savePlayers [2].saveWeapons [3].isHave = true;
			Data.self._savePlayers [2].saveWeapons [3].isTempUse = false;
			showSendAchieve (achieveType.Weapon, 1, 2, 2);
			break;
		case "21":
			//捕获粉蛇
			if (Data.self.savePetLevels [0] < 1) {
				Data.self.savePetLevels [0]++;
			}
			showSendAchieve (achieveType.Pet, 1, 0);
			break;
		case "22":
			//捕获小鸡
			if (Data.self.savePetLevels [1] < 1) {
				Data.self.savePetLevels [1]++;
			}
			showSendAchieve (achieveType.Pet, 1, 1);
			break;
		case "23":
			//捕获小鹅
			if (Data.self.savePetLevels [2] < 1) {
				Data.self.savePetLevels [2]++;
			}
			showSendAchieve (achieveType.Pet, 1, 2);
			break;
		case "24":
			//捕获粉猪
			if (Data.self.savePetLevels [3] < 1) {
				Data.self.savePetLevels [3]++;
			}
			showSendAchieve (achieveType.Pet, 1, 3);
			break;
		case "25":
			//捕获老猫
			if (Data.self.savePetLevels [4] < 1) {
				Data.self.savePetLevels [4]++;
			}
			showSendAchieve (achieveType.Pet, 1, 4);
			break;
		case "26":
			//获得宠物粮
			Data.self.savePetFood += int.Parse (data[2]);
			showSendAchieve (achieveType.PetFood, int.Parse (data[2]));
			break;
		case "27":
			//获得全部宠物
			for (int i = 0; i < Data.self.savePetLevels.Length; i++) {
				if (Data.self.savePetLevels [i] < 1) {
					Data.self.savePetLevels [i]++;
				}
				showSendAchieve (achieveType.Pet, 1, i);
			}
			Data.self.savePetBag = true;
			break;
		case "28":
			//开启小哥
			if (Data.self._savePlayers [1].level <= 0) {
				Data.self._savePlayers [1].level = 1;
			}
			showSendAchieve (achieveType.Player, 1, 0);
			//获得小哥虎灵
			Data.self._savePlayers [1].saveWeapons [1].isHave = true;
			Data.self._savePlayers [1].saveWeapons [1].isTempUse = false;
			showSendAchieve (achieveType.Weapon, 1, 1, 0);
			//获得1万金币
			Data.self.saveCoin += 10000;
			showSendAchieve (achieveType.Coin, 10000);
			//获得小鹅
			if (Data.self.savePetLevels [2] < 1) {
				// Here the level is assigned 1 rather than incremented, and savePetI is then set
				// to this pet's index.
				Data.self.savePetLevels [2] = 1;
			}
			showSendAchieve (achieveType.Pet, 1, 2);
			Data.self.savePetI = 2;
			Data.self.saveXiangchengBag = true;
			break;
		case "29":
			//开启雪智
			if (Data.self._savePlayers [2].level <= 0) {
				Data.self._savePlayers [2].level = 1;
			}
			showSendAchieve (achieveType.Player, 1, 1);
			//获得雪智虎灵龙渊
			Data.self._savePlayers [2].saveWeapons [1].isHave = true;
			Data.self._savePlayers [2].saveWeapons [1].isTempUse = false;
			Data.self._savePlayers [2].saveWeapons [2].isHave = true;
			Data.self._savePlayers [2].saveWeapons [2].isTempUse = false;
			showSendAchieve (achieveType.Weapon, 1, 2, 0);
			showSendAchieve (achieveType.Weapon, 1, 2, 1);
			//获得1.5万金币和50钻石
			Data.self.saveCoin += 15000;
			showSendAchieve (achieveType.Coin, 15000);
			Data.self.saveDiamond += 50;
			showSendAchieve (achieveType.Diamond, 50);
			//获得小猪
			if (Data.self.savePetLevels [3] < 1) {
				Data.self.savePetLevels [3] = 1;
			}
			showSendAchieve (achieveType.Pet, 1, 3);
			Data.self.savePetI = 3;
			Data.self.saveXiaoguoBag = true;
			break;
		case "32":
			Data.self._savePlayers [0].saveWeapons [1].isHave = true;
			Data.self._savePlayers [0].saveWeapons [1].isTempUse = false;
			showSendAchieve (achieveType.Weapon, 1, 0, 0);
			//获得1000金币和20钻石
			Data.self.saveCoin += 1000;
			showSendAchieve (achieveType.Coin, 1000);
			Data.self.saveDiamond += 20;
			showSendAchieve (achieveType.Diamond, 20);
			Data.self.saveYiMao = true;
			break;
		}
		// Runs once per call, whether the code was recognised or not, unless a parse threw first.
		Data.self.SetSaveData ();
	}
}
