// Stands in for the billing SDK wrapper: every purchase answers unpaid; exit, about and more-games are plain.
using System;
using UnityEngine;

public class Payment : MonoBehaviour
{
	public static Payment self;

	/// <summary>Tests only: makes SetBuy answer paid. The game and the start never set it.</summary>
	public static bool answerPaid;

	/// <summary>True while a purchase is open; the stand-in answers at once, so it stays false.</summary>
	public bool isPaying;

	void Awake()
	{
		self = this;
	}

	/// <summary>Buys the goods sdkId: unpaid runs onFail (if given) and never onSuccess.</summary>
	public void SetBuy(int sdkId, Action onSuccess, Action onFail = null)
	{
		if (answerPaid)
			onSuccess();
		else if (onFail != null)
			onFail();
	}

	public void ExitGame()
	{
		Application.Quit();
	}

	public string GetAbout()
	{
		return string.Empty;
	}

	public bool GetIsMoreGame()
	{
		return false;
	}

	public void SetMoreGame()
	{
	}
}
