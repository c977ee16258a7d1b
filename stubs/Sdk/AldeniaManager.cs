// Stands in for the sign-in and gift-code service wrapper: a local user id and the local code table cdkeys.json.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

public class AldeniaManager : MonoBehaviour
{
	public static AldeniaManager self;

	/// <summary>Code -> [reward id, amount], the fields AchievePanel.ShowKeyAchieve reads as data[1] and data[2].</summary>
	static Dictionary<string, string[]> cdKeys;

	void Awake()
	{
		self = this;
	}

	/// <summary>A local id, made on first use and kept in PlayerPrefs.</summary>
	public string GetUserId()
	{
		string id = PlayerPrefs.GetString("UserId", "");
		if (id == "")
		{
			id = new System.Random().Next(10000000, 100000000).ToString();
			PlayerPrefs.SetString("UserId", id);
			PlayerPrefs.Save();
		}
		return id;
	}

	/// <summary>A known code answers through the game's callback with [code, reward id, amount]; an unknown one grants nothing.</summary>
	public void getCdKey(string code)
	{
		if (cdKeys == null)
			cdKeys = JsonSerializer.Deserialize<Dictionary<string, string[]>>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "cdkeys.json")));
		string[] reward;
		if (code != null && cdKeys.TryGetValue(code, out reward))
		{
			UiMgr.Self.achievePanel.ShowKeyAchieve(new string[] { code, reward[0], reward[1] });
			UiMgr.Self.achievePanel.hideAchieve();
		}
	}

	public void setActivityUI(int type, int dayPayRmb, int allPayRmb, int chapterNum, string heroInfo)
	{
	}

	public void getAcyivityUI()
	{
	}

	public void showActivityPanel(int type)
	{
	}
}
