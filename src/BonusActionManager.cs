/*
 * Resolves what happens when a player lands on a bonus cell: either the required sticker is spent
 * for a bonus move, or a penalty is applied. ActivateBonus is the click handler and works in two
 * clicks tracked by isSecondClick. The first click shows a message, or starts BonusAction at once
 * when the sticker is owned; the second click closes the panels and starts PenaltyAction. Both
 * coroutines read the current player and waypoint from GameManager, move the piece or change its
 * state, and hand the turn on. Awake loads per-waypoint message keys from one of two CSV assets.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Analytics;

public class BonusActionManager : MonoBehaviour {

    /// <summary>
    /// Index 0 serves first-line mode and index 1 second-line mode, so both entries are needed.
    /// </summary>
    public TextAsset[] bonusKeysTextAssets;

    public TextAsset bonusKeysTextAsset;
    public Dictionary<int, string> bonusKeys;

    public bool isSecondClick = false;

    public void Awake() {
        bonusKeysTextAsset = StateManager.instance.isSecondLine ? bonusKeysTextAssets[1] : bonusKeysTextAssets[0];
        bonusKeys = new Dictionary<int, string>();
        // The grid is indexed [column, row]: column 0 holds the waypoint number and column 1 the
        // message key.
        string[,] grid = CSVReader.SplitCsvGrid(bonusKeysTextAsset.text);
        // Row 0 is skipped as the header and rows with a null first cell are skipped; a
        // non-numeric number makes int.Parse throw, and a repeated one makes Dictionary.Add throw.
        for (int i = 1; i < grid.GetUpperBound(1); i++) {
            if (grid[0, i] == null)
                continue;
            bonusKeys.Add(int.Parse(grid[0, i]), grid[1, i]);
        }
    }

    /// <summary>
    /// The coroutine runs up to its first yield, removing stickers and possibly passing the turn,
    /// before the analytics event is sent and the panel is hidden.
    /// </summary>
    public void DoBonusAction() {
        StartCoroutine(BonusAction(GameManager.instance.currentPlayer.waypoint.bonusAction));
        Dictionary<string, object> dict = new Dictionary<string, object>();
        dict["gave_nuts"] = true;
        Analytics.CustomEvent("PanelBonusSecondLine", dict);
        GameManager.instance.uiManager.bonusActionPanel.gameObject.SetActive(false);
    }

    /// <summary>
    /// Every click logs "leave_nuts" first, even when it ends in DoBonusAction, which then logs
    /// "gave_nuts" as well.
    /// </summary>
    public void ActivateBonus() {
        GameManager.instance.uiManager.HideAnimations();
        Dictionary<string, object> dict = new Dictionary<string, object>();
        dict["leave_nuts"] = true;
        Analytics.CustomEvent("PanelBonusSecondLine", dict);
        if (StateManager.instance.isSecondLine) {
            // Second-line mode does not check the backpack here: the first click only shows this
            // waypoint's penalty, and the second applies it and resets the flag.
            if (!isSecondClick) {
                isSecondClick = true;
                GameManager.instance.uiManager.secondLineBonusActionPanel.ShowPenalty(GameManager.instance.currentPlayer.waypoint.number);
            } else {
                GameManager.instance.uiManager.secondLineBonusActionPanel.gameObject.SetActive(false);
                Camera.main.GetComponent<UnityStandardAssets.ImageEffects.Blur>().enabled = false;
                GameManager.instance.uiManager.ClosePanels();
                Debug.Log(GameManager.instance.currentPlayer.waypoint.penalty);
                isSecondClick = false;
                StartCoroutine(PenaltyAction(GameManager.instance.currentPlayer.waypoint.penalty));
            }
        } else {
            if (!isSecondClick) {
                // The bonus counts as owned when any sticker equals the waypoint's bonusNeeded.
                bool IsGotRightBonus = false;
                foreach (WayPoint.BonusType _sticker in GameManager.instance.currentPlayer.backpack.stickers) {
                    if (_sticker == GameManager.instance.currentPlayer.waypoint.bonusNeeded) {
                        IsGotRightBonus = true;
                    }
                }
                if (IsGotRightBonus) {
                    // With the sticker owned, isSecondClick stays false, so this path ends in a
                    // single click.
                    DoBonusAction();
                } else {
                    string curKey;
                    if (GameManager.instance.GetComponent<BonusActionManager>().bonusKeys.TryGetValue(GameManager.instance.currentPlayer.waypoint.number, out curKey)) {
                        // The stored key from character 12 onward must parse as an integer: 12
                        // characters followed by "7" give the dialog key "Bonus action penalty 7".
                        // A shorter key or a non-numeric tail throws.
                        curKey = "Bonus action penalty " + int.Parse(curKey.Substring(12));
                        GameManager.instance.uiManager.bonusActionPanel.message.text = Locale.GetLocalizedDialog(curKey);
                    } else {
                        // Without a CSV row for this waypoint, the message falls back to the
                        // waypoint number followed by "error".
                        GameManager.instance.uiManager.bonusActionPanel.message.text = GameManager.instance.currentPlayer.waypoint.number.ToString() + " error";
                    }
                    isSecondClick = true;
                    GameManager.instance.uiManager.bonusActionPanel.StartCoroutine(GameManager.instance.uiManager.bonusActionPanel.Flip());
                    if (GameManager.instance.currentPlayer.ishuman == false)
                        GameManager.instance.botManager.HideTheBonus();
                }
            } else {
                // Second click: the penalty coroutine runs synchronously to its first yield, so
                // Turn, SleepOneTurn and the default case pass the turn before isSecondClick is
                // reset.
                GameManager.instance.uiManager.bonusActionPanel.GetComponent<UnityEngine.UI.Button>().enabled = false;
                GameManager.instance.uiManager.bonusActionPanel.gameObject.SetActive(false);
                Camera.main.GetComponent<UnityStandardAssets.ImageEffects.Blur>().enabled = false;
                GameManager.instance.uiManager.ClosePanels();
                StartCoroutine(PenaltyAction(GameManager.instance.currentPlayer.waypoint.penalty));
                isSecondClick = false;
            }
        }
    }

    IEnumerator BonusAction(WayPoint.BonusActionType _bonusAction) {
        if (StateManager.instance.isSecondLine) {
            // Second-line cells cost nuts: Nuts2 removes two Nut entries, Nuts3 three, and any
            // other value one. List.Remove drops the first match each time and does nothing when
            // none is left.
            switch (GameManager.instance.currentPlayer.waypoint.bonusNeeded) {
                case WayPoint.BonusType.Nuts2: GameManager.instance.currentPlayer.backpack.stickers.Remove(WayPoint.BonusType.Nut); GameManager.instance.currentPlayer.backpack.stickers.Remove(WayPoint.BonusType.Nut); break;
                case WayPoint.BonusType.Nuts3: GameManager.instance.currentPlayer.backpack.stickers.Remove(WayPoint.BonusType.Nut);GameManager.instance.currentPlayer.backpack.stickers.Remove(WayPoint.BonusType.Nut);GameManager.instance.currentPlayer.backpack.stickers.Remove(WayPoint.BonusType.Nut); break;
            default: GameManager.instance.currentPlayer.backpack.stickers.Remove(WayPoint.BonusType.Nut); break;
            }
        } else {
            // Removes only the first sticker equal to bonusNeeded; the break leaves the foreach
            // right after the change, since enumerating a modified List further throws.
            foreach (WayPoint.BonusType _sticker in GameManager.instance.currentPlayer.backpack.stickers) {
                if (_sticker == GameManager.instance.currentPlayer.waypoint.bonusNeeded) {
                    GameManager.instance.currentPlayer.backpack.stickers.Remove(_sticker);
                    break;
                }
            }
        }
        // An open backpack is redrawn with state None so no cell is highlighted; the player's
        // plate is refreshed either way.
        if (GameManager.instance.uiManager.backpack.gameObject.activeSelf) {
            GameManager.instance.uiManager.backpack.PrepareBackSack(GameManager.instance.currentPlayer, BackPackUI.BackSackState.None);
        }
        GameManager.instance.uiManager.inGamePlayersPanel.innerPlates[GameManager.instance.currentPlayer.playerid].UpdateBackSack();
        GameManager.instance.uiManager.inGamePlayersPanel.innerPlates[GameManager.instance.currentPlayer.playerid].backSackButton.GetComponent<ScaleAnimation>().Play();
        GameManager.instance.uiManager.ShowUseBonus(GameManager.instance.currentPlayer.waypoint.bonusNeeded);
        switch (_bonusAction) {
            // Forward moves focus the camera, wait two seconds, and clear its docking,
            // initialising and sleeping flags. They then snap the piece's parent onto the current
            // waypoint and let GameManager walk it one or three steps.
            case WayPoint.BonusActionType.MoveForwardOne:
                GameManager.instance.camControl.InitCam();
                yield return new WaitForSeconds(2f);
                GameManager.instance.camControl.isDocking = false;
                GameManager.instance.camControl.isInitialazing = false;
                GameManager.instance.camControl.isSleeping = false;
                GameManager.instance.currentPlayer.fishka.parent.position = GameManager.instance.currentPlayer.waypoint.place;
                GameManager.instance.StartCoroutine(GameManager.instance.DoSteps(1));
                print("MoveForward");
                break;
            case WayPoint.BonusActionType.MoveForwardThree:
                GameManager.instance.camControl.InitCam();
                yield return new WaitForSeconds(2f);
                GameManager.instance.camControl.isDocking = false;
                GameManager.instance.camControl.isInitialazing = false;
                GameManager.instance.camControl.isSleeping = false;
                GameManager.instance.currentPlayer.fishka.parent.position = GameManager.instance.currentPlayer.waypoint.place;
                GameManager.instance.StartCoroutine(GameManager.instance.DoSteps(3));
                print("MoveForwardThree");
                break;
            // Ladder and Sail teleport the piece to the waypoint at ladderExitPoint and make it
            // the player's waypoint; after two seconds ShowCellContent runs for that new cell.
            case WayPoint.BonusActionType.UseLadder:
            case WayPoint.BonusActionType.Sail:
                GameManager.instance.camControl.isDocking = false;
                GameManager.instance.camControl.isInitialazing = false;
                GameManager.instance.camControl.isSleeping = false;
                GameManager.instance.currentPlayer.fishka.parent.position = GameManager.instance.field.wayPoints[GameManager.instance.currentPlayer.waypoint.ladderExitPoint].place;
                GameManager.instance.camControl.InitCam();
                GameManager.instance.currentPlayer.waypoint = GameManager.instance.field.wayPoints[GameManager.instance.currentPlayer.waypoint.ladderExitPoint];
                print("UseLadder");
                GameManager.instance.camControl.InitCam();
                yield return new WaitForSeconds(2f);
                GameManager.instance.ShowCellContent();
                break;
            // Changes the player's movement state and passes the turn at once, with no wait.
            case WayPoint.BonusActionType.ChooseSideRight:
                GameManager.instance.currentPlayer.state = Player.CurrentState.MovingLeft;
                print("ChooseSideLeft");
                GameManager.instance.MoveNextPlayer();
                break;
            // After a one-second wait, the camera enters photo mode for the current waypoint.
            case WayPoint.BonusActionType.Photo:
                print("take photo");
                yield return new WaitForSeconds(1f);
                GameManager.instance.camControl.InitPhoto(true, GameManager.instance.currentPlayer.waypoint);
                break;
            default:
                GameManager.instance.MoveNextPlayer();
                break;
        }

        yield return null;
        // Runs one frame after whichever branch was taken, so the main camera's blur ends up off
        // in every case.
        Camera.main.GetComponent<UnityStandardAssets.ImageEffects.Blur>().enabled = false;
    }

    /// <summary>
    /// Turn and SleepOneTurn only change the player's state and pass the turn, and SleepOneTurn
    /// also sets uiManager.wentToSleep. The move-back cases follow BonusAction's forward moves but
    /// call DoStepsBack(n), and unknown types just pass the turn.
    /// </summary>
    IEnumerator PenaltyAction(WayPoint.PenaltyType _penaltyAction) {
        switch (_penaltyAction) {
            case WayPoint.PenaltyType.Turn:
                GameManager.instance.currentPlayer.state = Player.CurrentState.MovingBack;
                print("Turn");
                GameManager.instance.MoveNextPlayer();
                break;
            case WayPoint.PenaltyType.MoveBackOne:
                GameManager.instance.camControl.InitCam();
            yield return new WaitForSeconds(2f);
                GameManager.instance.camControl.isDocking = false;
                GameManager.instance.camControl.isInitialazing = false;
                GameManager.instance.camControl.isSleeping = false;
                GameManager.instance.currentPlayer.fishka.parent.position = GameManager.instance.currentPlayer.waypoint.place;
                GameManager.instance.StartCoroutine(GameManager.instance.DoStepsBack(1));
                print("MoveBackOne");
                break;
            case WayPoint.PenaltyType.SleepOneTurn:
                print("SleepOneTurn");
                GameManager.instance.currentPlayer.state = Player.CurrentState.Sleeping;
                GameManager.instance.uiManager.wentToSleep = true;
                GameManager.instance.MoveNextPlayer();
                break;
            case WayPoint.PenaltyType.MoveBackFour:
                GameManager.instance.camControl.InitCam();
                yield return new WaitForSeconds(2f);
                GameManager.instance.camControl.isDocking = false;
                GameManager.instance.camControl.isInitialazing = false;
                GameManager.instance.camControl.isSleeping = false;
                GameManager.instance.currentPlayer.fishka.parent.position = GameManager.instance.currentPlayer.waypoint.place;
                GameManager.instance.StartCoroutine(GameManager.instance.DoStepsBack(4));
                print("MoveBackFour");
                break;
            case WayPoint.PenaltyType.MoveBackTwo:
                GameManager.instance.camControl.InitCam();
                yield return new WaitForSeconds(2f);
                GameManager.instance.camControl.isDocking = false;
                GameManager.instance.camControl.isInitialazing = false;
                GameManager.instance.camControl.isSleeping = false;
                GameManager.instance.currentPlayer.fishka.parent.position = GameManager.instance.currentPlayer.waypoint.place;
                GameManager.instance.StartCoroutine(GameManager.instance.DoStepsBack(2));
                print("MoveBackSix");
                break;
            case WayPoint.PenaltyType.MoveBackThree:
                GameManager.instance.camControl.InitCam();
                yield return new WaitForSeconds(2f);
                GameManager.instance.camControl.isDocking = false;
                GameManager.instance.camControl.isInitialazing = false;
                GameManager.instance.camControl.isSleeping = false;
                GameManager.instance.currentPlayer.fishka.parent.position = GameManager.instance.currentPlayer.waypoint.place;
                GameManager.instance.StartCoroutine(GameManager.instance.DoStepsBack(3));
                print("MoveBackThree");
                break;
            default:
                GameManager.instance.MoveNextPlayer();
                break;
        }
        yield return new WaitForSeconds(2.5f);
    }
}
