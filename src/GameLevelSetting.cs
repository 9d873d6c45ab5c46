/*
 * Keeps the game level in PlayerPrefs, default 2, and drives five toggles. Levels 0 to 3 are
 * presets whose key count is (level + 1) * 16, giving 16, 32, 48 or 64. The fifth toggle switches
 * to a custom mode where the stored value is itself the key count, starting from the current
 * preset's count and moving by one per game result, between 16 and 64.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameLevelSetting : MonoBehaviour {

  public Toggle[] itsToggle = new Toggle[5];
  private UiToggleSwitcher[] itsToggleSwitcher = new UiToggleSwitcher[5];

  public Text itsNotice;

  private int itsGameLevel;
  private const string itsPrefsKey = "UserPrefs_GameLevel";

  private void Awake() {

    itsGameLevel = PlayerPrefs.GetInt(itsPrefsKey, 2);

    for(var a = 0;a < 5;a++) {
      itsToggleSwitcher[a] = itsToggle[a].GetComponent<UiToggleSwitcher>();
    }

    SetToggles();
    SetActive(false);
  }

  public void SetGameLevel(int theIndex) {
    if(theIndex < 4) {
      itsGameLevel = theIndex;
    } else if(itsGameLevel < 10) {
      // Entering custom mode from preset 1 stores 32. If already custom, the value stays and is
      // only saved again.
      itsGameLevel = (itsGameLevel + 1) * 16;
    }
    PlayerPrefs.SetInt(itsPrefsKey, itsGameLevel);
    SetToggles();
  }

  public int GetKeyCount() {
    if(10 <= itsGameLevel) {
      return itsGameLevel;
    }

    return (itsGameLevel + 1) * 16;
  }

  public void SetGameResult(bool theResult) {
    // Only custom levels change, e.g. 40 becomes 41 after a win and 39 after a loss.
    if(10 < itsGameLevel) {
      if(theResult) {
        itsGameLevel = Mathf.Min(itsGameLevel + 1, 64);
      } else {
        itsGameLevel = Mathf.Max(itsGameLevel - 1, 16);
      }
      PlayerPrefs.SetInt(itsPrefsKey, itsGameLevel);
    }
  }

  private void SetToggles() {
    // Any custom value checks the fifth toggle; the checked toggle is made non-interactable so it
    // cannot be chosen again.
    var theCheckedIndex = (10 < itsGameLevel) ? 4 : itsGameLevel;
    for(var a = 0;a < 5;a++) {
      if(a == theCheckedIndex) {
        itsToggle[a].SetIsOnWithoutNotify(true);
        itsToggleSwitcher[a].SetInteractable(false);
      } else {
        itsToggle[a].SetIsOnWithoutNotify(false);
        itsToggleSwitcher[a].SetInteractable(true);
      }
    }

    itsNotice.text = (10 < itsGameLevel) ? ("（現在：" + itsGameLevel + "）") : "";
  }

  /// <summary>
  /// Awake calls this with false, so the toggles stay locked until the settings dialog opens.
  /// </summary>
  public void SetActive(bool theValue) {
    if(theValue) {
      SetToggles();
    } else {
      foreach(var g in itsToggleSwitcher) {
        g.SetInteractable(false);
      }
    }
  }
}
