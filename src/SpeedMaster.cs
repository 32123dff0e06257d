/*
 * Holds a shared speed multiplier that steps by speedStep, clamped to speedMin and speedMax.
 */
using UnityEngine;

public class SpeedMaster : MonoBehaviour {
  public float currentSpeed = 1.0f;
  public float speedMax = 2.0f;
  public float speedMin = -2.0f;
  public float speedStep = 0.2f;

  public void increaseSpeed() {
    // From 1.9 with a step of 0.2, the sum 2.1 clamps to 2.
    currentSpeed += speedStep;
    if(currentSpeed > speedMax) {
      currentSpeed = speedMax;
    }
  }

  public void decreaseSpeed() {
    currentSpeed -= speedStep;
    if(currentSpeed < speedMin) {
      currentSpeed = speedMin;
    }
  }
};
