/*
 * On each enable, hides the mini info when the plugin's social reward table marks this social type
 * true; it never shows it again. The key must be in the table, or the lookup throws.
 */
using System.Collections.Generic;
using UnityEngine;

public class SocialRewardMiniInfo : MonoBehaviour {

    [SerializeField] private string socialType;
    [SerializeField] private GameObject miniInfo;

    private void OnEnable()
    {
        SocialRewardCallback(PluginWrapper.Instance.SocialRewardTable);
    }

    private void SocialRewardCallback(Dictionary<string, bool> table)
    {
        if (table[socialType])
            miniInfo.SetActive(false);
    }
}
