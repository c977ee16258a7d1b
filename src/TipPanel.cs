using UnityEngine;
using UnityEngine.UI;

public class TipPanel : MonoBehaviour
{
	public Text tipText;
	// Use this for initialization
	void Start ()
	{
	
	}

	// Update is called once per frame
	void Update ()
	{
	
	}

	/// <summary>
	/// Registers closeTip as the back handler for as long as the tip is shown; OnDisable pops the
	/// last entry, which assumes nothing was pushed after it.
	/// </summary>
	void OnEnable()
	{
		UiMgr.Self.PanelAction.Add (() => {
			closeTip();
		}
		);
	}
	void OnDisable()
	{
		if (UiMgr.Self.PanelAction.Count>=1) {
			UiMgr.Self.PanelAction.RemoveAt (UiMgr.Self.PanelAction.Count-1);
		}
	}

	/// <summary>
	/// 显示Tip
	/// </summary>
	public void SetTip(string tipStr)
	{
		tipText.text=tipStr;
		gameObject.SetActive (true);
	}
	/// <summary>
	/// 关闭Tip
	/// </summary>
	public void closeTip()
	{
		gameObject.SetActive (false);
	}
}
