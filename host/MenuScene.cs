/*
 * Assembles the main menu scene from code: each object is made with Obj, given components with
 * Add, and linked to the others by assigning fields. Panel registers the menu's screens in
 * creation order, and that order fixes the indices the buttons pass to ShowAndHidePanel. Plate
 * builds one player's row and is called four times, tying each of its buttons to the menu with
 * that player's index. Several objects are switched off as they are built, so the scene opens on
 * the main panel with two plates shown.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static SceneKit;

// Builds the MainMenu scene (build index 2): the main camera with the parents' gate, the menu with its
// five panels (0 main, 1 new game or continue, 2 game line, 3 a saved game exists, 4 the player plates),
// the first-help panel, the sound button, the web banner and the gate's lock panel.
public static class MenuScene
{
    public static void Build()
    {
        // One 4×4 sprite with a centred pivot, shared by the avatar list, the plates' avatar
        // images and all three sound states.
        Sprite blank = Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), new Vector2(0.5f, 0.5f));

        // The camera carries the music (SwitchSound), the parents' settings and the gate (found through Camera.main).
        GameObject cam = Obj("Main Camera");
        cam.tag = "MainCamera";
        Add<Camera>(cam);
        Add<AudioSource>(cam);
        ParentsSettings parents = Add<ParentsSettings>(cam);
        CodDostupa gate = Add<CodDostupa>(cam);
        Add<EventSystem>(Obj("EventSystem"));
        gate.webView = Add<UniWebView>(Obj("WebView"));

        // The gate's lock: its background closes it, the buttons 0-9 and -1 (erase) type the answer.
        GameObject kidLock = Obj("PanelKidLock");
        Add<Image>(kidLock);
        Add<Button>(kidLock);
        gate.bigPanel = kidLock;
        gate.topText = Label("LockText", kidLock);
        gate.closeButton = Btn("LockClose", kidLock, null);
        gate.numberButtons = new List<Button>();
        // d runs from 0 to 10 inclusive, giving eleven buttons: list index 0 to 9 holds the digit
        // of the same value, and index 10 holds the one named -1.
        for (int d = 0; d <= 10; d++)
            gate.numberButtons.Add(Btn(d < 10 ? d.ToString() : "-1", kidLock, null));
        // Hidden once its parts are attached; the gate and ParentsSettings both hold this same
        // object.
        kidLock.SetActive(false);
        parents.panelKidLock = kidLock;

        GameObject menuGo = Obj("MenuController");
        MenuControllerUI menu = Add<MenuControllerUI>(menuGo);
        Add<InitGame>(menuGo);
        menu.AvatarSprites = new[] { blank, blank, blank };
        menu.fishkaColors = new[] { new Color(1f, 0f, 0f), new Color(0f, 0f, 1f), Color.green,
            new Color(1f, 0.9f, 0f), new Color(0.6f, 0f, 0.8f), new Color(1f, 0.5f, 0f) };
        // One starting value per plate; because it holds 0 to 3, selectedColors[i] equals the
        // initColorNumber that Plate gives plate i.
        menu.selectedColors = new[] { 0, 1, 2, 3 };

        menu.menuPanels = new List<GameObject>();
        // Panels must be created in this order: the n-th Panel call becomes menuPanels[n], so
        // ShowAndHidePanel(1) below reaches PanelGame and ShowAndHidePanel(2) reaches PanelLine.
        GameObject main = Panel(menu, "PanelMain");
        Btn("ButtonPlay", main, () => menu.ShowAndHidePanel(1));
        MoveChildButtons opener = Add<MoveChildButtons>(main);
        Btn("ButtonAchievements", main, () => opener.OpenScene("Achievements"));
        Btn("ButtonEncyclopedia", main, () => opener.OpenScene("Enciclopedia"));
        parents.SettingsButton = Btn("ButtonParents", main, parents.ClickedSocialButton);
        parents.countQuestion = Label("CountQuestion", main);
        parents.countSets = Label("CountSets", main);
        Banner(main);

        GameObject game = Panel(menu, "PanelGame");
        Button newGame = Btn("ButtonNewGame", game, () => menu.ShowAndHidePanel(2));
        // A second listener on the same button: onClick runs them in the order they were added, so
        // panel 2 is shown before InitNewGame runs.
        newGame.onClick.AddListener(menu.InitNewGame);
        Btn("ButtonContinue", game, menu.ContinueLastGame);

        GameObject line = Panel(menu, "PanelLine");
        Btn("ButtonExplorer", line, () => menu.SetGameLineOn(false));
        Btn("ButtonRescuer", line, () => menu.SetGameLineOn(true));

        GameObject saved = Panel(menu, "PanelSaved");
        Btn("ButtonSavedContinue", saved, menu.ContinueLastGame);
        Btn("ButtonSavedNew", saved, () => menu.ShowAndHidePanel(2));

        GameObject players = Panel(menu, "PanelPlayers");
        for (int n = 2; n <= 4; n++)
        {
            // The copy is needed because a for loop's variable is one variable for every
            // iteration: capturing n directly would make all three buttons call
            // SetPlayersNumber(5), the value n holds after the loop.
            int count = n;
            Btn("Players" + n, players, () => menu.SetPlayersNumber(count));
        }
        menu.playersPlates = new List<GameObject>();
        for (int i = 0; i < 4; i++)
            menu.playersPlates.Add(Plate(menu, players, i, blank));
        Btn("ButtonStart", players, menu.LoadMainGame);

        // Sound: a click (IPointerClickHandler) cycles music on, music off, all off.
        GameObject sound = Obj("SoundButton", menuGo);
        sound.tag = "soundbutton";
        Add<Image>(sound);
        SwitchSound switchSound = Add<SwitchSound>(sound);
        switchSound.musicOnImage = switchSound.musicOffImage = switchSound.allOffImage = blank;

        // First help: a click blocker, then the info panel for the device; its button closes the help.
        GameObject help = Obj("PanelFirstHelp", menuGo);
        // Switched off before its controller is added, so in Unity the controller's Awake waits
        // until the help is first shown.
        help.SetActive(false);
        FirstHelpControllerUI helpUI = Add<FirstHelpControllerUI>(help);
        helpUI.block = Obj("Block", help);
        helpUI.panelInfo = Obj("PanelInfo", help);
        helpUI.panelInfoIphone = Obj("PanelInfoIphone", help);
        // Either OK button hides the whole help object, blocker included, not only its own info
        // panel.
        Btn("FirstHelpOk", helpUI.panelInfo, () => help.SetActive(false));
        Btn("FirstHelpOkIphone", helpUI.panelInfoIphone, () => help.SetActive(false));
        helpUI.panelInfo.SetActive(false);
        helpUI.panelInfoIphone.SetActive(false);
        menu.panelFirstHelp = help;
    }

    static GameObject Panel(MenuControllerUI menu, string name)
    {
        GameObject panel = Obj(name, menu.gameObject);
        // Only the first registered panel starts active: for PanelMain the list is still empty
        // (Count 0), and for every later panel Count is 1 or more.
        panel.SetActive(menu.menuPanels.Count == 0);
        menu.menuPanels.Add(panel);
        return panel;
    }

    // One player's plate: avatar (boy, girl, computer), token colour, difficulty, name field, saved names, error border.
    static GameObject Plate(MenuControllerUI menu, GameObject parent, int i, Sprite blank)
    {
        // The player index i is 0-based and the names are 1-based: i = 2 gives Plate3, Avatar3,
        // Colour3 and so on.
        string n = (i + 1).ToString();
        GameObject go = Obj("Plate" + n, parent);
        PlayerPlateUI plate = Add<PlayerPlateUI>(go);
        plate.menuController = menu;
        plate.playerNumber = i;

        plate.btnHuman = Btn("Avatar" + n, go, () => menu.SwitchAvatar(i));
        Add<Image>(plate.btnHuman.gameObject).sprite = blank;
        // The plate and its avatar and colour components get the same menu and player index, so
        // they all address one player; DifficultyUI gets only the index.
        PlayerStateUI state = Add<PlayerStateUI>(plate.btnHuman.gameObject);
        state.menuController = menu;
        state.playerNumber = i;

        plate.btnAvatar = Btn("Colour" + n, go, () => menu.SwitchCarColor(i));
        Add<Image>(plate.btnAvatar.gameObject);
        FishkaStateUI colour = Add<FishkaStateUI>(plate.btnAvatar.gameObject);
        colour.menuController = menu;
        colour.playerNumber = i;
        colour.initColorNumber = i;

        plate.btnDifficulty = Btn("Difficulty" + n, go, () => menu.SwitchDifficulty(i));
        DifficultyUI difficulty = Add<DifficultyUI>(plate.btnDifficulty.gameObject);
        difficulty.playerNumber = i;
        difficulty.btnText = Label("Label", plate.btnDifficulty.gameObject);

        GameObject nameGo = Obj("Name" + n, go);
        plate.inputPlayerName = Add<InputField>(nameGo);
        plate.inputPlayerName.textComponent = Label("Text", nameGo);
        plate.inputPlayerName.onValueChanged.AddListener(plate.OnValueChanged);

        GameObject listGo = Obj("NameList" + n, go);
        plate.selectPlayerDropDown = Add<Dropdown>(listGo);
        plate.selectPlayerDropDown.onValueChanged.AddListener(plate.SelectFromTheDropdown);

        plate.errorLineBorder = Add<Image>(Obj("Error" + n, go));
        plate.errorLineBorder.gameObject.SetActive(false);
        // Plates 1 and 2 start visible (i = 0 and 1), matching Players2, the smallest count the
        // buttons offer.
        go.SetActive(i < 2);
        return go;
    }

    // The marketing mini banner: WebBanner hides and removes itself at its start.
    static void Banner(GameObject parent)
    {
        GameObject go = Obj("WebBanner", parent);
        WebBanner banner = Add<WebBanner>(go);
        banner.backPanel = Add<Image>(go);
        banner.iconImage = Add<Image>(Obj("Icon", go));
        banner.mainText = Label("BannerText", go);
        banner.marketingURL = Add<MarketingURL>(go);
        Add<Button>(go).onClick.AddListener(banner.GoToUrl);
    }
}
