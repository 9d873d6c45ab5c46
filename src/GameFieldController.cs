/*
 * Runs the 12x12 board, on which keys numbered 1 to 6 are hidden and every other cell shows the
 * sum of the key numbers around it. Start builds the 144 cells under four quadrant objects.
 * StartGame then shuffles cell positions, places the keys, computes the hints and switches to RUN.
 * The player picks a number with the digit keys or SelectKey, limited by the remaining count in
 * itsKeyPool. CellClicked hands that key to the floating key and switches to WAIT. The cell then
 * reports through KeyAttached: a wrong key or an empty pool ends the game through the master
 * controller, and otherwise KeyAcceptSequence returns the field to RUN. The phase and itsLockFlag
 * decide whether input is accepted and which mouse cursor is shown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameFieldController : MonoBehaviour
{
    public GameMasterController itsMasterController;
    public ConsoleManager itsConsole;
    public GameObject itsGameCellPrefab;
    public GameKeyController itsFloatKey;
    public MouseCursorManager itsCursorManager;

    /// <summary>
    /// Indexed as y*12+x, which is also the id each cell reports back through CellClicked.
    /// </summary>
    GameCellController[] itsGameCell = new GameCellController[12 * 12];

    int itsCurrentKey; // {0:EMPTY,1~6:NUMBER}
    /// <summary>
    /// Number of the most recently placed key; KeyAcceptSequence uses it to select the same number
    /// again and then clears it.
    /// </summary>
    int itsLastKey;
    /// <summary>
    /// Remaining unplaced keys per number; key n is counted at index n-1, and SetCurrentKey refuses
    /// a number whose count is 0.
    /// </summary>
    int[] itsKeyPool = new int[6];
    /// <summary>
    /// Permutation of the cell indices 0-143. It is shuffled in place at every game start and never
    /// reset, so each shuffle starts from the previous game's order.
    /// </summary>
    int[] itsSeqTable = new int[12 * 12];
    enumFieldPhase itsFieldPhase;
    /// <summary>
    /// Set from outside through SetLockFlag; while true, digit keys, SelectKey and CellClicked are
    /// all ignored and the normal cursor is shown.
    /// </summary>
    bool itsLockFlag = false;
    /// <summary>
    /// Last cursor state sent, so SetCursor is called only when the state changes.
    /// </summary>
    bool itsCursorFlag = true;

    void Start()
    {
        Transform[] theFieldDoor = new Transform[4];

        GameObject theGameCell;
        Vector3 thePosition = new Vector3(0.0f, 0.0f, 0.0f);

        Transform theTransform = transform;
        theFieldDoor[0] = theTransform.Find("FieldDoor0");
        theFieldDoor[1] = theTransform.Find("FieldDoor1");
        theFieldDoor[2] = theTransform.Find("FieldDoor2");
        theFieldDoor[3] = theTransform.Find("FieldDoor3");
        GameCellController.SetGameField(this);

        for (int theY = 0; theY < 12; ++theY)
        {
            for (int theX = 0; theX < 12; ++theX)
            {
                // ゲームフィールドセルを生成して、
                // ゲームフィールドの構成物を生成して整える
                int theIndex = theY * 12 + theX;
                // Cells are 0.36 apart and centred on the parent: column 0 sits at -1.98 and
                // column 11 at 11*0.36-1.98 = 1.98. Rows grow downward because y decreases.
                thePosition.x = theX * 0.36f - 1.98f;
                thePosition.y = 1.98f - theY * 0.36f;
                theGameCell = Instantiate(itsGameCellPrefab);
                // Door 0 takes the top-left 6x6 quadrant, door 1 the top-right, door 2 the
                // bottom-left and door 3 the bottom-right; the position set below is local to that
                // door.
                if (theY < 6)
                {
                    if (theX < 6)
                        theGameCell.transform.parent = theFieldDoor[0];
                    else
                        theGameCell.transform.parent = theFieldDoor[1];
                }
                else
                {
                    if (theX < 6)
                        theGameCell.transform.parent = theFieldDoor[2];
                    else
                        theGameCell.transform.parent = theFieldDoor[3];
                }
                theGameCell.transform.localPosition = thePosition;
                // The name uses y*100+x rather than the array index, so row 3, column 7 is named
                // "GameCell_0307" while its index is 43.
                theGameCell.name = "GameCell_" + (theY * 100 + theX).ToString("D4");
                itsGameCell[theIndex] = theGameCell.GetComponent<GameCellController>();
                itsGameCell[theIndex].SetCellId(theIndex);
            }
        }

        int theCount;
        for (theCount = 0; theCount < 12 * 12; ++theCount)
        {
            // Starts the permutation as the identity before the first shuffle.
            itsSeqTable[theCount] = theCount;
        }
        itsFieldPhase = enumFieldPhase.STANDBY;
    }

    void Update()
    {
        if(itsFieldPhase == enumFieldPhase.RUN && itsLockFlag == false)
        {
            // "[n]" is the keypad key name. Through the else-if chain, only the first digit
            // pressed in this order is handled in a frame, and 0 clears the selection.
            if(Input.GetKeyDown("0") || Input.GetKeyDown("[0]"))
            {
                SetCurrentKey(0);
            }
            else if (Input.GetKeyDown("1") || Input.GetKeyDown("[1]"))
            {
                SetCurrentKey(1);
            }
            else if (Input.GetKeyDown("2") || Input.GetKeyDown("[2]"))
            {
                SetCurrentKey(2);
            }
            else if (Input.GetKeyDown("3") || Input.GetKeyDown("[3]"))
            {
                SetCurrentKey(3);
            }
            else if (Input.GetKeyDown("4") || Input.GetKeyDown("[4]"))
            {
                SetCurrentKey(4);
            }
            else if (Input.GetKeyDown("5") || Input.GetKeyDown("[5]"))
            {
                SetCurrentKey(5);
            }
            else if (Input.GetKeyDown("6") || Input.GetKeyDown("[6]"))
            {
                SetCurrentKey(6);
            }
        }
        // The comparison relies on the enum order: INIT and STANDBY come before RUN, while WAIT
        // and ACCEPT come after it and count as playing. The normal cursor is shown before play,
        // while the floating key is hidden, or while the field is locked, and the lock cursor
        // otherwise.
        bool theTestResult = (itsFieldPhase < enumFieldPhase.RUN) || (itsFloatKey.RefVisible() == false) || itsLockFlag;
        if(theTestResult != itsCursorFlag)
        {
            itsCursorFlag = theTestResult;
            itsCursorManager.SetCursor(itsCursorFlag ? MouseCursorManager.enumCursorState.NORMAL : MouseCursorManager.enumCursorState.LOCK);
        }
    }

    public void StartGame(int theKeyNum)
    {
        // {theKeyNum}で定義した数のキーをゲームフィールドにランダムに配置して、
        // ゲームフィールドにあるキー以外全てを周囲のキーの個数を表示するセルに置き換える。
        // ゲームフィールドを開始を待って次の状態にする。
        if (itsFieldPhase == enumFieldPhase.STANDBY)
        {
            // Mathf.Max keeps the count at least 6, because SetupGame always places one key of
            // each number first; a request of 3 becomes 6, and 10 stays 10.
            SetupGame(Mathf.Max(theKeyNum,6));
        }
        return;
    }

    void SetupGame(int theKeyNum)
    {

        int theCount;
        for(theCount = 0;theCount < 12 * 12; ++theCount)
        {
            // Random.Range with integers excludes the maximum, so this yields 0-142, and a pick
            // equal to the current index is moved to 143. Each step therefore swaps with a
            // different index.
            int theValue = Random.Range(0, 12 * 12 - 1);
            if (theValue == theCount) theValue = 12 * 12 - 1;
            int theSwap;
            theSwap = itsSeqTable[theValue];
            itsSeqTable[theValue] = itsSeqTable[theCount];
            itsSeqTable[theCount] = theSwap;
        }

        int[] theKeyTable = new int[12 * 12];
        int[] theHintTable = new int[12 * 12];

        for (theCount = 0; theCount < 12 * 12; ++theCount)
        {
            // The first six shuffled positions get keys 1 to 6 once each, and their pool counts
            // are reset to 1 before any extra key is counted. Positions 6 up to theKeyNum-1 get a
            // random number from 1 to 6; with theKeyNum 10, for example, four extra keys are
            // added.
            if(theCount < 6)
            {
                theKeyTable[itsSeqTable[theCount]] = theCount + 1;
                itsKeyPool[theCount] = 1;
            }
            else if(theCount < theKeyNum)
            {
                int theKeyValue = Random.Range(0, 6);
                theKeyTable[itsSeqTable[theCount]] = theKeyValue + 1;
                itsKeyPool[theKeyValue] += 1;
            }
            else
            {
                theKeyTable[itsSeqTable[theCount]] = 0;
            }
        }

        int theX, theY;
        int theHintValue;
        for(theCount = 0;theCount < 12 * 12; ++theCount)
        {
            // Key cells get hint 0; SetStatus shows them as the lock sprite anyway.
            if(0 < theKeyTable[theCount])
            {
                theHintTable[theCount] = 0;
                continue;
            }
            theX = theCount % 12;
            theY = theCount / 12;
            // Adds the key numbers of the eight neighbours, skipping any that fall outside the
            // board. Corner (0,0) checks only right, below and below-right. A cell touching a key
            // 2 and a key 5 gets the value 7.
            theHintValue = 0;
            // チェック左上
            if (0 < theX && 0 < theY)
                theHintValue += theKeyTable[theCount - 12 - 1];
            // チェック真上
            if (0 < theY)
                theHintValue += theKeyTable[theCount - 12];
            // チェック右上
            if (theX < 11 && 0 < theY)
                theHintValue += theKeyTable[theCount - 12 + 1];
            // チェック左
            if (0 < theX)
                theHintValue += theKeyTable[theCount - 1];
            // チェック右
            if (theX < 11)
                theHintValue += theKeyTable[theCount + 1];
            // チェック左下
            if (0 < theX && theY < 11)
                theHintValue += theKeyTable[theCount + 12 - 1];
            // チェック真下
            if (theY < 11)
                theHintValue += theKeyTable[theCount + 12];
            // チェック右下
            if (theX < 11 && theY < 11)
                theHintValue += theKeyTable[theCount + 12 + 1];
            theHintTable[theCount] = theHintValue;
        }

        for (theCount = 0; theCount < 12 * 12; ++theCount)
        {
            // SetStatus uses the cell's renderer, which is assigned in the cell's Start, so all
            // cells must have started before a game is set up.
            itsGameCell[theCount].SetStatus(theKeyTable[theCount], theHintTable[theCount]);
        }
        itsConsole.SetKeyCounts(itsKeyPool);
        // Input is accepted only from here on.
        itsFieldPhase = enumFieldPhase.RUN;
    }

    public void SelectKey(int theValue)
    {
        // {theValue}が0の場合はキーを未選択状態にする。
        // {theValue}が1～6の場合はキーを選択した状態にする。
        // ゲームフィールドに設置するキーを選択した状態にする。
        if (itsFieldPhase == enumFieldPhase.RUN && itsLockFlag == false)
        {
            SetCurrentKey(theValue);
        }
    }

    void SetCurrentKey(int theValue)
    {
        // A number with no keys left selects nothing: pressing 3 while itsKeyPool[2] is 0 clears
        // the selection. The select sound plays only when the selection actually changes.
        int theKeyNumber = 0 < theValue ? (0 < itsKeyPool[theValue-1] ? theValue : 0) : 0;
        if (theKeyNumber != itsCurrentKey)
        {
            itsCurrentKey = theKeyNumber;
            itsFloatKey.SetNumber(itsCurrentKey);
            itsConsole.SelectKey(itsCurrentKey);
            AudioClipPlayer.PlaySelect();
        }
    }

    public void CellClicked(int theCellId)
    {
        // {theCellId}に定義したセルにマウスカーソルがあることを報告している。
        // 選択されている配置しているキーを配置して、選択キーが未選択状態になる。
        if(itsFieldPhase == enumFieldPhase.RUN && 0 < itsCurrentKey && itsLockFlag == false && itsFloatKey.RefVisible())
        {
            itsFloatKey.AttachToCell(itsGameCell[theCellId]);
            // The pool is reduced now, before the cell reports whether the key was right.
            itsKeyPool[itsCurrentKey - 1] -= 1;
            itsConsole.DecreseKey();
            itsLastKey = itsCurrentKey;
            itsCurrentKey = 0;
            // WAIT blocks digit keys and further clicks until the cell reports through
            // KeyAttached.
            itsFieldPhase = enumFieldPhase.WAIT;
        }
    }

    public void KeyAttached(bool theResult)
    {
        // theResultで正解・不正解の結果を報告している。
        // 正解の場合は、残キー数により処理が異なる。
        if (theResult)
        {
            // 賭けたキーが正解のとき
            int theCount = 0;
            int theNextKey = 0;
            // Counts how many numbers still have keys; theNextKey ends at the highest of them and
            // is passed on only when exactly one number remains.
            for (int theIndex = 0; theIndex < 6; ++theIndex)
            {
                if(0 < itsKeyPool[theIndex])
                {
                    ++theCount;
                    theNextKey = theIndex + 1;
                }
            }

            if(0 < theCount)
            {
                itsFieldPhase = enumFieldPhase.ACCEPT;
                StartCoroutine("KeyAcceptSequence", theCount == 1 ? theNextKey : 0);
            }
            else
            {
                // No keys are left and the last one matched, so every key was placed correctly.
                itsMasterController.GameCleard();
                itsFieldPhase = enumFieldPhase.STANDBY;
            }
        }
        else
        {
            // A single wrong key ends the game.
            itsMasterController.GameFailed();
            itsFieldPhase = enumFieldPhase.STANDBY;
        }
    }

    IEnumerator KeyAcceptSequence(int theNextKey)
    {
        yield return new WaitForSeconds(0.3f);

        // The same number is selected again while keys of it remain, and only the floating key is
        // updated. Otherwise, when exactly one number remains, it is selected automatically with
        // the console update and the check sound. In any other case nothing is selected.
        if(0 < itsKeyPool[itsLastKey - 1])
        {
            itsCurrentKey = itsLastKey;
            itsFloatKey.SetNumber(itsCurrentKey);
        }
        else if(0 < theNextKey)
        {
            itsCurrentKey = theNextKey;
            itsFloatKey.SetNumber(itsCurrentKey);
            itsConsole.SelectKey(itsCurrentKey);
            AudioClipPlayer.PlayCheck();
        }
        itsLastKey = 0;

        // Waits one more frame before input is accepted again.
        yield return null;
        itsFieldPhase = enumFieldPhase.RUN;
    }


    public void ReflectGame()
    {
        // ゲームフィールドが状態が反映できる状態であれば
        // ゲームフィールドの状態を表示する。
        if(itsFieldPhase == enumFieldPhase.STANDBY)
        {
            foreach(GameCellController theCell in itsGameCell)
            {
                theCell.Reflect();
            }
        }
    }

    public void CleanGame()
    {
        for (int theCount = 0; theCount < 12 * 12; ++theCount)
        {
            // Hint 0 with no key gives every cell the plain sprite and clears any placed key.
            itsGameCell[theCount].SetStatus(0, 0);
        }

        itsFieldPhase = enumFieldPhase.STANDBY;
    }

    public void SetLockFlag(bool theValue)
    {
        itsLockFlag = theValue;
    }



    /// <summary>
    /// Update compares phases with &lt;, so the order of these members matters.
    /// </summary>
    enum enumFieldPhase
    {
        INIT,
        STANDBY,
        RUN,
        WAIT,
        ACCEPT
    }
}
