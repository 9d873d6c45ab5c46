/*
 * Sets the hardware cursor from a texture chosen by index, with separate texture arrays for the
 * Windows player and other platforms and a hotspot per index. The platform array is built on the
 * first SetCursor call; later calls switch the cursor only when the index changes.
 */
using UnityEngine;
using UnityEngine.UI;

// マウスカーソル管理器
public class MouseCursorManager : MonoBehaviour
{
    public Texture2D[] itsCursorM; // MAC用マウスカーソルテクスチャ
    public Texture2D[] itsCursorW; // WIN用マウスカーソルテクスチャ

    public Vector2[] itsHotspot;  // ホットスポット

    private Texture2D[] itsCursor;
    private int itsCursorCount;
    private int itsCurrentCursor = -1;

    private readonly CursorMode itsCursorMode = CursorMode.Auto;

    // カーソル種別（テクスチャ番号）
    public enum enumCursorState
    {
        NORMAL,
        LOCK
    }

    public void SetCursor(enumCursorState theState)
    {
        SetCursor((int)theState);
    }

    public void SetCursor(int theCursorIndex)
    {
        // The count comes from itsCursorM, so itsCursorW and itsHotspot need at least as many
        // entries.
        if (itsCursorCount == 0)
        {
            itsCursorCount = itsCursorM.Length;

            itsCursor = new Texture2D[itsCursorCount];

            for (int i = 0; i < itsCursorCount; ++i)
            {
                // Only the Windows player picks the W textures; the editor, even on Windows, uses
                // M.
                if (Application.platform == RuntimePlatform.WindowsPlayer)
                {
                    itsCursor[i] = itsCursorW[i];
                }
                else
                {
                    itsCursor[i] = itsCursorM[i];
                }
            }
        }

        // itsCurrentCursor starts at -1, so the first call always applies a cursor.
        if (theCursorIndex != itsCurrentCursor)
        {
            itsCurrentCursor = theCursorIndex;

            Cursor.SetCursor(itsCursor[itsCurrentCursor], itsHotspot[itsCurrentCursor], itsCursorMode);
        }
    }
}
