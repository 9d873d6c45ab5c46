/*
 * Fills the help panel's page tabs, divider lines and close button with sprites the first time the
 * panel is enabled; destroying the component at the end keeps later enables from repeating it.
 */
using UnityEngine;
using UnityEngine.UI;

public class HelpPanelSetup : MonoBehaviour
{
    // sprite
    private void OnEnable()
    {
        // One tab table supplies all four page buttons at start index 0 and both divider lines at
        // entry 4.
        Sprite[] aTabTable = GameSpriteProvider.GetHelpTabTable();
        Transform aHelpContents = transform.Find("HelpContents");

        // PageButton0
        UiSpriteUtil.SetupButtonS(aHelpContents.Find("PageButton0"), aTabTable, 0);

        // PageButton1
        UiSpriteUtil.SetupButtonS(aHelpContents.Find("PageButton1"), aTabTable, 0);

        // PageButton2
        UiSpriteUtil.SetupButtonS(aHelpContents.Find("PageButton2"), aTabTable, 0);

        // PageButton3
        UiSpriteUtil.SetupButtonS(aHelpContents.Find("PageButton3"), aTabTable, 0);

        // LineLtImage
        aHelpContents.Find("LineLtImage").GetComponent<Image>().sprite = aTabTable[4];

        // LineRtImage
        aHelpContents.Find("LineRtImage").GetComponent<Image>().sprite = aTabTable[4];

        // CloseButton
        UiSpriteUtil.SetupButtonS(aHelpContents.Find("CloseButton"), GameSpriteProvider.GetCloseBtnTable(), 0);

        // 役割を果たしたのでコンポーネントを削除する
        Destroy(this);
    }
}
