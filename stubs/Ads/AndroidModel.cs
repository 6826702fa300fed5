// Stand-in for the Android ads bridge: showing a video ad only writes a log line.
using UnityEngine;

public static class AndroidModel
{
    public static void AdShowVideoAd()
    {
        Debug.Log("Ads: show video ad");
    }
}
