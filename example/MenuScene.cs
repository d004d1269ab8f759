/*
 * The "menu" scene (build index 1): the text styles table, the analytics object, the menu canvas
 * (mode panel, level list with a lock overlay on each of the 10 levels, loading text), the debug
 * console overlay and the MenuManager. Buttons tapped with "click NAME": ButtonSurvival (MenuManager
 * LoadSurvival), ButtonLevels (hides the mode panel, shows the level list), Level1..Level10
 * (MenuManager LoadLevel N), ButtonMoreGames (FlurryWrapper Event, then MenuManager OpenGameURL).
 */
using UnityEngine;
using UnityEngine.UI;

internal static class MenuScene
{
    internal static void Build()
    {
        var styles = Make.Add<TextStylesBase>("TextStyles");
        styles.styles = new[]
        {
            Style(TextStyleType.TitleBig, Color.yellow, 60, true, true),
            Style(TextStyleType.TitleContent, Color.white, 40, true, false),
            Style(TextStyleType.Text, Color.white, 24, false, false),
            Style(TextStyleType.Button, Color.black, 30, false, true),
            Style(TextStyleType.BigContent, Color.white, 48, true, true),
            Style(TextStyleType.BigButton, Color.black, 44, false, false),
        };

        Make.Add<LANRIDORFlurry>("LANRIDORFlurry");

        Transform canvas = Make.Add<Canvas>("Canvas").transform;
        Text title = Label("Title", canvas, "MAIN MENU", TextStyleType.TitleBig);
        Make.Set(title.gameObject.AddComponent<LANRIDORTextLocalizator>(), "textKey", "menu_title");

        Transform modes = Make.Obj("Modes", canvas).transform;
        Button survival = Make.Button("ButtonSurvival", modes), levels = Make.Button("ButtonLevels", modes);
        Label("LabelSurvival", survival.transform, "SURVIVAL", TextStyleType.Button);
        Label("LabelLevels", levels.transform, "LEVELS", TextStyleType.Button);
        Button more = Make.Button("ButtonMoreGames", modes);
        more.gameObject.AddComponent<FlurryWrapper>();
        Label("LabelMoreGames", more.transform, "MORE GAMES", TextStyleType.Button);

        Transform lvls = Make.Obj("Lvls", canvas).transform;
        Label("LvlsTitle", lvls, "SELECT LEVEL", TextStyleType.TitleContent);
        var locked = new GameObject[10];
        var levelButtons = new Button[10];
        for (int i = 1; i <= 10; i++)
        {
            Transform b = (levelButtons[i - 1] = Make.Button("Level" + i, lvls)).transform;
            Label("LabelLevel" + i, b, i.ToString(), TextStyleType.BigButton);
            locked[i - 1] = Make.Image("Locked" + i, b).gameObject;
        }
        // Level 1 is always open; MenuManager hides the other overlays up to MaxOpenLevel.
        locked[0].SetActive(false);

        Text loading = Label("TextLoading", canvas, "LOADING...", TextStyleType.BigContent);
        GameObject not = Make.Inactive(Label("Not", canvas, "NOT AVAILABLE YET", TextStyleType.Text).gameObject);

        GameObject console = Make.Obj("Console");
        console.AddComponent<Canvas>();
        console.AddComponent<Console>();

        var menu = Make.Add<MenuManager>("MenuManager");
        menu.textLoading = loading.gameObject;
        menu.not = not;
        menu.modes = modes.gameObject;
        menu.lvls = lvls.gameObject;
        menu.locked = locked;

        // The buttons' On Click, as the editor wires them.
        survival.onClick.AddListener(menu.LoadSurvival);
        levels.onClick.AddListener(() => { modes.gameObject.SetActive(false); lvls.gameObject.SetActive(true); });
        for (int i = 0; i < 10; i++)
        {
            int level = i + 1;
            levelButtons[i].onClick.AddListener(() => menu.LoadLevel(level));
        }
        more.onClick.AddListener(() => { more.GetComponent<FlurryWrapper>().Event("More Games"); menu.OpenGameURL("https://example.com/more-games"); });
    }

    static TStyle Style(TextStyleType type, Color color, int size, bool shadow, bool outline)
    {
        return new TStyle
        {
            type = type, textColor = color, textSize = size,
            useShadow = shadow, shadowOffset = new Vector2(2, -2),
            useOutline = outline, outlineColor = Color.black, outlineOffset = new Vector2(1, -1),
        };
    }

    static Text Label(string name, Transform parent, string text, TextStyleType type)
    {
        Text t = Make.Text(name, parent, text);
        t.gameObject.AddComponent<TextStyle>().type = type;
        return t;
    }
}
