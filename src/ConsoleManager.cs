/*
 * Runs the console beside the game field: its seven buttons, six key slots with counts and
 * selection marks, and the settings, help and news panels. A phase field moves from DISABLE to
 * STANDBY when opened, to RUN when key counts arrive, and back to STANDBY or to FAIL when a game
 * ends, and each step sets which buttons are interactable. Key presses reach the game field only
 * in RUN. Settings, help and news share one busy flag, so only one can be open at a time, and the
 * game field stays locked until a polling coroutine sees that panel closed.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class ConsoleManager : MonoBehaviour {

  public GameObject[] itsKeyPool = new GameObject[6];
  private GameObject[] itsKeySelector = new GameObject[6];
  private NumberDisplay[] itsKeyCounter = new NumberDisplay[6];
  private int[] itsKeyCounts = new int[6];
  /// <summary>
  /// Zero-based slot of the selected key, or -1 when none is selected; SelectKey takes one-based
  /// numbers, so passing 0 clears the selection.
  /// </summary>
  private int itsSelectIndex = -1;
  public GameMasterController itsMasterController;
  public GameFieldController itsGameField;

  public DialogManager itsSetting;
  public DialogManager itsHelp;
  public FeastAction itsFeastAction;
  public GameObject itsNewsPlane;

  public TextAsset itsVersionText;
  public Text itsVersionDisplay;

  public UiButtonSwitcher itsStartButton;
  public UiButtonSwitcher itsReflectButton;
  public UiButtonSwitcher itsSettingButton;
  public UiButtonSwitcher itsHelpButton;
  public UiButtonSwitcher itsQuitButton;
  public UiButtonSwitcher itsFeastButton;
  public UiButtonSwitcher itsNewsButton;

  private bool itsBusyFlag;

  /// <summary>
  /// Declaration order matters: CloseConsole compares phases with &lt;=, which relies on DISABLE
  /// being the lowest value.
  /// </summary>
  private enum enumConsolePhase { DISABLE, STANDBY, RUN, FAIL, }
  private enumConsolePhase itsConsolePhase;

  private void Start() {
    itsVersionDisplay.text = itsVersionText.text;
    // Each of the six pool objects must have a child named "SelectorImage" and a NumberDisplay
    // component, or this lookup throws.
    for(var a = 0;a < 6;a++) {
      itsKeySelector[a] = itsKeyPool[a].transform.Find("SelectorImage").gameObject;
      itsKeyCounter[a] = itsKeyPool[a].GetComponent<NumberDisplay>();
    }
  }

  public void OpenConsole() {

    itsStartButton.SetInteractable(true);
    itsReflectButton.SetInteractable(false);
    itsSettingButton.SetInteractable(true);
    itsHelpButton.SetInteractable(true);
    itsQuitButton.SetInteractable(true);
    itsFeastButton.SetInteractable(false);
    itsNewsButton.SetInteractable(true);

    itsConsolePhase = enumConsolePhase.STANDBY;
  }

  public void CloseConsole() {

    // Keys are shown from RUN onward and stay after a reflect puts the console back to STANDBY.
    if(enumConsolePhase.STANDBY <= itsConsolePhase) {
      foreach(var g in itsKeyPool) {
        g.SetActive(false);
      }
    }

    itsStartButton.SetInteractable(false);
    itsReflectButton.SetInteractable(false);
    itsSettingButton.SetInteractable(false);
    itsHelpButton.SetInteractable(false);
    itsQuitButton.SetInteractable(false);
    itsFeastButton.SetInteractable(false);
    itsNewsButton.SetInteractable(false);

    // The feast is stopped at once rather than animated closed, because the console is shutting
    // down.
    itsFeastAction.StopFeast();

    itsConsolePhase = enumConsolePhase.DISABLE;
  }

  public void GameCleard() {

    itsStartButton.SetInteractable(true);
    itsFeastButton.SetInteractable(true);

    itsConsolePhase = enumConsolePhase.STANDBY;
  }

  public void GameFailed() {

    // The selection index is not reset here, only its mark hidden.
    if(0 <= itsSelectIndex) {
      itsKeySelector[itsSelectIndex].SetActive(false);
    }
    itsStartButton.SetInteractable(true);
    itsReflectButton.SetInteractable(true);

    itsConsolePhase = enumConsolePhase.FAIL;
  }

  /// <summary>
  /// Reads the first six entries of theKeyCounts, so the array needs at least six. Every slot is
  /// shown, whatever its count, and an open feast is closed as the run begins.
  /// </summary>
  public void SetKeyCounts(int[] theKeyCounts) {

    for(var a = 0;a < 6;a++) {
      itsKeyCounts[a] = theKeyCounts[a];
      itsKeyCounter[a].SetValue(itsKeyCounts[a]);
      itsKeyPool[a].SetActive(true);
    }

    itsStartButton.SetInteractable(false);
    itsReflectButton.SetInteractable(false);
    itsFeastButton.SetInteractable(false);

    itsFeastAction.CloseFeast();

    itsConsolePhase = enumConsolePhase.RUN;
  }

  /// <summary>
  /// Needs a selected key (index 0 to 5). When a count reaches zero the slot and its mark are
  /// hidden and the selection cleared, e.g. a count of 1 drops to 0 and the index returns to -1.
  /// </summary>
  public void DecreseKey() {
    itsKeyCounts[itsSelectIndex] -= 1;
    itsKeyCounter[itsSelectIndex].SetValue(itsKeyCounts[itsSelectIndex]);
    if(itsKeyCounts[itsSelectIndex] == 0) {
      itsKeySelector[itsSelectIndex].SetActive(false);
      itsKeyPool[itsSelectIndex].SetActive(false);
      itsSelectIndex = -1;
    }
  }

  /// <summary>
  /// The old mark is hidden before the new one is shown. Example: with key 1 selected, SelectKey(3)
  /// hides slot 0's mark and shows slot 2's.
  /// </summary>
  public void SelectKey(int theKeyNumber) {
    var theLastIndex = itsSelectIndex;
    itsSelectIndex = theKeyNumber - 1;
    if(0 <= theLastIndex) {
      itsKeySelector[theLastIndex].SetActive(false);
    }
    if(0 <= itsSelectIndex) {
      itsKeySelector[itsSelectIndex].SetActive(true);
    }
  }

  public void KeyButton(int theKeyNumber) {
    if(itsConsolePhase == enumConsolePhase.RUN) {
      itsGameField.SelectKey(theKeyNumber);
    }
  }

  public void StartButton() {
    itsMasterController.CommandStart();
  }

  public void ReflectButton() {

    // Reflect only works after a failure and returns the console to STANDBY; the start button was
    // already enabled by GameFailed.
    if(itsConsolePhase == enumConsolePhase.FAIL) {
      itsGameField.ReflectGame();
      itsReflectButton.SetInteractable(false);

      itsConsolePhase = enumConsolePhase.STANDBY;
    }
  }

  public void QuitButton() {
    itsMasterController.CommandQuit();
  }

  public void SettingButton() {

    // Blocked while the console is DISABLE or while settings, help or news is already open.
    if(TestEnable()) {
      itsBusyFlag = true;
      itsGameField.SetLockFlag(true);
      itsSetting.OpenDialog();
      StartCoroutine("SettingSequence");
    }
  }

  private IEnumerator SettingSequence() {

    // After a 0.5 second wait it polls every 0.1 seconds. The dialog stays busy from OpenDialog
    // until its close animation ends, so the loop runs until the dialog is fully closed.
    yield return new WaitForSeconds(0.5f);

    while(itsSetting.RefBusy()) {
      yield return new WaitForSeconds(0.1f);
    }

    itsGameField.SetLockFlag(false);
    itsBusyFlag = false;
  }

  public void HelpButton() {

    if(TestEnable()) {
      itsBusyFlag = true;
      itsGameField.SetLockFlag(true);
      itsHelp.OpenDialog();
      StartCoroutine("HelpSequence");
    }
  }

  private IEnumerator HelpSequence() {

    yield return new WaitForSeconds(0.5f);

    while(itsHelp.RefBusy()) {
      yield return new WaitForSeconds(0.1f);
    }

    itsGameField.SetLockFlag(false);
    itsBusyFlag = false;
  }

  public void FeastButton() {
    itsFeastAction.SwitchFeast();
  }

  public void NewsButton() {

    if(TestEnable()) {
      itsBusyFlag = true;
      itsGameField.SetLockFlag(true);
      itsNewsPlane.SetActive(true);
      StartCoroutine("NewsSequence");
    }
  }

  private IEnumerator NewsSequence() {

    // The news plane deactivates itself when its close fade ends, so polling activeSelf detects
    // that it has closed.
    yield return new WaitForSeconds(1.0f);

    while(itsNewsPlane.activeSelf) {
      yield return new WaitForSeconds(0.1f);
    }

    itsGameField.SetLockFlag(false);
    itsBusyFlag = false;
  }

  private bool TestEnable() {
    return itsConsolePhase != enumConsolePhase.DISABLE && !itsBusyFlag;
  }
}
