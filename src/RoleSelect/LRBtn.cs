/*
 * Handlers for the left and right carousel arrow buttons. Each plays a click sound, turns the
 * carousel one step with a 0.2 second tween and then voices the newly centred role.
 */
using UnityEngine;
using UnityEngine.UI;

namespace RoleSelect
{
    public class LRBtn : MonoBehaviour
    {
        /// <summary>
        /// 左
        /// </summary>
        public void LBtn()
        {
            Data.self.SetPlayEffectAC(UiMgr.Self.uiBtnAudioClip[(int)uiBtnSound.yellow]);
            UiMgr.Self.roleSelectPanel.playerMove.Move(true, 0.2f);
            // This reads curPlayerI after Move has updated it, so the voice belongs to the role
            // that is now centred.
            Data.self.SetPlaySpeakAC(UiMgr.Self.FruitAudioClip[Data.self.curPlayerI]);
        }

        /// <summary>
        /// 右
        /// </summary>
        public void RBtn()
        {
            Data.self.SetPlayEffectAC(UiMgr.Self.uiBtnAudioClip[(int)uiBtnSound.yellow]);
            UiMgr.Self.roleSelectPanel.playerMove.Move(false, 0.2f);
            Data.self.SetPlaySpeakAC(UiMgr.Self.FruitAudioClip[Data.self.curPlayerI]);
        }
    }
}
