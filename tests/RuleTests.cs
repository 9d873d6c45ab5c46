/*
 * Checks the rules beneath the jobs one at a time: hint numbers against a replayed layout, level
 * key counts, the volume curve and loop fades, the mouse dispatcher's messages, number display
 * alignment and dialog busy states. The mouse and number tests build bare objects after Host.Reset
 * and step time with Host.Frame, while the rest start the game with Begin and fetch components by
 * object name.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

/// <summary>The rules that the jobs rest on.</summary>
public class RuleTests
{
    [Fact]
    public void HintsAreTheSumsOfTheNeighbourKeysAndASeedReplaysTheLayout()
    {
        var aLayout = Replay(3, 3);
        var aField = Field();
        for (var i = 0; i < 144; ++i)
        {
            // Cell i sits at column i % 12 and row i / 12, so cell 13 sums cells 0, 1, 2, 12, 14,
            // 24, 25 and 26, while corner cell 0 has only three neighbours.
            int aX = i % 12, aY = i / 12, aSum = 0;
            for (var j = 0; j < 144; ++j)
            {
                if (j != i && System.Math.Abs(j % 12 - aX) <= 1 && System.Math.Abs(j / 12 - aY) <= 1) aSum += aLayout[j];
            }
            Assert.Equal(aLayout[i] > 0 ? "#" : aSum == 0 ? "." : aSum.ToString(), aField[i]);
        }
    }

    static GameLevelSetting Level(int theSaved)
    {
        Begin(theSaved);
        return GameObject.Find("SettingDialog").GetComponent<GameLevelSetting>();
    }

    [Fact]
    public void LevelPresetsGiveFixedCountsAndAdaptiveMovesWithin16To64()
    {
        // Preset 1 deals 32 keys whatever the result and preset 3 deals 64; adaptive 4 starts from
        // that 64, which a clear cannot raise and a failure lowers to 63.
        var aLevel = Level(1);
        Assert.Equal(32, aLevel.GetKeyCount());
        aLevel.SetGameResult(true);
        Assert.Equal(32, aLevel.GetKeyCount());
        aLevel.SetGameLevel(3);
        Assert.Equal(64, aLevel.GetKeyCount());
        aLevel.SetGameLevel(4);
        Assert.Equal(64, aLevel.GetKeyCount());
        aLevel.SetGameResult(true);
        Assert.Equal(64, aLevel.GetKeyCount());
        aLevel.SetGameResult(false);
        Assert.Equal(63, aLevel.GetKeyCount());
        aLevel.SetGameLevel(4);
        Assert.Equal(63, aLevel.GetKeyCount());

        // At 16 keys a failure stays at 16, and that is what is saved.
        aLevel = Level(16);
        aLevel.SetGameResult(false);
        Assert.Equal(16, aLevel.GetKeyCount());
        Assert.Equal(16, PlayerPrefs.GetInt("UserPrefs_GameLevel", 0));
    }

    [Fact]
    public void VolumeFollowsALogCurveThatLinearToPositionInverts()
    {
        Begin();
        var aVolume = GameObject.Find("SettingDialog").GetComponent<AudioVolumeManager>();
        Assert.Equal(0.5f, AudioListener.volume, 3);
        // 852 fits 1000 · log(51) / log(101) ≈ 852, which undoes (101^(p/1000) − 1) / 100 for
        // volume 0.5; position 1500 below is clamped to 1000.
        Assert.Equal(852, aVolume.LinearToPosition(0.5f));
        Assert.Equal(1000, aVolume.LinearToPosition(1.0f));
        Assert.Equal(0, aVolume.LinearToPosition(0.0f));
        aVolume.SetVolumePosition(1500);
        Assert.Equal(1000, aVolume.RefVolumePosition());
        Assert.Equal(1.0f, AudioListener.volume, 3);
        aVolume.SetVolumePosition(0);
        Assert.Equal(0.0f, AudioListener.volume, 3);
    }

    [Fact]
    public void LoopAudioFadesInFadesOutAndTurnsBack()
    {
        Begin();
        var aLoop = GameObject.Find("SettingDialog").GetComponent<LoopAudio>();
        var aSource = aLoop.GetComponent<AudioSource>();
        // With a 0.25 s fade-in the volume is near 0.4 at 0.1 s and 1 by 0.3 s; a 0.5 s fade-out
        // is near half at 0.25 s, and a new PlayAudio turns back up from there.
        aLoop.PlayAudio(0.25f);
        Assert.InRange(aSource.volume, 0.0f, 0.1f);
        Run("wait 0.1");
        Assert.InRange(aSource.volume, 0.3f, 0.5f);
        Run("wait 0.2");
        Assert.Equal(1.0f, aSource.volume);
        aLoop.StopAudio(0.5f);
        Run("wait 0.25");
        Assert.InRange(aSource.volume, 0.4f, 0.6f);
        aLoop.PlayAudio(0.5f);
        Run("wait 0.1");
        Assert.InRange(aSource.volume, 0.6f, 0.8f);
        Assert.True(aSource.isPlaying);
        aLoop.StopAudio(0.0f);
        Run("wait 0.1");
        Assert.False(aSource.isPlaying);
    }

    /// <summary>A receiver under the mouse that records what it is sent.</summary>
    static (MouseClickDispatcher, MouseClickReceiver, List<string>) Mouse()
    {
        // On the default 1280x960 stub screen, size 2.4 gives half widths of 3.2 and 2.4 world
        // units, so the mouse at 640,480 maps to the camera's own position.
        Host.Reset();
        new GameObject("Main Camera").AddComponent<Camera>().orthographicSize = 2.4f;
        var aDispatcher = new GameObject("Dispatcher").AddComponent<MouseClickDispatcher>();
        aDispatcher.isHoldMessageEnable = true;
        aDispatcher.SetActive(true);
        var aTarget = new GameObject("Target");
        aTarget.AddComponent<BoxCollider2D>();
        var aReceiver = aTarget.AddComponent<MouseClickReceiver>();
        var aSent = new List<string>();
        aReceiver.SetDelegate(b => aSent.Add("click " + b), null, null, b => aSent.Add("hold " + b));
        aReceiver.isHoldMessageEnable = true;
        Host.MousePosition = new Vector3(640, 480, 0);
        Host.Frame(0.1f);
        return (aDispatcher, aReceiver, aSent);
    }

    static void Press(int theButton, int theHeldFrames)
    {
        Host.SetMouseButton(theButton, true);
        // The button is down for theHeldFrames frames of 0.1 s each and released in one more.
        for (var i = 0; i < theHeldFrames; ++i) Host.Frame(0.1f);
        Host.SetMouseButton(theButton, false);
        Host.Frame(0.1f);
    }

    [Fact]
    public void SecondClickSoonOnTheSameSpotIsADoubleAndAHoldRepeats()
    {
        var (_, _, aSent) = Mouse();
        Press(0, 1);
        Press(0, 3);
        // A second press soon after on the same spot sends click 10 after the first press's click
        // 0, and holding it for three frames adds two hold 10 messages.
        Assert.Equal(new[] { "click 0", "click 10", "hold 10", "hold 10" }, aSent);
        aSent.Clear();
        // The 0.5 s gap keeps the next press from pairing with the last; a 10 pixel move, 0.05
        // world units, keeps the second press a plain click.
        Host.Frame(0.5f);
        Press(0, 1);
        Host.MousePosition = new Vector3(650, 480, 0);
        Press(0, 1);
        Assert.Equal(new[] { "click 0", "click 0" }, aSent);
    }

    [Fact]
    public void RightClicksReachTheReceiverOnlyWhenEnabled()
    {
        var (_, aReceiver, aSent) = Mouse();
        Press(1, 1);
        // With right clicks off, neither a right press nor a direct MouseButton(11) reaches the
        // delegate.
        aReceiver.MouseButton(11);
        Assert.Empty(aSent);
        aReceiver.isRightClickEnable = true;
        Press(1, 1);
        Assert.Equal(new[] { "click 11" }, aSent);
    }

    [Fact]
    public void NumberDisplayAlignsRightOrLeft()
    {
        Host.Reset();
        var aObject = new GameObject("Number");
        aObject.SetActive(false);
        var aDisplay = aObject.AddComponent<NumberDisplay>();
        var aSprites = Enumerable.Range(0, 12).Select(i => Sprite.Create(null, new Rect(i, 0, 1, 1), Vector2.zero, 1, 0, SpriteMeshType.FullRect)).ToArray();
        aDisplay.itsDigitSprites = aSprites;
        aDisplay.itsDigitImages = Enumerable.Range(0, 4).Select(i => new GameObject("Digit" + i).AddComponent<UnityEngine.UI.Image>()).ToArray();
        string Shown() => string.Concat(aDisplay.itsDigitImages.Select(i => "0123456789- "[System.Array.IndexOf(aSprites, i.sprite)]));
        // A value set while inactive shows once the object is active; digits run units first from
        // the first image, so 42 reads '24  ' and 0 shows one digit.
        aDisplay.SetValue(42);
        aObject.SetActive(true);
        Assert.Equal("24  ", Shown());
        aDisplay.SetValue(0);
        Assert.Equal("0   ", Shown());
        aDisplay.itsLeftMode = true;
        // Left mode ends the digits at the last image, 305 giving ' 503', and CancelValue() with
        // no argument bars all four.
        aDisplay.SetValue(305);
        Assert.Equal(" 503", Shown());
        aDisplay.CancelValue();
        Assert.Equal("----", Shown());
    }

    [Fact]
    public void DialogStaysBusyUntilClosedAndBlocksASecondDialog()
    {
        Begin();
        var aSetting = GameObject.Find("SettingDialog").GetComponent<DialogManager>();
        var aHelp = GameObject.Find("HelpDialog").GetComponent<DialogManager>();
        Run("click SettingButton");
        // Help clicked while Setting is open stays idle.
        Assert.True(aSetting.RefBusy());
        Run("wait 1");
        Assert.True(aSetting.RefBusy());
        Run("click HelpButton");
        Run("wait 1");
        Assert.False(aHelp.RefBusy());
        Run("click CloseButton");
        // At 0.05 s into closing, Setting is still busy and shown; once it ends, Help opens and is
        // busy at once.
        Run("wait 0.05");
        Assert.True(aSetting.RefBusy());
        Assert.NotNull(Line("dialog: Setting"));
        Run("wait 1");
        Assert.False(aSetting.RefBusy());
        Assert.Null(Line("dialog:"));
        Run("click HelpButton");
        Assert.True(aHelp.RefBusy());
    }
}
