/*
 * Cuts every game sprite out of one texture in Awake and hands them out through static getters.
 * Each sprite uses Sprite.Create with a centred pivot, 200 pixels per unit and a FullRect mesh.
 * The panels and tabs also get a border for nine-slice scaling. Rects are measured from the
 * texture's bottom-left corner, so larger row numbers go downward from a top y. The getters return
 * the stored arrays themselves, so every caller shares them. Awake has to run before the cells and
 * the floating key read the tables in their Start methods.
 */
using UnityEngine;

public class GameSpriteProvider : MonoBehaviour
{
    public Texture2D itsBaseTexture;

    /// <summary>
    /// 49 cell sprites, indices 0-48, which is the range of hint values the field can produce.
    /// </summary>
    Sprite[] itsGameCell    = new Sprite[12 * 4 + 1];
    Sprite[] itsKeyCell     = new Sprite[3 * 6];
    Sprite[] itsGameKey     = new Sprite[1 * 6];
    Sprite[] itsReflection  = new Sprite[1 * 6];
    Sprite[] itsDigit       = new Sprite[2 * 6];
    /// <summary>
    /// Four rim pieces; GetRim takes an index from 0 to 3.
    /// </summary>
    Sprite[] itsRim         = new Sprite[4];
    Sprite   itsLockCell;
    Sprite   itsSelector;
    Sprite   itsTitle;
    Sprite   itsConsole1;
    Sprite   itsConsole2;
    Sprite[] itsConsoleBtn = new Sprite[4 * 5];
    Sprite[] itsFeastBtn   = new Sprite[4 * 1];
    Sprite[] itsCloseBtn   = new Sprite[4 * 1];
    Sprite[] itsHelpTab    = new Sprite[4 * 1+1];

    /// <summary>
    /// Set in Awake; every static getter reads through it.
    /// </summary>
    static GameSpriteProvider itsInstance;

