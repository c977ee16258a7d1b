/*
 * A help panel that keeps a callback to hide itself on top of UiMgr.Self.PanelAction while
 * enabled, and pops the last entry when disabled.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Start
{
	public class HelpPanel : MonoBehaviour
	{
		public Text helpText;
		void Start()
		{

		}
		void Update()
		{

		}
		void OnEnable()
		{
			UiMgr.Self.PanelAction.Add(
				delegate ()
				{
					closePanel();
				}
			);
		}
		void OnDisable()
		{
			if (UiMgr.Self.PanelAction.Count >= 1)
			{
				UiMgr.Self.PanelAction.RemoveAt(UiMgr.Self.PanelAction.Count - 1);
			}
		}
		public void closePanel()
		{
			gameObject.SetActive(false);
		}
	}
}
