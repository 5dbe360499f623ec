using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static WayPoint.BonusType;
using static Play;

// Chance cards, bonus cells with the backpack, and the cat in the sack.
public class ChanceBonusCatTests
{
    CommandRunner run;
    GameManager gm;
    Player ann, bob;

    // Ann and Bob start a game; Ann, put on cell `from` with the given stickers, types a move of `steps`.
    void AnnMoves(int from, int steps, params WayPoint.BonusType[] stickers)
    {
        NewGame("ButtonExplorer", from, steps, stickers);
    }

    void NewGame(string line, int from, int steps, params WayPoint.BonusType[] stickers)
    {
        run = Play.NewGame(line: line);
        gm = Until(run, g => g.introPanel.activeSelf);
        ann = gm.players[0];
        bob = gm.players[1];
        ann.waypoint = gm.field.wayPoints[from];
        ann.backpack.stickers.AddRange(stickers);
        Run(run, "click IntroOkButton");
        Until(run, DieSpins);
        if (steps > 0)
            Run(run, "click MoveField", "type MoveField +" + steps);
    }

    // Taps every chance card on the way until the turn is over.
    void PlayOut()
    {
        Until(run, g => { if (g.uiManager.panelChance.gameObject.activeSelf) run.Execute("click ChancePanel"); return DieSpins(g); });
    }

    [Fact]
    public void AChanceCardShowsItsCellAndItsTapRunsTheEffect()
    {
        AnnMoves(0, 2);
        Until(run, g => g.uiManager.panelChance.gameObject.activeSelf);
        Assert.Contains("ChancePanel/ChanceText: A friendly squirrel gives you a sticker for your backpack!", run.Show());
        Assert.Same(gm.field.pl.frontCardsSprites[2].GetComponent<SpriteRenderer>().sprite, gm.uiManager.panelChance.chancePic.sprite);
        InnerPlate plate = gm.uiManager.inGamePlayersPanel.innerPlates[0];
        Run(run, "click ChancePanel");
        // The sticker flies into Ann's backpack: the plate's count goes up with a pulse, then the turn passes.
        Until(run, g => plate.backSackButton.transform.localScale.x > 1);
        Assert.Equal("1", plate.backSackNumber.text);
        Until(run, DieSpins);
        Assert.Same(bob, gm.currentPlayer);
        Assert.Single(ann.backpack.stickers);
    }

    // The cell 2 gift offers the stickers the next bonus cells need (compass, torch) but not one Ann holds.
    [Fact]
    public void AGiftSkipsTheStickersAlreadyHeld()
    {
        AnnMoves(0, 2, Compass);
        PlayOut();
        Assert.Equal(new[] { Compass, Torch }, ann.backpack.stickers.ToArray());
    }

    [Theory]
    [InlineData(14, 12, 0, 1)]   // back three, onto the nap card of 12
    [InlineData(34, 35, 35, 1)]  // all explorers come to Ann's tree
    [InlineData(37, 38, 0, 0)]   // a bonus move: Ann throws again
    [InlineData(38, 39, 0, 1)]   // the exchange only ends the turn
    public void ChanceCardsMoveTheTokensOrTheTurn(int from, int annCell, int bobCell, int next)
    {
        AnnMoves(from, 1);
        PlayOut();
        Assert.Equal(annCell, ann.waypoint.number);
        Assert.Equal(bobCell, bob.waypoint.number);
        Assert.Same(gm.players[next], gm.currentPlayer);
        Assert.Equal(annCell == 12 ? Player.CurrentState.Sleeping : Player.CurrentState.Waiting, ann.state);
    }

    // The magpie's card takes one of Ann's two nets; the plate counts what is left (a lost photo: PhotoZooTests).
    [Fact]
    public void AChanceCardTakesAStickerAway()
    {
        AnnMoves(29, 1, Net, Net);
        PlayOut();
        Assert.Equal(Net, Assert.Single(ann.backpack.stickers));
        Assert.Equal("1", gm.uiManager.inGamePlayersPanel.innerPlates[0].backSackNumber.text);
        Assert.Same(bob, gm.currentPlayer);
    }

    [Fact]
    public void ABonusCellWithTheNeededStickerSpendsItAndRunsTheAction()
    {
        AnnMoves(0, 4, Compass);
        Until(run, g => g.uiManager.bonusActionPanel.gameObject.activeSelf);
        Assert.Contains("BonusPanel/BonusText: The path splits into many trails. Use your compass and move one cell forward!", run.Show());
        // The backpack opens beside the card with the compass marked green.
        Assert.True(gm.uiManager.backpack.innerStickers[0].circleGreen.gameObject.activeInHierarchy);
        Run(run, "click BonusPanel");
        Assert.Empty(ann.backpack.stickers);
        Until(run, g => g.uiManager.cat.gameObject.activeSelf);
        Assert.Equal(5, ann.waypoint.number);
    }

    [Fact]
    public void WithoutTheStickerTheCardFlipsToThePenaltyAndASecondTapAppliesIt()
    {
        AnnMoves(0, 4);
        Until(run, g => g.uiManager.bonusActionPanel.gameObject.activeSelf);
        Assert.True(gm.uiManager.backpack.innerStickers[0].circleRed.gameObject.activeInHierarchy);
        Run(run, "click BonusPanel");
        Assert.Contains("BonusPanel/BonusText: Without a compass you get lost. Go back one cell.", run.Show());
        Run(run, "click BonusPanel");   // not heard while the card flips
        Assert.True(gm.uiManager.bonusActionPanel.gameObject.activeSelf);
        // The card's height bounces down to nothing and back as it flips.
        run.Execute("wait 0.2");
        Assert.True(Lowest(run, 10, () => gm.uiManager.bonusActionPanel.transform.localScale.y) < 0.3f);
        Run(run, "wait 1", "click BonusPanel");
        Until(run, DieSpins);
        Assert.Equal(3, ann.waypoint.number);
        Assert.Same(bob, gm.currentPlayer);
    }

