/*
 * Each frame, turns this object about its z axis to match the reported device orientation, with
 * the two landscape angles swapped for three specific device models.
 */
using UnityEngine;

public class MenuAutorotate : MonoBehaviour {

  // Use this for initialization
  void Start() {
  }

  // Update is called once per frame
  void Update ()
  {
    // Flat or unknown orientations match nothing here, so the last angle set is kept.
    if(Input.deviceOrientation == DeviceOrientation.Portrait)
      gameObject.transform.eulerAngles = new Vector3(0.0f, 0.0f, 0.0f);
    if(Input.deviceOrientation == DeviceOrientation.PortraitUpsideDown)
      gameObject.transform.eulerAngles = new Vector3(0.0f, 0.0f, 180.0f);
    // On these models LandscapeLeft gives 90 degrees and LandscapeRight gives 270; every other
    // device gets the reverse.
    if(SystemInfo.deviceModel == "Amazon KFTT" || SystemInfo.deviceModel == "Amazon KFJWI" || SystemInfo.deviceModel == "Amazon KFJWA"){
      if(Input.deviceOrientation == DeviceOrientation.LandscapeLeft)
        gameObject.transform.eulerAngles = new Vector3(0.0f, 0.0f, 90.0f);
      if(Input.deviceOrientation == DeviceOrientation.LandscapeRight)
        gameObject.transform.eulerAngles = new Vector3(0.0f, 0.0f, 270.0f);
    } else {
      if(Input.deviceOrientation == DeviceOrientation.LandscapeLeft)
        gameObject.transform.eulerAngles = new Vector3(0.0f, 0.0f, 270.0f);
      if(Input.deviceOrientation == DeviceOrientation.LandscapeRight)
        gameObject.transform.eulerAngles = new Vector3(0.0f, 0.0f, 90.0f);
    }
  }
};
