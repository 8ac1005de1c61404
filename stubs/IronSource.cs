// A plain stand-in for the IronSource ad SDK: no ad network reaches here, so each call prints
// what was asked, and no rewarded video is available unless a caller sets rewardedVideoAvailable.
using System;

public class IronSource
{
    public static readonly IronSource Agent = new IronSource();
    public static bool rewardedVideoAvailable;

    public void showInterstitial() => Console.WriteLine("IronSource: interstitial asked for");

    public void displayBanner() => Console.WriteLine("IronSource: banner asked for");

    public void showRewardedVideo() => Console.WriteLine("IronSource: rewarded video asked for");

    public bool isRewardedVideoAvailable() => rewardedVideoAvailable;
}
