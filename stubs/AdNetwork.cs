// Stand-in of the ad network: no ad is fetched or shown. Each ad prints one line, and a rewarded
// video reports that it was watched to the end.
using System;

public static class AdNetwork
{
    public static void ShowRewardedVideo(Action<bool> onClosed)
    {
        Console.WriteLine("Ad shown: rewarded video");
        onClosed(true);
    }

    public static void ShowInterstitial() => Console.WriteLine("Ad shown: interstitial");
}
