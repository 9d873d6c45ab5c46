// The example host: the part of the engine's host that a player would see. It builds the scene,
// reads one command a line, steps frames at 60 a second and prints the screen as text.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Turns text commands into input on Host and frames of the scene; key, move, click and slide each
/// step at least one frame, so their effect has run before the next command.
/// </summary>
public static class Commands
{
    /// <summary>
    /// One frame at 60 a second; wait uses the same rate, so "wait 0.5" runs 30 frames.
    /// </summary>
    const float Step = 1.0f / 60.0f;

    /// <summary>Builds the scene and runs its first frame.</summary>
    public static void Begin()
    {
        // Main calls Begin once before any Run: the host is reset, the scene built, and one frame
        // stepped so the new behaviours have run once.
        Host.Reset();
        GameSceneSetup.Build();
        Host.Frame(Step);
    }

    /// <summary>Runs one command line; returns what it prints, or "" when it prints nothing.</summary>
    public static string Run(string theLine)
    {
        // Splitting into at most two words keeps the argument whole: "slide AudioVolumeSlider 300"
        // gives "slide" and "AudioVolumeSlider 300", and a blank line gives "" and so "unknown
        // command: ".
        var aWords = theLine.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        var aCommand = aWords.Length > 0 ? aWords[0] : "";
        var aArgument = aWords.Length > 1 ? aWords[1].Trim() : "";
        switch (aCommand)
        {
            case "wait":
                if (!float.TryParse(aArgument, NumberStyles.Float, CultureInfo.InvariantCulture, out var aSeconds)) return "wait takes seconds: " + aArgument;
                // Frames are rounded: 0.5 seconds gives 30, zero or less runs none, and the loop
                // stops once the game has quit.
                for (var i = Mathf.RoundToInt(aSeconds * 60); 0 < i && !Host.Quitted; --i) Host.Frame(Step);
                return "";
            case "key":
                Host.PressKey(aArgument);
                Host.Frame(Step);
                return "";
            case "show":
                return Show();
            case "move":
            case "click":
            case "slide":
                break;
            default:
                return "unknown command: " + aCommand;
        }
        var aValue = 0.0f;
        if (aCommand == "slide")
        {
            var aParts = aArgument.Split(' ');
            // Needs exactly a name and a number with one space between; the name then replaces the
            // argument for the lookup.
            if (aParts.Length != 2 || !float.TryParse(aParts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out aValue)) return "slide takes a name and a value: " + aArgument;
            aArgument = aParts[0];
        }
        // Find only sees active objects, so a control on a closed dialog reports "no such object
        // on screen".
        var aObject = GameObject.Find(aArgument);
        if (aObject == null) return "no such object on screen: " + aArgument;
        var aSelectable = aObject.GetComponent<Selectable>();
        if (aCommand == "slide" && !(aSelectable is Slider)) return "not a slider: " + aArgument;
        // Except for move, a control with a Selectable is worked directly rather than through the
        // pointer, and it is refused first if not interactable; objects without one, and every
        // move, take the pointer way below.
        if (aCommand != "move" && aSelectable != null)
        {
            if (!aSelectable.IsInteractable()) return "not interactable: " + aArgument;
            // The event system takes a click on a button or toggle; a slider is dragged with the button held.
            if (aSelectable is Button aButton) aButton.onClick.Invoke();
            if (aSelectable is Toggle aToggle) aToggle.isOn = !aToggle.isOn;
            Host.SetMouseButton(0, aSelectable is Slider);
            if (aSelectable is Slider aSlider) aSlider.value = aValue;
            Host.Frame(Step);
            Host.SetMouseButton(0, false);
            return "";
        }
        // The pointer goes to the object's world position in screen coordinates, and one frame
        // lets the scene see it there before any press.
        Host.MousePosition = Camera.main.WorldToScreenPoint(aObject.transform.position);
        Host.Frame(Step);
        // A click adds a press frame and a release frame, three frames with the move.
        if (aCommand == "click")
        {
            Host.SetMouseButton(0, true);
            Host.Frame(Step);
            Host.SetMouseButton(0, false);
            Host.Frame(Step);
        }
        return "";
    }

