using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PhotoZooTests
{
    readonly CommandRunner run = new CommandRunner(TextWriter.Null);

    void Run(params string[] commands)
    {
        foreach (string command in commands)
            run.Execute(command);
    }

    // Frames until done; an achievement on the way is tapped away, as a player does.
    void Until(Func<bool> done)
    {
        for (int i = 0; i < 900 && !done(); i++)
        {
            foreach (string ok in new[] { "AchievementOkButton", "LevelOkButton" })
                if (GameObject.Find(ok) != null)
                    run.Execute("click " + ok);
            run.Execute("wait 0.1");
        }
        Assert.True(done());
    }

    // Ann and Bob, two humans, on the given line; the game waits for Ann's first throw.
    GameManager NewGame(string line)
    {
        LaunchTests.Launch(LaunchTests.NewDir());
        LaunchTests.ShowAtMenu(run);
        Run("click ButtonPlay", "click ButtonNewGame", "click " + line, "click Players2",
            "type Name1 Ann", "type Name2 Bob", "click ButtonStart");
        Until(() => GameManager.isActive && GameManager.instance.introPanel.activeSelf);
        Run("click IntroOkButton");
        return GameManager.instance;
    }

    // Types a move once the die spins for that player.
    void Move(GameManager gm, int player, int steps)
    {
        Until(() => gm.currentPlayer == gm.players[player] && gm.cubeGenerator.gameObject.activeInHierarchy
            && gm.cubeGenerator.GetComponent<Collider>().enabled);
        Run("click MoveField", "type MoveField +" + steps);
    }

    [Fact]
    public void APhotoTakenOnATargetCellGoesIntoTheAlbum()
    {
        GameManager gm = NewGame("ButtonExplorer");
        Player ann = gm.players[0];
        Move(gm, 0, 9);
        // The bear's cell: the camera turns to its target, the blur runs, then the shutter shows.
        Until(() => GameObject.Find("ShutterButton") != null);
        Assert.True(Camera.main.GetComponent<PhotoControl>().enabled);
        Assert.False(gm.uiManager.overlayCanvas.activeSelf);
        run.Execute("click ShutterButton");
        // The picture flies to the album button; Ann opens her album before the turn passes.
        Until(() => gm.uiManager.inGamePlayersPanel.innerPlates[0].albumNumber.text == "1");
        PhotoCard photo = Assert.Single(ann.album.photocards);
        Assert.Equal(PhotoCard.ImageContent.Bear, photo.imagecontent);
        Assert.DoesNotContain(photo.imageTexture, gm.uiManager.defaultPhotos);
        Run("click Plate0/AlbumButton", "click Bear");
        Assert.Same(photo.imageTexture, gm.uiManager.photoalbum.singlePhoto[1].texture);
        Assert.Null(gm.uiManager.photoalbum.singlePhoto[0].texture);
        Assert.Equal(FontStyle.Bold, GameObject.Find("Bear/Name").GetComponent<Text>().fontStyle);
        run.Execute("click AlbumCloseButton");
        Until(() => gm.currentPlayer != ann);
        Assert.True(gm.uiManager.overlayCanvas.activeSelf);
        Assert.False(Camera.main.GetComponent<PhotoControl>().enabled);
        Assert.Equal(1, ann.achievement.photoCount);
        Assert.True(ann.achievement.gotAchievements[(int)AchievementManager.AchiementsType.Album]);
    }

    [Fact]
    public void ALostPhotoFadesUnderTheGlitchAndClosingTheAlbumPassesTheTurn()
    {
        GameManager gm = NewGame("ButtonExplorer");
        Player ann = gm.players[0];
        PhotoAlbumUI album = gm.uiManager.photoalbum;
        foreach (PhotoCard.ImageContent animal in Enum.GetValues(typeof(PhotoCard.ImageContent)))
            ann.album.AddPhoto(null, animal);
        // A full album passes the zoo (an achievement) to the chance card that takes a photo.
        Move(gm, 0, 33);
        Until(() => gm.uiManager.panelChance.gameObject.activeSelf);
        Assert.True(ann.achievement.gotAchievements[(int)AchievementManager.AchiementsType.AlbumBeforeZoo]);
        run.Execute("click ChancePanel");
        Until(() => album.clickBlocker.gameObject.activeInHierarchy);
        RawImage slot = album.glitch.transform.parent.GetComponent<RawImage>();
        Assert.Equal(6, ann.album.photocards.Count);
        Assert.NotNull(slot.texture);
        Run("click ClickBlocker", "wait 0.5");
        Assert.True(album.glitch.gameObject.activeInHierarchy && album.glitch.color.a < 1);
        Assert.Null(slot.texture);
        run.Execute("wait 1");
        Assert.False(album.glitch.gameObject.activeSelf);
        Assert.Equal("6", gm.uiManager.inGamePlayersPanel.innerPlates[0].albumNumber.text);
        run.Execute("click AlbumCloseButton");
        Until(() => gm.currentPlayer == gm.players[1]);
    }

    [Fact]
    public void APhotoCellOfTheRescuerLineShowsAFactAndItsCloseButtonPassesTheTurn()
    {
        GameManager gm = NewGame("ButtonRescuer");
        Move(gm, 0, 9);
        Until(() => gm.uiManager.factHolder.activeSelf);
        string fact = GameObject.Find("FactText").GetComponent<Text>().text;
        Assert.Contains(fact, LocaleManager.instance.enciclopedia.infoChapters.Single(c => c.id == "bear").facts);
        run.Execute("click FactCloseButton");
        Until(() => gm.currentPlayer == gm.players[1]);
        Assert.False(gm.uiManager.factHolder.activeSelf);
    }

    [Fact]
    public void AnIncompleteAlbumLeadsIntoTheZooAndAFullOneOutByTheParkExit()
    {
        GameManager gm = NewGame("ButtonExplorer");
        Player ann = gm.players[0];
        // Ann has every photo but the wolf's.
        foreach (PhotoCard.ImageContent animal in Enum.GetValues(typeof(PhotoCard.ImageContent)))
            if (animal != PhotoCard.ImageContent.Wolf)
                ann.album.AddPhoto(null, animal);
        Move(gm, 0, 25);
        Until(() => GameObject.Find("ZooEnterButton") != null);
        run.Execute("click ZooEnterButton");
        // Both ways are shown, then her album and the choice: the wolf ahead, a chance card behind.
        Until(() => gm.uiManager.panelZoo.gameObject.activeSelf);
        Assert.Equal(100, ann.waypoint.number);
        Assert.True(gm.uiManager.photoalbum.gameObject.activeSelf);
        Assert.Equal((int)PhotoCard.ImageContent.Wolf, gm.uiManager.panelZoo.leftAnimalId);
        Assert.Equal(-1, gm.uiManager.panelZoo.rightAnimalId);
        run.Execute("click ZooLeftButton");
        // The wolf completes the album, which opens once.
        Until(() => gm.uiManager.photoalbum.gameObject.activeSelf);
        Assert.Equal(101, ann.waypoint.number);
        Assert.True(ann.zooShown);
        run.Execute("click AlbumCloseButton");
        Move(gm, 1, 8);
        // With a full album Ann walks to the park exit and on along the main line.
        Move(gm, 0, 9);
        Until(() => gm.currentPlayer == gm.players[1] && ann.waypoint.number < 100);
        Assert.Equal(29, ann.waypoint.number);
    }
}
