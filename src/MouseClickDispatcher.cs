/*
 * Each frame while active, finds the MouseClickReceiver under the pointer by a 2D raycast from the
 * main camera and sends it enter, exit, stay, click and hold messages. Clicks are coded 0 for left
 * and 1 for right, plus 10 when they quickly repeat a click at the same spot on the same receiver.
 * The button pressed over a receiver is remembered, so hold messages keep going to that receiver
 * until release, even after the pointer leaves. The receiver's target type becomes the cursor
 * type, passed to the cursor manager and the change delegate only when it changes.
 */
using UnityEngine;
using UnityEngine.UI;

// マウスクリック送信機
public class MouseClickDispatcher : MonoBehaviour
{
    public bool isStayMessageEnable; // マウス静止メッセージ使用

    public bool isHoldMessageEnable; // マウスクリック持続メッセージ使用

    public MouseCursorManager itsMouseCursorManager; // マウスカーソル管理

    private Camera itsCamera;

    private MouseClickReceiver itsCurrentReceiver;
    /// <summary>
    /// Starts at -1 so the first SetTargetType call always notifies.
    /// </summary>
    private int itsTargetType = -1;
    /// <summary>
    /// Position and time of the last click, used to detect a quick repeat.
    /// </summary>
    private Vector3 itsMousePosition = new Vector3(-1.0f, -1.0f, 0.0f);
    private float itsMouseTime = 0.0f;

    private MouseClickReceiver itsHoldReceiver;
    /// <summary>
    /// -1 when no button is held; otherwise the code sent with the click, including any +10.
    /// </summary>
    private int itsHoldButton = -1;

    /// <summary>
    /// True only after a click on the current receiver; entering another receiver or leaving all of
    /// them clears it, so a repeat needs both clicks on the same receiver.
    /// </summary>
    private bool itsStayFlag = false;

    private bool isActive;

    private readonly Rect itsUnitRect = new Rect(0.0f, 0.0f, 1.0f, 1.0f);
    private readonly Vector2 itsZeroVector = Vector2.zero;

    // mouse cursor変更 通知先デリゲート
    private System.Action<int> itsTypeChangeSignal;

    private void Awake()
    {
        // Set in Awake so SetTargetType can call the delegate without a null check even if
        // SetTypeChangeDelegate is never called.
        itsTypeChangeSignal = DummyDelegate;
    }

    // init
    private void Start()
    {
        itsCamera = Camera.main;
    }

