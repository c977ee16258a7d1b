// Jobs 1-6 run through the start's scene as a player runs them, then the rules they rest on.
using UnityEngine;
using Xunit;

/// <summary>
/// Drives the start scene through the inherited Run script of show, wait, click, type and key
/// steps, then checks panels, audio sources, PlayerPrefs and the Data.self save fields. Restart
/// reloads the scene so a test can check that saved values come back. The tests read and set shared
/// singletons (Data.self, UiMgr.Self, Payment.self), so flags set by hand are cleared again before
/// the next step. The xUnit collection keeps these tests from running in parallel with others in
/// "engine".
/// </summary>
[Collection("engine")]
public class StartTests : SceneTests
{
	[Fact]
	public void Job1_BootShowsTheStartScreenWithTheIdThenItsButtonsAfter2_5Seconds()
	{
		string view = Run("show");
		// Each show entry ends in a newline, so the match pins the whole id text, not a prefix.
		Assert.Contains("UiMgr/startPanel/uidText: 玩家ID：" + AldeniaManager.self.GetUserId() + "\n", view);
		Assert.DoesNotContain("StartBtn", view);
		Assert.DoesNotContain("StartBtn", Run("wait 2.4", "show"));
		// The waits add to 2.6 seconds, just past the 2.5 second delay, while 2.4 seconds was
		// still short of it.
		view = Run("wait 0.2", "show");
		foreach (string b in new[] { "StartBtn", "SetBtn", "CloseBtn" })
			Assert.Contains("UiMgr/startPanel/" + b + " [button]", view);
		// Assert.Same checks the reference, so the background source must hold the start screen's
		// own clip.
		Assert.Same(UiMgr.Self.uiBgAudioClip, Data.self.bgAS.clip);
		Assert.True(Data.self.bgAS.isPlaying);
		Run("click StartBtn");
		Assert.False(UiMgr.Self.startPanel.gameObject.activeSelf);
		Assert.True(UiMgr.Self.roleSelectPanel.gameObject.activeSelf);
	}

	[Fact]
	public void Job2_SettingsFanOutAndFoldBack_MusicToggleIsSaved()
	{
		// The half-second wait lets the fan-out finish before positions are read.
		Run("wait 2.5", "click SetBtn", "wait 0.5");
		Transform father = Host.Find<RectTransform>("buttonFather").transform;
		for (int i = 0; i < father.childCount; i++)
			Assert.Equal(-75f * (i + 1), ((RectTransform)father.GetChild(i)).anchoredPosition3D.y, 2);
		Run("click SetBtn", "wait 0.5");
		for (int i = 0; i < father.childCount; i++)
			Assert.Equal(0f, ((RectTransform)father.GetChild(i)).anchoredPosition3D.y, 2);

		Run("click Musicbtn");
		// One toggle mutes the background, effect and speech sources together.
		Assert.All(new[] { Data.self.bgAS, Data.self.effectAS, Data.self.speakAS }, a => Assert.Equal(0f, a.volume));
		Assert.False(Host.Find<Transform>("Musicbtn").Find("On").gameObject.activeSelf);
		Assert.True(Host.Find<Transform>("Musicbtn").Find("Off").gameObject.activeSelf);
		// The off state is stored as 0 under "IsMusic".
		Assert.Equal(0, PlayerPrefs.GetInt("IsMusic"));
		Restart();
		Assert.False(Data.self.saveIsMusic);
		Assert.Equal(0f, Data.self.bgAS.volume);
		Run("wait 2.5", "click Musicbtn");
		Assert.Equal(1f, Data.self.bgAS.volume);
		Assert.Equal(1, PlayerPrefs.GetInt("IsMusic"));
	}

	[Fact]
	public void Job3_AboutAndHelpOpenAndClose()
	{
		Run("wait 2.5", "click SetBtn");
		foreach (string p in new[] { "AboutPanel", "HelpPanel" })
		{
			// The button name comes from the panel name, so "AboutPanel" becomes "Aboutbtn".
			Run("click " + p.Replace("Panel", "btn"));
			Assert.Contains("startPanel/" + p + "/Close [button]", Run("show"));
			Run("click " + p + "/Close");
			Assert.DoesNotContain(p, Run("show"));
		}
	}

