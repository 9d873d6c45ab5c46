/*
 * Shows a feast scene behind four sliding doors. The first SwitchFeast fetches the door motor and
 * builds the sprites; later calls toggle, opening when the doors are fully closed and closing when
 * they are fully open, doing nothing mid-motion. While active, an endless coroutine animates three
 * figures, and a guard object stays on while the doors move. CloseFeast closes with animation,
 * StopFeast snaps shut.
 */
using UnityEngine;
using System.Collections;

public class FeastAction : MonoBehaviour {

  public SpriteRenderer[] itsBoyRenderer = new SpriteRenderer[3];
  public SpriteRenderer itsTitleRenderer;
  public SpriteRenderer[] itsPlaneRenderer = new SpriteRenderer[3];
  public GameObject itsGuardObject;

  private GameObject itsGameObject;
  private FieldDoorMotor itsFieldDoor;

  private Sprite[] itsBoySprites;

  private bool itsActiveFlag;
  
  // Switch ON or Off
  public void SwitchFeast() {

    // Unity's null check is true on the first call, so setup runs once.
    if (!itsGameObject) {
      itsGameObject = gameObject;
      itsFieldDoor = GetComponent<FieldDoorMotor>();

      // get Sprite from Provider
      var theProvider = GetComponent<FeastSpriteProvider>();
      theProvider.MakeSprites();
      var thePlane = theProvider.GetPlane();
      itsPlaneRenderer[0].sprite = thePlane;
      // One plane sprite fills three renderers, each 4.8 units wide but with its own height: 2.98,
      // 0.10 and 1.72.
      itsPlaneRenderer[0].size = new Vector2(4.8f, 2.98f);
      itsPlaneRenderer[1].sprite = thePlane;
      itsPlaneRenderer[1].size = new Vector2(4.8f, 0.10f);
      itsPlaneRenderer[2].sprite = thePlane;
      itsPlaneRenderer[2].size = new Vector2(4.8f, 1.72f);

      itsBoySprites = theProvider.GetBoyTable();
      itsBoyRenderer[0].sprite = itsBoySprites[0];
      itsBoyRenderer[1].sprite = itsBoySprites[0];
      itsBoyRenderer[2].sprite = itsBoySprites[0];

      itsTitleRenderer.sprite = theProvider.GetTitle();
    }

    if(itsFieldDoor.RefClose()) {
      BeginFeast();
    } else if(itsFieldDoor.RefOpen()) {
      EndFeast();
    }
  }

  // turn ON
  private void BeginFeast() {

    // The object is activated before StartCoroutine below, since Unity cannot start coroutines on
    // an inactive GameObject.
    itsGameObject.SetActive(true);
    itsGuardObject.SetActive(true);

    itsFieldDoor.OpenDoor();
    itsActiveFlag = true;

    StartCoroutine("FeastSequence");
    StartCoroutine("BeginFeastSequence");
  }
  
  private IEnumerator BeginFeastSequence() {

    // The guard stays on until the door motor reports OPEN.
    yield return new WaitUntil(itsFieldDoor.RefOpen);

    itsGuardObject.SetActive(false);
  }

  // Command Close
  public void CloseFeast() {

    // Only an active feast whose doors are fully open is closed; before the first SwitchFeast the
    // flag is false, so this does nothing.
    if(itsActiveFlag && itsFieldDoor.RefOpen()) {
      EndFeast();
    }
  }

  // turn OFF
  private void EndFeast() {

    itsGuardObject.SetActive(true);
    itsFieldDoor.CloseDoor(false);

    StartCoroutine("EndFeastSequence");
  }

  private IEnumerator EndFeastSequence() {

    yield return new WaitUntil(itsFieldDoor.RefClose);

    // The animation stops only once the doors are fully closed, so it stays visible while they
    // close.
    StopCoroutine("FeastSequence");
    yield return null;
    itsGameObject.SetActive(false);

    itsGuardObject.SetActive(false);
    itsActiveFlag = false;
  }

  // Command Stop
  public void StopFeast() {
    if(itsActiveFlag) {
      // True makes the doors jump to their rest position without animation.
      itsFieldDoor.CloseDoor(true);

      StopCoroutine("FeastSequence");
      itsGameObject.SetActive(false);
      itsActiveFlag = false;
    }
  }

  private IEnumerator FeastSequence() {

    // Each of four frames lasts 0.03 + 0.30333 ≈ 1/3 second, one cycle about 1.33 seconds; the
    // third figure changes 0.03 seconds after the other two.
    var theDelayTime = 0.03f;
    var theIntervalTime = 0.33333f - theDelayTime;

    while(true) {
      itsBoyRenderer[0].sprite = itsBoySprites[0];
      itsBoyRenderer[1].sprite = itsBoySprites[0];
      yield return new WaitForSeconds(theDelayTime);
      itsBoyRenderer[2].sprite = itsBoySprites[0];
      yield return new WaitForSeconds(theIntervalTime);

      itsBoyRenderer[0].sprite = itsBoySprites[1];
      itsBoyRenderer[1].sprite = itsBoySprites[1];
      yield return new WaitForSeconds(theDelayTime);
      itsBoyRenderer[2].sprite = itsBoySprites[1];
      yield return new WaitForSeconds(theIntervalTime);

      itsBoyRenderer[0].sprite = itsBoySprites[2];
      itsBoyRenderer[1].sprite = itsBoySprites[2];
      yield return new WaitForSeconds(theDelayTime);
      itsBoyRenderer[2].sprite = itsBoySprites[2];
      yield return new WaitForSeconds(theIntervalTime);

      itsBoyRenderer[0].sprite = itsBoySprites[3];
      itsBoyRenderer[1].sprite = itsBoySprites[3];
      yield return new WaitForSeconds(theDelayTime);
      itsBoyRenderer[2].sprite = itsBoySprites[3];
      yield return new WaitForSeconds(theIntervalTime);
    }
  }
}
