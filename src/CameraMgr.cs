/*
 * The main camera follows the player in LateUpdate: x eases to a stored offset, z follows the
 * player plus wide, and height easing depends on whether the player is grounded, on a wall, on a
 * rope or has lost control. Update stores the camera's per-frame displacement in curMoveV3, which
 * the background scrollers read through the static self. In Attack mode, room boxes reshape deepth
 * and wide. The other methods handle the close-up, field of view, skill camera, attack framing and
 * shakes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using System;

/// <summary>
/// 房间盒子
/// </summary>
[Serializable]
public class romArea
{
    /// <summary>
    /// 左下角
    /// </summary>
    public Transform start;

    /// <summary>
    /// 右上角
    /// </summary>
    public Transform end;
}

public class CameraMgr : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so the last instance to wake is the one the other scripts read.
    /// </summary>
    public static CameraMgr self;

    /// <summary>
    /// 场景中的room，当摄像机走入时加深镜头
    /// </summary>
    public romArea[] rooms;

    [NonSerialized]
    public Transform thisTF;

    [NonSerialized]
    public Camera thisCamera;

    /// <summary>
    /// 摄像机跟随目标
    /// </summary>
    public Transform lookTarget;
    /// <summary>
    /// 相机高度
    /// </summary>
    public float heigh;

    /// <summary>
    /// 相机x轴偏移量
    /// </summary>
    public float wide;

    /// <summary>
    /// 摄像机深度
    /// </summary>
    public float deepth;

    /// <summary>
    /// 最高位置
    /// </summary>
    public float maxH;

    /// <summary>
    /// 最低位置
    /// </summary>
    public float minH;

    /// <summary>
    /// 是否已寻找过跟随目标
    /// </summary>
    bool isFindTarget;

    /// <summary>
    /// 摄像机攻击时的深度
    /// </summary>
    float saveAttackDepth;

    /// <summary>
    /// 摄像机攻击状态时保存高度
    /// </summary>
    float saveHigh;

    /// <summary>
    /// 上一帧位置
    /// </summary>
    Vector3 lastPositonV3;

    /// <summary>
    /// 初始位置
    /// </summary>
    Vector3 initPositionV3;

    /// <summary>
    /// 当前帧位移
    /// </summary>
    public Vector3 curMoveV3;

    /// <summary>
    /// 摄像机位置x轴状态
    /// </summary>
    float CameraPositionX;

    /// <summary>
    /// 是否根据高度跟随角色
    /// </summary>
    public bool isHeighMoveWithPlayer;

    /// <summary>
    /// 记录角色位置跟随摄像机
    /// </summary>
    float tempY;

    /// <summary>
    /// 摄像机是否锁定
    /// </summary>
    bool isStop;

    /// <summary>
    /// 摄像机攻击状态时deepth与之的倍数
    /// </summary>
	[Range(0, 2)]
    public float attckDeepth;

    /// <summary>
    /// 摄像机接近状态(在boss出现时避免摄像机的位置走位调整)
    /// </summary>
    bool isNear;

    /// <summary>
    /// 摄像机近景时的深度倍率
    /// </summary>
    [Range(0, 1)]
    public float nearScale;
    [Range(0, 1)]
    public float wideScale;

    /// <summary>
    /// 摄像机近景变成初始近景
    /// </summary>
    float savedeepth;
    float savewide;

    /// <summary>
    /// 发射道具时出现的特殊摄像机
    /// </summary>
    public GameObject skillCamera;

    /// <summary>
    /// 摄像机根据速度移动
    /// </summary>
    float cameraDampSpeed = 10;

    /// <summary>
    /// Set by setCmaeraViewSlerp and never cleared, so LateUpdate keeps easing the field of view
    /// toward targetView from then on.
    /// </summary>
    bool slerp;

    int targetView;

    float slerpDuration;

    /// <summary>
    /// Shake calls are dropped while a sequence runs; the last tween of the sequence clears the
    /// flag.
    /// </summary>
    bool isshack;

    /// <summary>
    /// 时停倍率
    /// </summary>
    [Range(0, 1)]
    float timescale = 0.4f;
    /// <summary>
    /// WaitForSeconds counts scaled time, so at timescale 0.4 the first wait in near() lasts 0.9 /
    /// 0.4 = 2.25 real seconds.
    /// </summary>
    float duration = 0.9f;

    /// <summary>
    /// 角色进入攻击状态后，摄像机的高度会改变！
    /// </summary>
    [Range(0, 2)]
    public float attackHeigh = 1;
    void Awake()
    {
        self = this;
        thisTF = transform;
        thisCamera = GetComponent<Camera>();
        saveAttackDepth = attckDeepth;
        saveHigh = heigh;
    }
    void Start()
    {
        savewide = wide;
        savedeepth = deepth;
        lastPositonV3 = thisTF.position;
        isStop = false;
    }

    void Update()
    {
        // Update runs before LateUpdate, so this is the movement applied by the previous frame's
        // follow step.
        curMoveV3 = thisTF.position - lastPositonV3;
        lastPositonV3 = thisTF.position;
        // Vertical motion reads as zero within 1 unit above the starting y or anywhere below it:
        // 0.8 above gives 0, while 1.5 above passes through.
        if (Mathf.Abs(thisTF.position.y - initPositionV3.y) <= 1 || thisTF.position.y <= initPositionV3.y)
        {
            curMoveV3 = new Vector3(0, 0, curMoveV3.z);
        }
    }

    void LateUpdate()
    {
        if (Data.self == null || Data.self.curGameMode == GameMode.Fly || isStop) return;

        // isFindTarget allows a single lookup; the snap below also fixes the start height that
        // Update compares against.
        if (lookTarget == null)
        {
            if (isFindTarget || Player.self == null)
                return;
            isFindTarget = true;
            lookTarget = Player.self.myTF;
            SetMoveToLookTarget();
            initPositionV3 = thisTF.position;
        }

        // At 60 fps with a duration of 0.5 the factor is about 0.033, so each frame closes about
        // 3% of the remaining gap.
        if (slerp)
        {
            // The lerp factor is (1/duration)*deltaTime with the duration given to
            // setCmaeraViewSlerp, and slerp is never reset here.
            Camera.main.fieldOfView = Mathf.Lerp(Camera.main.fieldOfView, targetView, (1 / slerpDuration) * Time.deltaTime);
        }

        // Because of the break, only the first room holding the player counts; if no room holds
        // the player, deepth and wide keep their values.
        if (Data.self.curGameMode == GameMode.Attack)
        {
            for (int i = 0; i < rooms.Length; i++)
            {
                if (Player.self.myTF.position.z > rooms[i].start.position.z)
                {
                    if (Player.self.myTF.position.z < rooms[i].end.position.z)
                    {
                        // "Deep inside" means more than 3 past the room start and more than 4
                        // before its end: with start 0 and end 20, a player at z 10 qualifies.
                        if (Player.self.myTF.position.z > rooms[i].start.position.z + 3)
                        {
                            if (Player.self.myTF.position.z + 4 < rooms[i].end.position.z)
                            {//最大化
                                // At 60 fps the deepth factor is about 0.17 per frame, and the
                                // extra 0.08 slows wide to about 0.013.
                                deepth = Mathf.Lerp(deepth, attckDeepth * savedeepth, Time.deltaTime * cameraDampSpeed);
                                wide = Mathf.Lerp(wide, 0, Time.deltaTime * cameraDampSpeed * 0.08f);
                            }
                            else
                            {
                                deepth = Mathf.Lerp(deepth, attckDeepth * savedeepth, Time.deltaTime * cameraDampSpeed);
                                // Once deepth is within 0.5 of its target, wide copies the
                                // camera's current z offset, so the z placement below leaves the
                                // camera where it is.
                                if (Mathf.Abs(deepth - attckDeepth * savedeepth) > 0.5f)
                                {
                                    if (Player.self.myTF.position.z + 1 < rooms[i].end.position.z)
                                    {
                                        // The target wide is start - player + 4, which puts camera
                                        // z at room start + 4; for example, start 0 and player 17
                                        // give wide -13.
                                        wide = Mathf.Lerp(wide, (rooms[i].start.position.z - Player.self.myTF.position.z) + 4, Time.deltaTime * cameraDampSpeed);
                                    }
                                    else
                                    {
                                        wide = thisTF.position.z - Player.self.myTF.position.z;
                                    }
                                    
                                }
                                else
                                {
                                    wide = thisTF.position.z - Player.self.myTF.position.z;
                                }
                            }

                        }
                        else
                        {
                            deepth = Mathf.Lerp(deepth, attckDeepth * savedeepth, Time.deltaTime * cameraDampSpeed);
                            if (Mathf.Abs(deepth - attckDeepth * savedeepth) > 0.5f)
                            {
                                if (Player.self.myTF.position.z + 1 < rooms[i].end.position.z)
                                {
                                    wide = Mathf.Lerp(wide, (rooms[i].start.position.z - Player.self.myTF.position.z) + 4, Time.deltaTime * cameraDampSpeed);
                                }
                                else
                                {
                                    wide = thisTF.position.z - Player.self.myTF.position.z;
                                }


                            }
                            else
                            {
                                wide = thisTF.position.z - Player.self.myTF.position.z;
                            }
                        }
                        break;

                    }
                }

            }
        }
        else
        {
            // Outside Attack mode the baselines return at once every frame, except while near()
            // holds its scaled values.
            if (!isNear)
            {
                wide = savewide;
                deepth = savedeepth;
            }
        }


        if (Player.self.isCollideGround)
        {
            if (!isNear)
            {
                // Snapping z first leaves the Lerp below to ease only x and y; during near() z is
                // not snapped, so it eases too.
                thisTF.position = new Vector3(thisTF.position.x, thisTF.position.y, lookTarget.position.z + wide);
            }
            // If isHeighMoveWithPlayer is true, tempY is the camera's own y, so the height does
            // not change.
            tempY = isHeighMoveWithPlayer ? thisTF.position.y : lookTarget.position.y + heigh;
            thisTF.position = Vector3.Lerp(thisTF.position, new Vector3(CameraPositionX, tempY, lookTarget.position.z + wide), Time.deltaTime * cameraDampSpeed);
        }
        else if (Player.self.isCollideWall)
        {
            if (!isNear)
            {
                thisTF.position = new Vector3(thisTF.position.x, thisTF.position.y, lookTarget.position.z + wide);
            }
            tempY = isHeighMoveWithPlayer ? thisTF.position.y : lookTarget.position.y + heigh;
            // This is about 0.25 per frame at 60 fps, against 0.17 on the ground.
            thisTF.position = Vector3.Lerp(thisTF.position, new Vector3(CameraPositionX, tempY, lookTarget.position.z + wide), Time.deltaTime * cameraDampSpeed * 1.5f);
        }
        else
        {
            // Ten times the damp speed is about 1.67 at 60 fps, which Vector3.Lerp clamps to 1, so
            // the camera lands on its target in one frame.
            if (Player.self.isOnRope)
            {
                tempY = isHeighMoveWithPlayer ? thisTF.position.y : lookTarget.position.y + heigh;
                thisTF.position = Vector3.Lerp(thisTF.position, new Vector3(CameraPositionX, tempY, lookTarget.position.z + wide), Time.deltaTime * cameraDampSpeed * 10);
            }
            else if (Player.self.IsDisControl)
            {
                tempY = isHeighMoveWithPlayer ? thisTF.position.y : lookTarget.position.y + heigh;
                thisTF.position = Vector3.Lerp(thisTF.position, new Vector3(CameraPositionX, tempY, lookTarget.position.z + wide), Time.deltaTime * cameraDampSpeed * 10);
            }
            // Outside the minH to maxH band, the rest of the airborne tracking, z included, is
            // skipped.
            if (lookTarget.position.y < minH)
                return;
            if (lookTarget.position.y > maxH)
                return;
            // When the camera is above player y + heigh, it eases down at 8 times the damp speed;
            // otherwise only z follows and the height is kept.
            if (lookTarget.position.y + heigh < thisTF.position.y)
            {
                thisTF.position = new Vector3(thisTF.position.x, thisTF.position.y, lookTarget.position.z + wide);
                tempY = isHeighMoveWithPlayer ? thisTF.position.y : lookTarget.position.y + heigh;
                thisTF.position = Vector3.Lerp(thisTF.position, new Vector3(CameraPositionX, tempY, lookTarget.position.z + wide), Time.deltaTime * cameraDampSpeed * 8);
            }
            else
            {
                thisTF.position = new Vector3(thisTF.position.x, thisTF.position.y, lookTarget.position.z + wide);
            }
        }
    }


    /// <summary>
    /// savedeepth is set in Start, so a call before Start uses an x offset of 0.
    /// </summary>
    public void SetMoveToLookTarget()
    {
        thisTF.position = new Vector3(lookTarget.position.x + savedeepth, lookTarget.position.y + heigh, lookTarget.position.z + wide);
        CameraPositionX=lookTarget.position.x + savedeepth;
    }

    /// <summary>
    /// 摄像机停止
    /// </summary>
    /// <param name="Stop"></param>
    public void setCameraStop(bool Stop)
    {
        // Only LateUpdate checks this flag; Update keeps measuring curMoveV3.
        isStop = Stop;
    }

    /// <summary>
    /// 摄像机近景
    /// </summary>
    public void cameraNear()
    {
        // There is no guard here: a call during a running near() multiplies cameraDampSpeed by 4
        // again and saves the already scaled deepth and wide as the baselines.
        StartCoroutine(near());
    }

    IEnumerator near()
    {

        // A damp speed of 10 becomes 40; with nearScale 0.5, a deepth of 8 drops to 4.
        cameraDampSpeed = cameraDampSpeed * 4;
            isNear = true;
            savedeepth = deepth;
            savewide = wide;
            deepth = nearScale * savedeepth;
            wide = wideScale * savewide;
            Time.timeScale = timescale;
            yield return new WaitForSeconds(duration);
            Time.timeScale = 1;
            deepth = savedeepth;
            wide = savewide;
            // isNear stays set for a further 0.9 seconds after time resumes, so z keeps easing
            // rather than snapping.
            yield return new WaitForSeconds(duration);
            isNear = false;
        cameraDampSpeed = cameraDampSpeed * 0.25f;
    }


    /// <summary>
    /// 发射道具时有特写镜头跟随
    /// </summary>
    /// <param name="isOpen"></param>
    /// <param name="view"></param>
    public void skillCameraOpen(bool isOpen, int view)
    {
        // skillCamera needs a Camera component; the view is applied even when hiding it.
        skillCamera.SetActive(isOpen);
        skillCamera.GetComponent<Camera>().fieldOfView = view;
    }

    public void skillCameraOpen(bool isOpen)
    {
        skillCamera.SetActive(isOpen);
    }

    /// <summary>
    /// 相机视野
    /// </summary>
    /// <param name="view"></param>
    public void setCameraView(int view)
    {
        // After any setCmaeraViewSlerp call, LateUpdate pulls the view back toward targetView.
        Camera.main.fieldOfView = view;
    }

    /// <summary>
    /// The easing runs in LateUpdate, so it pauses in Fly mode, while the camera is stopped and
    /// before the player is found.
    /// </summary>
    public void setCmaeraViewSlerp(int end, float duration)
    {
        slerp = true;
        targetView = end;
        slerpDuration = duration;
    }


    /// <summary>
    /// 摄像机攻击时，摄像机位置跟随人物前移
    /// </summary>
    /// <param name="isAttack"></param>
    public void setAttackCameraDepth(bool isAttack)
    {
        // For example, savedeepth 10 and attckDeepth 0.6 put the camera 6 from the player instead
        // of 10.
        if (isAttack)
        {
            CameraPositionX = lookTarget.position.x + savedeepth * attckDeepth;
            // heigh is scaled rather than assigned, so repeated true calls compound: 4 with
            // attackHeigh 0.5 gives 2, then 1.
            heigh *= attackHeigh;
        }
        else
        {
            CameraPositionX = lookTarget.position.x + savedeepth;
            heigh = saveHigh;
        }
    }


    /// <summary>
    /// 平缓晃
    /// </summary>
    public void shakeScreen()
    {
        // A loop count of 1 plays each tween once, and the second tween reads y when it starts.
        if (!isshack)
        {
            isshack = true;
            thisTF.DOLocalMoveY(thisTF.localPosition.y + 0.15f, 0.05f).SetLoops(1, LoopType.Yoyo).OnComplete(() =>
            {
                thisTF.DOLocalMoveY(thisTF.localPosition.y - 0.15f, 0.05f).SetLoops(1, LoopType.Yoyo).OnComplete(() =>
                {
                isshack = false;
                }
                );

            }

            );
        }
    }

    /// <summary>
    /// 强烈晃
    /// </summary>
    public void shakeScene()
    {
        // The sequence is up 0.5, down 0.5, up 0.3 out and back, then down 0.2 out, back and out,
        // at 0.05 s per loop, 0.35 s in all.
        if (!isshack)
        {
            isshack = true;
            transform.DOLocalMoveY(transform.localPosition.y + 0.5f, 0.05f).SetLoops(1, LoopType.Yoyo).OnComplete(() =>
            {
                transform.DOLocalMoveY(transform.localPosition.y - 0.5f, 0.05f).SetLoops(1, LoopType.Yoyo).OnComplete(() =>
                {
                    transform.DOLocalMoveY(transform.localPosition.y + 0.3f, 0.05f).SetLoops(2, LoopType.Yoyo).OnComplete(() =>
                    {
                        transform.DOLocalMoveY(transform.localPosition.y - 0.2f, 0.05f).SetLoops(3, LoopType.Yoyo).OnComplete(() =>
                        {
                            isshack = false;
                        }
                        );
                    }
                    );
                }
                );
            }
            );
        }
    }

}