    static string Show()
    {
        var aText = new StringBuilder();
        // Cells are sorted by name and cut into rows of twelve; a last row shorter than twelve is
        // dropped by the integer division, and each token is padded to three characters.
        var aCells = Host.Objects.Where(g => g.name.StartsWith("GameCell_")).OrderBy(g => g.name).ToList();
        for (var aRow = 0; aRow < aCells.Count / 12; ++aRow)
        {
            aText.AppendLine(string.Join("", aCells.Skip(aRow * 12).Take(12).Select(g => CellToken(g.GetComponent<SpriteRenderer>().sprite).PadLeft(3))));
        }
        var aPools = new List<string>();
        for (var aKey = 1; aKey <= 6; ++aKey)
        {
            var aPool = GameObject.Find("KeyPoolDisplay" + aKey);
            if (aPool == null) continue;
            // The digit images are read in reverse order, each mapped to the character at its
            // digit table index; a sprite not in the table takes index 11, a space, which Trim
            // removes.
            var aCount = string.Concat(aPool.GetComponent<NumberDisplay>().itsDigitImages.Reverse().Select(i => "0123456789- "[Index(GameSpriteProvider.GetDigitTable(), i.sprite, 11)])).Trim();
            var aSelected = aPool.transform.Find("SelectorImage").gameObject.activeSelf;
            aPools.Add((aSelected ? "[" + aKey + "]" : aKey.ToString()) + ":" + aCount);
        }
        if (aPools.Count > 0) aText.AppendLine("keys: " + string.Join(" ", aPools));
        var aButtons = new[] { "Start", "Reflect", "Feast", "Setting", "Help", "News", "Quit" }
            .Where(n => GameObject.Find(n + "Button")?.GetComponent<Button>().IsInteractable() == true);
        aText.AppendLine("console: " + string.Join(" ", aButtons));
        foreach (var aLabel in Host.Objects.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<Text>()).Where(t => t != null && t.text != ""))
        {
            aText.AppendLine(aLabel.name + ": " + aLabel.text.TrimEnd().Replace("\n", "\n    "));
        }
        if (GameObject.Find("NewsPlane") != null) aText.AppendLine("news: shown");
        var aResult = GameObject.Find("ResultImage");
        if (aResult != null)
        {
            var aClear = aResult.GetComponent<Image>().sprite == GameObject.Find("Result").GetComponent<ResultAction>().itsClearSprite;
            aText.AppendLine("result: " + (aClear ? "CLEAR" : "FAIL"));
        }
        foreach (var aDialog in new[] { "Setting", "Help" })
        {
            if (GameObject.Find(aDialog + "Panel") == null) continue;
            // Each control is tested in the order toggle, slider, button: a toggle is listed only
            // while on, a slider with its value, and a button only when not interactable, as
            // "current".
            var aControls = Host.Objects.Where(g => g.activeInHierarchy)
                .Select(g => g.GetComponent<Toggle>() is Toggle t ? (t.isOn ? g.name + " on" : null)
                    : g.GetComponent<Slider>() is Slider s ? g.name + " " + s.value
                    : g.GetComponent<Button>() is Button b && !b.interactable ? g.name + " current" : null)
                .Where(s => s != null);
            aText.AppendLine("dialog: " + aDialog + " " + string.Join(", ", aControls));
        }
        if (GameObject.Find("Feast") != null) aText.AppendLine("feast: shown");
        var aFloatKey = GameObject.Find("FloatKey").GetComponent<SpriteRenderer>();
        // The key number is the table index plus one, so a sprite not in the table prints 0.
        if (aFloatKey.enabled) aText.AppendLine("floating key: " + (Index(GameSpriteProvider.GetKeyTable(), aFloatKey.sprite, -1) + 1));
        var aCursor = GameObject.Find("GameMaster").GetComponent<MouseCursorManager>();
        aText.AppendLine("cursor: " + (Host.CursorTexture == aCursor.itsCursorM[1] ? "lock" : "normal"));
        aText.AppendLine("screen: " + Screen.width + "x" + Screen.height + (Screen.fullScreen ? " full screen" : " window"));
        aText.Append("volume: " + AudioListener.volume.ToString("0.000", CultureInfo.InvariantCulture));
        return aText.ToString();
    }

    /// <summary>
    /// Matches by the sprite's rect, not by reference, so a sprite cut from the same area as a
    /// table entry matches; the first match wins, and a null sprite never matches.
    /// </summary>
    static int Index(Sprite[] theTable, Sprite theSprite, int theDefault)
    {
        var aIndex = Array.FindIndex(theTable, s => theSprite != null && s.rect.Equals(theSprite.rect));
        return aIndex < 0 ? theDefault : aIndex;
    }

    /// <summary>"." hint 0, the hint, "#" lock, "k3" key 3 dropped, "o3" accepted, "x3" rejected, "r3" revealed.</summary>
    static string CellToken(Sprite theSprite)
    {
        var aHint = Index(GameSpriteProvider.GetCellTable(), theSprite, -1);
        if (aHint >= 0) return aHint == 0 ? "." : aHint.ToString();
        if (theSprite != null && theSprite.rect.Equals(GameSpriteProvider.GetLockCell().rect)) return "#";
        var aKey = Index(GameSpriteProvider.GetKeyCellTable(), theSprite, -1);
        // Six entries per letter: index 8 gives 8 / 6 = 1, the letter "o", and 8 % 6 + 1 = 3, so
        // "o3".
        if (aKey >= 0) return "kox"[aKey / 6] + (aKey % 6 + 1).ToString();
        var aReflect = Index(GameSpriteProvider.GetReflectionTable(), theSprite, -1);
        return aReflect >= 0 ? "r" + (aReflect + 1) : "?";
    }
}

public static class Program
{
    public static void Main()
    {
        Commands.Begin();
        string aLine;
        while (!Host.Quitted && (aLine = Console.ReadLine()) != null)
        {
            var aOutput = Commands.Run(aLine);
            if (aOutput != "") Console.WriteLine(aOutput);
        }
    }
}
