using UnityEngine;
using UnityEngine.UI;

public class ScreenSizeSelectorTg : MonoBehaviour {

  public Toggle[] itsToggle = new Toggle[7];
  private UiToggleSwitcher[] itsToggleSwitcher = new UiToggleSwitcher[7];

  /// <summary>
  /// Toggles 0 to 5 are 4:3 windows like the 6.4 by 4.8 unit screen; toggle 6 is full screen at the
  /// desktop's resolution. The screen itself is the state, so nothing is saved.
  /// </summary>
  private readonly int[] itsWidth = { 640, 800, 960, 1280, 1440, 1600 };
  private readonly int[] itsHeight = { 480, 600, 720, 960, 1080, 1200 };

  private void Awake() {

    for(var a = 0;a < 7;a++) {
      itsToggleSwitcher[a] = itsToggle[a].GetComponent<UiToggleSwitcher>();
    }

    SetOperationAvail(false);
  }

  public void SetScreenSize(int theIndex) {
    if(theIndex < 6) {
      Screen.SetResolution(itsWidth[theIndex], itsHeight[theIndex], false);
    } else {
      Screen.SetResolution(Screen.currentResolution.width, Screen.currentResolution.height, true);
    }
    SetToggles(theIndex);
  }

  public void SetOperationAvail(bool theValue) {
    if(theValue) {
      SetToggles(RefScreenIndex());
    } else {
      foreach(var g in itsToggleSwitcher) {
        g.SetInteractable(false);
      }
    }
  }

  /// <summary>
  /// -1 when the screen matches none of the toggles.
  /// </summary>
  private int RefScreenIndex() {
    if(Screen.fullScreen) {
      return 6;
    }
    for(var a = 0;a < 6;a++) {
      if(Screen.width == itsWidth[a] && Screen.height == itsHeight[a]) {
        return a;
      }
    }
    return -1;
  }

  private void SetToggles(int theCheckedIndex) {
    for(var a = 0;a < 7;a++) {
      // The checked toggle is made non-interactive so it cannot be turned off.
      itsToggle[a].SetIsOnWithoutNotify(a == theCheckedIndex);
      itsToggleSwitcher[a].SetInteractable(a != theCheckedIndex);
    }
  }
}
