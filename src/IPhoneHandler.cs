/*
 * Keeps the screen from sleeping, and each frame sets the screen orientation to whichever of the
 * four upright device orientations is reported.
 */
using UnityEngine;

public class IPhoneHandler : MonoBehaviour {

  // Use this for initialization
  void Start () {
    Screen.sleepTimeout = SleepTimeout.NeverSleep;
  }
	
  // Update is called once per frame
  void Update ()
  {
    // Face-up, face-down and unknown orientations match no check, so the orientation set last
    // stays in place.
    if(Input.deviceOrientation == DeviceOrientation.LandscapeLeft)
      Screen.orientation = ScreenOrientation.LandscapeLeft;
    if(Input.deviceOrientation == DeviceOrientation.LandscapeRight)
      Screen.orientation = ScreenOrientation.LandscapeRight;
    if(Input.deviceOrientation == DeviceOrientation.Portrait)
      Screen.orientation = ScreenOrientation.Portrait;
    if(Input.deviceOrientation == DeviceOrientation.PortraitUpsideDown)
      Screen.orientation = ScreenOrientation.PortraitUpsideDown;
  }
};
