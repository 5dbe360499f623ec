/*
 * Builds the Game scene's interface under one UIManager: three canvases (in-game, overlay, photo),
 * the players' plates, the turn banner, the settings menu, the question, cat, chance and bonus
 * cards, the backpack, the album, and the zoo and winner panels. Each button's onClick is wired to
 * a handler on GameManager, UIManager, CameraControl or BonusActionManager. Build calls BuildUI
 * after it has made the managers, the camera and the shared blank sprite, then stores the returned
 * UIManager and adds the bot blockers to two of its canvases. Small helpers (Img, Panel, Card,
 * Readme, Answer, Plates) build the shapes that recur.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using static SceneKit;

// The Game scene's interface: UIManager and every panel it holds, each button wired to its handler.
public static partial class GameScene
{
    /// <summary>
    /// gm.camControl, gm.chanceManager and a BonusActionManager on the GameManager's object are all
    /// read while buttons are wired, so Build must create them before calling this.
    /// </summary>
    static UIManager BuildUI(GameManager gm)
    {
        UIManager ui = Add<UIManager>(Obj("UIManager"));
        // GameManager holds no field for the BonusActionManager here, so it is fetched as a
        // component of the same object.
        BonusActionManager bam = gm.GetComponent<BonusActionManager>();
        CameraControl cc = gm.camControl;
        ui.uiCamera = Add<Camera>(Obj("UICamera"));
        ui.uiCamera.transform.position = new Vector3(0, 0, -100);
        GameObject game = ui.inGameCanvas = Obj("InGameCanvas");
        GameObject over = ui.overlayCanvas = Obj("OverlayCanvas");
        GameObject photo = Obj("PhotoCanvas");
        // Only the in-game and overlay canvases are stored on the UIManager; the photo canvas is
        // reached through the CameraControl frames placed on it further down.
        foreach (GameObject canvas in new[] { game, over, photo })
            Add<Canvas>(canvas);
        ui.cardColors = Enumerable.Repeat(Color.white, 5).ToList();
        // Arrays sized by an enum's value count, such as bonusSprites for BonusType and
        // defaultPhotos for ImageContent, give every value of that enum one slot.
        ui.bonusSprites = Enumerable.Repeat(blank, Enum.GetValues(typeof(WayPoint.BonusType)).Length).ToArray();
        ui.defaultPhotos = Enumerable.Range(0, Enum.GetValues(typeof(PhotoCard.ImageContent)).Length).Select(i => new Texture2D(512, 384)).ToArray();
        // chancePics and bonusActionAnimations are left empty.
        ui.chancePics = new Sprite[0];
        ui.bonusActionAnimations = new GameObject[0];

        // Board interface: the players' plates, the turn banner, the camera buttons, the typed move.
        ui.playerName = Label("PlayerName", game);
        ui.cubePanel = Obj("CubePanel", game);
        ui.cubeText = Label("CubeText", ui.cubePanel);
        ui.moveButton = Btn("MoveButton", game, null);
        // The move button is built with no handler and starts hidden.
        Hidden(ui.moveButton.gameObject);
        InGamePlayersPanel players = ui.inGamePlayersPanel = Add<InGamePlayersPanel>(Obj("PlayersPanel", game));
        players.heads = new GameObject[0];
        players.fisrtPlates = Plates(players.gameObject, ui);
        // The two plate sets, one per line, share the panel and the names Plate0 to Plate3.
        players.secondPlates = Plates(players.gameObject, ui);
        foreach (InnerPlate plate in players.secondPlates)
            Hidden(plate.albumButton.gameObject);   // the second line has no album
        // innerPlates starts as four empty slots.
        players.innerPlates = new InnerPlate[4];
        // The whole banner is a button that calls HideTurn; the panel, decoration and name are its
        // children.
        GameObject turn = Btn("TurnBanner", game, ui.HideTurn).gameObject;
        Add<CanvasGroup>(turn);
        ui.PlayerTurnPanel = Img("PlayerTurnPanel", turn);
        ui.PlayerTurnDecoration = Img("PlayerTurnDecoration", turn);
        ui.PlayerTurnName = Label("PlayerTurnName", turn);
        // The indicator gets one pile object for each card kind: question, chance, bonus, photo
        // and cat.
        CardIndicator indicator = ui.cardIndicator = Add<CardIndicator>(Obj("CardIndicator", game));
        indicator.spriteIndicator = Img("Sprite", indicator.gameObject);
        indicator.uiCamera = ui.uiCamera;
        indicator.questionTransform = Obj("QuestionPile", game);
        indicator.chanceTransform = Obj("ChancePile", game);
        indicator.bonusTransform = Obj("BonusPile", game);
        indicator.photoTransform = Obj("PhotoPile", game);
        indicator.catTransform = Obj("CatPile", game);
        // The same zoom button is also handed to the settings menu as its zoomButton.
        ui.dockCamButton = Btn("ZoomButton", game, cc.DockCam);
        Add<Image>(ui.dockCamButton.gameObject);
        Btn("BinocularButton", game, () => cc.InitBinocular(true));
        // The typed text is not passed on; the listener only calls MoveToTheCell.
        Add<InputField>(Obj("MoveField", game)).onEndEdit.AddListener(text => gm.MoveToTheCell());
        GameObject holder = Hidden(Obj("PhotoHolder", game));
        Add<CanvasGroup>(holder);
        ui.singlePhoto = Add<RawImage>(Obj("SinglePhoto", holder));
        ui.singleBonus = Img("SingleBonus", game);
        Add<CanvasGroup>(ui.singleBonus.gameObject);
        BonusChild bonusChild = Add<BonusChild>(ui.singleBonus.gameObject);
        bonusChild.bonusImage = Img("BonusImage", ui.singleBonus.gameObject);
        bonusChild.bonusName = Label("BonusName", ui.singleBonus.gameObject);
        Hidden(ui.singleBonus.gameObject);

        // Settings: the settings button opens home, sound, achievements and encyclopedia.
        Button settings = Btn("SettingsButton", over, null);
        // A tap on the settings button runs SwitchButtons; its four child buttons start hidden.
        MoveChildButtons buttons = ui.buttonSettings = Add<MoveChildButtons>(settings.gameObject);
        settings.onClick.AddListener(buttons.SwitchButtons);
        buttons.zoomButton = ui.dockCamButton;
        buttons.zoomInSprite = buttons.zoomOutSprite = blank;
        buttons.homeButton = Btn("HomeButton", settings.gameObject, () => gm.GoBackToMenu(false)).gameObject;
        SwitchSound sound = Add<SwitchSound>(Img("SoundButton", settings.gameObject).gameObject);
        sound.musicOnImage = sound.musicOffImage = sound.allOffImage = blank;
        sound.gameObject.tag = "soundbutton";
        buttons.childButtons = new[] { buttons.homeButton, sound.gameObject,
            Btn("AchievementsButton", settings.gameObject, () => buttons.OpenScene("Achievements")).gameObject,
            Btn("EncyclopediaButton", settings.gameObject, () => buttons.OpenScene("Enciclopedia")).gameObject };
        foreach (GameObject child in buttons.childButtons)
            Hidden(child);
        // With no handler, the intro's OK button only hides the panel.
        gm.introPanel = Panel("IntroPanel", over, "IntroText", "Welcome to the forest!", "IntroOkButton", null);
        // The intro shows the inside panel of the chosen line.
        Add<ChooseGameStartPanel>(gm.introPanel).InsidePanels = new[] { Hidden(Obj("IntroExplorer", gm.introPanel)), Hidden(Obj("IntroRescuer", gm.introPanel)) };
        ui.panelContinue = Panel("PanelContinue", over, "ContinueText", "Leave the game?", "ResumeButton", null);
        // Leaving from here calls GoBackToMenu(true), while the settings home button calls it with
        // false.
        Btn("LeaveButton", ui.panelContinue, () => gm.GoBackToMenu(true));

        // The question card: right answer, two wrong ones (a wrong one shows the close button), read-aloud buttons.
        GameObject cardGo = Obj("CardPanel", over);
        Add<CanvasGroup>(cardGo);
        CardUI card = ui.card = Add<CardUI>(cardGo);
        card.bg = Add<RawImage>(Obj("QuestionPhoto", Obj("QuestionPhotoFrame", cardGo)));
        card.questionText = Label("QuestionText", cardGo);
        card.questionButtonSound = Readme("QuestionSound", cardGo, card.questionText, card);
        // Closing the card releases it in GameManager before the panel is hidden.
        card.closeButton = Btn("CardCloseButton", cardGo, () => { gm.ReleaseCard(); cardGo.SetActive(false); });
        GameObject answers = Obj("Answers", cardGo);
        card.okButton = Answer("RightAnswer", answers, card, () => gm.FollowTheCard(true));
        // Range(1, 2) yields 1 and 2, so the wrong answers are WrongAnswer1 and WrongAnswer2; each
        // reports a wrong answer and reveals the close button.
        card.cancelButton = Enumerable.Range(1, 2).Select(i => Answer("WrongAnswer" + i, answers, card,
            () => { gm.FollowTheCard(false); card.closeButton.gameObject.SetActive(true); })).ToArray();
        // One answer a card: the answers stay off until the next card's reveal turns its buttons on.
        foreach (Button answer in card.cancelButton.Concat(new[] { card.okButton }))
            answer.onClick.AddListener(() => card.okButton.enabled = card.cancelButton[0].enabled = card.cancelButton[1].enabled = false);
        // These lookups rely on the layout Answer builds: the first Text and RawImage found under
        // each answer, and its child named Sound.
        card.okButtonText = card.okButton.GetComponentInChildren<Text>();
        card.okButtonImage = card.okButton.GetComponentInChildren<RawImage>();
        card.okButtonSound = card.okButton.transform.Find("Sound").gameObject;
        card.cancelButtonText = card.cancelButton.Select(b => b.GetComponentInChildren<Text>()).ToArray();
        card.cancelButtonImage = card.cancelButton.Select(b => b.GetComponentInChildren<RawImage>()).ToArray();
        card.cancelButtonSound = card.cancelButton.Select(b => b.transform.Find("Sound").gameObject).ToArray();
        card.frameColors = new[] { Color.white, Color.white, Color.white };
        card.correctStripe = Img("CorrectStripe", cardGo);
        card.incorrectStripe = new[] { Img("WrongStripe1", cardGo), Img("WrongStripe2", cardGo) };
        card.unneededObjects = new GameObject[0];
        card.superQuestionImages = Obj("SuperQuestionImages", cardGo);

        // Cat in the sack: picking a sack flips it and shows the close button, which runs the outcome.
        GameObject catGo = Obj("CatPanel", over);
        Add<CanvasGroup>(catGo);
        CatUI cat = ui.cat = Add<CatUI>(catGo);
        cat.catTopText = Label("CatTopText", catGo, "Pick a sack!");
        cat.closeButton = Btn("CatCloseButton", catGo, () => { gm.ReleaseCat(); catGo.SetActive(false); });
        // Each lambda captures its own i (0, 1, 2), so a tap on Sack1 calls FollowTheCat(1).
        cat.catButton = Enumerable.Range(0, 3).Select(i => Btn("Sack" + i, catGo,
            () => { gm.FollowTheCat(i); cat.closeButton.gameObject.SetActive(true); })).ToArray();
        // One sack a cat: the sacks stay off until the next cat's reveal turns its buttons on.
        foreach (Button sack in cat.catButton)
            sack.onClick.AddListener(() => cat.catButton[0].enabled = cat.catButton[1].enabled = cat.catButton[2].enabled = false);
        // Each sack gets its own Text label and Sack image as children.
        cat.catButtonText = cat.catButton.Select(b => Label("Text", b.gameObject)).ToArray();
        cat.catImage = cat.catButton.Select(b => Img("Sack", b.gameObject)).ToArray();

        // Chance card and bonus cards; on the second line the nut choice and its penalty card.
        ui.panelChance = Card<ChancePanelUI>("ChancePanel", over, gm.chanceManager.ActivateChance);
        ui.panelChance.chancePic = Img("ChancePic", ui.panelChance.gameObject);
        ui.panelChance.message = Label("ChanceText", ui.panelChance.gameObject);
        ui.bonusActionPanel = Card<BonusActionPanelUI>("BonusPanel", over, bam.ActivateBonus);
        ui.bonusActionPanel.bonusPic = Img("BonusPic", ui.bonusActionPanel.gameObject);
        ui.bonusActionPanel.message = Label("BonusText", ui.bonusActionPanel.gameObject);
        // The nut choice panel starts hidden.
        GameObject second = Hidden(Img("SecondLineBonusPanel", over).gameObject);
        SecondLineBonusActionPanelUI nuts = ui.secondLineBonusActionPanel = Add<SecondLineBonusActionPanelUI>(second);
        nuts.UImanag = ui;
        // Giving nuts runs the bonus action and hides the panel itself; keeping them runs
        // ActivateBonus.
        nuts.leftButton = Btn("GiveNutsButton", second, () => { bam.DoBonusAction(); second.SetActive(false); });
        nuts.rightButton = Btn("KeepNutsButton", second, bam.ActivateBonus);
        nuts.leftImageName = Label("Name", nuts.leftButton.gameObject);
        nuts.leftImage = Img("Image", nuts.leftButton.gameObject);
        nuts.rightImageName = Label("Name", nuts.rightButton.gameObject);
        nuts.rightImage = Img("Image", nuts.rightButton.gameObject);
        nuts.mainText = Label("MainText", second);
        // The penalty text sits on BigButton itself: Disable() hides it before PreparePanel reads it, and Unity
        // always searches the object GetComponentInChildren is called on.
        nuts.bigButton = Label("BigButton", second).gameObject;
        nuts.middleButton = Obj("MiddleButton", second);
        nuts.panelImage = Obj("PanelImage", second);
        // The penalty card hides itself when tapped (ActivateBonus hides only the panel), so the next choice opens without it.
        nuts.ChanceUI = Card<ChancePanelUI>("PenaltyCard", second, bam.ActivateBonus);
        nuts.ChanceUI.GetComponent<Button>().onClick.AddListener(() => nuts.ChanceUI.gameObject.SetActive(false));
        nuts.ChanceUI.chancePic = Img("PenaltyPic", nuts.ChanceUI.gameObject);
        nuts.ChanceUI.message = Label("PenaltyText", nuts.ChanceUI.gameObject);

        // Backpack (sticker slots are made by BackPackUI from the sticker prefab) and album.
        BackPackUI backpack = ui.backpack = Add<BackPackUI>(Obj("Backpack", Obj("BackpackHolder", over)));
        backpack.bonusesPanel = Obj("Stickers", backpack.gameObject).transform;
        Add<HorizontalLayoutGroup>(backpack.bonusesPanel.gameObject);
        // The sticker is a prefab that BackPackUI copies into the Stickers row; its description,
        // count and circle children are built once here.
        backpack.singleBonus = Add<SingleBonusUI>(EngineHost.Prefab("Sticker"));
        SingleBonusUI sticker = backpack.singleBonus;
        sticker.bonusImage = Img("Image", sticker.gameObject);
        sticker.bonusName = Label("Name", sticker.gameObject);
        sticker.descriptionPanel = Obj("Description", sticker.gameObject);
        sticker.bonusDescription = Label("Text", sticker.descriptionPanel);
        sticker.indexImage = Obj("Count", sticker.gameObject);
        sticker.indexNumber = Label("Number", sticker.indexImage);
        sticker.circleGreen = Img("GreenCircle", sticker.gameObject);
        sticker.circleRed = Img("RedCircle", sticker.gameObject);
        Btn("BackpackCloseButton", backpack.gameObject, ui.ClosePanels);
        PhotoAlbumUI album = ui.photoalbum = Add<PhotoAlbumUI>(Hidden(Obj("PhotoAlbum", Obj("AlbumHolder", over))));
        // Enum.GetNames lists the animals in value order, so album slot n, like defaultPhotos[n],
        // belongs to the ImageContent value n.
        album.singlePhoto = Enum.GetNames(typeof(PhotoCard.ImageContent)).Select(animal =>
        {
            TurnOn slot = Add<TurnOn>(Btn(animal, album.gameObject, null).gameObject);
            // Each slot's button calls TurnOn.Select on its own slot.
            slot.GetComponent<Button>().onClick.AddListener(slot.Select);
            slot.photoName = Label("Name", slot.gameObject, animal);
            slot.photoFrame = Img("Frame", slot.gameObject);
            return Add<RawImage>(Obj("Photo", slot.gameObject));
        }).ToArray();
        album.glitch = Img("Glitch", album.gameObject);
        Hidden(album.glitch.gameObject);
        Btn("AlbumCloseButton", album.gameObject, ui.ClosePanels);
        // A lost photo: a tap on the blocker, drawn over the whole album, fades the glitch in the open album;
        // closing the album then passes the turn.
        album.clickBlocker = Img("ClickBlocker", album.gameObject);
        // The blocker hides itself before ActivateLoosePhoto runs, so further taps reach the album
        // again.
        Add<Button>(Fill(album.clickBlocker.gameObject)).onClick.AddListener(() =>
            { album.clickBlocker.gameObject.SetActive(false); ui.ActivateLoosePhoto(); });
        Hidden(album.clickBlocker.gameObject);

        // Facts, zoo panels, the winner; the photo and binocular views on a canvas of their own.
        ui.factHolder = Hidden(Obj("FactHolder", over));
        Add<RawImage>(Obj("FactPhoto", ui.factHolder));
        Label("FactText", ui.factHolder);
        // The fact holder starts hidden, and its close button calls HideFacts.
        Btn("FactCloseButton", ui.factHolder, ui.HideFacts);
        // Each zoo panel runs its UIManager handler and then hides itself; Build later moves
        // panelZooExit to the end of the overlay canvas, above the bot blockers.
        ui.panelZooEnter = Panel("PanelZooEnter", over, "ZooEnterText", "Into the zoo!", "ZooEnterButton", ui.isClosedUI);
        ui.panelZooExit = Panel("PanelZooExit", over, "ZooExitText", "Out of the zoo!", "ZooExitButton", ui.closePanelExitZoo);
        PanelZooUI zoo = ui.panelZoo = Add<PanelZooUI>(Hidden(Obj("PanelZoo", over)));
        Label("ZooText", zoo.gameObject, "Which way?");
        // ChooseSide gets true for left and false for right.
        zoo.leftButton = Btn("ZooLeftButton", zoo.gameObject, () => zoo.ChooseSide(true));
        zoo.rightButton = Btn("ZooRightButton", zoo.gameObject, () => zoo.ChooseSide(false));
        PanelWinnerUI winner = ui.panelWinner = Add<PanelWinnerUI>(Hidden(Obj("PanelWinner", over)));
        winner.playerName = Label("WinnerName", winner.gameObject);
        // Three win images, the same count as the photo booth's places and source images.
        winner.winImages = Enumerable.Range(0, 3).Select(i => Add<RawImage>(Obj("WinImage" + i, winner.gameObject))).ToArray();
        cc.photoImage = Img("PhotoFrame", photo);
        // The shutter and binocular frames are CameraControl's; BinocularCloseButton calls
        // InitBinocular(false), pairing with the BinocularButton's InitBinocular(true).
        cc.clickButton = Btn("ShutterButton", cc.photoImage.gameObject, cc.TakePhoto);
        cc.binocularImage = Img("BinocularFrame", photo);
        Btn("BinocularCloseButton", cc.binocularImage.gameObject, () => cc.InitBinocular(false));
        return ui;
    }

    /// <summary>
    /// This part's Img uses GameScene.blank, which Build sets before BuildUI, so every image made
    /// here shares one 4x4 sprite.
    /// </summary>
    static Image Img(string name, GameObject parent)
    {
        Image image = Add<Image>(Obj(name, parent));
        image.sprite = blank;
        return image;
    }

    // A hidden panel with a text and a button that closes it (after its handler, if any).
    static GameObject Panel(string name, GameObject parent, string label, string text, string button, UnityAction onClick)
    {
        GameObject panel = Hidden(Obj(name, parent));
        Label(label, panel, text);
        // The handler runs before the hide, and a null handler is skipped, so a panel given null
        // simply closes.
        Btn(button, panel, () => { onClick?.Invoke(); panel.SetActive(false); });
        return panel;
    }

    // A hidden card that is itself the button to tap.
    static T Card<T>(string name, GameObject parent, UnityAction onClick) where T : Component
    {
        // The card is made from a button, so a tap anywhere on it runs onClick; the requested
        // panel component is added last and returned.
        GameObject card = Hidden(Btn(name, parent, onClick).gameObject);
        Add<Image>(card).sprite = blank;
        return Add<T>(card);
    }

    // A read-aloud button (tagged Readme, so its click does not stop the speech): speaks its text, marks the question read.
    static GameObject Readme(string name, GameObject parent, Text text, CardUI card)
    {
        // The Text object, not its text, is captured, so a tap speaks whatever the label shows at
        // that moment, then marks the question read.
        GameObject button = Btn(name, parent, () => { AudioManager.SayFromFolder(text.text, Locale.LocaleFolder); card.SetReadOn(); }).gameObject;
        button.tag = "Readme";
        return button;
    }

    static Button Answer(string name, GameObject parent, CardUI card, UnityAction onClick)
    {
        Button answer = Btn(name, parent, onClick);
        Add<Image>(answer.gameObject);
        Add<CanvasGroup>(answer.gameObject);
        Add<ButtonElementAnswer>(answer.gameObject);
        Text text = Label("Text", answer.gameObject);
        // The answer label asks its layout for a height of 50.
        Add<LayoutElement>(text.gameObject).preferredHeight = 50;
        Add<RawImage>(Obj("Photo", answer.gameObject));
        // Each answer gets its own read-aloud button named Sound, which is what the Find("Sound")
        // lookups in BuildUI expect.
        Readme("Sound", answer.gameObject, text, card);
        return answer;
    }

    // One plate a player; both lines' sets carry the same names, and InGamePlayersPanel keeps one set.
    static InnerPlate[] Plates(GameObject panel, UIManager ui)
    {
        return Enumerable.Range(0, 4).Select(i =>
        {
            GameObject go = Obj("Plate" + i, panel);
            Add<CanvasGroup>(go);
            InnerPlate plate = Add<InnerPlate>(go);
            // playerId and the captured i are the same number, so plate 2's buttons open
            // ShowBackPack(2) and ShowPhotoAlbum(2).
            plate.playerId = i;
            plate.playerName = Label("PlayerName", go);
            plate.backSackButton = Btn("BackpackButton", go, () => ui.ShowBackPack(i));
            plate.albumButton = Btn("AlbumButton", go, () => ui.ShowPhotoAlbum(i));
            foreach (Button button in new[] { plate.backSackButton, plate.albumButton })
            {
                Add<Image>(button.gameObject);
                Add<ScaleAnimation>(button.gameObject);
            }
            plate.backSackNumber = Label("Count", plate.backSackButton.gameObject);
            plate.albumNumber = Label("Count", plate.albumButton.gameObject);
            // The five stars are plain child objects with no Image.
            plate.stars = Enumerable.Range(0, 5).Select(s => Obj("Star" + s, go)).ToArray();
            plate.levelName = Label("LevelName", go);
            return plate;
        }).ToArray();
    }
}
