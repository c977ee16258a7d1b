/*
 * Shop panel that pauses time while open and pushes its position and Back onto UiMgr's lists,
 * removing the last entries when closed. OpenMallPanel hides the calling panel, and Back shows it
 * again.
 */
using UnityEngine;
using DG.Tweening;
namespace Mall
{
    public class MallCenter : MonoBehaviour
    {
        public CommonGoods commonGoods;
        GameObject ParentObj;
        void OnEnable()
        {
            TimeScale.SetPause(true);
            UiMgr.Self.UiPos.Add(LogUiPos.shopPanel);
            UiMgr.Self.PanelAction.Add(Back);
        }

        void OnDisable()
        {
            TimeScale.SetPause(false);
            // Only the last entry of each list is removed, so panels must close in the reverse
            // order they opened for the entries to match.
            if (UiMgr.Self.UiPos.Count >= 1)
            {
                UiMgr.Self.UiPos.RemoveAt(UiMgr.Self.UiPos.Count - 1);
            }
            if (UiMgr.Self.PanelAction.Count >= 1)
            {
                UiMgr.Self.PanelAction.RemoveAt(UiMgr.Self.PanelAction.Count - 1);
            }
        }

        public void Back()
        {
            gameObject.SetActive(false);

            if (ParentObj != null)
            {
                ParentObj.SetActive(true);
            }

        }
        public void OpenMallPanel(GameObject FromObj)
        {

            ParentObj = FromObj;
            if (ParentObj != null)
            {
                ParentObj.SetActive(false);
            }
            gameObject.SetActive(true);
        }



    }
}
