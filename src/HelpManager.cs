/*
 * Fills the help dialog with one of four pages. Registers with DialogManager: first opening shows
 * page 0, later openings show the last page, closing clears the text. Each page's text is read
 * from its asset on first display and cached. The current page's button is disabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class HelpManager : MonoBehaviour {

  public TextAsset[] itsHelpTextAsset = new TextAsset[4];
  private string[] itsHelpString = new string[4];

  public Text itsHelpText;

  public UiButtonSwitcher[] itsPageButton = new UiButtonSwitcher[4];

  private int itsCurrentPage = -1;

  private void Start() {
    GetComponent<DialogManager>().SetDelegate(DialogOpend, DialogClosed);
  }

  public void DialogOpend() {
    if(itsCurrentPage < 0) {
      MovePage(0);
    } else {
      itsHelpText.text = itsHelpString[itsCurrentPage];
    }
  }

  public void DialogClosed() {
    itsHelpText.text = "";
  }

  public void MovePage(int thePage) {

    // Choosing the current page again does nothing; the previous page's button is re-enabled
    // first.
    if(thePage != itsCurrentPage) {
      if(0 <= itsCurrentPage) {
        itsPageButton[itsCurrentPage].SetInteractable(true);
      }
      itsCurrentPage = thePage;
      itsPageButton[itsCurrentPage].SetInteractable(false);

      if(itsHelpString[itsCurrentPage] == null) {
        itsHelpString[itsCurrentPage] = itsHelpTextAsset[itsCurrentPage].text;
      }
      itsHelpText.text = itsHelpString[itsCurrentPage];
    }
  }
}
