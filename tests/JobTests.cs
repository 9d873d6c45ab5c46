/*
 * Plays whole jobs of the game: each test starts it through the Play helpers, drives it with text
 * commands such as click, key, move, slide and wait, and checks the state lines that Line reads
 * back, the field, the key pools and the values saved in PlayerPrefs. The waits let timed steps
 * such as dialog openings, fades and blinks finish before a check, and saved values carry from one
 * start to the next because the PlayerPrefs stub writes them to a file.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

/// <summary>One test a job of the game, through the example host.</summary>
public class JobTests
{
    const int Seed = 7;

    [Fact]
    public void OpeningShowsTheNewsOnTheFirstRunOnly()
    {
        // Clears the saved values so that this start counts as the first run; the second
        // Commands.Begin keeps them, and the news then stays hidden.
        PlayerPrefs.DeleteAll();
        Commands.Begin();
        Assert.Contains("news: shown", Run("show"));
        Run("wait 1");
        Assert.Equal("console: ", Line("console:"));
        Run("click NewsPlane");
        Run("wait 1");
        Assert.DoesNotContain("news: shown", Run("show"));
        Assert.Equal("console: Start Setting Help News Quit", Line("console:"));
        Assert.Equal("VersionText: Ver 1.00", Line("VersionText:"));

        Commands.Begin();
        Assert.DoesNotContain("news: shown", Run("show"));
        Run("wait 1");
        Assert.Equal("console: Start Setting Help News Quit", Line("console:"));
    }

    [Fact]
    public void StartLaysTheLevelsKeysWithEveryNumber()
    {
        Begin();
        StartRound(Seed);
        // The starting level hides 48 keys, all of them counted in the pools, and every pool holds
        // at least one.
        Assert.Equal(48, Field().Count(t => t == "#"));
        Assert.Equal(48, Pools().Sum());
        Assert.All(Pools(), c => Assert.True(c >= 1));
        Assert.Equal("console: Setting Help News Quit", Line("console:"));
        // Start is missing from the console during a round, and clicking it leaves the 48 keys in
        // place.
        Run("click StartButton");
        Run("wait 1");
        Assert.Equal(48, Pools().Sum());
    }

    [Fact]
    public void KeySelectionFloatsTheKeyOverTheField()
    {
        Begin();
        Run("key 3");
        Assert.Null(Line("keys:"));
        StartRound(Seed);
        Run("key 3");
        // With the mouse over a field cell the selected key floats there and the cursor locks; key
        // 0 later clears both, and a key can also be chosen by its pool display or in the
        // bracketed form.
        Run("move " + Cell(0));
        Run("wait 0.1");
        Assert.Contains("[3]:", Line("keys:"));
        Assert.Equal("floating key: 3", Line("floating key:"));
        Assert.Equal("cursor: lock", Line("cursor:"));
        Run("click KeyPoolDisplay5");
        Assert.Contains("[5]:", Line("keys:"));
        Run("key [2]");
        Assert.Contains("[2]:", Line("keys:"));
        Run("key 0");
        Run("wait 0.1");
        Assert.DoesNotContain("[", Line("keys:"));
        Assert.Null(Line("floating key:"));
        Assert.Equal("cursor: normal", Line("cursor:"));
    }

    [Fact]
    public void PlacingARightKeyIsAcceptedAndCounted()
    {
        // The second argument is the saved level (16 becomes 17 on a clear below); the first keyed
        // cell supplies the key to drop and its pool count before the drop.
        var aLayout = Replay(Seed, 2);
        var aCell = System.Array.FindIndex(aLayout, k => k > 0);
        var aKey = aLayout[aCell];
        var aCount = Pools()[aKey - 1];
        Run("click " + Cell(aCell));
        Assert.Equal("#", Field()[aCell]);
        Drop(aKey, aCell);
        // A right key shows as 'o' with the key, for key 3 'o3', and takes one from that key's
        // pool.
        Assert.Equal("o" + aKey, Field()[aCell]);
        Assert.Equal(aCount - 1, Pools()[aKey - 1]);
        Assert.Contains("[" + aKey + "]:", Line("keys:"));
        // Clicking the placed cell and then the first cell without a key neither returns the key
        // to its pool nor ends the round.
        Run("click " + Cell(aCell));
        Run("click " + Cell(aLayout.ToList().IndexOf(0)));
        Run("wait 1");
        Assert.Equal(aCount - 1, Pools()[aKey - 1]);
        Assert.Null(Line("result:"));
    }

    [Fact]
    public void AllKeysRightClearTheRound()
    {
        var aLayout = Replay(Seed, 16);
        Clear(aLayout);
        Assert.Equal("result: CLEAR", Line("result:"));
        Assert.Equal(17, PlayerPrefs.GetInt("UserPrefs_GameLevel", 0));
        Run("wait 2");
        Assert.Equal("console: Start Feast Setting Help News Quit", Line("console:"));
    }

    [Fact]
    public void AWrongKeyFailsTheRound()
    {
        var aLayout = Replay(Seed, 20);
        var aCell = System.Array.FindIndex(aLayout, k => k > 0);
        // For a key from 1 to 6 this gives another key in that range, 3 giving 4 and 6 giving 1,
        // and the cell then shows it after an 'x'.
        Drop(aLayout[aCell] % 6 + 1, aCell);
        Assert.Equal("x" + (aLayout[aCell] % 6 + 1), Field()[aCell]);
        Assert.Equal("result: FAIL", Line("result:"));
        // A failure lowers the saved level by one, 20 to 19, and the console offers Reflect
        // instead of Feast.
        Assert.Equal(19, PlayerPrefs.GetInt("UserPrefs_GameLevel", 0));
        Run("wait 2");
        Assert.Equal("console: Start Reflect Setting Help News Quit", Line("console:"));
    }

    [Fact]
    public void ReflectShowsTheUnmatchedKeysOnce()
    {
        var aLayout = Layout(Seed, 2);
        var aField = Field();
        Assert.DoesNotContain("#", aField);
        // Every keyed cell not placed right shows 'r' with its key and none stays hidden; Reflect
        // then leaves the console and cannot be clicked again.
        Assert.All(Enumerable.Range(0, 144).Where(i => aLayout[i] > 0 && aField[i][0] != 'o'), i => Assert.Equal("r" + aLayout[i], aField[i]));
        Assert.Equal("console: Start Setting Help News Quit", Line("console:"));
        Assert.Contains("not interactable", Commands.Run("click ReflectButton"));
    }

    [Fact]
    public void FeastOpensAfterAClearAndClosesAgainOrOnStart()
    {
        var aLayout = Replay(Seed, 0);
        Clear(aLayout);
        Run("wait 2");
        // Feast opens and shuts with its button, a Start closes it, and preset 0 deals 16 keys.
        Run("click FeastButton");
        Run("wait 2");
        Assert.NotNull(Line("feast: shown"));
        Run("click FeastButton");
        Run("wait 2");
        Assert.Null(Line("feast: shown"));
        Run("click FeastButton");
        Run("wait 2");
        Run("click StartButton");
        Run("wait 2");
        Assert.Null(Line("feast: shown"));
        Assert.Equal(16, Pools().Sum());
    }

    [Fact]
    public void GameLevelPresetsAndAdaptiveAreSaved()
    {
        Begin();
        Run("click SettingButton");
        Run("wait 1");
        Assert.Contains("GameLevelToggle2 on", Line("dialog: Setting"));
        // A preset saves its own index, while the adaptive toggle 4 saves the current key count,
        // 16 after preset 0, which the notice shows and the next round deals.
        Run("click GameLevelToggle0");
        Assert.Equal(0, PlayerPrefs.GetInt("UserPrefs_GameLevel", 2));
        Run("click GameLevelToggle4");
        Assert.Equal(16, PlayerPrefs.GetInt("UserPrefs_GameLevel", 2));
        Assert.Equal("GameLevelNotice: （現在：16）", Line("GameLevelNotice:"));
        Run("click CloseButton");
        Run("wait 1");
        Assert.Null(Line("dialog:"));
        StartRound(Seed);
        Assert.Equal(16, Pools().Sum());
    }

    [Fact]
    public void VolumeSliderFollowsTheLogCurveAndIsSaved()
    {
        Begin();
        Run("click SettingButton");
        Run("wait 1");
        // The loop plays while the slider moves; after the wait it stops, position 500 of 1000
        // gives a volume of (101^0.5 − 1) / 100 ≈ 0.0905, and the text shows 50.
        Run("slide AudioVolumeSlider 500");
        var aLoop = GameObject.Find("SettingDialog").GetComponent<AudioSource>();
        Assert.True(aLoop.isPlaying);
        Run("wait 1");
        Assert.Equal((Mathf.Pow(101, 0.5f) - 1) / 100, AudioListener.volume, 3);
        Assert.Equal(500, PlayerPrefs.GetInt("UserPrefs_AudioVolume", 0));
        Assert.Equal("AudioVolumeText: 50", Line("AudioVolumeText:"));
        Assert.False(aLoop.isPlaying);
    }

    [Fact]
    public void WindowSizeTogglesSetTheScreen()
    {
        Begin();
        Run("click SettingButton");
        Run("wait 1");
        // Toggle 1 gives an 800x600 window and toggle 6 the stub desktop size in full screen, with
        // only one toggle on at a time.
        Assert.Contains("not interactable", Commands.Run("click WindowSizeToggle3"));
        Run("click WindowSizeToggle1");
        Assert.Equal("screen: 800x600 window", Line("screen:"));
        Run("click WindowSizeToggle6");
        Assert.Equal("screen: 1920x1080 full screen", Line("screen:"));
        Assert.Contains("WindowSizeToggle6 on", Line("dialog: Setting"));
        Assert.DoesNotContain("WindowSizeToggle1 on", Line("dialog: Setting"));
    }

    [Fact]
    public void HelpKeepsItsLastPage()
    {
        Begin();
        Run("click HelpButton");
        Run("wait 1");
        Assert.Equal("HelpText: ルール", Line("HelpText:"));
        Run("click PageButton2");
        Assert.Equal("HelpText: コンソール", Line("HelpText:"));
        // SettingButton does not switch dialogs while Help is open; after closing, Help reopens on
        // the page it last showed.
        Run("click SettingButton");
        Run("click CloseButton");
        Run("wait 1");
        Assert.Null(Line("dialog:"));
        Run("click HelpButton");
        Run("wait 1");
        Assert.Equal("HelpText: コンソール", Line("HelpText:"));
        Assert.Contains("PageButton2 current", Line("dialog: Help"));
    }

    [Fact]
    public void NewsComesBackAndLocksTheField()
    {
        Begin();
        StartRound(Seed);
        Run("click NewsButton");
        Run("wait 2");
        Assert.NotNull(Line("news: shown"));
        Run("key 3");
        Assert.DoesNotContain("[", Line("keys:"));
        Run("click NewsPlane");
        Run("wait 2");
        Assert.Null(Line("news: shown"));
        Run("key 3");
        Assert.Contains("[3]:", Line("keys:"));
    }

    [Fact]
    public void QuitCleansTheFieldAndQuits()
    {
        Begin();
        StartRound(Seed);
        Run("click QuitButton");
        // Quit takes effect only after the wait, by which time the field is all '.' and the
        // console is empty.
        Assert.False(Host.Quitted);
        Run("wait 1");
        Assert.True(Host.Quitted);
        Assert.All(Field(), t => Assert.Equal(".", t));
        Assert.Equal("console: ", Line("console:"));
    }

    [Fact]
    public void NumberDisplayShowsDigitsBlankBarAndBlinks()
    {
        Begin();
        var aDisplay = GameObject.Find("ConsolePanel").transform.Find("KeyPoolDisplay1").GetComponent<NumberDisplay>();
        // Turns each image's sprite back into a character by its index in the digit table: 0 to 9
        // are digits, 10 a bar and 11 a blank.
        string Shown() => string.Concat(aDisplay.itsDigitImages.Select(i => "0123456789- "[System.Array.FindIndex(GameSpriteProvider.GetDigitTable(), s => s.rect.Equals(i.sprite.rect))]));
        aDisplay.SetValue(7);
        // Digits fill from the first image, units first; in left mode they fill from the last, so
        // 8 shows as ' 8'.
        Assert.Equal("7 ", Shown());
        aDisplay.itsLeftMode = true;
        aDisplay.SetValue(8);
        Assert.Equal(" 8", Shown());
        aDisplay.CancelValue(1);
        Assert.Equal("- ", Shown());
        aDisplay.ResetValue();
        Assert.Equal("  ", Shown());
        aDisplay.SetValue(42);
        aDisplay.gameObject.SetActive(true);
        aDisplay.Blink(1);
        // Under Blink(1) the digits are hidden at 0.4 s and back at 0.6 s; a SetValue during the
        // blank shows them at once.
        Run("wait 0.4");
        Assert.Equal("  ", Shown());
        Run("wait 0.2");
        Assert.Equal("24", Shown());
        aDisplay.Blink(1);
        Run("wait 0.4");
        aDisplay.SetValue(42);
        Assert.Equal("24", Shown());
        aDisplay.CancelValue(1);
        aDisplay.Blink(2);
        Run("wait 0.6");
        Assert.Equal("- ", Shown());
        Run("wait 0.25");
        aDisplay.CancelValue(1);
        Assert.Equal("- ", Shown());
    }
}
