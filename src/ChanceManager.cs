/*
 * Loads a table that maps waypoint numbers to localized dialog keys and then carries out the
 * effect of a chance card. Awake picks one of two CSV text assets by StateManager.isSecondLine and
 * fills the dictionary, which GenerateChanceCard then reads to build a Chance for a waypoint.
 * ActivateChance closes the chance panel and blur and starts ChanceAction, which switches on the
 * current player's waypoint chance type. Each branch plays a sound, changes the player, backpack,
 * album or camera, and in many branches passes the turn through GameManager.MoveNextPlayer. Camera
 * branches rely on CameraControl's flags and its DockCam toggle.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ChanceManager : MonoBehaviour
{
	public TextAsset[] chanceKeysTextAssets;
	public TextAsset chanceKeysTextAsset;
	/// <summary>
	/// Keyed by waypoint number; filled once in Awake, so GenerateChanceCard may only run after
	/// Awake.
	/// </summary>
	private Dictionary<int, string> chanceKeys;

	/// <summary>
	/// Builds the card text from the localized dialog for the waypoint's key; a number with no key
	/// gives the text "&lt;number&gt; error" and leaves chanceId unset.
	/// </summary>
	public Chance GenerateChanceCard(WayPoint wp)
	{
		string dialogKey;
		Chance chNew;
		if (chanceKeys.TryGetValue(wp.number, out dialogKey))
		{
			chNew = new Chance(Locale.GetLocalizedDialog (dialogKey), wp.chance);
			chNew.chanceId = dialogKey;
		}
		else
		{
			chNew = new Chance(wp.number.ToString() + " error", wp.chance);
		}
		return chNew;
	}

	/// <summary>
	/// StartCoroutine runs ChanceAction at once up to its first yield, so branches with no yield
	/// (bonuses, nuts, turn passes) finish before the panel and the blur are turned off on the next
	/// lines.
	/// </summary>
	public void ActivateChance()
	{
		StartCoroutine(ChanceAction());
        GameManager.instance.uiManager.panelChance.gameObject.SetActive(false);
        Camera.main.GetComponent<UnityStandardAssets.ImageEffects.Blur>().enabled = false;
	}

	/// <summary>
	/// Applies the current waypoint's chance effect. Waits are real time between visible steps, so
	/// the camera and teleport animations can play out before the next action.
	/// </summary>
	IEnumerator ChanceAction()
	{
        GameManager.instance.uiManager.HideAnimations();
		switch(GameManager.instance.currentPlayer.waypoint.chance)
		{
    		  case WayPoint.ChanceType.AllGoToStart:

                AudioManager.instance.PlayOnce(AudioManager.instance.disappearance);
                // The first DockCam finds isDocking false and zooms out; the second one below
                // finds it true and returns to following and brings the UI back.
                Camera.main.GetComponent<CameraControl>().DockCam();
                yield return new WaitForSeconds(1f);

                // Every player's state is reset, but only the others are teleported, one every 1.1
                // s, to the current player's waypoint.
                foreach (Player _player in GameManager.instance.players)
				{
					_player.ResetState();
					if(_player != GameManager.instance.currentPlayer)
					{
						GameManager.instance.Teleport(_player, GameManager.instance.currentPlayer.waypoint);
						yield return new WaitForSeconds(1.1f);
					}
				}
                Camera.main.GetComponent<CameraControl>().DockCam();
				print("AllGoToStart");
				GameManager.instance.currentPlayer.achievement.AddTree();
				yield return new WaitForSeconds(0.2f);
				GameManager.instance.MoveNextPlayer();
				break;

			case WayPoint.ChanceType.Ladder:

                AudioManager.instance.PlayOnce(AudioManager.instance.disappearance);
				print("Ladder");
                // The flags are cleared so DockCam can't return early on isSleeping and takes its
                // zoom-out branch instead of toggling back.
                GameManager.instance.camControl.isDocking = false;
                GameManager.instance.camControl.isInitialazing = false;
                GameManager.instance.camControl.isSleeping = false;
                GameManager.instance.camControl.DockCam();
                yield return new WaitForSeconds(0.5f);
				// ladderExitPoint is an index into field.wayPoints, so the player lands on the
				// waypoint it names.
				GameManager.instance.Teleport(GameManager.instance.currentPlayer, GameManager.instance.field.wayPoints[GameManager.instance.currentPlayer.waypoint.ladderExitPoint]);
				yield return new WaitForSeconds(1f);
				GameManager.instance.currentPlayer.achievement.AddTraces();
                GameManager.instance.camControl.InitCam();
                yield return new WaitForSeconds(2f);
                GameManager.instance.ShowCellContent();
				break;

			case WayPoint.ChanceType.AddPhoto:
              
                AudioManager.instance.PlayOnce(AudioManager.instance.gift);

                List<int> possiblePhotos = new List<int>();
                possiblePhotos.Clear();
                bool found = false;
                // Collects the default photo indices the player doesn't own yet; an index counts
                // as owned when it equals a card's imagecontent cast to int, so defaultPhotos must
                // be ordered like the ImageContent values.
                for (int i = 0; i < GameManager.instance.uiManager.defaultPhotos.Length; i++)
                {
                    found = false;
                    foreach (PhotoCard _card in GameManager.instance.currentPlayer.album.photocards)
                    {
                        if(i == (int)_card.imagecontent)
                        {
                            found = true;
                        }
                    }
                    if(!found)
                    {
                        possiblePhotos.Add(i);
                    }
                }

                int rnd;
                // Random.Range with ints excludes its upper bound. If every photo is owned, any
                // index is picked, so the album can get a duplicate.
                if(possiblePhotos.Count > 0)
                {
                    rnd = possiblePhotos[Random.Range(0, possiblePhotos.Count)];
                }else
                {
                    rnd = Random.Range(0, GameManager.instance.uiManager.defaultPhotos.Length);
                }
				print(possiblePhotos.Count + " picked" + rnd + "  " + (PhotoCard.ImageContent)rnd);
				GameManager.instance.currentPlayer.album.AddPhoto(GameManager.instance.uiManager.defaultPhotos[rnd], (PhotoCard.ImageContent)rnd);
				GameManager.instance.uiManager.ShowTakePhoto(GameManager.instance.uiManager.defaultPhotos[rnd]);
				print("AddPhoto");
				break;

			case WayPoint.ChanceType.BonusMove:
                
                AudioManager.instance.PlayOnce(AudioManager.instance.gift);
				// Steps the queue number back by one without going negative: with 3 players, 0
				// becomes (0 + 2) % 3 = 2 and 2 becomes 1; bonusMove is then set before
				// MoveNextPlayer.
				StateManager.instance.playerQueueNumber = (StateManager.instance.playerQueueNumber + GameManager.instance.players.Count - 1) 
					% GameManager.instance.players.Count;
				GameManager.instance.bonusMove = true;
				GameManager.instance.MoveNextPlayer();
				print("BonusMove");
				break;

			case WayPoint.ChanceType.Exchange:
				print("Exchange");
				GameManager.instance.MoveNextPlayer();
				break;

			case WayPoint.ChanceType.GetBonus:

                AudioManager.instance.PlayOnce(AudioManager.instance.gift);
				// Unlike the turn-passing branches, the bonus branches only fill the backpack and
				// close panels.
				WayPoint.BonusType rndBonus = GameManager.instance.GenerateRandomBonus();
				print(rndBonus.ToString());
				GameManager.instance.uiManager.ShowPrizeBonus(rndBonus);
				GameManager.instance.currentPlayer.backpack.stickers.Add(rndBonus);
                GameManager.instance.uiManager.ClosePanels();
				print("GetBonus");
				break;

			case WayPoint.ChanceType.GetBonusPickThree:
              
                AudioManager.instance.PlayOnce(AudioManager.instance.gift);

                // Random.Range(0, 3) with ints yields 0, 1 or 2, so only the first three BonusType
                // values can be drawn.
                WayPoint.BonusType rndBonusThree = (WayPoint.BonusType)Random.Range(0, 3);
                print(rndBonusThree.ToString());
                GameManager.instance.uiManager.ShowPrizeBonus(rndBonusThree);
                GameManager.instance.currentPlayer.backpack.stickers.Add(rndBonusThree);
                GameManager.instance.uiManager.ClosePanels();
                print("GetBonusPickThree");
                break;

			case WayPoint.ChanceType.LooseBonus:
                
                AudioManager.instance.PlayOnce(AudioManager.instance.lose);
				if(GameManager.instance.currentPlayer.backpack.stickers.Count > 0)
				{
					// Remove drops the first sticker equal to the drawn value; that may sit at
					// another index, but it is the same bonus type. An empty backpack instead
					// passes the turn.
					WayPoint.BonusType rndBonusLoose = GameManager.instance.currentPlayer.backpack.stickers[Random.Range(0,
																   GameManager.instance.currentPlayer.backpack.stickers.Count)];
					print(rndBonusLoose.ToString());
					GameManager.instance.uiManager.ShowLooseBonus(rndBonusLoose);
					GameManager.instance.currentPlayer.backpack.stickers.Remove(rndBonusLoose);
					GameManager.instance.uiManager.inGamePlayersPanel.innerPlates[GameManager.instance.currentPlayer.playerid].UpdateBackSack();
                    GameManager.instance.uiManager.inGamePlayersPanel.innerPlates[GameManager.instance.currentPlayer.playerid].backSackButton.GetComponent<ScaleAnimation>().Play();
				}
				else
				{
					GameManager.instance.MoveNextPlayer();
				}
				print("LooseBonus");
				break;

			case WayPoint.ChanceType.MoveForwardThree:
                
                AudioManager.instance.PlayOnce(AudioManager.instance.gift);

				// InitCam starts a fly-in, and after a second the flags are forced off so
				// LateUpdate follows the piece even if the fly-in is still running.
				GameManager.instance.camControl.InitCam();
				yield return new WaitForSeconds(1f);
                GameManager.instance.camControl.isDocking = false;
                GameManager.instance.camControl.isInitialazing = false;
                GameManager.instance.camControl.isSleeping = false;
                // The piece's parent is snapped onto the waypoint's place before stepping, so the
                // steps start from the waypoint.
                GameManager.instance.currentPlayer.fishka.parent.position = GameManager.instance.currentPlayer.waypoint.place;
				// Started on GameManager, so the stepping coroutine belongs to GameManager and
				// isn't stopped by this component's or the camera's StopAllCoroutines.
				GameManager.instance.StartCoroutine(GameManager.instance.DoSteps(3));
				print("MoveForwardThree");
				break;

			case WayPoint.ChanceType.BackThree:
                
                AudioManager.instance.PlayOnce(AudioManager.instance.wrong_answer);

				GameManager.instance.camControl.InitCam();
				yield return new WaitForSeconds(1f);
                GameManager.instance.camControl.isDocking = false;
                GameManager.instance.camControl.isInitialazing = false;
                GameManager.instance.camControl.isSleeping = false;
                GameManager.instance.currentPlayer.fishka.parent.position = GameManager.instance.currentPlayer.waypoint.place;
				GameManager.instance.StartCoroutine(GameManager.instance.DoStepsBack(3));
				print("MoveBackThree");
				break;

			case WayPoint.ChanceType.BackFour:
                
                AudioManager.instance.PlayOnce(AudioManager.instance.wrong_answer);

                GameManager.instance.camControl.InitCam();
                yield return new WaitForSeconds(1f);
                GameManager.instance.camControl.isDocking = false;
                GameManager.instance.camControl.isInitialazing = false;
                GameManager.instance.camControl.isSleeping = false;
                GameManager.instance.currentPlayer.fishka.parent.position = GameManager.instance.currentPlayer.waypoint.place;
				GameManager.instance.StartCoroutine(GameManager.instance.DoStepsBack(4));
				print("MoveBackFour");
				break;

			case WayPoint.ChanceType.RemovePhoto:
               
                AudioManager.instance.PlayOnce(AudioManager.instance.lose);

				// A random card is only handed to ShowLoosePhoto here; with an empty album the
				// turn passes instead.
				if(GameManager.instance.currentPlayer.album.photocards.Count > 0)
				{
					PhotoCard rndPhotoLoose = GameManager.instance.currentPlayer.album.photocards[Random.Range(0,
															   GameManager.instance.currentPlayer.album.photocards.Count)];
                    GameManager.instance.uiManager.ShowLoosePhoto(rndPhotoLoose);
				}
				else
				{
					GameManager.instance.MoveNextPlayer();
				}
				print("remove photo");
				break;

			case WayPoint.ChanceType.SleepOneTurn:
                
                AudioManager.instance.PlayOnce(AudioManager.instance.wrong_answer);

				print("SleepOneTurn");
				// The player is marked Sleeping and the UI flag is set before the turn passes.
				GameManager.instance.currentPlayer.state = Player.CurrentState.Sleeping;
				GameManager.instance.uiManager.wentToSleep = true;
				GameManager.instance.MoveNextPlayer();
				break;
				
			case WayPoint.ChanceType.Present1Nuts:
             
                AudioManager.instance.PlayOnce(AudioManager.instance.gift);

                GameManager.instance.uiManager.ShowPrizeBonus(WayPoint.BonusType.Nut);
                GameManager.instance.currentPlayer.backpack.stickers.Add(WayPoint.BonusType.Nut);
                GameManager.instance.uiManager.ClosePanels();
                print("GetBonus");
				break;

			case WayPoint.ChanceType.Present2Nuts:
              
                AudioManager.instance.PlayOnce(AudioManager.instance.gift);

                // The prize shown is the Nuts2 type, but the backpack stores two single Nut
                // entries, which the Loose nut branches later remove one at a time.
                GameManager.instance.uiManager.ShowPrizeBonus(WayPoint.BonusType.Nuts2);
                GameManager.instance.currentPlayer.backpack.stickers.Add(WayPoint.BonusType.Nut);
                GameManager.instance.currentPlayer.backpack.stickers.Add(WayPoint.BonusType.Nut);
                GameManager.instance.uiManager.ClosePanels();
				break;

			case WayPoint.ChanceType.Present3Nuts:
             
                AudioManager.instance.PlayOnce(AudioManager.instance.gift);

                GameManager.instance.uiManager.ShowPrizeBonus(WayPoint.BonusType.Nuts3);
                GameManager.instance.currentPlayer.backpack.stickers.Add(WayPoint.BonusType.Nut);
                GameManager.instance.currentPlayer.backpack.stickers.Add(WayPoint.BonusType.Nut);
                GameManager.instance.currentPlayer.backpack.stickers.Add(WayPoint.BonusType.Nut);
                GameManager.instance.uiManager.ClosePanels();
				break;

			case WayPoint.ChanceType.Loose2Nuts:
                
                AudioManager.instance.PlayOnce(AudioManager.instance.lose);

                // Needs at least one Nut; each Remove drops a Nut if one is present, so a single
                // Nut may be all that goes.
                if (GameManager.instance.currentPlayer.backpack.stickers.Contains(WayPoint.BonusType.Nut))
				{
					GameManager.instance.uiManager.ShowLooseBonus(WayPoint.BonusType.Nuts2);
					GameManager.instance.currentPlayer.backpack.stickers.Remove(WayPoint.BonusType.Nut);
                    GameManager.instance.currentPlayer.backpack.stickers.Remove(WayPoint.BonusType.Nut);
					GameManager.instance.uiManager.inGamePlayersPanel.innerPlates[GameManager.instance.currentPlayer.playerid].UpdateBackSack();
                    GameManager.instance.uiManager.inGamePlayersPanel.innerPlates[GameManager.instance.currentPlayer.playerid].backSackButton.GetComponent<ScaleAnimation>().Play();
				}
				else
				{
					GameManager.instance.MoveNextPlayer();
				}
				print("LooseBonus");
				break;

			// Takes one Nut if there is any; with no Nut the turn passes instead.
			case WayPoint.ChanceType.Loose1Nuts:

                AudioManager.instance.PlayOnce(AudioManager.instance.lose);

                if (GameManager.instance.currentPlayer.backpack.stickers.Contains(WayPoint.BonusType.Nut))
                {
                    GameManager.instance.uiManager.ShowLooseBonus(WayPoint.BonusType.Nut);
                    GameManager.instance.currentPlayer.backpack.stickers.Remove(WayPoint.BonusType.Nut);
                    GameManager.instance.uiManager.inGamePlayersPanel.innerPlates[GameManager.instance.currentPlayer.playerid].UpdateBackSack();
                    GameManager.instance.uiManager.inGamePlayersPanel.innerPlates[GameManager.instance.currentPlayer.playerid].backSackButton.GetComponent<ScaleAnimation>().Play();
                }
                else
                {
                    GameManager.instance.MoveNextPlayer();
                }
                print("LooseBonus");
                break;

			default:

				// Any chance type not listed above only logs, plays the gift sound and passes the
				// turn.
				print("default" + GameManager.instance.currentPlayer.waypoint.chance.ToString());
                AudioManager.instance.PlayOnce(AudioManager.instance.gift);
                GameManager.instance.MoveNextPlayer();
				break;
		}
	}

    void Awake()
    {
        // Index 1 is used on the second line and index 0 otherwise, so the array needs at least
        // two assets when isSecondLine is true.
        chanceKeysTextAsset = StateManager.instance.isSecondLine ? chanceKeysTextAssets[1] : chanceKeysTextAssets[0];
        chanceKeys = new Dictionary<int, string>();
		
		// The grid is indexed [column, row]: column 0 holds the waypoint number and column 1 the
		// dialog key.
		string[,] _arrayData = CSVReader.SplitCsvGrid(chanceKeysTextAsset.text);
		
		// Row 0 is skipped as a header, and the loop stops before the row at GetUpperBound(1);
		// with rows 0 to 5 it reads rows 1 to 4.
		for (int i = 1; i < _arrayData.GetUpperBound(1); ++i)
		{
			if(_arrayData[0, i] == null)
				continue;
			// int.Parse throws on non-numeric text and Dictionary.Add throws on a repeated
			// waypoint number, so each number must appear at most once.
			chanceKeys.Add(int.Parse(_arrayData[0, i]), _arrayData[1, i]);
		}
    }
}
