/*
 * Gives sprites from a table to controls that GameSceneSetup already built: a button swaps its
 * whole picture for each state, while a toggle and a slider keep one sprite per part and show
 * their state by tint.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Sprite setup shared by the panel setup scripts: S for sprite swap, T for colour tint.
/// </summary>
public static class UiSpriteUtil
{
    // ボタン：theIndexから通常・ハイライト・押下・無効の4枚
    public static void SetupButtonS(Transform theButton, Sprite[] theTable, int theIndex)
    {
        theButton.GetComponent<Image>().sprite = theTable[theIndex];

        Button aButton = theButton.GetComponent<Button>();
        SpriteState aState = new SpriteState();
        // The table needs four sprites from theIndex on: theIndex 4 reads 4 to 7 as normal,
        // highlighted, pressed and disabled.
        aState.highlightedSprite = theTable[theIndex + 1];
        aState.pressedSprite = theTable[theIndex + 2];
        aState.disabledSprite = theTable[theIndex + 3];
        aButton.transition = Selectable.Transition.SpriteSwap;
        aButton.spriteState = aState;
    }

    // トグル：0が枠、1がチェック
    public static void SetupToggleT(Transform theToggle, Sprite[] theTable)
    {
        Toggle aToggle = theToggle.GetComponent<Toggle>();
        aToggle.transition = Selectable.Transition.ColorTint;
        ((Image)aToggle.targetGraphic).sprite = theTable[0];
        ((Image)aToggle.graphic).sprite = theTable[1];
    }

    // スライダー：0が背景、1が塗り、2がつまみ
    public static void SetupSliderT(Transform theSlider, Sprite[] theTable)
    {
        theSlider.GetComponent<Slider>().transition = Selectable.Transition.ColorTint;
        theSlider.Find("Background").GetComponent<Image>().sprite = theTable[0];
        // The paths are the child names Build gives the volume slider; a missing child makes Find
        // return null, and the GetComponent call on it throws.
        theSlider.Find("Fill Area/Fill").GetComponent<Image>().sprite = theTable[1];
        theSlider.Find("Handle Slide Area/Handle").GetComponent<Image>().sprite = theTable[2];
    }
}