    // マウスクリック判定
    private void Update()
    {
        if (isActive)
        {
            RaycastHit2D hit;

            Vector3 thePointer = Input.mousePosition;

            // カメラのビューポート外では実行しない
            MouseClickReceiver aReceiver;

            // ScreenToViewportPoint maps the camera's visible area to 0-1 on both axes, so a
            // pointer outside it hits nothing.
            if (itsUnitRect.Contains(itsCamera.ScreenToViewportPoint(thePointer)))
            {
                // A zero direction makes the raycast test only the point under the pointer.
                hit = Physics2D.Raycast(itsCamera.ScreenToWorldPoint(Input.mousePosition), itsZeroVector);

                if (hit.collider)
                {
                    aReceiver = hit.collider.GetComponent<MouseClickReceiver>();
                }
                else
                {
                    aReceiver = null;
                }
            }
            else
            {
                aReceiver = null;
            }

            if (aReceiver)
            {
                // あり
                if (itsCurrentReceiver)
                {
                    if (aReceiver != itsCurrentReceiver)
                    {
                        // 前の対象から出る
                        itsCurrentReceiver.MouseOut();

                        // 新しい対象に入る
                        itsCurrentReceiver = aReceiver;

                        SetTargetType(itsCurrentReceiver.MouseIn());

                        itsStayFlag = false;
                    }
                    else
                    {
                        // 同じ対象のまま
                        if (isStayMessageEnable)
                        {
                            itsCurrentReceiver.MouseOver();
                        }
                    }
                }
                else
                {
                    // 新しい対象に入る
                    itsCurrentReceiver = aReceiver;

                    SetTargetType(itsCurrentReceiver.MouseIn());

                    itsStayFlag = false;
                }

                // マウスボタン判定
                int aButton;

                // Left is checked first, so if both buttons go down in one frame only the left
                // click is sent.
                if (Input.GetMouseButtonDown(0))
                {
                    // 左クリック
                    aButton = 0;
                }
                else
                if (Input.GetMouseButtonDown(1))
                {
                    // 右クリック
                    aButton = 1;
                }
                else
                {
                    aButton = -1;
                }
                if (0 <= aButton)
                {
                    // マウスボタンクリック＆静止検出
                    float aTime = Time.time;

                    // Example: a left click at time 2.0 and another at 2.3 within 3 pixels on the
                    // same receiver sends 10 instead of 0; a right repeat sends 11.
                    if (aTime < itsMouseTime + 0.5f && itsStayFlag)
                    {
                        if ((thePointer - itsMousePosition).magnitude < 3.0f)
                        {
                            aButton += 10;
                        }
                    }

                    aReceiver.MouseButton(aButton);

                    // Stored for every click, repeats included, so a third quick click counts as a
                    // repeat of the second.
                    itsMousePosition = thePointer;
                    itsMouseTime = aTime;

                    itsStayFlag = true;

                    // The held code keeps any +10; later frames poll the button as code modulo 10,
                    // so 11 is checked as the right button while MouseHold still receives 11.
                    itsHoldButton = aButton;
                    itsHoldReceiver = aReceiver;
                }
                else
                if (0 <= itsHoldButton)
                {
                    // マウスボタンドラッグ持続メッセージ送信
                    if (Input.GetMouseButton(itsHoldButton % 10))
                    {
                        if (isHoldMessageEnable)
                        {
                            itsHoldReceiver.MouseHold(itsHoldButton);
                        }
                    }
                    else
                    {
                        // ドラッグ終了
                        itsHoldButton = -1;
                        itsHoldReceiver = null;
                    }
                }

                // Read again each frame so a receiver that changes its type while hovered still
                // updates the cursor.
                SetTargetType(itsCurrentReceiver.RefTargetType());
            }
            else
            {
                // なし
                if (itsCurrentReceiver)
                {
                    // 前の対象から出る
                    itsCurrentReceiver.MouseOut();

                    SetTargetType(0);

                    itsCurrentReceiver = null;

                    itsStayFlag = false;
                }

                // Hold messages go to the receiver that got the click, not to whatever is under
                // the pointer now.
                if (0 <= itsHoldButton)
                {
                    // マウスボタンドラッグ持続メッセージ送信
                    if (Input.GetMouseButton(itsHoldButton % 10))
                    {
                        if (isHoldMessageEnable)
                        {
                            itsHoldReceiver.MouseHold(itsHoldButton);
                        }
                    }
                    else
                    {
                        // ドラッグ終了
                        itsHoldButton = -1;
                        itsHoldReceiver = null;
                    }
                }
            }
        }
        else
        {
            // Turning the dispatcher off sends one exit to the hovered receiver and resets the
            // cursor type to 0.
            if (itsCurrentReceiver)
            {
                // 前の対象から出る
                itsCurrentReceiver.MouseOut();

                SetTargetType(0);

                itsCurrentReceiver = null;
            }
        }
    }

    private void SetTargetType(int theType)
    {
        // マウスカーソル種別が変わった
        if (theType != itsTargetType)
        {
            itsTargetType = theType;

            // マウスカーソル種別変更
            itsMouseCursorManager?.SetCursor(itsTargetType);
            itsTypeChangeSignal(itsTargetType);
        }
    }

    // dummy delegate
    private void DummyDelegate(int theType)
    {
    }

    // message
    public void SetTypeChangeDelegate(System.Action<int> theDelegate)
    {
        itsTypeChangeSignal = theDelegate;
    }

    // マウスクリック判定オンオフ
    public void SetActive(bool theValue)
    {
        isActive = theValue;
    }
}
