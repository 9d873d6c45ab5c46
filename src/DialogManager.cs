/*
 * Shows and hides a dialog. Opening fades the panel image in, then calls the open delegate and
 * shows the contents. Closing reverses this: it hides the contents, calls the close delegate,
 * fades the panel out and deactivates it. RefBusy stays true from OpenDialog until the close fade
 * ends, and SetDelegate must be called before the first open.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class DialogManager : MonoBehaviour {

  public GameObject itsPanelObject;
  public GameObject itsContents;

  private Image itsPanelImage;
  private float itsPanelAlpha;
  private Color itsPanelColor = new Color(1.0f, 1.0f, 1.0f, 0.0f);

  private bool itsBusyFlag;

  private System.Action itsOpenSignal;
  private System.Action itsCloseSignal;

  private void Awake() {
    itsPanelImage = itsPanelObject.GetComponent<Image>();
  }

  public void SetDelegate(System.Action theOpenSignal, System.Action theCloseSignal) {
    itsOpenSignal = theOpenSignal;
    itsCloseSignal = theCloseSignal;
  }

  public void OpenDialog() {
    itsBusyFlag = true;

    // Alpha is set to zero before the panel is activated on the next frame, so the panel starts
    // out transparent.
    itsPanelAlpha = 0.0f;
    itsPanelColor.a = itsPanelAlpha;
    itsPanelImage.color = itsPanelColor;
    StartCoroutine("OpenSequence");
  }

  private IEnumerator OpenSequence() {

    yield return null;
    itsPanelObject.SetActive(true);

    while(itsPanelAlpha < 1.0f) {
      // Alpha rises 8 per second, reaching 1 in about 0.125 seconds; at 60 fps that is about 0.133
      // per frame, or 8 frames.
      itsPanelAlpha += 8.0f * Time.deltaTime;
      itsPanelColor.a = Mathf.Min(itsPanelAlpha, 1.0f);
      itsPanelImage.color = itsPanelColor;

      yield return null;
    }

    itsOpenSignal();

    yield return null;
    itsContents.SetActive(true);

    yield return null;
  }

  public void CloseButton() {
    itsBusyFlag = true;

    itsPanelAlpha = 1.0f;
    itsPanelColor.a = itsPanelAlpha;
    itsPanelImage.color = itsPanelColor;

    StartCoroutine("CloseSequence");
  }

  private IEnumerator CloseSequence() {

    yield return null;
    itsContents.SetActive(false);

    yield return null;
    // The close delegate runs while the panel is still opaque, before the fade-out.
    itsCloseSignal();

    yield return null;
    while(0.0f < itsPanelAlpha) {
      itsPanelAlpha -= 8.0f * Time.deltaTime;
      itsPanelColor.a = Mathf.Max(itsPanelAlpha, 0.0f);
      itsPanelImage.color = itsPanelColor;

      yield return null;
    }

    itsPanelObject.SetActive(false);

    yield return null;
    // Clearing the flag last makes RefBusy report busy until the panel is gone.
    itsBusyFlag = false;
  }

  public bool RefBusy() { return itsBusyFlag; }
}
