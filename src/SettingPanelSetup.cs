/*
 * Fills the settings panel the first time it is enabled: sets the help text, gives five game-level
 * toggles and seven window-size toggles the radio sprites, the volume slider its slider sprites
 * and the close button its sprites, then destroys the component so later enables skip this. Radio
 * and slider sprites come from UiSpriteProvider, the close button's from GameSpriteProvider.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingPanelSetup : MonoBehaviour
{
    /// <summary>
    /// Its whole text becomes the SettingHelpText label's content; it must be assigned in the
    /// inspector.
    /// </summary>
    public TextAsset itsHelpTextAsset;

    // sprite
    private void OnEnable()
    {
        // The three sub-panels are looked up by name under SettingContents, and each later Find is
        // relative to one of them.
        Transform aSettingContents = transform.Find("SettingContents");
        Transform aGameLevelPanel = aSettingContents.Find("GameLevelPanel");
        Transform aAudioVolumePanel = aSettingContents.Find("AudioVolumePanel");
        Transform aWindowSizePanel = aSettingContents.Find("WindowSizePanel");

        // One radio table is shared by all twelve toggles.
        Sprite[] aRadioTable = UiSpriteProvider.GetRadioButtonTable();
        Sprite[] aSliderTable = UiSpriteProvider.GetSliderTable();

        // SettingHelpText
        aSettingContents.Find("SettingHelpText").GetComponent<Text>().text = itsHelpTextAsset.text;

        // GameLevelPanel
        // GameLevelToggle0
        UiSpriteUtil.SetupToggleT(aGameLevelPanel.Find("GameLevelToggle0"), aRadioTable);

        // GameLevelToggle1
        UiSpriteUtil.SetupToggleT(aGameLevelPanel.Find("GameLevelToggle1"), aRadioTable);

        // GameLevelToggle2
        UiSpriteUtil.SetupToggleT(aGameLevelPanel.Find("GameLevelToggle2"), aRadioTable);

        // GameLevelToggle3
        UiSpriteUtil.SetupToggleT(aGameLevelPanel.Find("GameLevelToggle3"), aRadioTable);

        // GameLevelToggle4
        UiSpriteUtil.SetupToggleT(aGameLevelPanel.Find("GameLevelToggle4"), aRadioTable);

        // AudioVolumePanel
        // AudioVolumeSlider
        UiSpriteUtil.SetupSliderT(aAudioVolumePanel.Find("AudioVolumeSlider"), aSliderTable);

        // WindowSizePanel
        // WindowSizeToggle0
        UiSpriteUtil.SetupToggleT(aWindowSizePanel.Find("WindowSizeToggle0"), aRadioTable);

        // WindowSizeToggle1
        UiSpriteUtil.SetupToggleT(aWindowSizePanel.Find("WindowSizeToggle1"), aRadioTable);

        // WindowSizeToggle2
        UiSpriteUtil.SetupToggleT(aWindowSizePanel.Find("WindowSizeToggle2"), aRadioTable);

        // WindowSizeToggle3
        UiSpriteUtil.SetupToggleT(aWindowSizePanel.Find("WindowSizeToggle3"), aRadioTable);

        // WindowSizeToggle4
        UiSpriteUtil.SetupToggleT(aWindowSizePanel.Find("WindowSizeToggle4"), aRadioTable);

        // WindowSizeToggle5
        UiSpriteUtil.SetupToggleT(aWindowSizePanel.Find("WindowSizeToggle5"), aRadioTable);

        // WindowSizeToggle6
        UiSpriteUtil.SetupToggleT(aWindowSizePanel.Find("WindowSizeToggle6"), aRadioTable);

        // CloseButton
        UiSpriteUtil.SetupButtonS(aSettingContents.Find("CloseButton"), GameSpriteProvider.GetCloseBtnTable(), 0);

        // 役割を果たしたのでコンポーネントを削除する
        Destroy(this);
    }
}
