/*
 * Once at startup, gives the title and two console children sprites from GameSpriteProvider and
 * sets each renderer's size in world units, then removes this component.
 */
using UnityEngine;

public class ConsolePlaneSetup : MonoBehaviour {

  private void Start() {

    var theTransform = transform;

    var theTitle = theTransform.Find("TitlePlane").GetComponent<SpriteRenderer>();
    theTitle.sprite = GameSpriteProvider.GetTitle();
    theTitle.size = new Vector2(1.6f, 0.9f);

    var theConsole1 = theTransform.Find("ConsolePlane1").GetComponent<SpriteRenderer>();
    theConsole1.sprite = GameSpriteProvider.GetConsole1();
    theConsole1.size = new Vector2(1.6f, 2.5f);

    var theConsole2 = theTransform.Find("ConsolePlane2").GetComponent<SpriteRenderer>();
    theConsole2.sprite = GameSpriteProvider.GetConsole2();
    theConsole2.size = new Vector2(1.6f, 1.4f);

    // Destroys only this component, not the GameObject, so the configured renderers stay in place.
    Destroy(this);
  }
}
