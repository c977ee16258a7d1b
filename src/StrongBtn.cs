/*
 * Activates UiMgr.Self.strongPanel when the Button on the same object is clicked, wiring the
 * listener in Awake.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Events;

public class StrongBtn : MonoBehaviour
{
    private Button ThisBtn;
    private void Awake()
    {
        ThisBtn = GetComponent<Button>();
        ThisBtn.onClick.AddListener(OpenStrongPanel);
    }

    private void OpenStrongPanel()
    {
        UiMgr.Self.strongPanel.gameObject.SetActive(true);
    }
}
