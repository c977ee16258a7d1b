using UnityEngine;

/// <summary>
/// 引导专用
/// </summary>
public class GameTeach : MonoBehaviour
{
    /// <summary>
    /// 引导点
    /// </summary>
    public int gameTeachI;

    /// <summary>
    /// 开始游戏指引
    /// </summary>
    public bool isStartGameTeach;

    /// <summary>
    /// 0为立即生成引导
    /// </summary>
    public float WaitTime;

    void OnTriggerEnter(Collider other)
    {
        // Teach points already reached in the save are skipped, and the trigger is left in place.
        if (Data.self.saveGameTeachI >= gameTeachI)
        {
            return;
        }
        if (other.gameObject.layer == Data.self.playerLayer)
        {
            // 等待生成
            if (WaitTime > 0)
            {
                // The delayed call runs on Data.self, so it still fires after this object is
                // destroyed below.
                Tool.SetCoroutine(Data.self, () =>
                    {
                        SetTeach();
                    }, WaitTime);
            }
            else
            {
                SetTeach();
            }
            // The trigger is destroyed once the player touches it.
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// 设置引导
    /// </summary>
    void SetTeach()
    {
        if (isStartGameTeach)
        {
            UiMgr.Self.teachPanel.SetStartTeach(TeachPanel.TeachEnum.Game);
        }
        else
        {
            UiMgr.Self.teachPanel.SetCheckAndNextTeach(TeachPanel.TeachEnum.Game);
        }
        // Saving the index here means that with a delay, progress is recorded only when the teach
        // actually shows.
        Data.self.saveGameTeachI = gameTeachI;
    }
}
