/*
 * Checks the menu scene's shared pieces: the event manager's add, trigger and remove cycle, the
 * on-screen console, text styles and the localizator. Most tests start the menu through Menu(),
 * then log or edit values and read the scene objects or the text of Example.Screen. Frame counts
 * turn into time at 0.02 s a frame, which the fps check bears out.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class AnywhereTests
{
    [Fact]
    public void EventListenersRunOnTriggerAndStopAfterRemove()
    {
        Play.Start("menu");
        int calls = 0;
        UnityEngine.Events.UnityAction listener = () => calls++;
        LANRIDOREventManager.AddEventListener(LANRIDOREvent.BUY, listener);
        LANRIDOREventManager.TriggerEvent(LANRIDOREvent.BUY);
        // A different event type does not reach the BUY listener, so the count stays at 1.
        LANRIDOREventManager.TriggerEvent(LANRIDOREvent.NO_MONEY);
        Assert.Equal(1, calls);
        LANRIDOREventManager.RemoveEventListener(LANRIDOREvent.BUY, listener);
        LANRIDOREventManager.TriggerEvent(LANRIDOREvent.BUY);
        Assert.Equal(1, calls);
    }

    /// <summary>
    /// The one frame lets the scene's objects start, so the console is already set up before the
    /// test logs anything.
    /// </summary>
    static Console Menu()
    {
        Play.Start("menu");
        Example.Frames(1);
        return Object.FindObjectOfType<Console>();
    }

    /// <summary>
    /// Console rows show the log type's colour at alpha 0.7.
    /// </summary>
    static Color Tint(Color c)
    {
        c.a = 0.7f;
        return c;
    }

    [Fact]
    public void ConsoleShowsEachLogInItsColourAndInfoShowsFps()
    {
        Console console = Menu();
        Debug.Log("hi");
        Debug.LogWarning("careful");
        Debug.LogError("bad");
        // Each row is a Text named after the log type and message, "WarningLog: careful // ", and
        // its text is the message plus " // ", as the screen's "Text name: text" line shows.
        Assert.Contains("Text WarningLog: careful // : careful // ", Example.Screen());
        Assert.Equal(Tint(Color.white), GameObject.Find("LogLog: hi // ").GetComponent<Text>().color);
        Assert.Equal(Tint(Color.yellow), GameObject.Find("WarningLog: careful // ").GetComponent<Text>().color);
        Assert.Equal(Tint(Color.red), GameObject.Find("ErrorLog: bad // ").GetComponent<Text>().color);
        // The first line on screen sits at the top of the log holder, the next one row below.
        Transform[] rows = GameObject.Find("LogHolder").GetComponentsInChildren<Text>().Select(t => t.transform).ToArray();
        Assert.Equal(0, rows[0].localPosition.y);
        Assert.Equal(-16, rows[1].localPosition.y);
        Example.Click("Console", "ChangeMode", "Info");
        Example.Frames(200);
        string s = Example.Screen();
        // 200 frames read as 20.0 ms (50 fps), a frame time of 0.02 s; Info mode shows a black box
        // at alpha 0.3 and hides the log rows.
        Assert.Contains("Text fpsText: 20.0 ms (50 fps)", s);
        Assert.Contains("Image InfoBox: fill 1.00 colour 0.00,0.00,0.00,0.30", s);
        Assert.DoesNotContain("careful", s);
        Assert.Empty(Play.Exceptions);
    }

    [Fact]
    public void ConsoleTempLogExpiresAfterFiveSeconds()
    {
        Menu().ChangeMode(Console.Mode.TempLog);
        Debug.Log("short");
        // 245 frames are 4.9 s and the temporary line is still shown; 10 more reach 5.1 s and it
        // is gone.
        Example.Frames(245);
        Assert.Contains("short", Example.Screen());
        Example.Frames(10);
        Assert.DoesNotContain("short", Example.Screen());
    }

    [Fact]
    public void ConsoleSavesEveryTenthLog()
    {
        Menu();
        for (int i = 1; i < 10; i++) Debug.Log("m" + i);
        // Nine logs save nothing; the tenth triggers the save, and its line is stored under index
        // 9 because the keys count from 0.
        Assert.False(PlayerPrefs.HasKey("Console_logCount"));
        Debug.Log("m10");
        // The save's own "logs are saved" line is counted too.
        Assert.Equal(11, PlayerPrefs.GetInt("Console_logCount"));
        Assert.Equal("m10 // ", PlayerPrefs.GetString("Console_log9"));
    }

    [Fact]
    public void TextStyleAppliesItsEntry()
    {
        Menu();
        GameObject title = GameObject.Find("Title"), button = GameObject.Find("LabelSurvival");
        Text t = title.GetComponent<Text>();
        // The title style gives size 60, yellow text, a shadow at (2, -2) and a black outline; the
        // button style gives size 30 and an outline but no plain shadow. Outline derives from
        // Shadow, which is why the filters exclude it.
        Assert.Equal(60, t.fontSize);
        Assert.Equal(Color.yellow, t.color);
        Assert.Equal(new Vector2(2, -2), title.GetComponents<Shadow>().Single(x => !(x is Outline)).effectDistance);
        Assert.Equal(Color.black, title.GetComponent<Outline>().effectColor);
        Assert.Equal(30, button.GetComponent<Text>().fontSize);
        Assert.Null(button.GetComponents<Shadow>().FirstOrDefault(x => !(x is Outline)));
        Assert.NotNull(button.GetComponent<Outline>());
        Assert.Empty(Play.Exceptions);
    }

    [Fact]
    public void TextStyleInTestModeFollowsTableEdits()
    {
        Menu();
        GameObject button = GameObject.Find("LabelSurvival");
        // In test mode the component picks up edits to its style entry on the next frame, and that
        // includes removing the outline.
        button.GetComponent<TextStyle>().isTest = true;
        TStyle style = Object.FindObjectOfType<TextStylesBase>().styles[(int)TextStyleType.Button];
        style.textSize = 33;
        style.useOutline = false;
        Example.Frames(1);
        Assert.Equal(33, button.GetComponent<Text>().fontSize);
        Assert.Null(button.GetComponent<Outline>());
    }

    [Fact]
    public void LocalizatorKeepsItsKey()
    {
        Menu();
        var l = GameObject.Find("Title").GetComponent<LANRIDORTextLocalizator>();
        Assert.Equal("menu_title", l.TextKey);
        // The new key is stored, while the text still reads MAIN MENU after the change.
        l.TextKey = "menu_other";
        Assert.Equal("menu_other", l.TextKey);
        Assert.Equal("MAIN MENU", l.GetComponent<Text>().text);
    }
}
