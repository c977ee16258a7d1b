using UnityEngine;

/// <summary>
/// "Upgrade succeeded" popup: shows the level-up or the advance line, then hides itself (timed on
/// real time, also while paused).
/// </summary>
public class UpPanel : MonoBehaviour
{
	public GameObject upObj;
	public GameObject advObj;
	public float showTime=1;
	private float hideTime;
	public void showUp(bool isAdv)
	{
		upObj.SetActive(!isAdv);
		advObj.SetActive(isAdv);
		hideTime=Tool.unscaledTime+showTime;
		gameObject.SetActive(true);
	}
	void Update()
	{
		if(Tool.unscaledTime>=hideTime)
		{
			gameObject.SetActive(false);
		}
	}
}
