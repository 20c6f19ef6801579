/*
 * Runs a timed in- or out-transition over several AnimationGroups and then notifies a receiver.
 * Callers chain SetReceivers, SetMethodNames, SetValues and AddAnimationGroup after Awake has
 * created the list, then call StartTimer. Update adds Time.deltaTime to the timer, passes the
 * total to every group's CheckTime, and once it reaches the largest registered time for that
 * direction, stops the timer and sends the configured message with its value.
 */
using UnityEngine;
using System.Collections.Generic;

public class AnimationGroupController : MonoBehaviour
{
    List<AnimationGroup> animationGroups;
    public float overTimeIn { get; private set; }
    public float overTimeOut { get; private set; }
    public GameObject receiverIn { get; private set; }
    public GameObject receiverOut { get; private set; }
    public string methodNameIn { get; private set; }
    public string methodNameOut { get; private set; }
    public object valueIn { get; private set; }
    public object valueOut { get; private set; }

    float timer;
    private bool isStart;
    AnimationType type;

    void Awake()
    {
        animationGroups = new List<AnimationGroup>();
        Reset();
    }

    public AnimationGroupController SetReceivers(GameObject receiverIn, GameObject receiverOut)
    {
        this.receiverIn = receiverIn;
        this.receiverOut = receiverOut;
        return this;
    }

    public AnimationGroupController SetMethodNames(string methodNameIn, string methodNameOut)
    {
        this.methodNameIn = methodNameIn;
        this.methodNameOut = methodNameOut;
        return this;
    }

    public AnimationGroupController SetValues(object valueIn, object valueOut)
    {
        this.valueIn = valueIn;
        this.valueOut = valueOut;
        return this;
    }

    public AnimationGroupController AddAnimationGroup(AnimationGroup animationGroup)
    {
        // AnimationGroup does not override Equals, so only the very same instance is skipped as a
        // duplicate.
        foreach (AnimationGroup item in animationGroups)
        {
            if(item.Equals(animationGroup))
                return this;
        }
        animationGroups.Add(animationGroup);
        // overTimeIn and overTimeOut keep the largest time seen and start at 0, so negative group
        // times never lower them; groups at 0.2 and 0.8 give 0.8.
        overTimeIn = animationGroup.timeIn > overTimeIn ? animationGroup.timeIn : overTimeIn;
        overTimeOut = animationGroup.timeOut > overTimeOut ? animationGroup.timeOut : overTimeOut;
        return this;
    }

    public void Clear()
    {
        // Reset comes first so Update stops calling CheckTime before the groups are emptied.
        Reset();
        foreach (AnimationGroup item in animationGroups)
        {
            item.Clear();
        }
        animationGroups = new List<AnimationGroup>();
        overTimeIn = overTimeOut = 0;
    }

    public void StartTimer(AnimationType type)
    {
        // The timer is not zeroed here; it resets only on completion, in Clear or in Awake, so
        // starting again mid-run continues from the current total.
        this.type = type;
        isStart = true;
    }

    void Update()
    {
        if (!isStart) return;
        timer += Time.deltaTime;
        foreach (AnimationGroup item in animationGroups)
        {
            item.CheckTime(timer, type);
        }
        if (timer >= (type == AnimationType.In ? overTimeIn : overTimeOut))
        {
            Reset();
            if (type == AnimationType.In)
            {
                if (receiverIn != null && methodNameIn != null)
                {
                    // With Unity's default SendMessage options, a receiver lacking the named
                    // method logs an error.
                    receiverIn.SendMessage(methodNameIn, valueIn);
                }
            }
            else
            {
                if (receiverOut != null && methodNameOut != null)
                {
                    receiverOut.SendMessage(methodNameOut, valueOut);
                }
            }}
    }

    void Reset()
    {
        isStart = false;
        timer = 0;
    } 
}
