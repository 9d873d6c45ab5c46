/*
 * Runs the news plane. A PlayerPrefs entry, 1 by default, shows the plane at launch only on the
 * first run and is then set to 0, so later launches start hidden. When enabled later it fades in;
 * a click darkens it to black and fades it out, then deactivates it, which ConsoleManager waits
 * for.
 */
using UnityEngine;
using System.Collections;

public class NewsPlaneAction : MonoBehaviour {

  private SpriteRenderer itsRenderer;
  private bool itsOperationFlag;
  private const string itsPrefsKey = "UserPrefs_Opening";

  private void Awake() {
    itsRenderer = GetComponent<SpriteRenderer>();

    var theState = PlayerPrefs.GetInt(itsPrefsKey, 1);
    switch(theState) {
      case 0:
        gameObject.SetActive(false);
        // Set so the next activation runs the fade-in.
        itsOperationFlag = true;
        break;
      case 1:
        PlayerPrefs.SetInt(itsPrefsKey, 0);
        break;

    }
    GetComponent<SpriteRenderer>().enabled = true;
  }

  private void OnEnable() {

    if(itsOperationFlag) {
      itsOperationFlag = false;
      StartCoroutine("OpenSequence");
    }
  }

  private IEnumerator OpenSequence() {

    var theColor = new Color(1.0f, 1.0f, 0.93f, 0.0f);
    var theAlpha = 0.0f;

    yield return null;
    itsRenderer.color = theColor;

    yield return null;
    while(theAlpha < 1.0f) {
      // Alpha rises 10 per second, reaching full in about 0.1 seconds.
      theAlpha += 10.0f * Time.deltaTime;
      if(theAlpha < 1.0f) {
        theColor.a = theAlpha;
      } else {
        theColor.a = 1.0f;
      }
      itsRenderer.color = theColor;

      yield return null;
    }
  }

  /// <summary>
  /// The button number is ignored; any click starts the close.
  /// </summary>
  public void MouseClick(int theButton) {
    StartCoroutine("CloseSequence");
  }

  private IEnumerator CloseSequence() {
    var theColor = new Color(1.0f, 1.0f, 0.93f, 1.0f);
    var theBright = 1.0f;
    var theAlpha = 1.0f;

    yield return null;
    itsRenderer.color = theColor;

    yield return null;
    // Brightness falls 4 per second, about 0.25 seconds to black, keeping the blue channel at 0.93
    // of red and green; the alpha fade that follows takes another 0.25 seconds.
    while(0.0f < theBright) {
      theBright -= 4.0f * Time.deltaTime;
      if(0.0f < theBright) {
        theColor.r = theBright;
        theColor.g = theBright;
        theColor.b = 0.93f * theBright;
      } else {
        theColor.r = 0.0f;
        theColor.g = 0.0f;
        theColor.b = 0.0f;
      }
      itsRenderer.color = theColor;

      yield return null;
    }

    while(0.0f < theAlpha) {
      theAlpha -= 4.0f * Time.deltaTime;
      if(0.0f < theAlpha) {
        theColor.a = theAlpha;
      } else {
        theColor.a = 0.0f;
      }
      itsRenderer.color = theColor;

      yield return null;
    }

    gameObject.SetActive(false);
    // Re-armed so the next activation fades in again.
    itsOperationFlag = true;
  }
}