	[Fact]
	public void Job4_AKnownGiftCodeGrantsWithThePopupAndIsSaved_AnUnknownOneGrantsNothing()
	{
		Run("wait 2.5", "click SetBtn", "click Cdkeybtn", "type cdkeyInput COIN5000", "click Confirm");
		// A fresh save holds 1000 coins, so the 5000 code gives 6000.
		Assert.Equal(6000, (int)Data.self.saveCoin);
		Assert.Contains("UiMgr/achievePanel/Coin/Num: 5000\n", Run("show"));
		Assert.Equal(6000, PlayerPrefs.GetInt("Coin"));
		// An unknown code leaves coins at 6000 and diamonds at the fresh 20.
		Run("type cdkeyInput NOSUCHCODE", "click Confirm");
		Assert.Equal(6000, (int)Data.self.saveCoin);
		Assert.Equal(20, (int)Data.self.saveDiamond);
	}

	[Fact]
	public void Job5_EscapeClosesTheTopPanel_OnTheStartScreenItExits()
	{
		Run("wait 2.5", "click SetBtn", "click Aboutbtn", "key Escape");
		Assert.False(UiMgr.Self.startPanel.AboutPanel.gameObject.activeSelf);
		Assert.False(Host.Quitted);
		// While a payment or the teaching flow is flagged, Escape must not quit.
		Payment.self.isPaying = true;
		Run("key Escape");
		Assert.False(Host.Quitted);
		Payment.self.isPaying = false;
		UiMgr.Self.teachPanel.isTeaching = true;
		Run("key Escape");
		Assert.False(Host.Quitted);
		UiMgr.Self.teachPanel.isTeaching = false;
		// With both flags cleared and no panel left open, Escape quits.
		Run("key Escape");
		Assert.True(Host.Quitted);
	}

	[Fact]
	public void Job6_AFreshSaveStartsWith1000Coins20Diamonds20Stamina_ProgressSurvivesARestart()
	{
		Data d = Data.self;
		// The expected values follow the order of the fields in the second array.
		Assert.Equal(new[] { 1000, 20, 20, -1, -1, -1, 1 }, new int[] { d.saveCoin, d.saveDiamond, d.saveStrength, d.savePassChapterI, d.savePetI, d.saveGameTeachI, d._savePlayers[0].level });
		Assert.True(d.saveIsMusic && d.saveIsSkills[0]);
		Assert.Equal(1, (int)d._savePlayers[1].saveWeapons[2].weaponLevel);
		// The gift code's save takes along whatever the save holds.
		d._savePlayers[1].level = 3; d.saveMissions[2] = 2;
		Run("wait 2.5", "click SetBtn", "click Cdkeybtn", "type cdkeyInput DIAMOND100", "click Confirm", "click Musicbtn");
		Restart();
		// Diamonds go from 20 to 120 through the code, and the hand-set level and mission came
		// along with that save.
		Assert.Equal(new[] { 1000, 120, 20, 3, 2 }, new int[] { Data.self.saveCoin, Data.self.saveDiamond, Data.self.saveStrength, Data.self._savePlayers[1].level, Data.self.saveMissions[2] });
		Assert.False(Data.self.saveIsMusic);
	}

	[Fact]
	public void TheBackKeyRunsTheLastPushedHandlerFirst()
	{
		Run("wait 2.5", "click SetBtn", "click Aboutbtn", "click Helpbtn");
		// Opening settings, About and Help leaves three handlers, and two Escapes pop Help, then
		// About, leaving one without quitting.
		Assert.Equal(3, UiMgr.Self.PanelAction.Count);
		Run("key Escape");
		Assert.False(UiMgr.Self.startPanel.HelpPanel.gameObject.activeSelf);
		Assert.True(UiMgr.Self.startPanel.AboutPanel.gameObject.activeSelf);
		Run("key Escape");
		Assert.False(UiMgr.Self.startPanel.AboutPanel.gameObject.activeSelf);
		Assert.Single(UiMgr.Self.PanelAction);
		Assert.False(Host.Quitted);
	}
}
