/*
 * Assigns shared sprites to the console panel's widgets once at startup, then destroys only this
 * component. Six key-pool displays under ConsolePanel each get the selector sprite, the key sprite
 * at their own index and the digit sprite set, and are then hidden. The quit, start, reflect,
 * setting and help buttons take the console button table at start indices 0, 4, 8, 12 and 16, and
 * the feast button its own table from 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class ConsoleUiSetup : MonoBehaviour
{
    // sprite
    private void Start()
    {
        Sprite[] aConsoleBtnTable = GameSpriteProvider.GetConsoleBtnTable();
        Sprite[] aFeastBtnTable = GameSpriteProvider.GetFeastBtnTable();

        Sprite[] aKeyTable = GameSpriteProvider.GetKeyTable();
        Sprite[] aDigitTable = GameSpriteProvider.GetDigitTable();
        // The selector sprite is shared by all six pools; only the key sprite differs, taken from
        // key table entries 0 through 5.
        Sprite aSelector = GameSpriteProvider.GetSelector();

        Transform aPanel = transform.Find("ConsolePanel");

        // KeyPoolDisplay1
        Transform aKeyPool1 = aPanel.Find("KeyPoolDisplay1");
        aKeyPool1.Find("SelectorImage").GetComponent<Image>().sprite = aSelector;
        aKeyPool1.Find("KeyImage").GetComponent<Image>().sprite = aKeyTable[0];
        // Setting the field directly does not redraw the display the way SetDigitSprites does; the
        // new sprites appear at its next SetValue, ResetValue, CancelValue or blink step.
        aKeyPool1.GetComponent<NumberDisplay>().itsDigitSprites = aDigitTable;
        // Each pool is hidden once set up, whatever its state in the scene.
        aKeyPool1.gameObject.SetActive(false);

        // KeyPoolDisplay2
        Transform aKeyPool2 = aPanel.Find("KeyPoolDisplay2");
        aKeyPool2.Find("SelectorImage").GetComponent<Image>().sprite = aSelector;
        aKeyPool2.Find("KeyImage").GetComponent<Image>().sprite = aKeyTable[1];
        aKeyPool2.GetComponent<NumberDisplay>().itsDigitSprites = aDigitTable;
        aKeyPool2.gameObject.SetActive(false);

        // KeyPoolDisplay3
        Transform aKeyPool3 = aPanel.Find("KeyPoolDisplay3");
        aKeyPool3.Find("SelectorImage").GetComponent<Image>().sprite = aSelector;
        aKeyPool3.Find("KeyImage").GetComponent<Image>().sprite = aKeyTable[2];
        aKeyPool3.GetComponent<NumberDisplay>().itsDigitSprites = aDigitTable;
        aKeyPool3.gameObject.SetActive(false);

        // KeyPoolDisplay4
        Transform aKeyPool4 = aPanel.Find("KeyPoolDisplay4");
        aKeyPool4.Find("SelectorImage").GetComponent<Image>().sprite = aSelector;
        aKeyPool4.Find("KeyImage").GetComponent<Image>().sprite = aKeyTable[3];
        aKeyPool4.GetComponent<NumberDisplay>().itsDigitSprites = aDigitTable;
        aKeyPool4.gameObject.SetActive(false);

        // KeyPoolDisplay5
        Transform aKeyPool5 = aPanel.Find("KeyPoolDisplay5");
        aKeyPool5.Find("SelectorImage").GetComponent<Image>().sprite = aSelector;
        aKeyPool5.Find("KeyImage").GetComponent<Image>().sprite = aKeyTable[4];
        aKeyPool5.GetComponent<NumberDisplay>().itsDigitSprites = aDigitTable;
        aKeyPool5.gameObject.SetActive(false);

        // KeyPoolDisplay6
        Transform aKeyPool6 = aPanel.Find("KeyPoolDisplay6");
        aKeyPool6.Find("SelectorImage").GetComponent<Image>().sprite = aSelector;
        aKeyPool6.Find("KeyImage").GetComponent<Image>().sprite = aKeyTable[5];
        aKeyPool6.GetComponent<NumberDisplay>().itsDigitSprites = aDigitTable;
        aKeyPool6.gameObject.SetActive(false);

        // QuitButton
        UiSpriteUtil.SetupButtonS(aPanel.Find("QuitButton"), aConsoleBtnTable, 0);

        // StartButton
        UiSpriteUtil.SetupButtonS(aPanel.Find("StartButton"), aConsoleBtnTable, 4);

        // ReflectButton
        UiSpriteUtil.SetupButtonS(aPanel.Find("ReflectButton"), aConsoleBtnTable, 8);

        // SettingButton
        UiSpriteUtil.SetupButtonS(aPanel.Find("SettingButton"), aConsoleBtnTable, 12);

        // HelpButton
        UiSpriteUtil.SetupButtonS(aPanel.Find("HelpButton"), aConsoleBtnTable, 16);

        // FeastButton
        UiSpriteUtil.SetupButtonS(aPanel.Find("FeastButton"), aFeastBtnTable, 0);

        // 役割を果たしたのでコンポーネントを削除する
        Destroy(this);
    }
}