    [Theory]
    [InlineData(14, Player.CurrentState.MovingBack)]   // turn back
    [InlineData(10, Player.CurrentState.Sleeping)]
    public void PenaltiesThatChangeThePlayersState(int cell, Player.CurrentState state)
    {
        AnnMoves(cell - 1, 1);
        Until(run, g => g.uiManager.bonusActionPanel.gameObject.activeSelf);
        Run(run, "click BonusPanel", "wait 1", "click BonusPanel");
        Until(run, DieSpins);
        Assert.Equal(state, ann.state);
        Assert.Equal(cell, ann.waypoint.number);
    }

    [Theory]
    [InlineData(14, MagGlass, 19)]   // the ladder (sailing across, on 21, runs the same code)
    [InlineData(31, Net, 34)]        // three forward
    public void BonusActionsMoveTheToken(int cell, WayPoint.BonusType sticker, int end)
    {
        AnnMoves(cell - 1, 1, sticker);
        Until(run, g => g.uiManager.bonusActionPanel.gameObject.activeSelf);
        Run(run, "click BonusPanel");
        Until(run, g => ann.waypoint.number == end && (g.uiManager.panelChance.gameObject.activeSelf || g.uiManager.card.gameObject.activeSelf));
        Assert.Empty(ann.backpack.stickers);
    }

    // In the open backpack a tap on the green-marked sticker spends it as the card does: the torch opens the side path.
    [Fact]
    public void TappingTheMarkedStickerSpendsItLikeTheCard()
    {
        AnnMoves(9, 1, Torch, Torch);
        Until(run, g => g.uiManager.bonusActionPanel.gameObject.activeSelf);
        Run(run, "click Sticker(Clone)#3");
        Until(run, DieSpins);
        Assert.Equal(Torch, Assert.Single(ann.backpack.stickers));
        Assert.Equal(Player.CurrentState.MovingLeft, ann.state);
        Assert.Same(bob, gm.currentPlayer);
    }

    [Fact]
    public void ThePlateOpensTheBackpackWithCountsAndDescriptionsAndClosingItEarnsTheAchievement()
    {
        AnnMoves(0, 0, Compass, Compass, Net);
        Run(run, "click Plate0/BackpackButton");
        BackPackUI pack = gm.uiManager.backpack;
        Assert.Equal(new[] { "2", "1" }, pack.innerStickers.Where(s => s.indexImage.activeSelf).Select(s => s.indexNumber.text));
        Run(run, "click Sticker(Clone)#7");
        Assert.Contains("Sticker(Clone)/Description/Text: Catches butterflies without hurting them.", run.Show());
        Run(run, "click Sticker(Clone)#7");
        Assert.False(pack.innerStickers[6].descriptionPanel.activeSelf);
        Run(run, "click BackpackCloseButton", "wait 0.5");
        Assert.Contains("scenes: Game, SingleAchievement", run.Show());
        Assert.True(ann.achievement.gotAchievements[(int)AchievementManager.AchiementsType.Backsack]);
    }

    [Fact]
    public void ACatInTheSackDrawsThreeOutcomesAndClosingThePickedSackRunsIt()
    {
        AnnMoves(0, 5, Net);
        Until(run, g => g.uiManager.cat.gameObject.activeSelf);
        Assert.Equal(3, gm.cats.Distinct().Count());
        Assert.All(gm.cats, cat => Assert.InRange((int)cat, 1, 6));   // the main line's outcomes
        // The draw is random: it is replaced by a fixed one, laid out in the sacks as the game lays out
        // its own, so the picked sack (the middle one) takes Ann's sticker away.
        gm.cats = new List<WayPoint.CatInTheSackType> { WayPoint.CatInTheSackType.SleepOneTurn,
            WayPoint.CatInTheSackType.LooseBonus, WayPoint.CatInTheSackType.None };
        gm.uiManager.cat.PrepareCat(gm.cats.ToArray());
        Run(run, "wait 1", "click Sack1", "wait 2");
        WayPoint.CatInTheSackType picked = gm.cats[1];
        Assert.Contains("Sack1/Text: " + Locale.GetLocalizedDialog("Cat in sack penalty " + ((int)picked + 1)), run.Show());
        // A second sack is not picked once one has flipped.
        Run(run, "click Sack0", "wait 2", "click CatCloseButton");
        Until(run, DieSpins);
        Assert.Empty(ann.backpack.stickers);
    }

    // The rescuer line's sacks also hold nuts and steps forward.
    [Theory]
    [InlineData(WayPoint.CatInTheSackType.Get2Nuts, 5, 2)]
    [InlineData(WayPoint.CatInTheSackType.BonusMoveForward3Nut, 8, 0)]
    public void RescuerSacksGiveNutsOrStepsForward(WayPoint.CatInTheSackType cat, int cell, int nuts)
    {
        NewGame("ButtonRescuer", 0, 5);
        Until(run, g => g.uiManager.cat.gameObject.activeSelf);
        Assert.All(gm.cats, c => Assert.Contains((int)c, new[] { 1, 2, 6, 7, 8, 11, 12 }));
        gm.cats[0] = cat;
        Run(run, "click Sack0", "wait 2", "click CatCloseButton");
        Until(run, DieSpins);
        Assert.Equal(cell, ann.waypoint.number);
        Assert.Equal(nuts, ann.backpack.stickers.Count);
    }
}
