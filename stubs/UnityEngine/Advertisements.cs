// Stand-in for the Unity Ads service: no ad is fetched or drawn. It is initialized and ready unless
// the host or a test says otherwise; Show() logs and counts an ad, which stays on screen until the
// host closes it (isShowing = false).
namespace UnityEngine.Advertisements;

public static class Advertisement {
  public static bool isInitialized = true, ready = true, isShowing;
  public static int shown;
  public static bool IsReady() => ready;

  public static void Show() {
    Debug.Log("ad shown");
    shown++;
    isShowing = true;
  }
}
