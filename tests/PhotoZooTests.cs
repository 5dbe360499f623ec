using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

public class PhotoZooTests
{
    CommandRunner run;

    // Ann and Bob, two humans, on the given line; the game waits for Ann's first throw.
    GameManager NewGame(string line)
    {
        run = Play.NewGame(line: line);
        GameManager gm = Until(run, g => g.introPanel.activeSelf);
        Run(run, "click IntroOkButton");
        return gm;
    }

    // Types a move once the die spins for that player.
    void Move(int player, int steps)
    {
        Until(run, g => g.currentPlayer == g.players[player] && DieSpins(g));
        Run(run, "click MoveField", "type MoveField +" + steps);
    }

    [Fact]
    public void APhotoTakenOnATargetCellGoesIntoTheAlbum()
    {
        GameManager gm = NewGame("ButtonExplorer");
        Player ann = gm.players[0];
        Move(0, 9);
        // The bear's cell: the camera turns to its target, the blur runs, then the shutter shows.
        Until(run, g => GameObject.Find("ShutterButton") != null);
        Assert.True(Camera.main.GetComponent<PhotoControl>().enabled);
        Assert.False(gm.uiManager.overlayCanvas.activeSelf);
        run.Execute("click ShutterButton");
        // The picture flies to the album button; Ann opens her album before the turn passes.
        Until(run, g => g.uiManager.inGamePlayersPanel.innerPlates[0].albumNumber.text == "1");
        PhotoCard photo = Assert.Single(ann.album.photocards);
        Assert.Equal(PhotoCard.ImageContent.Bear, photo.imagecontent);
        Assert.DoesNotContain(photo.imageTexture, gm.uiManager.defaultPhotos);
        Run(run, "click Plate0/AlbumButton", "click Bear");
        Assert.Same(photo.imageTexture, gm.uiManager.photoalbum.singlePhoto[1].texture);
        Assert.Null(gm.uiManager.photoalbum.singlePhoto[0].texture);
        Assert.Equal(FontStyle.Bold, GameObject.Find("Bear/Name").GetComponent<Text>().fontStyle);
        run.Execute("click AlbumCloseButton");
        Until(run, g => g.currentPlayer != ann);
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
        Move(0, 33);
        Until(run, g => g.uiManager.panelChance.gameObject.activeSelf);
        Assert.True(ann.achievement.gotAchievements[(int)AchievementManager.AchiementsType.AlbumBeforeZoo]);
        run.Execute("click ChancePanel");
        Until(run, g => album.clickBlocker.gameObject.activeInHierarchy);
        RawImage slot = album.glitch.transform.parent.GetComponent<RawImage>();
        Assert.Equal(6, ann.album.photocards.Count);
        Assert.NotNull(slot.texture);
        // A tap on the close button lands on the blocker drawn over the album.
        Run(run, "click AlbumCloseButton", "wait 0.5");
        Assert.True(album.glitch.gameObject.activeInHierarchy && album.glitch.color.a < 1);
        Assert.Null(slot.texture);
        run.Execute("wait 1");
        Assert.False(album.glitch.gameObject.activeSelf);
        Assert.Equal("6", gm.uiManager.inGamePlayersPanel.innerPlates[0].albumNumber.text);
        run.Execute("click AlbumCloseButton");
        Until(run, g => g.currentPlayer == g.players[1]);
    }

    [Fact]
    public void APhotoCellOfTheRescuerLineShowsAFactAndItsCloseButtonPassesTheTurn()
    {
        GameManager gm = NewGame("ButtonRescuer");
        Move(0, 9);
        Until(run, g => g.uiManager.factHolder.activeSelf);
        string fact = GameObject.Find("FactText").GetComponent<Text>().text;
        Assert.Contains(fact, LocaleManager.instance.enciclopedia.infoChapters.Single(c => c.id == "bear").facts);
        run.Execute("click FactCloseButton");
        Until(run, g => g.currentPlayer == g.players[1]);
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
        Move(0, 25);
        Until(run, g => GameObject.Find("ZooEnterButton") != null);
        run.Execute("click ZooEnterButton");
        // Both ways are shown, then her album and the choice: the wolf ahead, a chance card behind.
        Until(run, g => g.uiManager.panelZoo.gameObject.activeSelf);
        Assert.Equal(100, ann.waypoint.number);
        Assert.True(gm.uiManager.photoalbum.gameObject.activeSelf);
        Assert.Equal((int)PhotoCard.ImageContent.Wolf, gm.uiManager.panelZoo.leftAnimalId);
        Assert.Equal(-1, gm.uiManager.panelZoo.rightAnimalId);
        run.Execute("click ZooLeftButton");
        // The wolf completes the album, which opens once.
        Until(run, g => g.uiManager.photoalbum.gameObject.activeSelf);
        Assert.Equal(101, ann.waypoint.number);
        Assert.True(ann.zooShown);
        run.Execute("click AlbumCloseButton");
        Move(1, 8);
        // With a full album Ann walks to the park exit and on along the main line.
        Move(0, 9);
        Until(run, g => g.currentPlayer == g.players[1] && ann.waypoint.number < 100);
        Assert.Equal(29, ann.waypoint.number);
    }
}
