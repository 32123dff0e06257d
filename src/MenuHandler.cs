/*
 * Turns taps and key presses into menu actions. A new press is raycast into the scene, and the hit
 * collider's tag selects a settings toggle, a spiral-set change, a speed change or a quit answer.
 * Escape closes settings, quits while the quit menu is open, and otherwise requests an ad and
 * opens the quit menu. The two menus never stay open together, and taps are ignored while an ad
 * shows.
 */
using UnityEngine;

public class MenuHandler : MonoBehaviour {

    public GameObject[] spiralSets;
    public GameObject m_SettingsMenu;
    public GameObject m_QuitMenu;

    private bool m_isQuitMenuOpen;
    private bool m_isSettingsMenuOpen;
    /// <summary>
    /// Set on the first held frame so that one press acts once; cleared whenever the button is up
    /// or an ad is showing.
    /// </summary>
    private bool m_touchDown;

    public SpeedMaster m_speedMaster;

    public AdMaster AdMasterObject;
    private int m_currentSet = 0;
    private float time;
    private bool m_showingAd;
    public float secondsToShowInterstitialAd = 600.0f;

    void Start () {
      // Replaces any inspector reference with the component on the object named SpeedMaster.
      m_speedMaster = GameObject.Find("SpeedMaster").GetComponent(typeof(SpeedMaster)) as SpeedMaster;
    }
	
    void Update ()
    {
      if(Input.GetMouseButton(0) && !AdMasterObject.IsShowingAd()) {
        if(!m_touchDown) {
          m_touchDown = true;
          Vector3 screenpos = Input.mousePosition;
          Ray ray = Camera.main.ScreenPointToRay(screenpos);
          RaycastHit hit = new RaycastHit();
          if(Physics.Raycast(ray, out hit, Mathf.Infinity)){
            if (hit.collider.tag == "SettingsButton"){
              Debug.Log("temp");
              if(m_isSettingsMenuOpen){
                SetSettingsMenu(false);
              } else {
                SetSettingsMenu(true);
              }
            }
            if (m_isSettingsMenuOpen){
              if (hit.collider.tag == "SetUp"){
                nextSet();
              } else if (hit.collider.tag == "SetDown"){
                previousSet();
              } else if (hit.collider.tag == "SpeedLeft"){
                m_speedMaster.decreaseSpeed();
              } else if (hit.collider.tag == "SpeedRight"){
                m_speedMaster.increaseSpeed();
              }
            } else if (m_isQuitMenuOpen){
              if (hit.collider.tag == "QuitYes"){
                QuitApp();
              } else if (hit.collider.tag == "QuitNo"){
                SetQuitMenu(false);
              }
            }
          }
        }
      } else {
        // Keys are read only on frames when no tap is being handled.
        m_touchDown = false;
        if (Input.GetKeyUp(KeyCode.Escape)){
          if(m_isSettingsMenuOpen){
            SetSettingsMenu(false);
          } else if(m_isQuitMenuOpen){
            QuitApp();
          } else {
            AdMasterObject.ShowAd();
            SetQuitMenu(true);
          }
        } else if (Input.GetKeyUp(KeyCode.Menu)){
          SetSettingsMenu(true);
        }
      }
    }

    /// <summary>
    /// Each setter closes the other menu first; the equality check ends the mutual calls, since
    /// closing a menu that is already closed returns at once.
    /// </summary>
    void SetQuitMenu(bool _show) {
      if(m_isQuitMenuOpen == _show) {
        return;
      }

      SetSettingsMenu(false);
      m_isQuitMenuOpen = _show;
      m_QuitMenu.SetActive(_show);
    }

    void SetSettingsMenu(bool _show) {
      if(m_isSettingsMenuOpen == _show) {
        return;
      }

      SetQuitMenu(false);
      m_isSettingsMenuOpen = _show;
      m_SettingsMenu.SetActive(_show);
    }

    void nextSet() {
      // Wraps around: with 3 sets, index 2 steps to 0, and previousSet takes 0 back to 2.
      // spiralSets must not be empty.
      spiralSets[m_currentSet].SetActive(false);
      m_currentSet++;
      if(m_currentSet == spiralSets.Length) {
        m_currentSet = 0;
      }
      spiralSets[m_currentSet].SetActive(true);
    }

    void previousSet() {
      spiralSets[m_currentSet].SetActive(false);
      m_currentSet--;
      if(m_currentSet < 0) {
        m_currentSet = spiralSets.Length - 1;
      }
      spiralSets[m_currentSet].SetActive(true);
    }

    void QuitApp() {
      Application.Quit();
    }
};
