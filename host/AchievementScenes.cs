using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static SceneKit;

// Builds the additive scenes SingleAchievement (a new achievement), LevelGot (a new level), Achievements
// (every stored player's plates) and Enciclopedia (the animal chapters), each closed by its own button.
public static class AchievementScenes
{
    static Sprite blank;

    public static void BuildSingleAchievement()
    {
        GameObject root = Root("SingleAchievement");
        ShowSingleAchievement show = Add<ShowSingleAchievement>(root);
        // The panel holds what the reveal shows in turn: name, congratulations, the medal, the mark, the text.
        show.panelAchievements = Img("PanelAchievements", root);
        GameObject panel = show.panelAchievements.gameObject;
        show.playerName = Label("PlayerName", panel);
        show.congratsText = Label("CongratsText", panel);
        show.youGotText = Label("YouGotText", panel, "You got an achievement!");
        show.medals = AchievementsUI.achievementNames.Select((key, i) => Img("Medal" + i, panel).gameObject).ToArray();
        show.greenMark = Img("GreenMark", panel).gameObject;
        show.achievementText = Label("AchievementText", panel);
        Btn("AchievementOkButton", panel, show.CloseAll);
    }

    public static void BuildLevelGot()
    {
        GameObject root = Root("LevelGot");
        GotLevelUI level = Add<GotLevelUI>(root);
        level.congratsText = Label("CongratsText", root);
        level.playerName = Label("PlayerName", root);
        level.stars = Stars(root);
        level.levelName = Label("LevelName", root);
        Btn("LevelOkButton", root, level.CloseAll);
    }

    public static void BuildAchievements()
    {
        GameObject root = Root("Achievements");
        AchievementsUI ui = Add<AchievementsUI>(root);
        ui.arrSingleUI = new List<SingleAchievementUI>();
        ui.description = Label("Description", root);
        Btn("AchievementsCloseButton", root, ui.CloseAll);

        // One row a player: AchievementsUI fills this one and clones it beside itself for the others.
        GameObject row = Obj("PlayerRow", Obj("List", root));
        SingleAchievementUI single = ui.singleUI = Add<SingleAchievementUI>(row);
        single.playerNumber = Label("PlayerNumber", row);
        single.playerName = Label("PlayerName", row);
        single.stars = Stars(row);
        single.levelName = Label("LevelName", row);
        single.achivementElements = new List<AchievementElement>();
        // A plate an achievement, named by its text key: its icon first, then its selection mark. A tap
        // clears every mark, marks this plate and shows its description.
        GameObject plates = Obj("Plates", row);
        single.achivementPlates = AchievementsUI.achievementNames.Select((key, id) =>
        {
            Image plate = Img(key, plates);
            Img("Icon", plate.gameObject);
            GameObject mark = Img("Mark", plate.gameObject).gameObject;
            mark.SetActive(false);
            Add<AchievementElement>(plate.gameObject).activeObject = mark;
            Button button = Add<Button>(plate.gameObject);
            button.onClick.AddListener(ui.hideAllAchievement);
            button.onClick.AddListener(mark.Show);
            button.onClick.AddListener(() => ui.ShowDescription(id));
            return plate;
        }).ToArray();
    }

    public static void BuildEnciclopedia()
    {
        GameObject root = Root("Enciclopedia");
        EnciclopediaUI ui = Add<EnciclopediaUI>(root);
        ui.listPanel = Obj("ListPanel", root);
        ui.listHolder = Obj("ListHolder", ui.listPanel).transform;
        Btn("EnciclopediaCloseButton", root, ui.CloseAll);

        // The list row EnciclopediaUI copies a chapter, its button wired there.
        ui.listPanelElement = EngineHost.Prefab("ListElement");
        Add<Button>(ui.listPanelElement);
        ListPanelElement element = Add<ListPanelElement>(ui.listPanelElement);
        element.mainPic = Add<RawImage>(Obj("Picture", ui.listPanelElement));
        element.mainText = Label("Name", ui.listPanelElement);

        ui.infoPanel = Obj("InfoPanel", root);
        InsideInfoUI info = Add<InsideInfoUI>(ui.infoPanel);
        info.photo = Add<RawImage>(Obj("Photo", ui.infoPanel));
        info.nameText = Label("Name", ui.infoPanel);
        info.ageText = Label("Age", ui.infoPanel);
        info.sizeText = Label("Size", ui.infoPanel);
        info.weightText = Label("Weight", ui.infoPanel);
        info.habitatText = Label("Habitat", ui.infoPanel);
        info.foodText = Label("Food", ui.infoPanel);
        info.descriptionText = Label("Description", ui.infoPanel);
        // The units switch: metric, or inches and pounds.
        Btn("UnitsButton", root, () => { StateManager.instance.isMetric = !StateManager.instance.isMetric; ui.ReloadInfoPanel(); });
    }

    static GameObject Root(string name)
    {
        blank = Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), new Vector2(0.5f, 0.5f));
        GameObject root = Obj(name);
        Add<Canvas>(root);
        return root;
    }

    static Image Img(string name, GameObject parent)
    {
        Image image = Add<Image>(Obj(name, parent));
        image.sprite = blank;
        return image;
    }

    static GameObject[] Stars(GameObject parent)
    {
        return Enumerable.Range(0, 5).Select(i => Img("Star" + i, parent).gameObject).ToArray();
    }

    // The plate's persistent call GameObject.SetActive(true) on its mark: bound to the mark itself, so a
    // copied row's plate marks its own copy.
    static void Show(this GameObject mark)
    {
        mark.SetActive(true);
    }
}
