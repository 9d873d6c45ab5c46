/*
 * Receives pointer events from MouseClickDispatcher and forwards them either to delegates set by
 * SetDelegate or, until then, as SendMessage calls to MouseClick, MouseStay, MouseEnter, MouseExit
 * and MouseHold on its own GameObject. Inspector flags gate each kind of message, and
 * itsTargetType is handed back to the dispatcher to pick the cursor.
 */
using UnityEngine;

// マウスクリック受信機
public class MouseClickReceiver : MonoBehaviour
{
    public bool isEnterMessageEnable; // マウス出入りメッセージ使用
    public bool isStayMessageEnable; // マウス静止メッセージ使用
    public bool isRightClickEnable; // 右クリック使用
    public bool isHoldMessageEnable; // マウスクリック持続メッセージ使用

    /// <summary>
    /// The dispatcher passes this to MouseCursorManager as a texture index, so it must be a valid
    /// index there.
    /// </summary>
    public int itsTargetType; // マウスカーソル種別

    // メッセージ対応デリゲート
    private System.Action<int> itsMouseClickSignal; // マウスクリック
    private System.Action itsMouseStaySignal; // マウス静止
    private System.Action<bool> itsMouseEnterSignal; // マウス出入り
    private System.Action<int> itsMouseHoldSignal; // マウスクリック持続

    /// <summary>
    /// Becomes true only in SetDelegate and is never reset, so from then on no SendMessage is used.
    /// </summary>
    private bool isUseDelegate;

    // メッセージ対応デリゲートセット
    public void SetDelegate(System.Action<int> theMouseClickSignal, System.Action theMouseStaySignal, System.Action<bool> theMouseEnterSignal, System.Action<int> theMouseHoldSignal)
    {
        // A missing click handler becomes an empty action because clicks are forwarded regardless
        // of flags; missing stay, enter or hold handlers instead turn their flags off, so those
        // null delegates are never called.
        if (theMouseClickSignal == null)
        {
            itsMouseClickSignal = DummyAction;
        }
        else
        {
            itsMouseClickSignal = theMouseClickSignal;
        }

        if (theMouseStaySignal == null)
        {
            isStayMessageEnable = false;
        }
        else
        {
            itsMouseStaySignal = theMouseStaySignal;
        }

        if (theMouseEnterSignal == null)
        {
            isEnterMessageEnable = false;
        }
        else
        {
            itsMouseEnterSignal = theMouseEnterSignal;
        }

        if (theMouseHoldSignal == null)
        {
            isHoldMessageEnable = false;
        }
        else
        {
            itsMouseHoldSignal = theMouseHoldSignal;
        }

        isUseDelegate = true;
    }

    // マウスクリックメッセージ送信（クリック直後は0, 10）
    public void MouseButton(int theButton)
    {
        switch (theButton)
        {
            // Left codes 0 and 10 always pass; every other code, such as 1 or 11 for the right
            // button, needs isRightClickEnable.
            case 0:
            case 10:
                if (isUseDelegate)
                {
                    itsMouseClickSignal(theButton);
                }
                else
                {
                    // SendMessage with DontRequireReceiver calls a matching method on any
                    // component of this GameObject and does nothing when none exists.
                    SendMessage("MouseClick", theButton, SendMessageOptions.DontRequireReceiver);
                }
                break;

            default:
                if (isRightClickEnable)
                {
                    if (isUseDelegate)
                    {
                        itsMouseClickSignal(theButton);
                    }
                    else
                    {
                        SendMessage("MouseClick", theButton, SendMessageOptions.DontRequireReceiver);
                    }
                }
                break;
        }
    }

    // マウスまたは指が乗っているとき
    public int MouseOver()
    {
        // A stay message needs this flag and the dispatcher's own isStayMessageEnable; the
        // dispatcher calls MouseOver only while the pointer stays on the same receiver.
        if (isStayMessageEnable)
        {
            // 静止
            if (isUseDelegate)
            {
                itsMouseStaySignal();
            }
            else
            {
                SendMessage("MouseStay", SendMessageOptions.DontRequireReceiver);
            }
        }

        return itsTargetType;
    }

    // マウスまたは指が乗ったとき
    public int MouseIn()
    {
        // With delegates, enter and exit share one handler, told apart by true for enter and false
        // for exit.
        if (isEnterMessageEnable)
        {
            if (isUseDelegate)
            {
                itsMouseEnterSignal(true);
            }
            else
            {
                SendMessage("MouseEnter", SendMessageOptions.DontRequireReceiver);
            }
        }

        return itsTargetType;
    }

    // マウスまたは指が離れたとき
    public void MouseOut()
    {
        if (isEnterMessageEnable)
        {
            if (isUseDelegate)
            {
                // 引数あり
                itsMouseEnterSignal(false);
            }
            else
            {
                SendMessage("MouseExit", SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    // マウス押しっぱなし
    public void MouseHold(int theButton)
    {
        // Needs both this flag and the dispatcher's isHoldMessageEnable.
        if (isHoldMessageEnable)
        {
            if (isUseDelegate)
            {
                itsMouseHoldSignal(theButton);
            }
            else
            {
                SendMessage("MouseHold", theButton, SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    // マウスカーソル種別の参照
    public int RefTargetType()
    {       
        return itsTargetType;
    }

    // delegate
    private void DummyAction(int theValue)
    {
    }
}
