// Stand-in for the ad service that the game calls: it shows no ad and logs one line.
public static class ADManger
{
    public static void ShowInterstitial() => UnityEngine.Debug.Log("ADManger: interstitial ad (stand-in, none shown)");
}
