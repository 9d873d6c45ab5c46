/*
 * Shows the clear or fail picture on the result panel for 1.5 s, with a matching sound. Start
 * finds the panel and its image by their child names. ShowResult sets the sprite and plays the
 * sound, then restarts a coroutine that turns the panel on, waits and turns it off.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ResultAction : MonoBehaviour
{
    public Sprite itsClearSprite;
    public Sprite itsFailSprite;

    GameObject itsResultPanel;
    Image itsResultImage;

    // Start is called before the first frame update
    void Start()
    {
        Transform theTransform = transform.Find("ResultPanel");
        itsResultPanel = theTransform.gameObject;
        itsResultImage = theTransform.Find("ResultImage").GetComponent<Image>();
    }

    public void ShowResult(bool theResult)
    {
        if(theResult)
        {
            itsResultImage.sprite = itsClearSprite;
            AudioClipPlayer.PlayClear();
        }
        else
        {
            itsResultImage.sprite = itsFailSprite;
            AudioClipPlayer.PlayFail();
        }
        // A second call within 1.5 s starts the 1.5 s again.
        StopCoroutine("ResultSequence");
        StartCoroutine("ResultSequence");
    }

    IEnumerator ResultSequence()
    {
        // The panel stays hidden at all other times; only this coroutine turns it on and off.
        itsResultPanel.SetActive(true);
        yield return new WaitForSeconds(1.5f);
        itsResultPanel.SetActive(false);
    }
}
