/*
 * Runs one cell of the 12x12 board. The first cell to run Start copies the shared sprite tables
 * into static fields, and every later cell reuses them. SetStatus gives a cell either a hidden key
 * number, shown as the lock sprite, or a hint value. A click on a hidden-key cell that has no key
 * yet goes to the field's CellClicked. The floating key later calls AttachKey, which shows the
 * placed key and, 0.3 s later, shows the accepted or rejected look and reports the result through
 * KeyAttached. SetGameField must be called before any click or attach happens.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameCellController : MonoBehaviour
{
    SpriteRenderer itsRenderer;
    int itsCellId;
    int itsKeyNumber; // {0:EMPTY,1~6:NUMBER}
    /// <summary>
    /// Number of the key the player placed on this cell, or 0 when none has been placed; SetStatus
    /// clears it back to 0.
    /// </summary>
    int itsKeyAttach;

    static GameFieldController itsGameField;
    static Sprite[] itsCellSprite;
    static Sprite itsLockSprite;
    static Sprite[] itsKeyCellSprite;
    static Sprite[] itsReflectionSprite;

    void Start()
    {
        if(itsCellSprite == null)
        {
            itsCellSprite = GameSpriteProvider.GetCellTable();
            itsLockSprite = GameSpriteProvider.GetLockCell();
            itsKeyCellSprite = GameSpriteProvider.GetKeyCellTable();
            itsReflectionSprite = GameSpriteProvider.GetReflectionTable();
        }
        itsRenderer = GetComponent<SpriteRenderer>();
        // Shows cell sprite 0, the zero-hint look, until the field calls SetStatus.
        itsRenderer.sprite = itsCellSprite[0];
    }

    public void SetCellId(int theValue)
    {
        itsCellId = theValue;
    }

    public void SetStatus(int theKeyNumber, int theHintValue)
    {
        itsKeyNumber = theKeyNumber;
        itsKeyAttach = 0;
        if (itsKeyNumber == 0)
        {
            // The hint value is used directly as the index into the cell table. The field computes
            // it as the sum of up to eight neighbouring key numbers, so it ranges from 0 to 8*6 =
            // 48, which fits the 49-entry table.
            itsRenderer.sprite = itsCellSprite[theHintValue];
        }
        else
        {
            itsRenderer.sprite = itsLockSprite;
        }
    }

    public void AttachKey(int theKeyNumber)
    {
        AudioClipPlayer.PlayKey();
        itsKeyAttach = theKeyNumber;
        // The key-cell table holds three rows of six: 0-5 placed, 6-11 accepted and 12-17
        // rejected. Key 3, for example, uses 2 here, then 8 if it matches and 14 if it does not.
        itsRenderer.sprite = itsKeyCellSprite[itsKeyAttach - 1];
        // Started by name, so it must match the coroutine's method name exactly.
        StartCoroutine("AttachKeySequence");
    }

    IEnumerator AttachKeySequence()
    {
        // キーを貼り付けたセルの演出を再生します。

        // 貼り付けたキーが正しければ正解、間違えていたら不正解の演出を再生する
        bool theTestValue = (itsKeyAttach == itsKeyNumber);
        // The match result is taken before the wait, and the same value is later shown and
        // reported to the field.
        yield return new WaitForSeconds(0.3f);
        if (theTestValue)
        {
            AudioClipPlayer.PlayAccept();
            itsRenderer.sprite = itsKeyCellSprite[itsKeyAttach + 5];
        }
        else
        {
            AudioClipPlayer.PlayReject();
            itsRenderer.sprite = itsKeyCellSprite[itsKeyAttach + 11];
        }

        // フィールドにキーを貼り付けた結果を報告する
        itsGameField.KeyAttached(theTestValue);
    }

    public void MouseClick(int theButton)
    {
        // キーが隠れていて、キーが貼り付いていなければ、フィールドに報告する
        if (0 < itsKeyNumber && itsKeyAttach == 0)
        {
            itsGameField.CellClicked(itsCellId);
        }
    }

    public void Reflect()
    {
        // Reveals every hidden key that was not matched correctly, including one that has a wrong
        // key placed on it; correctly matched cells keep their accepted sprite.
        if(0 < itsKeyNumber && itsKeyAttach != itsKeyNumber)
        {
            itsRenderer.sprite = itsReflectionSprite[itsKeyNumber - 1];
        }
    }

    public static void SetGameField(GameFieldController theValue)
    {
        itsGameField = theValue;
    }
}
