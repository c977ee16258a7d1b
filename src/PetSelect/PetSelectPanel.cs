/*
 * Root of the pet screen. It holds the selector, fight buttons and stats panel that the other
 * PetSelect classes reach through UiMgr, and PetSdkId, the product id for each pet index. Opening
 * hides the caller and Back restores it. While enabled, it pushes its position and Back onto
 * UiMgr's lists and pops the last entries on disable.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
namespace PetSelect
{
    public class PetSelectPanel : MonoBehaviour
    {
        public MidPetCtl midPetCtl;
        public Fight fight;
        public PetProperty petProperty;
        public int[] PetSdkId;

        [System.NonSerialized]
        public GameObject ParentObj;
        void OnEnable()
        {
            UiMgr.Self.UiPos.Add(LogUiPos.pet);
            UiMgr.Self.PanelAction.Add(Back);
        }

        void OnDisable()
        {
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
        public void OpenPetSelectPanel(GameObject FromObj = null)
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
