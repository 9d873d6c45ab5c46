/*
 * Gives the four field border SpriteRenderers their rim sprites and sizes, then destroys this
 * component. Rims 0 and 2 are horizontal strips of 4.56 by 0.24 units; rims 1 and 3 are vertical
 * strips of 0.24 by 4.56.
 */
using UnityEngine;
using UnityEngine.UI;

// フィールド枠のスプライトセットアップ
public class FieldRimSetup : MonoBehaviour
{
    // sprite
    private void Start()
    {
        Transform aRim = transform;

        // FieldRim0
        SpriteRenderer aRim0 = aRim.Find("FieldRim0").GetComponent<SpriteRenderer>();
        aRim0.sprite = GameSpriteProvider.GetRim(0);
        // The size takes effect only when the renderer draws in sliced or tiled mode.
        aRim0.size = new Vector2(4.56f, 0.24f);

        // FieldRim1
        SpriteRenderer aRim1 = aRim.Find("FieldRim1").GetComponent<SpriteRenderer>();
        aRim1.sprite = GameSpriteProvider.GetRim(1);
        aRim1.size = new Vector2(0.24f, 4.56f);

        // FieldRim2
        SpriteRenderer aRim2 = aRim.Find("FieldRim2").GetComponent<SpriteRenderer>();
        aRim2.sprite = GameSpriteProvider.GetRim(2);
        aRim2.size = new Vector2(4.56f, 0.24f);

        // FieldRim3
        SpriteRenderer aRim3 = aRim.Find("FieldRim3").GetComponent<SpriteRenderer>();
        aRim3.sprite = GameSpriteProvider.GetRim(3);
        aRim3.size = new Vector2(0.24f, 4.56f);

        // 役割を果たしたのでコンポーネントを削除する
        Destroy(this);
    }
}
