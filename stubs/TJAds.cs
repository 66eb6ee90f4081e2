// Stand-in for the TJAds ad service: it shows no ad, it only writes a line that one was asked for.
public static class TJAds
{
    public class Param { }

    public static void ShowNormal(Param param)
    {
        UnityEngine.Debug.Log("ad: an ad was asked for");
    }
}
