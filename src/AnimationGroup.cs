/*
 * Bundles Animators that play together and fires their Show or Hide trigger when a caller-supplied
 * elapsed time reaches timeIn or timeOut. The showed and hided flags stop a trigger from repeating
 * until the opposite one has fired or Clear has run.
 */
using UnityEngine;
using System.Collections.Generic;

public class AnimationGroup
{
    public List<Animator> animations { get; private set; }
    private bool showed;
    private bool hided;

    public bool removable;

    public float timeIn;
    public float timeOut;

    public AnimationGroup(float timeIn, float timeOut, bool removable = true)
    {
        animations = new List<Animator>();
        this.timeIn = timeIn;
        this.timeOut = timeOut;
        this.removable = removable;
    }

    public AnimationGroup AddAnimation(Animator animation)
    {
        animations.Add(animation);
        return this;
    }

    /// <summary>
    /// Example: with timeIn 0.5, CheckTime(0.3, In) returns early, CheckTime(0.6, In) triggers
    /// Show, and later In calls do nothing while showed stays true.
    /// </summary>
    public void CheckTime(float time, AnimationType type)
    {
        if (time < (type == AnimationType.In ? timeIn : timeOut))
            return;
        if (type == AnimationType.In)
        {
            if (!showed)
                Show();
        }
        else
        {
            if (!hided)
                Hide();
        }
    }

    public void Clear()
    {
        if (!removable)
            return;
        foreach (Animator item in animations)
        {
            Object.Destroy(item.gameObject);
        }
        animations = new List<Animator>();
        hided = true;
        showed = false;
    }

    public void Show()
    {
        // A negative timeIn makes Show do nothing and leaves the flags untouched; Hide treats a
        // negative timeOut the same way.
        if (timeIn >= 0)
        {
            foreach (Animator item in animations)
            {
                item.SetTrigger("Show");
            }
            showed = true;
            hided = false;
        }
    }

    public void Hide()
    {
        if (timeOut >= 0)
        {
            foreach (Animator item in animations)
            {
                item.SetTrigger("Hide");
            }
            hided = true;
            showed = false;
        }
    }
}
