/*
 * Darkens the object's material while the mouse is held on it, and restores the color captured in
 * Start on release.
 */
using UnityEngine;

public class BaseButtonClick : MonoBehaviour {

  private Color originalColor;

	// Use this for initialization
	void Start () {
    originalColor = GetComponent<Renderer>().material.color;
	}
	
	// Update is called once per frame
	void Update () {
	}

  public void OnMouseDown() {
    ShowPressed(true);
  }

  public void OnMouseUp() {
    ShowPressed(false);
  }

  void ShowPressed(bool _value) {
    if(_value) {
      // Halves each RGB channel and forces alpha to 1, so (0.8, 0.4, 0.2) becomes (0.4, 0.2, 0.1)
      // and a translucent original turns opaque while pressed.
      GetComponent<Renderer>().material.color = new Color(originalColor.r * 0.5f, originalColor.g * 0.5f, originalColor.b * 0.5f, 1.0f);
    } else {
      GetComponent<Renderer>().material.color = originalColor;
    }
  }

};
