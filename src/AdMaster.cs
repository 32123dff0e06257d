using System.Collections;
using UnityEngine;
using UnityEngine.Advertisements;

public class AdMaster : MonoBehaviour {
  float lastAdShownTime;
	public float MinSecondsBetweenAds = 300.0f;
  
  // Use this for initialization
  void Start () {
    /* Make instant available */
    lastAdShownTime -= MinSecondsBetweenAds;
		StartCoroutine(StartToShowAd());
	}

  private IEnumerator StartToShowAd()
  {
		// Start moves lastAdShownTime back by MinSecondsBetweenAds, so the first check passes at
		// once; after that an ad shows at most once per MinSecondsBetweenAds real seconds, counted
		// from when it was shown.
		if (Time.realtimeSinceStartup - lastAdShownTime >= MinSecondsBetweenAds) {
			// Polls every half second until ads are ready; the interval is checked again after this
			// wait, as another call may have shown an ad during it.
			while (!Advertisement.isInitialized || !Advertisement.IsReady()) {
				yield return new WaitForSeconds(0.5f);
			}
			if (Time.realtimeSinceStartup - lastAdShownTime < MinSecondsBetweenAds) yield break;

			Advertisement.Show();
      lastAdShownTime = Time.realtimeSinceStartup;
		}

		yield return null;
	}

  public void ShowAd()
  {
			StartCoroutine(StartToShowAd());
	}

  public bool IsShowingAd()
  {
    return Advertisement.isShowing;
  }

  void OnApplicationFocus(bool hasFocus)
  {
		if (hasFocus) {
			StartCoroutine(StartToShowAd());
		}
	}
}
