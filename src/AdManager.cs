/*
 * Init requests a video ad and then an incentivized ad; each Show method only writes its own name
 * to the Unity log.
 */
using UnityEngine;

public class AdManager : MonoBehaviour
{
    public void Init()
    {
        FetchVideoAd();
        FetchIncentivizedAd();
    }

    public void FetchIncentivizedAd()
    {
    }

    public void FetchVideoAd()
    {
    }

    public void ShowIncentivizedAd()
    {
        Debug.Log("ShowIncentivizedAd");
    }

    public void ShowVideoAd()
    {
        Debug.Log("ShowVideoAd");
    }
}
