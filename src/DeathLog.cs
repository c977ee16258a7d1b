/*
 * Plain data holder for one death record; Logment.setDeathLog passes each field to the Android log
 * class.
 */
using UnityEngine;

public class DeathLog{
	public int score;
	public int distance;
	public int capterLevel;
	public int reviveCnt;
	public string itemConsume;
	public int diamond;
	public int result;
	public string itemHave;
	public int achieveStar;
	public int coinGet;
	public int capterTime;
	public int hard;
	public string heroProperty;
}
