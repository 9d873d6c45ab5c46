/*
 * Draws the floating key that follows the mouse while a number is selected. SetNumber chooses the
 * sprite, or for 0 sends the key back to its base position. Update moves the key to the pointer
 * and shows it only while its local position is inside a square around the parent. The field reads
 * that visibility through RefVisible to decide whether a click may place a key. AttachToCell stops
 * the tracking, glides the key onto the target cell, calls that cell's AttachKey, and then resets
 * the key to number 0 at its base position.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameKeyController : MonoBehaviour
{
    Transform      itsTransform;
    SpriteRenderer itsRenderer;
    Camera         itsCamera;
    Sprite[]       itsSprite;
    int            itsKeyNumber;
    /// <summary>
    /// Position captured in Awake; the key returns here when it has no number or after an attach.
    /// </summary>
    Vector3        itsBasePosition;
    Vector3        itsCurrentPosition;
    bool itsVisibleFlag;
    /// <summary>
    /// Cleared while gliding to a cell, so mouse movement is ignored until the attach finishes.
    /// </summary>
    bool itsTrackFlag = true;

    void Awake()
    {
        itsTransform       = transform;
        itsBasePosition    = itsTransform.position;
        itsCurrentPosition = itsBasePosition;
    }

    void Start()
    {
        itsCamera     = Camera.main;
        itsSprite     = GameSpriteProvider.GetKeyTable();
        itsRenderer   = GetComponent<SpriteRenderer>();
        itsRenderer.sprite  = itsSprite[0];
        itsRenderer.enabled = false;
    }

    

    void Update()
    {
        bool theNewFlag = false;
        if(0 < itsKeyNumber)
        {
            if (itsTrackFlag)
            {
                Vector3 thePosition;
                thePosition = itsCamera.ScreenToWorldPoint(Input.mousePosition);
                // Different limits for entering and leaving the square: a hidden key appears only
                // within 2.29 and a shown key disappears only beyond 2.31. This stops the key
                // flickering when the pointer sits on the edge.
                float theRange = itsVisibleFlag ? 2.31f : 2.29f;
                itsCurrentPosition.x = thePosition.x;
                itsCurrentPosition.y = thePosition.y;
                itsTransform.position = itsCurrentPosition;
                // The test uses the local position, so the square is measured in the parent's
                // space.
                thePosition = itsTransform.localPosition;
                theNewFlag = Mathf.Abs(thePosition.x) < theRange && Mathf.Abs(thePosition.y) < theRange;
            }
            else
            {
                // While gliding, the key stays visible regardless of where the pointer is.
                theNewFlag = true;
            }
        }
        if (theNewFlag != itsVisibleFlag)
        {
            itsVisibleFlag = theNewFlag;
            itsRenderer.enabled = itsVisibleFlag;
        }
    }

    public void SetNumber(int theValue)
    {
        if(theValue != itsKeyNumber)
        {
            itsKeyNumber = theValue;
            if(0 < itsKeyNumber)
            {
                // Key n uses sprite n-1.
                itsRenderer.sprite = itsSprite[itsKeyNumber-1];
            }
            else
            {
                // With number 0 the key goes back to its base position, and the next Update hides
                // it because the number is no longer above 0.
                itsCurrentPosition    = itsBasePosition;
                itsTransform.position = itsCurrentPosition;
            }
        }
    }

    public void AttachToCell(GameCellController theTarget)
    {
        itsTrackFlag = false;
        StartCoroutine("AttachSequence", theTarget);
    }

    IEnumerator AttachSequence(GameCellController theTarget)
    {
        // Waits one frame before moving.
        yield return null;
        {
            Vector3 theDestPosition = theTarget.transform.position;
            // The starting value of 0.3 only makes sure the loop runs; the loop stops once the
            // remaining distance is 0.01 or less.
            float theDestLength = 0.3f;
            float theMoveUnit;
            // Only x and y move; z stays at the base depth.
            theDestPosition.z = itsBasePosition.z;
            while (0.01f < theDestLength)
            {
                Vector3 theVec = theDestPosition - itsCurrentPosition;
                theDestLength = theVec.magnitude;
                // The speed is 2.0/2.5 = 0.8 units per second, and each step is capped at the
                // remaining distance so the key never overshoots. At 60 fps a 0.4 gap takes about
                // 30 frames.
                theMoveUnit = Mathf.Min(2.0f / 2.5f * Time.deltaTime, theDestLength);
                itsCurrentPosition += theVec.normalized * theMoveUnit;
                itsTransform.position = itsCurrentPosition;
                yield return null;
            }
        }
        // The cell reads the key number here, so the number must be cleared only after this call.
        theTarget.AttachKey(itsKeyNumber);
        itsKeyNumber          = 0;
        itsCurrentPosition    = itsBasePosition;
        itsTransform.position = itsCurrentPosition;
        itsTrackFlag          = true;
    }

    public bool RefVisible()
    {
        return itsVisibleFlag;
    }
}
