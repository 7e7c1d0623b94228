// Stands in for the video-ad part of the publisher's agent SDK (SSAgent): it only says whether a
// video ad is ready to show. No ad is ready unless the host sets one with HasVideoAd.
public class SSAgent
{
    private static SSAgent instance;

    public static SSAgent Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new SSAgent();
            }
            return instance;
        }
    }

    /// <summary>Set by the host: a video ad is loaded and ready to show.</summary>
    public bool HasVideoAd { get; set; }

    public bool isVideoAdsAvailable()
    {
        return HasVideoAd;
    }
}