    void Awake()
    {
        Rect     theRect;
        Vector4  theBorder;
        Vector2  thePivot = new Vector2(0.5f, 0.5f);

        itsInstance = this;

        int theX;
        int theY;
        int theIndex;

        for (theY = 0;theY < 4; ++theY)
        {
            for (theX = 0; theX < 10; ++theX)
            {
                theIndex = theY * 10 + theX;
                // A grid with an 80-pixel pitch and 72-pixel cells, inset 4 pixels. Index 13 is
                // row 1, column 3, at (4+240, 948-80) = (244, 868).
                theRect  = new Rect(4 + theX * 80, 948 - theY * 80 , 72, 72);
                itsGameCell[theIndex]
                    = Sprite.Create(itsBaseTexture, theRect, thePivot, 200, 0, SpriteMeshType.FullRect);
            }
        }
        // A fifth row holds the last nine cells, indices 40-48; the tenth slot of that row becomes
        // the lock cell.
        for (theX = 0; theX < 9; ++theX)
        {
            theIndex = 40 + theX;
            theRect = new Rect(4 + theX * 80, 948 - 4 * 80, 72, 72);
            itsGameCell[theIndex]
                = Sprite.Create(itsBaseTexture, theRect, thePivot, 200, 0, SpriteMeshType.FullRect);
        }
        theRect       = new Rect(4 + 9 * 80, 948 - 4 * 80, 72, 72);
        itsLockCell = Sprite.Create(itsBaseTexture, theRect, thePivot, 200, 0, SpriteMeshType.FullRect);

        for (theY = 0; theY < 3; ++theY)
        {
            for (theX = 0; theX < 6; ++theX)
            {
                theIndex = theY * 6 + theX;
                // Three rows of six, starting at y 548: row 0 gives indices 0-5, row 1 gives 6-11
                // and row 2 gives 12-17. GameCellController reaches the last two rows through
                // offsets of +5 and +11.
                theRect = new Rect(4 + theX * 80, 548 - theY * 80, 72, 72);
                itsKeyCell[theIndex]
                    = Sprite.Create(itsBaseTexture, theRect, thePivot, 200, 0, SpriteMeshType.FullRect);
            }
        }

        for (theX = 0; theX < 6; ++theX)
        {
            // The key sprite is 52 pixels square, inset 10 pixels further into the same 80-pixel
            // column (14 instead of 4).
            theRect = new Rect(14 + theX * 80, 318, 52, 52);
            itsGameKey[theX] = Sprite.Create(itsBaseTexture, theRect, thePivot, 200, 0, SpriteMeshType.FullRect);
            theRect = new Rect(4 + theX * 80, 228, 72, 72);
            itsReflection[theX] = Sprite.Create(itsBaseTexture, theRect, thePivot, 200, 0, SpriteMeshType.FullRect);
        }
        for (theX = 0; theX < 12; ++theX)
        {
            // Twelve digits on a 28-pixel pitch, each 24x36; the selector in slot 12 is 36 pixels
            // wide instead.
            theRect = new Rect(2 + theX * 28, 166, 24, 36);
            itsDigit[theX] = Sprite.Create(itsBaseTexture, theRect, thePivot, 200, 0, SpriteMeshType.FullRect);
        }
        itsSelector = Sprite.Create(itsBaseTexture, new Rect(2 + 12 * 28, 166, 36, 36),thePivot, 200, 0, SpriteMeshType.FullRect);
        
        // Unity reads a sprite border as left, bottom, right, top. The 56-pixel edge moves to a
        // different side for each of the four rim pieces.
        theBorder     = new Vector4(56.0f, 16.0f, 4.0f, 16.0f);
        // The rims lie in column 10 of the cell grid, partly above the 948 row top.
        itsRim[0] = Sprite.Create(itsBaseTexture, new Rect(4 + 10 * 80, 948 + 24, 64, 48), thePivot, 200, 0, SpriteMeshType.FullRect, theBorder);
        theBorder = new Vector4(16.0f, 4.0f, 16.0f, 56.0f);
        itsRim[1] = Sprite.Create(itsBaseTexture, new Rect(4 + 10 * 80 + 64, 948 + 8, 48, 64), thePivot, 200, 0, SpriteMeshType.FullRect, theBorder);
        theBorder = new Vector4(4.0f, 16.0f, 56.0f, 16.0f);
        itsRim[2] = Sprite.Create(itsBaseTexture, new Rect(4 + 10 * 80 + 48, 948 - 40, 64, 48), thePivot, 200, 0, SpriteMeshType.FullRect, theBorder);
        theBorder = new Vector4(16.0f, 56.0f, 16.0f, 4.0f);
        itsRim[3] = Sprite.Create(itsBaseTexture, new Rect(4 + 10 * 80, 948 - 40, 48, 64), thePivot, 200, 0, SpriteMeshType.FullRect, theBorder);

        theBorder = new Vector4(4.0f, 152.0f, 4.0f, 4.0f);
        // A 320x160 panel with a 152-pixel bottom border and 4 pixels on the other sides.
        itsTitle  = Sprite.Create(itsBaseTexture, new Rect(2, 2, 320, 160), thePivot, 200, 0, SpriteMeshType.FullRect, theBorder);
        theBorder = new Vector4(30.0f, 30.0f, 30.0f, 30.0f);
        // Two 320x80 panels stacked at x 325, each with 30-pixel borders on every side.
        itsConsole1 = Sprite.Create(itsBaseTexture, new Rect(320 + 5, 0 + 80 + 3, 320, 80), thePivot, 200, 0, SpriteMeshType.FullRect, theBorder);
        itsConsole2 = Sprite.Create(itsBaseTexture, new Rect(320 + 5, 0 + 0 + 1 , 320, 80), thePivot, 200, 0, SpriteMeshType.FullRect, theBorder);

        

        for (theY = 0; theY < 5; ++theY)
        {
            for (theX = 0; theX < 4; ++theX)
            {
                theIndex = theY * 4 + theX;
                // Five rows of four buttons starting at x 484, using the same 80-pixel pitch and
                // the same top y of 548 as the key cells.
                theRect = new Rect(480 + 4 + theX * 80, 548 - theY * 80, 72, 72);
                itsConsoleBtn[theIndex]
                    = Sprite.Create(itsBaseTexture, theRect, thePivot, 200, 0, SpriteMeshType.FullRect);
            }
        }

        // Only the help tabs get this 12-pixel border; the feast and close buttons have none.
        theBorder = new Vector4(12, 12, 12, 12);
        for (theX = 0; theX < 4; ++theX)
        {
            // Feast buttons stack downward 40 pixels apart, while close buttons and help tabs run
            // sideways 64 pixels apart in two rows.
            theRect = new Rect(650, 122 - theX * 40, 76, 36);
            itsFeastBtn[theX] = Sprite.Create(itsBaseTexture, theRect, thePivot, 200, 0, SpriteMeshType.FullRect);

            theRect = new Rect(730 + theX * 64, 66, 60, 60);
            itsCloseBtn[theX] = Sprite.Create(itsBaseTexture, theRect, thePivot, 200, 0, SpriteMeshType.FullRect);

            theRect = new Rect(730 + theX * 64, 2, 60, 60);
            itsHelpTab[theX] = Sprite.Create(itsBaseTexture, theRect, thePivot, 200, 0, SpriteMeshType.FullRect, theBorder);
        }
        // Last help tab is 36 pixels wide, unlike the other 60-pixel tabs.
        theRect = new Rect(730 + 4 * 64, 2, 36, 60);
        itsHelpTab[4] = Sprite.Create(itsBaseTexture, theRect, thePivot, 200, 0, SpriteMeshType.FullRect, theBorder);

    }

    public static Sprite[] GetCellTable()
    {
        return itsInstance.itsGameCell;
    }

    public static Sprite GetLockCell()
    {
        return itsInstance.itsLockCell;
    }

    public static Sprite[] GetKeyCellTable()
    {
        return itsInstance.itsKeyCell;
    }

    public static Sprite[] GetKeyTable()
    {
        return itsInstance.itsGameKey;
    }

    public static Sprite[] GetReflectionTable()
    {
        return itsInstance.itsReflection;
    }

    public static Sprite[] GetDigitTable()
    {
        return itsInstance.itsDigit;
    }

    public static Sprite GetSelector()
    {
        return itsInstance.itsSelector;
    }

    public static Sprite GetRim(int theIndex)
    {
        return itsInstance.itsRim[theIndex];
    }

    public static Sprite GetTitle()
    {
        return itsInstance.itsTitle;
    }

    public static Sprite GetConsole1()
    {
        return itsInstance.itsConsole1;
    }

    public static Sprite GetConsole2()
    {
        return itsInstance.itsConsole2;
    }

    public static Sprite[] GetConsoleBtnTable()
    {
        return itsInstance.itsConsoleBtn;
    }

    public static Sprite[] GetFeastBtnTable()
    {
        return itsInstance.itsFeastBtn;
    }

    public static Sprite[] GetCloseBtnTable()
    {
        return itsInstance.itsCloseBtn;
    }

    public static Sprite[] GetHelpTabTable()
    {
        return itsInstance.itsHelpTab;
    }


}
