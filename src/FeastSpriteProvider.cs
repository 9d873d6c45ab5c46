/*
 * Cuts feast sprites from one texture: four 94x126 figure frames in a two-by-two grid, a 16x192
 * title strip and a 6x6 plane with a 2-pixel border for nine-slicing. At 100 pixels per unit a
 * figure frame is 0.94 by 1.26 units. MakeSprites must run before the getters, or they return
 * nulls.
 */
using UnityEngine;

public class FeastSpriteProvider : MonoBehaviour {

  private Sprite[] itsFeastBoy = new Sprite[4];
  public Texture2D itsBaseTexture;
  private Sprite itsTitle;
  private Sprite itsPlane;

  public void MakeSprites() {

    var thePivot = new Vector2(0.5f, 0.5f);
    var theBorder = new Vector4(2, 2, 2, 2);
    itsFeastBoy[0] = Sprite.Create(itsBaseTexture, new Rect(1, 129, 94, 126), thePivot, 100, 0, SpriteMeshType.FullRect);
    itsFeastBoy[1] = Sprite.Create(itsBaseTexture, new Rect(97, 129, 94, 126), thePivot, 100, 0, SpriteMeshType.FullRect);
    itsFeastBoy[2] = Sprite.Create(itsBaseTexture, new Rect(1, 1, 94, 126), thePivot, 100, 0, SpriteMeshType.FullRect);
    itsFeastBoy[3] = Sprite.Create(itsBaseTexture, new Rect(97, 1, 94, 126), thePivot, 100, 0, SpriteMeshType.FullRect);
    itsTitle = Sprite.Create(itsBaseTexture, new Rect(240, 0, 16, 192), thePivot, 100, 0, SpriteMeshType.FullRect);
    itsPlane = Sprite.Create(itsBaseTexture, new Rect(191, 1, 6, 6), thePivot, 100, 0, SpriteMeshType.FullRect, theBorder);
  }

  /// <summary>
  /// Returns the internal array itself, not a copy.
  /// </summary>
  public Sprite[] GetBoyTable() { return itsFeastBoy; }
  public Sprite GetTitle() { return itsTitle; }
  public Sprite GetPlane() { return itsPlane; }
}
