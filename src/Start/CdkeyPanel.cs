/*
 * A panel for entering a redeem code. Enabling clears the input and pushes a close callback onto
 * UiMgr.Self.PanelAction; disabling pops the last entry.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Start
{
	public class CdkeyPanel : MonoBehaviour
	{

		public InputField cdkeyInput;

		void Start()
		{

		}
		void Update()
		{
		}
		void OnEnable()
		{
			cdkeyInput.text = string.Empty;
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
		// 领取兑换码
		public void getCdKeyBack()
		{
			string str = cdkeyInput.text;
			// Passes the raw text to AldeniaManager.self, an empty string included, without any
			// check.
			AldeniaManager.self.getCdKey(str);
		}

		public void closePanel()
		{
			gameObject.SetActive(false);
		}
	}
}
