/*
 * Wraps an Animator whose triggers are named "0" to "4", fired by PlayJump, PlayWin, PlayWalk,
 * PlayIdle and PlayDance. It also toggles two groups of child objects.
 */
using UnityEngine;

public class UIFruit : MonoBehaviour
{
    private Animator _animator;
    private AnimatorStateInfo stateInfo;
    public Transform[] Fans;
    public Transform[] BlackSkin;


    private void Awake()
    {
        _animator = GetComponent<Animator>();
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void PlayJump()
    {
        _animator.SetTrigger("0");
    }

    public void PlayWin()
    {
        _animator.SetTrigger("1");
    }

    public void PlayWalk()
    {
        _animator.SetTrigger("2");
    }

    public void PlayIdle()
    {
        _animator.SetTrigger("3");
    }

    public void PlayDance()
    {
        _animator.SetTrigger("4");
    }

    /// <summary>
    /// Sets every entry to the same state; an empty array does nothing.
    /// </summary>
    public void ShowFans(bool IsShow)
    {
        for (int i = 0; i < Fans.Length; i++)
        {
            Fans[i].gameObject.SetActive(IsShow);
        }
    }

    public void ShowBlack(bool IsShow)
    {
        for (int i = 0; i < BlackSkin.Length; i++)
        {
            BlackSkin[i].gameObject.SetActive(IsShow);
        }
    }

    /// <summary>
    /// Hides the black skin on disable, so it starts hidden the next time the object is enabled.
    /// </summary>
    private void OnDisable()
    {
        ShowBlack(false);
    }


}
