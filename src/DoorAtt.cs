/*
 * The first player entry starts the camera close-up and the bump state. After creatTime seconds
 * the door either enables its child animator and plays breakAC, or spawns Cullet, plays breakAC
 * and destroys itself.
 */
using UnityEngine;

public class DoorAtt : MonoBehaviour
{
    public GameObject Cullet;
    public float creatTime;
    bool creatEffect;
    public AudioClip breakAC;
    float curCreatTime;

    Animator myAnimator;

    bool isPlayAudio;

    void Awake()
    {
        myAnimator = GetComponentInChildren<Animator>();
        // The animator stays off until the break moment arrives.
        if (myAnimator != null)
            myAnimator.enabled = false;
        isPlayAudio = false;
    }

    void Update()
    {
        if (creatEffect)
        {
            curCreatTime += Time.deltaTime;
            if (curCreatTime > creatTime)
            {
                // With an animator the door object remains, and isPlayAudio makes the enable and
                // the sound happen once while Update keeps ticking.
                if (myAnimator != null)
                {
                    if (!isPlayAudio)
                    {
                        myAnimator.enabled = true;
                        Data.self.SetPlayEffectAC(breakAC);
                        isPlayAudio = true;
                    }
                }
                else
                {
                    Data.self.objectPool.SetSpawn(Cullet, transform.position, Quaternion.identity);
                    Data.self.SetPlayEffectAC(breakAC);
                    Destroy(gameObject);
                }
            }
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (creatEffect)
            return;
        if (other.gameObject.layer == Data.self.playerLayer)
        {
            creatEffect = true;
            Camera.main.GetComponent<CameraMgr>().cameraNear();
            other.GetComponent<Player>().SetBumpState();
        }
    }
}
