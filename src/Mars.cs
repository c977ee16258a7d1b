/*
 * Drives an animated character between two states with the "ToStart" animator bool. PlayStart or
 * PlayIdle clears IsStartOver and sets the bool. Each frame, Update then polls layer 0 of the
 * animator and, while in Start, sets IsStartOver once the "Start" clip is at least 80% played.
 * Awake registers the component in the static self.
 */
using UnityEngine;
using KV;

public class Mars : Biont
{
    public static Mars self;

    private Animator _animator;

    public StateEnum curStateType;

    [System.NonSerialized]
    public bool IsStartOver;

    [System.NonSerialized]
    public bool IsShowSword;

    public enum StateEnum
    {
        Idle = 22,//待机
        Start = 23
    };

    private void Awake()
    {
        self = this;
        myTF = transform;
        _animator = GetComponentInChildren<Animator>();
    }

    void Update()
    {
        SetCheckAnimState();
    }


    void SetCheckAnimState()
    {
        curAnimatorStateInfo = _animator.GetCurrentAnimatorStateInfo(0);

        switch (curStateType)
        {
            case StateEnum.Start:
                if (!IsStartOver)
                {
                    // Both checks are needed because, right after the bool flips, layer 0 can
                    // still report the previous state, whose normalized time may already be past
                    // 0.8.
                    if (curAnimatorStateInfo.normalizedTime >= 0.8f && curAnimatorStateInfo.IsName("Start"))
                    {
                        IsStartOver = true;
                    }
                }
                break;
        }
    }

    void SetAnimParam(StateEnum stateEnum)
    {
        switch (stateEnum)
        {
            case StateEnum.Start:
                _animator.SetBool("ToStart", true);
                break;
            case StateEnum.Idle:
                _animator.SetBool("ToStart", false);
                break;
        }
        curStateType = stateEnum;
    }

    public void PlayStart()
    {
        IsStartOver = false;
        SetAnimParam(StateEnum.Start);
    }

    public void PlayIdle()
    {
        IsStartOver = false;
        SetAnimParam(StateEnum.Idle);
    }
}
