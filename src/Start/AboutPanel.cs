/*
 * An about panel: on Android, Start fills its text from Payment, and while enabled it keeps its
 * own close callback on top of UiMgr.Self.PanelAction.
 */
using UnityEngine;
using UnityEngine.UI;
namespace Start
{
	public class AboutPanel : MonoBehaviour
	{
		public Text aboutText;

		void Start()
		{
			if (Application.platform == RuntimePlatform.Android)
			{
				aboutText.text = Payment.self.GetAbout();
			}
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
				// Removes the top entry, which is this panel's own only if panels close in the
				// reverse order they opened.
				UiMgr.Self.PanelAction.RemoveAt(UiMgr.Self.PanelAction.Count - 1);
			}

		}
		public void closePanel()
		{
			gameObject.SetActive(false);
		}
	}
}
