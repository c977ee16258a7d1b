using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Run progress bar on the game panel: how far the player has run from the chapter start towards
/// the end room.
/// </summary>
public class PlayerRunProgress : MonoBehaviour
{
	[System.NonSerialized]
	public int attackRoomCount;         //attack rooms of the chapter, the end room not counted
	[System.NonSerialized]
	public Transform MapStartPointTF;   //chapter start (where the player was spawned)
	private Transform MapEndPointTF;    //the end room
	public Image progressIma;
	void OnEnable()
	{
		if(Player.self==null)
			return;
		// The start marker lives in the chapter scene, so each loaded chapter gets a new one.
		if(MapStartPointTF==null)
		{
			MapStartPointTF=new GameObject("MapStartPoint").transform;
			MapStartPointTF.position=Player.self.myTF.position;
		}
		attackRoomCount=0;
		foreach(SceneModePoint room in FindObjectsOfType<SceneModePoint>())
		{
			if(room.isEndAttackRoom)
				MapEndPointTF=room.transform;
			else
				attackRoomCount++;
		}
	}
	void Update()
	{
		if(Player.self!=null&&MapEndPointTF!=null)
			progressIma.fillAmount=UiMgr.Self.gamePanel.GetPlayerRunDistance()/(MapEndPointTF.position.z-MapStartPointTF.position.z);
	}
}
