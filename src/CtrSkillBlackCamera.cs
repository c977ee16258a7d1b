/*
 * Plays a timed list of skill-camera show/hide steps through CameraMgr, then deactivates its own
 * GameObject; enabling it again restarts the list from the first step.
 */
using UnityEngine;
using System;

public class CtrSkillBlackCamera : MonoBehaviour {
    #region Fields

    public BlackCamera[] blackCameras;
    private int curBlackCameraI;
    private float curBlackCameraInterval;
    #endregion Fields

    #region EnumStruct

    [Serializable]
    public class BlackCamera
    {
        public bool isShow;
        public float nextInterval;
    }

    #endregion EnumStruct
    void Start ()
    {
        
    }

    void OnEnable()
    {
        curBlackCameraI = 0;
        curBlackCameraInterval = 0;
	}
    void SetCheckBlackCamera()
    {
        curBlackCameraInterval -= Tool.deltaTime;
        if (curBlackCameraInterval <= 0)
        {
            // Example: steps (true, 1) and (false, 0) show the camera at once, hide it about one
            // second later, and disable this object on the frame after that.
            if (curBlackCameraI < blackCameras.Length)
            {
                CameraMgr.self.skillCameraOpen(blackCameras[curBlackCameraI].isShow);
                curBlackCameraInterval = blackCameras[curBlackCameraI].nextInterval;
                curBlackCameraI++;
            }
            else
            {
                gameObject.SetActive(false);
            }
        }
    }
	void Update () {
		SetCheckBlackCamera();
	}
}
