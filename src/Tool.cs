using System.Collections;
using UnityEngine;

/// <summary>
/// Shared helpers: game time (scaled time stops while TimeScale pauses), delayed calls, damage
/// spread, angle and path gizmo helpers.
/// </summary>
public static class Tool
{
	public static float deltaTime { get { return Time.deltaTime; } }
	public static float time { get { return Time.time; } }
	//暂停时仍然走的时间
	public static float unscaledTime { get { return Time.unscaledTime; } }

	/// <summary>
	/// Calls action (if any) on owner after delayTm seconds; the returned coroutine can be yielded on.
	/// The delay is real time unless isIgnoreTimeScale is false (then it is game time and stops while paused).
	/// </summary>
	public static Coroutine SetCoroutine(MonoBehaviour owner, System.Action action, float delayTm = 0, bool isIgnoreTimeScale = true)
	{
		return owner.StartCoroutine(StartDelay(action, delayTm, isIgnoreTimeScale));
	}

	static IEnumerator StartDelay(System.Action action, float delayTm, bool isIgnoreTimeScale)
	{
		if (isIgnoreTimeScale)
		{
			float endTm = Time.unscaledTime + delayTm;
			do yield return null; while (Time.unscaledTime < endTm);
		}
		else
		{
			yield return new WaitForSeconds(delayTm);
		}
		if (action != null)
		{
			action();
		}
	}

	//伤害浮动：加上 0 到 10% 的随机值
	public static int GetAddRandom(int attack)
	{
		return attack + Random.Range(0, attack / 10 + 1);
	}

	public static float GetAngleToRadian(float angle)
	{
		return angle * Mathf.Deg2Rad;
	}

	//编辑器中画路径：只在编辑器的 Gizmos 中有用，这里不画
	public static void SetDrawGizmosStraight(Vector3[] points)
	{
	}

	public static void SetDrawGizmosCurved(Vector3[] points)
	{
	}
}
