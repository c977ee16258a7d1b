using UnityEngine;

/// <summary>
/// Owns Time.timeScale: pause (0) and the normal scale (1, or slow motion) that un-pausing
/// restores.
/// </summary>
public static class TimeScale
{
	static float normalTimeScale = 1;

	public static void SetPause(bool isPause)
	{
		Time.timeScale = isPause ? 0 : normalTimeScale;
	}

	public static bool GetCurIsPause()
	{
		return Time.timeScale == 0;
	}

	//暂停中只记下，继续时生效
	public static void SetNormalTimeScale(float timeScale)
	{
		normalTimeScale = timeScale;
		if (!GetCurIsPause())
		{
			Time.timeScale = timeScale;
		}
	}
}
