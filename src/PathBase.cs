/*
 * Turns an editor-set chain of Transforms into a DOTween path tween. SetPathMove copies the
 * positions from startPointI onward and may snap the mover onto the first one. It then builds a
 * linear-eased DOPath that is either speed-based or time-based and loops according to loopMode.
 * OnDrawGizmos draws the same points in red, straight or curved by pathType.
 */
using System;
using UnityEngine;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using DG.Tweening.Plugins.Core.PathCore;

/// <summary>
/// 路径基本移动
/// </summary>
public class PathBase : MonoBehaviour
{
    private Vector3[] pathPoints;

    public bool isClosePath;

    /// <summary>
    /// When true, the mover is not snapped to the first point, so the tween starts from wherever
    /// the mover currently is.
    /// </summary>
    public bool isMoveToPath;
    /// <summary>
    /// 起始点数
    /// </summary>
    [NonSerialized]
    public int startPointI;

    /// <summary>
    /// 移动循环方式
    /// </summary>
    public enum LoopMode
    {
        /// <summary>
        /// Only loop and yoyo set looping in SetPathMove; none, pingPong and random all play the
        /// path once.
        /// </summary>
        none,
        loop,
        pingPong,
        random,
        yoyo
    }

    /// <summary>
    /// 移动循环方式
    /// </summary>
    public LoopMode loopMode;

    /// <summary>
    ///  路径节点
    /// </summary>
    public Transform[] pathPointTFs = new Transform[0];

    /// <summary>
    /// 时间或者速度
    /// </summary>
    public enum TimeValue
    {
        time,
        speed
    }
    /// <summary>
    /// 时间或者速度
    /// </summary>
    public TimeValue timeValue = TimeValue.speed;

    /// <summary>
    /// 移动速度或者时间
    /// </summary>
    public float speed;

    /// <summary>
    /// 移动类型
    /// </summary>
    public PathType pathType = PathType.CatmullRom;

    /// <summary>
    /// 设置路径移动
    /// </summary>
    public Tween SetPathMove(Transform moveTF)
    {
        // For example, with 5 points and startPointI 2, the path uses points 2, 3 and 4;
        // startPointI must stay below the point count.
        pathPoints = new Vector3[pathPointTFs.Length - startPointI];
        for (int a = 0; a < pathPoints.Length; a++)
        {
            pathPoints[a] = pathPointTFs[a + startPointI].position;
        }

        if (!isMoveToPath)
        {
            moveTF.position = pathPoints[0];
        }

        TweenParams tweenParams = new TweenParams();
        if (timeValue == TimeValue.speed)
        {
            tweenParams.SetSpeedBased(true);
        }

        if (loopMode == LoopMode.loop)
        {
            tweenParams.SetLoops(-1, LoopType.Restart);
        }
        else if (loopMode == LoopMode.yoyo)
        {
            tweenParams.SetLoops(-1, LoopType.Yoyo);
        }

        // With speed-based params, speed is in units per second; otherwise it is the total
        // duration in seconds. SetOptions(isClosePath) joins the end back to the start.
        return moveTF.DOPath(pathPoints, speed, pathType)
            .SetAs(tweenParams)
            .SetEase(Ease.Linear)
            .SetOptions(isClosePath);
    }

    /// <summary>
    /// 绘制路径辅助线
    /// </summary>
    void OnDrawGizmos()
    {
        if (pathPointTFs.Length <= 1)
        {
            return;
        }

        for (int a = 0; a < pathPointTFs.Length; a++)
        {
            if (pathPointTFs[a] == null)
            {
                return;
            }
        }

        Vector3[] drawPathPoint = new Vector3[pathPointTFs.Length + (isClosePath ? 1 : 0)];
        for (int a = 0; a < pathPointTFs.Length; a++)
        {
            drawPathPoint[a] = pathPointTFs[a].position;
        }

        if (isClosePath)
        {
            drawPathPoint[drawPathPoint.Length - 1] = drawPathPoint[0];
        }
        Gizmos.color = Color.red;
        if (pathType == PathType.Linear)
        {
            Tool.SetDrawGizmosStraight(drawPathPoint);
        }
        else
        {
            Tool.SetDrawGizmosCurved(drawPathPoint);
        }

    }
}
