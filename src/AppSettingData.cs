using System.Collections.Generic;

/// <summary>
/// The app's settings that the platform side hands to PluginWrapper: the news pages and their
/// version, the holiday sale flag, the store and Facebook pages, and the social rewards on offer.
/// </summary>
public class AppSettingData
{
    public string EventNewsLink;
    public string UpdateNewsLink;
    public int NewsVersionNum;
    public bool HolidayActive;
    public string StorePageUrl;
    public string FacebookPageUrl;
    public List<string> SocialRewards;
}
