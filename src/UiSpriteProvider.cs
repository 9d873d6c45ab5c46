/*
 * Builds radio button and slider sprites from one texture and serves them through static getters.
 * Awake stores this as the shared instance, so the getters need an instance that has already
 * woken. The slider table has three entries: the first two are the same 24x24 sprite with a
 * 10-pixel border, the third a 32x32 sprite with a 12-pixel border.
 */
using UnityEngine;

public class UiSpriteProvider : MonoBehaviour {

  public Texture2D itsBaseTexture;

  private Sprite[] itsRadioButton = new Sprite[2];
  private Sprite[] itsSlider = new Sprite[3];

  private static UiSpriteProvider itsInstance;

  private void Awake() {
    var thePivot = new Vector2(0.5f, 0.5f);
    itsInstance = this;
    // At 200 pixels per unit, a 32-pixel sprite spans 0.16 units.
    itsRadioButton[0] = Sprite.Create(itsBaseTexture, new Rect(0, 0, 32, 32), thePivot, 200.0f, 0, SpriteMeshType.FullRect);
    itsRadioButton[1] = Sprite.Create(itsBaseTexture, new Rect(40, 8, 16, 16), thePivot, 200.0f, 0, SpriteMeshType.FullRect);
    var theBorder = new Vector4(10.0f, 10.0f, 10.0f, 10.0f);
    itsSlider[0] = Sprite.Create(itsBaseTexture, new Rect(4, 36, 24, 24), thePivot, 200.0f, 0, SpriteMeshType.FullRect, theBorder);
    itsSlider[1] = itsSlider[0];
    theBorder = new Vector4(12.0f, 12.0f, 12.0f, 12.0f);
    itsSlider[2] = Sprite.Create(itsBaseTexture, new Rect(32, 32, 32, 32), thePivot, 200.0f, 0, SpriteMeshType.FullRect, theBorder);
  }

  public static Sprite[] GetRadioButtonTable() {
    return itsInstance.itsRadioButton;
  }

  public static Sprite[] GetSliderTable() {
    return itsInstance.itsSlider;
  }
}
