// Stand-in for the ads plugin's manager: each call only writes a log line; nothing is shown, rewarded or sold.
using UnityEngine;

public class AdsManager : MonoBehaviour
{
    public static AdsManager Instance;

    void Awake()
    {
        Instance = this;
    }

    public void OnGamePause()
    {
        Debug.Log("Ads: game paused");
    }

    public void OnGameFail()
    {
        Debug.Log("Ads: game failed");
    }

    public void OnReplayButton()
    {
        Debug.Log("Ads: replay");
    }
}
