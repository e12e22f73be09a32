// Stand-in for NGUI's UIPlayAnimation: plays the Animation, then executes onFinished once it has stopped playing.
// The clip always plays forwards; playDirection is kept but not applied.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace AnimationOrTween
{
    public enum Direction
    {
        Reverse = -1,
        Forward = 1,
    }
}

public class UIPlayAnimation : MonoBehaviour
{
    public Animation target;
    public string clipName;
    public AnimationOrTween.Direction playDirection = AnimationOrTween.Direction.Forward;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    public void Play(bool forward)
    {
        Animation anim = target != null ? target : GetComponentInChildren<Animation>();
        if (anim == null)
        {
            return;
        }
        if (string.IsNullOrEmpty(clipName))
        {
            anim.Play();
        }
        else
        {
            anim.Play(clipName);
        }
        StartCoroutine(FinishWhenStopped(anim));
    }

    private IEnumerator FinishWhenStopped(Animation anim)
    {
        while (anim != null && anim.isPlaying)
        {
            yield return null;
        }
        EventDelegate.Execute(onFinished);
    }
}
