using UnityEngine;

public class Rotator : MonoBehaviour {
  public Vector3 m_rotation;
  public SpeedMaster m_speedMaster;

  // Use this for initialization
  void Start () {
    m_speedMaster = GameObject.Find("SpeedMaster").GetComponent(typeof(SpeedMaster)) as SpeedMaster;
  }

  // Update is called once per frame
  void Update () {
    // Rotation is m_rotation degrees per second times the shared speed; a negative speed turns the
    // other way.
    gameObject.transform.Rotate(m_rotation * m_speedMaster.currentSpeed * Time.deltaTime);
  }
};
