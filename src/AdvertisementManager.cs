using UnityEngine;

public class AdvertisementManager : MonoBehaviour
{
    public static AdvertisementManager instance;

    void Start()
    {
        instance = this;
    }

    /// <summary>
    /// The wheel of fortune opens only when the video was watched to the end.
    /// </summary>
    public void ShowGiftPackageRewardedVideo()
    {
        AdNetwork.ShowRewardedVideo(finished =>
        {
            if (finished)
            {
                LivingRoom.instance.OnRewardVideoCompleted();
            }
        });
    }

    public void ShowMiniGamesExitInterstitial()
    {
        AdNetwork.ShowInterstitial();
    }
}
