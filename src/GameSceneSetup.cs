/*
 * Build makes the scene one group of objects at a time, using small helpers that name, parent and
 * place each object. Only after every object exists does it link the scripts to each other, and
 * then it activates the root. The root is switched off first because AddComponent wakes a
 * behaviour at once only when its object is active in the hierarchy, so with the root off every
 * wake waits for the last field to be set. Objects switched off here, such as Feast, Guard, the
 * dialog panels and contents, ResultPanel and Prefabs, stay off after the root comes on. Text
 * assets are read from files, so Build needs the Texts folder beside the program.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The game's start, in place of a scene: builds the objects that the scripts look up and bind,
/// with blank placeholder art and silent sounds, under one inactive root, sets their fields and
/// wires the controls, then activates the root so that every Awake finds its fields set, as after a
/// scene load. No scene file is written.
/// </summary>
public static class GameSceneSetup
{
    public static GameObject Build()
    {
        GameObject aRoot = new GameObject("Scene");
        aRoot.SetActive(false);
        Transform aScene = aRoot.transform;

        // With an orthographicSize of 2.4 the camera sees 4.8 units from top to bottom, the same
        // height as the guard's and the news plane's colliders.
        Make("Main Camera", aScene, 0.0f, 0.0f, -10.0f).AddComponent<Camera>().orthographicSize = 2.4f;

        // GameMaster
        GameObject aMaster = Make("GameMaster", aScene);
        GameMasterController aMasterController = aMaster.AddComponent<GameMasterController>();
        aMaster.AddComponent<MouseClickDispatcher>();
        aMaster.AddComponent<GameSpriteProvider>().itsBaseTexture = new Texture2D(1024, 1024);
        aMaster.AddComponent<UiSpriteProvider>().itsBaseTexture = new Texture2D(64, 64);
        MouseCursorManager aCursorManager = aMaster.AddComponent<MouseCursorManager>();
        // Each set has two cursors, paired by index with a hotspot: the first at zero, the second
        // at (16, 16), the middle of a 32 by 32 texture.
        aCursorManager.itsCursorM = new Texture2D[] { new Texture2D(32, 32), new Texture2D(32, 32) };
        aCursorManager.itsCursorW = new Texture2D[] { new Texture2D(32, 32), new Texture2D(32, 32) };
        aCursorManager.itsHotspot = new Vector2[] { Vector2.zero, new Vector2(16.0f, 16.0f) };
        AudioClipPlayer aPlayer = aMaster.AddComponent<AudioClipPlayer>();
        // Every public AudioClip field gets a silent clip named after the field, and every public
        // float field gets 1.0, so a new field of either type is filled without a change here;
        // fields of other types keep their defaults.
        foreach (var aField in typeof(AudioClipPlayer).GetFields())
        {
            if (aField.FieldType == typeof(AudioClip)) aField.SetValue(aPlayer, Silent(aField.Name));
            if (aField.FieldType == typeof(float)) aField.SetValue(aPlayer, 1.0f);
        }
        aMaster.AddComponent<AudioSource>();

        // GameField
        GameObject aFieldObject = Make("GameField", aScene, -0.8f, 0.0f, 0.0f);
        GameFieldController aGameField = aFieldObject.AddComponent<GameFieldController>();
        Transform[] aDoor = new Transform[4];
        for (int i = 0; i < 4; ++i)
        {
            // The four doors hang under the field but are handed to the FieldDoorMotor on Feast
            // below.
            aDoor[i] = Make("FieldDoor" + i, aFieldObject.transform).transform;
        }
        GameObject aRim = Make("FieldRim", aFieldObject.transform);
        aRim.AddComponent<FieldRimSetup>();
        for (int i = 0; i < 4; ++i)
        {
            Make("FieldRim" + i, aRim.transform).AddComponent<SpriteRenderer>();
        }
        GameObject aFloatKey = Make("FloatKey", aFieldObject.transform, 0.0f, 0.0f, -0.2f);
        aFloatKey.AddComponent<SpriteRenderer>();

        // Feast and its guard
        GameObject aFeast = Make("Feast", aScene, -0.8f, 0.0f, 0.5f);
        // Feast starts switched off, so its behaviours wait until something activates it.
        aFeast.SetActive(false);
        FeastAction aFeastAction = aFeast.AddComponent<FeastAction>();
        aFeast.AddComponent<FieldDoorMotor>().itsDoor = aDoor;
        aFeast.AddComponent<FeastSpriteProvider>().itsBaseTexture = new Texture2D(256, 256);
        // These loops write into itsBoyRenderer and itsPlaneRenderer, so FeastAction must create
        // both arrays with at least three slots.
        for (int i = 0; i < 3; ++i)
        {
            aFeastAction.itsBoyRenderer[i] = Make("Boy" + i, aFeast.transform).AddComponent<SpriteRenderer>();
        }
        aFeastAction.itsTitleRenderer = Make("FeastTitle", aFeast.transform).AddComponent<SpriteRenderer>();
        for (int i = 0; i < 3; ++i)
        {
            aFeastAction.itsPlaneRenderer[i] = Make("FeastPlane" + i, aFeast.transform).AddComponent<SpriteRenderer>();
        }
        // The guard is a child of the scene rather than of Feast, so it is switched on and off on
        // its own; its 4.8 unit square collider matches the camera's height.
        aFeastAction.itsGuardObject = Make("Guard", aScene, -0.8f, 0.0f, -0.5f);
        aFeastAction.itsGuardObject.SetActive(false);
        aFeastAction.itsGuardObject.AddComponent<BoxCollider2D>().size = new Vector2(4.8f, 4.8f);

        // ConsolePlane
        GameObject aConsolePlane = Make("ConsolePlane", aScene, 2.4f, 0.0f, 1.0f);
        aConsolePlane.AddComponent<ConsolePlaneSetup>();
        foreach (var aName in new[] { "TitlePlane", "ConsolePlane1", "ConsolePlane2" })
        {
            Make(aName, aConsolePlane.transform).AddComponent<SpriteRenderer>();
        }

        // NewsPlane
        GameObject aNewsPlane = Make("NewsPlane", aScene, 0.0f, 0.0f, -1.0f);
        // At 200 pixels a unit, the 1280 by 960 blank is 6.4 by 4.8 units, the size of the
        // collider added next.
        aNewsPlane.AddComponent<SpriteRenderer>().sprite = Blank(1280, 960);
        aNewsPlane.AddComponent<BoxCollider2D>().size = new Vector2(6.4f, 4.8f);
        aNewsPlane.AddComponent<MouseClickReceiver>();
        aNewsPlane.AddComponent<NewsPlaneAction>();

        // Console
        GameObject aConsoleObject = Make("Console", aScene);
        ConsoleManager aConsole = aConsoleObject.AddComponent<ConsoleManager>();
        aConsoleObject.AddComponent<ConsoleUiSetup>();
        Transform aPanel = Make("ConsolePanel", aConsoleObject.transform).transform;
        for (int i = 0; i < 6; ++i)
        {
            // The number is copied on each pass because the lambda would otherwise capture the one
            // loop variable, and every pool would then call KeyButton(7).
            int aKeyNumber = i + 1;
            GameObject aKeyPool = MakeButton("KeyPoolDisplay" + aKeyNumber, aPanel, () => aConsole.KeyButton(aKeyNumber)).gameObject;
            // SelectorImage starts off, and the example host treats the pool whose SelectorImage
            // is active as the selected one.
            MakeImage("SelectorImage", aKeyPool.transform).gameObject.SetActive(false);
            MakeImage("KeyImage", aKeyPool.transform);
            NumberDisplay aNumber = aKeyPool.AddComponent<NumberDisplay>();
            aNumber.itsDigitImages = new Image[] { MakeImage("Digit0", aKeyPool.transform), MakeImage("Digit1", aKeyPool.transform) };
            // itsKeyPool must hold six slots.
            aConsole.itsKeyPool[i] = aKeyPool;
        }
        aConsole.itsStartButton = MakeConsoleButton("StartButton", aPanel, aConsole.StartButton);
        aConsole.itsReflectButton = MakeConsoleButton("ReflectButton", aPanel, aConsole.ReflectButton);
        aConsole.itsSettingButton = MakeConsoleButton("SettingButton", aPanel, aConsole.SettingButton);
        aConsole.itsHelpButton = MakeConsoleButton("HelpButton", aPanel, aConsole.HelpButton);
        aConsole.itsQuitButton = MakeConsoleButton("QuitButton", aPanel, aConsole.QuitButton);
        aConsole.itsFeastButton = MakeConsoleButton("FeastButton", aPanel, aConsole.FeastButton);
        aConsole.itsNewsButton = MakeConsoleButton("NewsButton", aPanel, aConsole.NewsButton);
        aConsole.itsVersionDisplay = MakeText("VersionText", aPanel);
        aConsole.itsVersionText = LoadText("Version");

        // SettingDialog
        GameObject aSettingObject = Make("SettingDialog", aScene);
        DialogManager aSetting = aSettingObject.AddComponent<DialogManager>();
        aSettingObject.AddComponent<SettingManager>();
        GameLevelSetting aLevel = aSettingObject.AddComponent<GameLevelSetting>();
        AudioVolumeManager aVolume = aSettingObject.AddComponent<AudioVolumeManager>();
        aVolume.itsPrefsKey = "UserPrefs_AudioVolume";
        aVolume.itsDefaultPosition = 852;
        AudioVolumeSettingSd aVolumeSetting = aSettingObject.AddComponent<AudioVolumeSettingSd>();
        aVolumeSetting.isSelfAvail = false;
        aSettingObject.AddComponent<LoopAudio>();
        AudioSource aLoopSource = aSettingObject.AddComponent<AudioSource>();
        aLoopSource.clip = Silent("AudioTest");
        aLoopSource.loop = true;
        ScreenSizeSelectorTg aScreenSize = aSettingObject.AddComponent<ScreenSizeSelectorTg>();
        GameObject aSettingPanel = Make("SettingPanel", aSettingObject.transform);
        // The panel and its contents both start off, and DialogManager gets both through
        // itsPanelObject and itsContents.
        aSettingPanel.SetActive(false);
        aSettingPanel.AddComponent<Image>();
        aSettingPanel.AddComponent<SettingPanelSetup>().itsHelpTextAsset = LoadText("SettingHelp");
        GameObject aSettingContents = Make("SettingContents", aSettingPanel.transform);
        aSettingContents.SetActive(false);
        aSetting.itsPanelObject = aSettingPanel;
        aSetting.itsContents = aSettingContents;
        MakeText("SettingHelpText", aSettingContents.transform);
        Transform aLevelPanel = Make("GameLevelPanel", aSettingContents.transform).transform;
        for (int i = 0; i < 5; ++i)
        {
            int aIndex = i;
            // The toggle's bool is ignored, so turning toggle 3 on and turning it off both call
            // SetGameLevel(3); itsToggle needs five slots.
            aLevel.itsToggle[i] = MakeToggle("GameLevelToggle" + i, aLevelPanel, theValue => aLevel.SetGameLevel(aIndex));
        }
        aLevel.itsNotice = MakeText("GameLevelNotice", aLevelPanel);
        Transform aVolumePanel = Make("AudioVolumePanel", aSettingContents.transform).transform;
        GameObject aSlider = Make("AudioVolumeSlider", aVolumePanel);
        MakeImage("Background", aSlider.transform);
        MakeImage("Fill", Make("Fill Area", aSlider.transform).transform);
        MakeImage("Handle", Make("Handle Slide Area", aSlider.transform).transform);
        aVolumeSetting.itsAudioVolumeSlider = aSlider.AddComponent<Slider>();
        aVolumeSetting.itsAudioVolumeSlider.minValue = 0.0f;
        aVolumeSetting.itsAudioVolumeSlider.maxValue = 1000.0f;
        aVolumeSetting.itsAudioVolumeSlider.wholeNumbers = true;
        aVolumeSetting.itsAudioVolumeSlider.onValueChanged.AddListener(aVolumeSetting.ChangeAudioVolume);
        aVolumeSetting.itsAudioVolumeDisplay = MakeText("AudioVolumeText", aVolumePanel);
        Transform aSizePanel = Make("WindowSizePanel", aSettingContents.transform).transform;
        for (int i = 0; i < 7; ++i)
        {
            int aIndex = i;
            // There are seven size toggles, so itsToggle here needs seven slots; the index is
            // copied per pass as for the levels.
            aScreenSize.itsToggle[i] = MakeToggle("WindowSizeToggle" + i, aSizePanel, theValue => aScreenSize.SetScreenSize(aIndex));
        }
        MakeButton("CloseButton", aSettingContents.transform, aSetting.CloseButton);

        // HelpDialog
        GameObject aHelpObject = Make("HelpDialog", aScene);
        DialogManager aHelp = aHelpObject.AddComponent<DialogManager>();
        HelpManager aHelpManager = aHelpObject.AddComponent<HelpManager>();
        GameObject aHelpPanel = Make("HelpPanel", aHelpObject.transform);
        aHelpPanel.SetActive(false);
        aHelpPanel.AddComponent<Image>();
        aHelpPanel.AddComponent<HelpPanelSetup>();
        GameObject aHelpContents = Make("HelpContents", aHelpPanel.transform);
        aHelpContents.SetActive(false);
        aHelp.itsPanelObject = aHelpPanel;
        aHelp.itsContents = aHelpContents;
        for (int i = 0; i < 4; ++i)
        {
            int aPage = i;
            // Each page button's UiButtonSwitcher goes into itsPageButton, and the texts Help0 to
            // Help3 load beside it; both arrays need four slots, and the page is copied per pass
            // like the key numbers.
            aHelpManager.itsPageButton[i] = MakeButton("PageButton" + i, aHelpContents.transform, () => aHelpManager.MovePage(aPage)).gameObject.AddComponent<UiButtonSwitcher>();
            aHelpManager.itsHelpTextAsset[i] = LoadText("Help" + i);
        }
        MakeImage("LineLtImage", aHelpContents.transform);
        MakeImage("LineRtImage", aHelpContents.transform);
        aHelpManager.itsHelpText = MakeText("HelpText", aHelpContents.transform);
        MakeButton("CloseButton", aHelpContents.transform, aHelp.CloseButton);

        // Result
        GameObject aResult = Make("Result", aScene);
        ResultAction aResultAction = aResult.AddComponent<ResultAction>();
        // The clear and fail sprites are two separate blanks with the same content, so only a
        // reference comparison tells them apart, as the example host's show does.
        aResultAction.itsClearSprite = Blank(480, 120);
        aResultAction.itsFailSprite = Blank(480, 120);
        GameObject aResultPanel = Make("ResultPanel", aResult.transform);
        aResultPanel.SetActive(false);
        MakeImage("ResultImage", aResultPanel.transform);

        // Prefabs
        GameObject aPrefabs = Make("Prefabs", aScene);
        aPrefabs.SetActive(false);
        GameObject aGameCell = Make("GameCell", aPrefabs.transform);
        aGameCell.AddComponent<SpriteRenderer>();
        aGameCell.AddComponent<BoxCollider2D>().size = new Vector2(0.36f, 0.36f);
        aGameCell.AddComponent<MouseClickReceiver>();
        aGameCell.AddComponent<GameCellController>();

        // The scripts' references
        aMasterController.itsGameField = aGameField;
        aMasterController.itsGameLevelSetting = aLevel;
        aMasterController.itsConsole = aConsole;
        aMasterController.itsNewsPlane = aNewsPlane;
        aMasterController.itsResultAction = aResultAction;
        aGameField.itsMasterController = aMasterController;
        aGameField.itsConsole = aConsole;
        aGameField.itsGameCellPrefab = aGameCell;
        aGameField.itsFloatKey = aFloatKey.AddComponent<GameKeyController>();
        aGameField.itsCursorManager = aCursorManager;
        aConsole.itsMasterController = aMasterController;
        aConsole.itsGameField = aGameField;
        aConsole.itsSetting = aSetting;
        aConsole.itsHelp = aHelp;
        aConsole.itsFeastAction = aFeastAction;
        aConsole.itsNewsPlane = aNewsPlane;

        // Activating the root wakes every behaviour whose object is now active in the hierarchy.
        aRoot.SetActive(true);
        return aRoot;
    }

    static GameObject Make(string theName, Transform theParent, float theX = 0.0f, float theY = 0.0f, float theZ = 0.0f)
    {
        GameObject aObject = new GameObject(theName);
        // The parent is set before localPosition, so the coordinates are relative to the parent:
        // FloatKey's z of -0.2 is measured from GameField.
        aObject.transform.parent = theParent;
        aObject.transform.localPosition = new Vector3(theX, theY, theZ);
        return aObject;
    }

    static Image MakeImage(string theName, Transform theParent)
    {
        return Make(theName, theParent).AddComponent<Image>();
    }

    static Text MakeText(string theName, Transform theParent)
    {
        return Make(theName, theParent).AddComponent<Text>();
    }

    static Button MakeButton(string theName, Transform theParent, UnityAction theCall)
    {
        // Each button sits on an Image, the picture that SetupButtonS later gives its sprite.
        Button aButton = MakeImage(theName, theParent).gameObject.AddComponent<Button>();
        aButton.onClick.AddListener(theCall);
        return aButton;
    }

    // コンソールのボタンはOpenConsoleまで押せない
    static UiButtonSwitcher MakeConsoleButton(string theName, Transform theParent, UnityAction theCall)
    {
        Button aButton = MakeButton(theName, theParent, theCall);
        // Returns the UiButtonSwitcher added to the button, not the Button.
        aButton.interactable = false;
        return aButton.gameObject.AddComponent<UiButtonSwitcher>();
    }

    // トグル：Background（targetGraphic）の下にCheckmark（graphic）
    static Toggle MakeToggle(string theName, Transform theParent, UnityAction<bool> theCall)
    {
        GameObject aObject = Make(theName, theParent);
        // SetupToggleT later reaches the Background and Checkmark images through targetGraphic and
        // graphic, not by name.
        Toggle aToggle = aObject.AddComponent<Toggle>();
        aObject.AddComponent<UiToggleSwitcher>();
        aToggle.targetGraphic = MakeImage("Background", aObject.transform);
        aToggle.graphic = MakeImage("Checkmark", aToggle.targetGraphic.transform);
        aToggle.onValueChanged.AddListener(theCall);
        return aToggle;
    }

    static TextAsset LoadText(string theName)
    {
        // Reads Texts/theName.txt beside the program; a missing file makes File.ReadAllText throw,
        // and Build stops partway.
        return new TextAsset(System.IO.File.ReadAllText(System.IO.Path.Combine(System.AppContext.BaseDirectory, "Texts", theName + ".txt")));
    }

    // 仮の絵：中身のないテクスチャ全体
    static Sprite Blank(int theWidth, int theHeight)
    {
        // Uses the whole texture with the pivot at the centre and 200 pixels a unit, so 480 by 120
        // pixels is 2.4 by 0.6 units.
        return Sprite.Create(new Texture2D(theWidth, theHeight), new Rect(0, 0, theWidth, theHeight), new Vector2(0.5f, 0.5f), 200, 0, SpriteMeshType.FullRect);
    }

    // 仮の音：無音
    static AudioClip Silent(string theName)
    {
        // 4410 mono samples at 44100 Hz make a tenth of a second of silence, and the clip is not
        // streamed.
        return AudioClip.Create(theName, 4410, 1, 44100, false);
    }
}
