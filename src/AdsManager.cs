/*
 * Forwards ad requests to one provider component, parented under this object in Awake, and skips
 * splash, banner and interstitial once ads are removed. Update counts down to show interstitials,
 * and ReceiveVideoReward passes rewards to callBackReward.
 */
using UnityEngine;
using biscuit.Utils;
using System;

public class AdsManager : SingletonMonoBehaviour<AdsManager>
{
    public static string msg = "A ";
    private GUIStyle guiStyle = new GUIStyle();
    int delay = 0;

    private AbstractAds adsConcrete;

    private float timCount = 0;
    /// <summary>
    /// Seconds between automatic interstitials: 2 * 60 = 120.
    /// </summary>
    private float TIME_WAIT = 2 * 60;

    void Awake()
    {
        adsConcrete = AbstractAds<AppoAds>.Instance;
        adsConcrete.transform.parent = this.transform;
    }

    public Action<string, double> callBackReward;
    public void Init()
    {
        adsConcrete.Initialize();
	}


    void OnGUI()
    {

    }

    // Use this for initialization
    void Start()
    {
        timCount = TIME_WAIT;
    }

    // Update is called once per frame
    void Update()
    {
        timCount -= Time.deltaTime;

        // On expiry the timer resets to the full wait and drops the overshoot, e.g. at -0.016 it
        // restarts at 120.
        if (timCount < 0)
        {
            timCount = TIME_WAIT;
            ShowInterstitial();
        }
    }

    public void ShowSplash()
    {
        if (!UserData.adRemoved)
        {
            adsConcrete.ShowSplash();
        }
    }

    public void ShowBanner()
    {
        if (!UserData.adRemoved)
        {
            adsConcrete.ShowBanner();
        }
    }

    public void ShowInterstitial()
    {
        // Post-decrement: while delay is positive each call uses up one skip; at 0 it drops to -1
        // and proceeds, staying negative afterwards.
        if (delay-- > 0)
            return;

        if (!UserData.adRemoved)
        {
            adsConcrete.ShowFullScreenAds();
        }
    }

    public void ShowRewardVideo()
    {
        Debug.Log("Reward video from ADS Manager");
        adsConcrete.ShowRewardVideo();
        receivedReward = false;
    }

    public bool IsShowingAds()
    {
        // In the editor this always returns false, so editor flow never waits on an ad.
        return !Application.isEditor && !adsConcrete.Finished;
    }

    static bool receivedReward = false;
    public void ReceiveVideoReward(string type, double amount)
    {
        receivedReward = true;
        if (callBackReward != null)
        {
            callBackReward(type, amount);
        }
    }

    public void HideBanner()
    {
        adsConcrete.HideBanner();
    }

    public void VideoClose()
    {
        if (!receivedReward)
        {
        }
    }
}
