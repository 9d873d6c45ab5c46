using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Turns its Button on or off. The Button is looked up on each call, so this works before its
/// object has ever been active.
/// </summary>
public class UiButtonSwitcher : MonoBehaviour {

  public void SetInteractable(bool theValue) {
    GetComponent<Button>().interactable = theValue;
  }
}
