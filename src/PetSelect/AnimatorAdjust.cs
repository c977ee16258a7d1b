/*
 * Fires the animator's ToFly trigger once every IntervalTime of Tool.unscaledTime; re-enabling
 * restarts the count, so the first trigger comes a full interval later.
 */
using UnityEngine;
namespace PetSelect
{
    public class AnimatorAdjust : MonoBehaviour
    {
        Animator _animator;
        float LastTime;
        //出发间隔
        [SerializeField]
        float IntervalTime;
        void Awake()
        {
            _animator = GetComponent<Animator>();
        }
        void OnEnable()
        {
            LastTime = Tool.unscaledTime;
        }
        void Update()
        {
            if (Tool.unscaledTime - LastTime >= IntervalTime)
            {
                LastTime = Tool.unscaledTime;
                _animator.SetTrigger("ToFly");
            }
        }
    }

}
