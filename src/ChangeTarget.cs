/*
 * Drives three independent timelines on TargetTF each frame: tweened local moves, instant local
 * rotations, and show/hide waves for the skill camera. Each timeline counts its interval down with
 * Tool.deltaTime and, when it reaches zero, applies its next entry and loads that entry's
 * NextInterval. OnEnable rewinds all three with zero intervals, so the first entry of each
 * timeline runs on the first Update after enabling.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;

public class ChangeTarget : MonoBehaviour
{

    #region Fields

    public Transform TargetTF;
    public Move[] _Moves;
    private Rigidbody TargetRigidbody;

    private Tween MoveTweener;
    private Vector3 LastConfirmLocalV3;
    private int CurMoveI;
    private float CurMoveInterval;
    private bool isMoved;

	public Rotate[] _Rotates;
	private Vector3 initLocalRotateV3;
    private int CurRotateI;
    private float CurRotateInterval;
    private bool isRotated;

	public Active[] _Active;
	
	#endregion Fields

	#region EnumStruct
	
    [Serializable]
    public class Move
    {
		#region Fields
		
        public Vector3 AddLocalV3;
        public float Duration;
        public bool IsLoopYoyo;
		public float NextInterval;
		
		#endregion Fields		
    }
    [Serializable]
    public class Rotate
    {
		#region Fields
		
        public Vector3 LocalRotateV3;
        public bool IsToInitRotate;
		public float NextInterval;
		
		#endregion Fields		
    }
    [Serializable]
    public class Active
    {
        #region Fields
        public ActiveEnum _ActiveEnum;
        public ActiveWave[] _ActiveWaves;
        [NonSerialized]
        public int CurActiveI;
        [NonSerialized]
        public float CurActiveInterval;

        #endregion Fields
    }
    [Serializable]
    public class ActiveWave
    {
        #region Fields

        public bool IsShow;
        public float NextInterval;

        #endregion Fields
    }


	public enum ActiveEnum
    {
        BlackCamera
    }


	#endregion EnumStruct

	#region Methods
	
    void Awake()
    {
        // The Rigidbody is optional; without one, the gravity switching in UpdateCheckMove is
        // skipped.
        TargetRigidbody = TargetTF.GetComponent<Rigidbody>();
    }

    void OnEnable()
    {
        CurMoveInterval = 0;
		CurMoveI = 0;
		CurRotateInterval = 0;
		CurRotateI = 0;
		isMoved = isRotated = false;
        for (int i = 0; i < _Active.Length; i++)
        {
            _Active[i].CurActiveI = 0;
            _Active[i].CurActiveInterval = 0;
		}
	}
	
	void Update () {
        UpdateCheckMove();
        UpdateCheckRotate();
        UpdateCheckActive();
    }

    void UpdateCheckMove()
    {
        if (isMoved)
        {
            return;
        }
        // After the last move, its NextInterval still has to run out; the next check past the end
        // then sets isMoved and stops this timeline.
        CurMoveInterval -= Tool.deltaTime;
        if (CurMoveInterval <= 0)
        {
            if (CurMoveI < _Moves.Length)
            {
                if (TargetRigidbody)
                {
                    // Gravity is off from the first move until the last move starts, then it comes
                    // back on. With only one move, gravity stays on.
                    if (CurMoveI == 0)
                    {
                        TargetRigidbody.useGravity = false;
                    }
                    if (CurMoveI == _Moves.Length - 1)
                    {
                        TargetRigidbody.useGravity = true;
                    }
                }


                // A move normally starts from the target's current position, but after a yoyo loop
                // the target is mid-swing, so the base recorded before the loop is reused.
                // Example: base (0,0,0), yoyo by (0,2,0), then AddLocalV3 (1,0,0) heads to (1,0,0)
                // wherever the swing was.
                if (CurMoveI == 0 || !_Moves[CurMoveI - 1].IsLoopYoyo)
                {
                    LastConfirmLocalV3 = TargetTF.localPosition;
                }

                // Killing the running tween first is also what ends an endless yoyo loop.
                MoveTweener.Kill();
                MoveTweener = TargetTF.DOLocalMove(LastConfirmLocalV3 + _Moves[CurMoveI].AddLocalV3,
                    _Moves[CurMoveI].Duration);

                if (_Moves[CurMoveI].IsLoopYoyo)
                {
                    // A loop count of -1 repeats until the tween is killed, so a yoyo move lasts
                    // until the next move starts.
                    MoveTweener.SetLoops(-1, LoopType.Yoyo);
                }
                CurMoveInterval = _Moves[CurMoveI].NextInterval;
                CurMoveI++;
            }
            else
            {
                isMoved = true;
            }
        }
    }
    void UpdateCheckRotate()
    {
        if (isRotated)
        {
            return;
        }
        CurRotateInterval -= Tool.deltaTime;
        if (CurRotateInterval <= 0)
        {
            if (CurRotateI < _Rotates.Length)
            {
                if (CurRotateI == 0)
                {
                    // The rotation at the first step is kept so that any later step with
                    // IsToInitRotate can restore it.
                    initLocalRotateV3 = TargetTF.localEulerAngles;
				}
				if(_Rotates[CurRotateI].IsToInitRotate)
				{
					TargetTF.localEulerAngles = initLocalRotateV3;
				}
				else
				{
					// Rotations snap into place at once; they are not tweened.
					TargetTF.localEulerAngles = _Rotates[CurRotateI].LocalRotateV3;
				}
                CurRotateInterval = _Rotates[CurRotateI].NextInterval;
                CurRotateI++;
            }
            else
            {
                isRotated = true;
            }
        }
    }
    void UpdateCheckActive()
    {
        for (int i = 0; i < _Active.Length; i++)
        {
            _Active[i].CurActiveInterval -= Tool.deltaTime;
            // Each entry keeps its own cursor. Past its last wave it does nothing more, though its
            // interval keeps counting down.
            if (_Active[i].CurActiveInterval <= 0 &&
                _Active[i].CurActiveI < _Active[i]._ActiveWaves.Length)
            {
                switch (_Active[i]._ActiveEnum)
                {
                    case ActiveEnum.BlackCamera:
                        CameraMgr.self.skillCameraOpen(_Active[i]._ActiveWaves[_Active[i].CurActiveI].IsShow);
                        break;
                }
                _Active[i].CurActiveInterval = _Active[i]._ActiveWaves[_Active[i].CurActiveI].NextInterval;
                _Active[i].CurActiveI++;
            }
        }
    }

	#endregion Methods
}
