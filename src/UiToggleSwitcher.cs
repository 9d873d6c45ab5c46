using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Turns its Toggle on or off, like UiButtonSwitcher does for a Button.
/// </summary>
public class UiToggleSwitcher : MonoBehaviour {

  public void SetInteractable(bool theValue) {
    GetComponent<Toggle>().interactable = theValue;
  }
}
