/*
 * Assembles the parents' area from code in one pass: objects are made with Obj, components are
 * attached with Add, and fields are assigned so that ParentMenu, the window managers and the row
 * components hold direct references to each other. Tab builds each of the four tab buttons and
 * Window builds the hidden windows. Statistics, SetsWindow, Info and Offline each return the root
 * they build, which is stored in ParentMenu's fields. Row templates for the lists are made with
 * EngineHost.Prefab and handed to their managers together with the object the rows go under.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static SceneKit;

// Builds the ParentUserCustom scene (the parents' area, reached through the gate): ParentMenu with its
// tabs (0 statistics, 1 new sets in the web view, 2 question sets, 3 info) and home button, the three
// windows with their row templates and the sets dialog, the offline panel, the web view, a camera and
// an EventSystem.
public static class ParentScene
{
    public static void Build()
    {
        GameObject cam = Obj("Main Camera");
        cam.tag = "MainCamera";
        Add<Camera>(cam);
        Add<EventSystem>(Obj("EventSystem"));

        GameObject menuGo = Obj("ParentMenu");
        ParentMenu menu = Add<ParentMenu>(menuGo);
        WebCustomUser web = Add<WebCustomUser>(menuGo);
        web.linkPage = "https://api.example/customquest.php?sets_page";
        web.Uwebview = Add<UniWebView>(Obj("WebView"));
        web.parentMenu = menu;

        // ParentMenu wires the tabs and the home button itself (Awake).
        GameObject top = Obj("TopPanel", menuGo);
        menu.buttonColor = new[] { Color.white, new Color(1f, 0.9f, 0f) };
        menu.buttonMenu = new[] { Tab(top, "ButtonStatistics", "Statistics"), Tab(top, "ButtonNewSets", "New sets"),
            Tab(top, "ButtonSets", "Question sets"), Tab(top, "ButtonInfo", "Info") };
        menu.homeBtn = Btn("ButtonHome", top, null);

        // There are three windows for four tabs, because the new-sets tab has no window here; the
        // array holds statistics, sets and info in that order.
        menu.mainWindow = new[] { Statistics(menuGo), SetsWindow(menuGo), Info(menuGo) };
        menu.panelOfflineMode = Offline(menuGo);
    }

    static Button Tab(GameObject parent, string name, string caption)
    {
        Button button = Btn(name, parent, null);
        Add<Image>(button.gameObject);
        // The tab's caption is the only entry in uiTextButton.
        Add<TopPanelParentMenu>(button.gameObject).uiTextButton = new[] { Label("Text", button.gameObject, caption) };
        return button;
    }

    static GameObject Window(GameObject parent, string name)
    {
        // Every window starts inactive; showing one is left to ParentMenu.
        GameObject go = Obj(name, parent);
        go.SetActive(false);
        return go;
    }

    // Three levels: players, a player's games (all or the last one), a game's answers.
    static GameObject Statistics(GameObject parent)
    {
        GameObject go = Window(parent, "WindowStatistics");
        ManageStatistics stats = Add<ManageStatistics>(go);
        GameObject players = Obj("StatisticsPlayers", go);
        GameObject games = Obj("StatisticsGames", go);
        GameObject answers = Obj("StatisticsAnswers", go);
        // The array order fixes the levels used by BackTo: from the games level BackTo(0) returns
        // to players, and from the answers level BackTo(1) returns to games.
        stats.panelStatic = new[] { players, games, answers };
        // The separator and each row template come from EngineHost.Prefab rather than Obj; the
        // matching parentStatics fields get the Obj children (PlayerRows, GameRows, AnswerRows)
        // that the rows go under.
        stats.lineSplits = EngineHost.Prefab("LineSplit");

        stats.parentStatics = Obj("PlayerRows", players);
        GameObject row = EngineHost.Prefab("RowPlayer");
        ElementStatistics player = Add<ElementStatistics>(row);
        player.numberElement = Label("Number", row);
        player.namePlayer = Label("Name", row);
        player.numberOfGame = Label("Games", row);
        player.numberOfQuestion = Label("Questions", row);
        player.correctAnswer = Label("Correct", row);
        player.btnDetails = Btn("ButtonDetails", row, null);
        stats.lineStatics = row;

        stats.playerName = Label("PlayerName", games);
        Btn("ButtonBackToPlayers", games, () => stats.BackTo(0));
        Btn("ButtonAllGames", games, () => stats.SetLastGame(false));
        Btn("ButtonLastGame", games, () => stats.SetLastGame(true));
        stats.parentStaticsSecond = Obj("GameRows", games);
        row = EngineHost.Prefab("RowGame");
        ElementStatisticsLvl2 game = Add<ElementStatisticsLvl2>(row);
        game.numberElement = Label("Number", row);
        game.sets = Label("Set", row);
        game.language = Label("Language", row);
        game.difficult = Label("Difficulty", row);
        game.numberOfQuestion = Label("Questions", row);
        game.correctAnswer = Label("Correct", row);
        game.btnDetails = Btn("ButtonDetails", row, null);
        stats.lineStaticsSecond = row;

        stats.playerNameThrid = Label("PlayerName", answers);
        stats.infoThrid = Label("Info", answers);
        Btn("ButtonBackToGames", answers, () => stats.BackTo(1));
        stats.parentStaticsThrid = Obj("AnswerRows", answers);
        row = EngineHost.Prefab("RowAnswer");
        ElementStatisticsLvl3 answer = Add<ElementStatisticsLvl3>(row);
        answer.questionText = Label("Question", row);
        answer.correctText = Label("Correct", row);
        answer.inCorrectOneText = Label("IncorrectOne", row);
        answer.inCorrectTwoText = Label("IncorrectTwo", row);
        // The question and each of its three answers have a text label and a RawImage for a photo,
        // in the same order: question, correct, incorrect one, incorrect two.
        answer.questPhotoImg = Add<RawImage>(Obj("QuestionPhoto", row));
        answer.correctPhotoImg = Add<RawImage>(Obj("CorrectPhoto", row));
        answer.inCorrectOnePhotoImg = Add<RawImage>(Obj("IncorrectOnePhoto", row));
        answer.inCorrectTwoPhotoImg = Add<RawImage>(Obj("IncorrectTwoPhoto", row));
        // There is one mark per answer, so a row can show which of the three was chosen.
        answer.correctAnswer = Mark(row, "ChosenCorrect");
        answer.inCorrectOneAnswer = Mark(row, "ChosenIncorrectOne");
        answer.inCorrectTwoAnswer = Mark(row, "ChosenIncorrectTwo");
        stats.lineStaticsThrid = row;
        return go;
    }

    // The marker of the chosen answer: hidden until the row's Init shows it (its caption makes it visible to `show`).
    static Image Mark(GameObject row, string name)
    {
        // The mark gets a child Text first, and then the whole mark is switched off, which hides
        // the caption along with it.
        Image mark = Add<Image>(Obj(name, row));
        Label("Text", mark.gameObject, "chosen");
        mark.gameObject.SetActive(false);
        return mark;
    }

    // The sets of the current language; a row's set button opens the dialog, accepting makes it active.
    static GameObject SetsWindow(GameObject parent)
    {
        GameObject go = Window(parent, "WindowSets");
        ManageSets sets = Add<ManageSets>(go);
        sets.elemList = new List<ElementSets>(); // a serialized list: Unity's loader gives it empty
        sets.parentSets = Obj("SetRows", go);
        sets.lineSplits = EngineHost.Prefab("LineSplit");

        GameObject row = EngineHost.Prefab("RowSet");
        ElementSets set = Add<ElementSets>(row);
        // Two sprites for the set button's states, each on its own 4×4 texture rather than one
        // shared sprite.
        set.sprChecked = new[] { Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), new Vector2(0.5f, 0.5f)),
            Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), new Vector2(0.5f, 0.5f)) };
        set.titleSets = Label("Title", row);
        set.questionSets = Label("Questions", row);
        set.language = Label("Language", row);
        set.btnSet = Btn("ButtonSet", row, null);
        Add<Image>(set.btnSet.gameObject);
        set.btnDelete = Btn("ButtonDelete", row, null);
        Add<Image>(set.btnDelete.gameObject);
        set.colorDelete = new[] { Color.red, new Color(0.5f, 0.5f, 0.5f) };
        sets.lineSets = row;

        // One dialog serves all rows; its accept and cancel buttons get no action here, and it
        // starts hidden.
        sets.dialogPanel = Obj("DialogSets", go);
        sets.dialogAccept = Btn("DialogAccept", sets.dialogPanel, null);
        sets.dialogCancel = Btn("DialogCancel", sets.dialogPanel, null);
        sets.dialogPanel.SetActive(false);
        return go;
    }

    static GameObject Info(GameObject parent)
    {
        GameObject go = Window(parent, "WindowInfo");
        ManageInfo info = Add<ManageInfo>(go);
        Btn("ButtonEmail", go, info.SendEmail);
        Btn("ButtonRateUs", go, info.RateUs);
        // GoToURL takes a link index: 1 to 4 for the social buttons in creation order, and 0 for
        // the site button, which is created last.
        Btn("ButtonGooglePlus", go, () => info.GoToURL(1));
        Btn("ButtonTwitter", go, () => info.GoToURL(2));
        Btn("ButtonFacebook", go, () => info.GoToURL(3));
        Btn("ButtonVk", go, () => info.GoToURL(4));
        Btn("ButtonSite", go, () => info.GoToURL(0));
        return go;
    }

    // Without a network (or until the page is up): the default set and, when one is active, the custom set.
    static GameObject Offline(GameObject parent)
    {
        // Made with Obj, not Window, so unlike the three windows this panel starts active.
        GameObject go = Obj("PanelOffline", parent);
        ShowOfflineUserCustom offline = Add<ShowOfflineUserCustom>(go);
        GameObject one = Obj("SetOne", go);
        // Set one gets a fixed caption; set two gets none here.
        offline.titleSetsOne = Label("TitleSetOne", one, "Forest Quest");
        offline.checkedOne = Obj("CheckedOne", one);
        offline.unCheckedOne = Obj("UncheckedOne", one);
        // In both sets the checked marker starts hidden and the unchecked one visible.
        offline.checkedOne.SetActive(false);
        offline.PanelTwo = Obj("SetTwo", go);
        offline.titleSetsTwo = Label("TitleSetTwo", offline.PanelTwo);
        offline.checkedTwo = Obj("CheckedTwo", offline.PanelTwo);
        offline.unCheckedTwo = Obj("UncheckedTwo", offline.PanelTwo);
        offline.checkedTwo.SetActive(false);
        // Retry calls LoadParentMenu on an OfflineMode that is added to this panel in the same
        // expression; the home button calls CloseAll.
        Btn("OfflineRetry", go, Add<OfflineMode>(go).LoadParentMenu);
        Btn("OfflineHome", go, offline.CloseAll);
        return go;
    }
}
