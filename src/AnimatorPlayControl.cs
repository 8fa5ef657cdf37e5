/*
 * Fires the animator's "isPlay" trigger on request, and optionally on Start or on each enable;
 * with no animator assigned, every call does nothing.
 */
using UnityEngine;


public class AnimatorPlayControl : MonoBehaviour
{
    public Animator animator;


    public bool isStartPlay = false;
    public bool isEnablePlay = false;

    void Awake()
    {

    }

    void Start()
    {
        if (isStartPlay)
        {
            Play();

        }
    }

    void OnEnable()
    {
        if (isEnablePlay)
        {
            Play();
        }
    }

    public void Play()
    {
        if (animator != null)
        {
            animator.SetTrigger("isPlay");
        }
    }
    public void Play(int playType)
    {
        if (animator != null)
        {
            // The overload sets "playType" right after firing the trigger.
            animator.SetTrigger("isPlay");
            animator.SetInteger("playType", playType);
        }
    }

}
