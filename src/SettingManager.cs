/*
 * Links the settings dialog to the level, volume and screen size controls on the same GameObject.
 * Each is enabled when the dialog finishes opening and disabled as it closes.
 */
using UnityEngine;

public class SettingManager : MonoBehaviour {

  private GameLevelSetting itsGameLevelSetting;
  private AudioVolumeSettingSd itsAudioVolumeSetting;
  private ScreenSizeSelectorTg itsScreenSizeSelector;

  private void Start() {
    GetComponent<DialogManager>().SetDelegate(DialogOpend, DialogClosed);
    itsGameLevelSetting = GetComponent<GameLevelSetting>();
    itsAudioVolumeSetting = GetComponent<AudioVolumeSettingSd>();
    itsScreenSizeSelector = GetComponent<ScreenSizeSelectorTg>();
  }

  public void DialogOpend() {
    itsGameLevelSetting.SetActive(true);
    itsAudioVolumeSetting.SetOperationAvail(true);
    itsScreenSizeSelector.SetOperationAvail(true);
  }

  public void DialogClosed() {
    itsGameLevelSetting.SetActive(false);
    itsAudioVolumeSetting.SetOperationAvail(false);
    itsScreenSizeSelector.SetOperationAvail(false);
  }
}
