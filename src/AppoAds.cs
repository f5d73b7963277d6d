/*
 * Passes AbstractAds calls through to AdNetwork. Finished is true unless a full-screen ad is on
 * screen.
 */
using UnityEngine;

// The ads provider over the ad network.
public class AppoAds : AbstractAds<AppoAds>
{
    private bool finished = true;

    public override bool Finished => finished;

    public override void Initialize() => AdNetwork.Initialize(OnRewarded, OnClosed);

    public override void ShowSplash() => AdNetwork.Show(AdNetwork.Splash);

    public override void ShowBanner() => AdNetwork.Show(AdNetwork.Banner);

    public override void HideBanner() => AdNetwork.Hide(AdNetwork.Banner);

    /// <summary>
    /// If Show returns false, for example before Initialize, Finished stays true.
    /// </summary>
    public override void ShowFullScreenAds() => finished = !AdNetwork.Show(AdNetwork.Interstitial);

    public override void ShowRewardVideo() => finished = !AdNetwork.Show(AdNetwork.RewardedVideo);

    void OnRewarded(string type, double amount) => AdsManager.Instance.ReceiveVideoReward(type, amount);

    /// <summary>
    /// Resets Finished and passes only rewarded-video closes on to AdsManager.
    /// </summary>
    void OnClosed(bool video)
    {
        finished = true;
        if (video)
            AdsManager.Instance.VideoClose();
    }
}
