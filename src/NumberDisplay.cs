/*
 * Shows an integer on a row of Image components, one digit per image, using itsDigitSprites where
 * entries 0-9 are digits, 10 is a bar and 11 is blank. SetValue, ResetValue and CancelValue fill
 * itsDigitIndex with sprite indices and TransferSprites copies them onto the images; Blink flashes
 * the row from a coroutine while leaving those indices intact.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// 数字表示
public class NumberDisplay : MonoBehaviour
{
    /// <summary>
    /// At most 10 images, the size of itsDigitIndex.
    /// </summary>
    public Image[] itsDigitImages; // 桁別Image

    /// <summary>
    /// Left mode puts the digits on the high-index images with blanks on the low ones; otherwise
    /// the ones digit is image 0 and unused high images are blank.
    /// </summary>
    public bool itsLeftMode; // 左寄せ

    private enum enumNumberDisplayPhase
    {
        INIT,
        NUMBER,
        BLANK,
        BAR
    }

    private int itsValue;

    private int itsDigitLength;

    /// <summary>
    /// Sprite index per image, kept apart from the images so a blink can restore them.
    /// </summary>
    private int[] itsDigitIndex = new int[10];

    public Sprite[] itsDigitSprites = new Sprite[12];

    private int itsBlinkCount;

    private bool itsActiveFlag; // 表示中

    private enumNumberDisplayPhase itsPhase;

    private void Awake()
    {
        itsDigitLength = itsDigitImages.Length;

        itsActiveFlag = true;

        // Calls made before Awake only record the value and phase because itsActiveFlag is still
        // false; this switch draws what was recorded, and a display never set starts blank.
        switch (itsPhase)
        {
            case enumNumberDisplayPhase.INIT:
                ResetValue();
                break;

            case enumNumberDisplayPhase.NUMBER:
                SetSprites();
                TransferSprites();
                break;

            case enumNumberDisplayPhase.BLANK: // Blank
                FillSprites(11);
                TransferSprites();
                break;

            case enumNumberDisplayPhase.BAR: // -
                FillSprites(10);
                TransferSprites();
                break;
        }
    }

    // 値ｾｯﾄ
    public void SetValue(int theValue)
    {
        if (0 < itsBlinkCount)
        {
            itsBlinkCount = 0;

            StopCoroutine("BlinkSequence");
            TransferSprites();
        }

        // Skips the redraw when the same number is already shown.
        if (theValue != itsValue || itsPhase != enumNumberDisplayPhase.NUMBER)
        {
            itsValue = theValue;

            if (itsActiveFlag)
            {
                SetSprites();
                TransferSprites();
            }

            itsPhase = enumNumberDisplayPhase.NUMBER;
        }
    }

    // Blankｾｯﾄ
    public void ResetValue()
    {
        if (0 < itsBlinkCount)
        {
            itsBlinkCount = 0;

            StopCoroutine("BlinkSequence");
        }

        if (itsPhase != enumNumberDisplayPhase.BLANK)
        {
            itsValue = 0;

            if (itsActiveFlag)
            {
                FillSprites(11);
                TransferSprites();
            }

            itsPhase = enumNumberDisplayPhase.BLANK;
        }
    }

    // -ｾｯﾄ
    public void CancelValue(int theLength = 99)
    {
        if (0 < itsBlinkCount)
        {
            itsBlinkCount = 0;

            StopCoroutine("BlinkSequence");
            TransferSprites();
        }

        if (itsPhase != enumNumberDisplayPhase.BAR)
        {
            itsValue = 0;

            if (itsActiveFlag)
            {
                // theLength bars from image 0, the rest blank; the default 99 fills every image.
                FillSprites(10, theLength);
                TransferSprites();
            }

            itsPhase = enumNumberDisplayPhase.BAR;
        }
    }

    private void SetSprites()
    {
        if (itsLeftMode)
        {
            SetSpritesL();
        }
        else
        {
            SetSpritesR();
        }
    }

    private void SetSpritesR()
    {
        int aValue = itsValue;

        int i;
        bool aBlankFlag = false;

        // Example with three images and value 42: image 0 gets 2, image 1 gets 4, image 2 is blank
        // once the value reaches 0. Value 0 shows a single 0; a longer value keeps only its lowest
        // digits, so 1234 shows 234.
        for (i = 0; i < itsDigitLength; ++i)
        {
            if (aBlankFlag)
            {
                itsDigitIndex[i] = 11;
            }
            else
            {
                itsDigitIndex[i] = aValue % 10;
            }

            aValue /= 10;
            if (aValue == 0)
            {
                aBlankFlag = true;
            }
        }
    }

    private void SetSpritesL()
    {
        int[] aDigit = new int[itsDigitLength];

        int aLength = itsDigitLength;
        int aCount = 0;
        int aValue = itsValue;

        int i;

        // Collects digits low to high and records their count; with more digits than images no
        // break happens and the count stays at the image count.
        for (i = 0; i < itsDigitLength; ++i)
        {
            aDigit[i] = aValue % 10;
            aValue /= 10;
            if (aValue == 0)
            {
                aLength = i + 1;
                break;
            }
        }

        // Example with three images and 42: digits [2, 4], length 2, one blank, giving indices
        // [11, 2, 4].
        aCount = itsDigitLength - aLength;

        for (i = 0; i < aCount; ++i)
        {
            itsDigitIndex[i] = 11;
        }

        for (i = aCount; i < itsDigitLength; ++i)
        {
            itsDigitIndex[i] = aDigit[i - aCount];
        }
    }

    // 指定Valueで埋める
    private void FillSprites(int theValue, int theLength = 99)
    {
        for (int i = 0; i < itsDigitLength; ++i)
        {
            itsDigitIndex[i] = (i < theLength) ? theValue : 11;
        }
    }

    private void TransferSprites()
    {
        for (int i = 0; i < itsDigitLength; ++i)
        {
            itsDigitImages[i].sprite = itsDigitSprites[itsDigitIndex[i]];
        }
    }

    public void Blink(int theBlinkCount)
    {
        // A running blink only gets the new count and keeps its timing; Blink(0) lets it end after
        // the current cycle.
        if (0 < itsBlinkCount)
        {
            itsBlinkCount = theBlinkCount;
        }
        else
        {
            itsBlinkCount = theBlinkCount;

            if (0 < itsBlinkCount)
            {
                StartCoroutine("BlinkSequence");
            }
        }
    }

    private IEnumerator BlinkSequence()
    {
        // Each cycle shows 0.3 seconds then blanks for 0.2, so Blink(3) lasts 1.5 seconds.
        while (0 < itsBlinkCount)
        {
            yield return new WaitForSeconds(0.3f);

            // The blank half leaves the digit indices as they are, so the number, bars or blanks
            // come back after it.
            foreach (Image aImage in itsDigitImages)
            {
                aImage.sprite = itsDigitSprites[11];
            }

            yield return new WaitForSeconds(0.2f);

            TransferSprites();

            itsBlinkCount--;
        }
    }

    public void SetColor(Color theColor)
    {
        foreach(Image aImage in itsDigitImages)
        {
            aImage.color = theColor;
        }
    }

    public void SetDigitSprites(Sprite[] theSprites)
    {
        itsDigitSprites = theSprites;

        // While inactive no redraw happens; the stored indices are drawn with the new set on the
        // next update.
        if (gameObject.activeInHierarchy)
        {
            TransferSprites();
        }
    }
}
