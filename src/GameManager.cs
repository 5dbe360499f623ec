/*
 * Runs the turn loop of a board game in which each player's piece hops along chains of WayPoint
 * cells. Awake picks one of two boards from StateManager.isSecondLine, Start places the pieces and
 * calls MoveNextPlayer, and each turn then passes through DoMoveNextPlayer, Move, DoSteps or
 * DoStepsBack (with FlashCell and Step or StepBack), and finally ShowCellContent, whose card,
 * bonus, cat and photo handlers either call MoveNextPlayer again or open a view. Cells are
 * numbered on the main line from 0, on the zoo line from 100 and on the side line from 200, and
 * entering or leaving the zoo depends on CheckPhotosNumber. The isClosed flag, leftSteps and the
 * shared cells list tie the coroutines together, and StopAllCoroutines cuts a running step
 * sequence short when a move is redirected or a player finishes. Analytics events and SQLite rows
 * record the game's start, answers, winner and exit.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Analytics;
using System;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;


public class GameManager : MonoBehaviour
{    
    #region variables
    /// <summary>
    /// Peak of the hop arc in Step and StepBack. The arc overwrites y with _jumpheight * sin(pi *
    /// t), so the piece rises from 0 to 10 at mid-hop and lands back at 0 whatever height its cells
    /// have.
    /// </summary>
    private const float _jumpheight = 10.0f;
    /// <summary>
    /// Set from Time.time when Start runs; SendFinalStats reports Time.time minus this as Playtime
    /// in seconds.
    /// </summary>
    public float initTime;
    public int idSets;
    public int idGame;
    public GameObject introPanel;
    public GameObject[] modelsPlayers;
    public List<Transform> initFishkas;
    public Field[] initFields;
    public Field field;
    public CameraControl camControl;
    public UIManager uiManager;
    public List<Player> players = new List<Player>();
    public Player currentPlayer;
    public PhotoAlbumUI pa;
    public bool isFirst = true;
    /// <summary>
    /// Index into field.wayPoints where every player is put on a new game; a loaded game uses each
    /// player's saved cell number instead.
    /// </summary>
    public int testInitPoint = 25;
    /// <summary>
    /// Cells lit for the current move. ClearCells(false) paints them white but keeps them listed,
    /// and ClearCells(true) empties the list without repainting, so a lit path is reset by calling
    /// the first and then the second.
    /// </summary>
    private List<SpriteRenderer> cells = new List<SpriteRenderer>();
    public ChanceManager chanceManager;
    public GameObject[] roadMaps;
    /// <summary>
    /// When above zero, GenerateCubeNumber returns this value instead of the die result, so every
    /// move has that length; at zero or below the die decides.
    /// </summary>
    public int unFairMoves;
    public RuntimeAnimatorController finishDance;
    public Cube cubeGenerator;
    public BotManager botManager;
    /// <summary>
    /// Gate for turn flow. DoMoveNextPlayer waits while it is false, and Step and StepBack set it
    /// false when showing the zoo-entry panel to a human and then wait for it to become true again.
    /// Awake starts it true so the first turn is not held.
    /// </summary>
    public bool isClosed;
    public CardsManager cardsManager;
    /// <summary>
    /// Set by ShowZoo when a zoo preview starts; DoSteps and DoStepsBack clear it and bring the
    /// camera back to the board view before moving.
    /// </summary>
    private bool isExploringZoo;
    /// <summary>
    /// moveZoo and moveZooBack pick the zoo camera in FlashCell and FlashCellBack and toggle on
    /// each flash; Move clears both at the start of every move.
    /// </summary>
    private bool moveZoo;
    private bool moveZooBack;
    
    private static GameManager _instance;
    private bool isQuestionOk;
    /// <summary>
    /// Three distinct cat outcomes drawn by ShowCellContent. FollowTheCat stores the chosen index
    /// in selectedCat and ReleaseCat reads cats[selectedCat], so that index must be 0 to 2.
    /// </summary>
    public List<WayPoint.CatInTheSackType> cats;
    public int selectedCat;
    public GameObject photoBooth;
    /// <summary>
    /// True until DoMoveNextPlayer runs its first-turn camera intro; Move skips InitCam while it is
    /// still true.
    /// </summary>
    private bool isFirstCam;
    /// <summary>
    /// Steps still to take in the current move. DoSteps and DoStepsBack set it to the full count,
    /// each Step and StepBack lowers it by one, and MoveZoo and the zoo diversions in Step and
    /// StepBack resume with what is left.
    /// </summary>
    private int leftSteps;
    public bool bonusMove;
    
    #endregion

    #region functions
    /// <summary>
    /// True only while _instance refers to a live object. _instance is assigned only in the
    /// instance getter, so this stays false until instance has been read once and found a
    /// GameManager.
    /// </summary>
    public static bool isActive
    {
        get
        {
            return _instance != null;
        }
    }

    /// <summary>
    /// Lazily finds the scene's GameManager and caches it. Unity's overloaded == makes a destroyed
    /// object compare equal to null, so after GoBackToMenu destroys it a later read searches the
    /// scene again.
    /// </summary>
    public static GameManager instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<GameManager>();
            }
            return _instance;
        }
    }


    void Awake ()
    {
        // players becomes the same list object that StateManager holds as initPlayers, so the
        // waypoint, fishka and playerid set later are made on that shared list.
        players = StateManager.instance.initPlayers;
        idSets = SqliteManager.instance.GetActiveIdSets();
        idGame = SqliteManager.instance.GetActiveIdGame();
        // Both road maps and all fields are hidden first, then the pair matching isSecondLine is
        // shown: index 1 of initFields and roadMaps on the second line, index 0 otherwise, since
        // Convert.ToInt32 maps true to 1 and false to 0.
        roadMaps[0].SetActive(false);
        roadMaps[1].SetActive(false);
        foreach (Field f in initFields)
        {
            f.gameObject.SetActive(false);
        }
        field = (StateManager.instance.isSecondLine) ? initFields[1] : initFields[0];
        field.gameObject.SetActive(true);
        roadMaps[Convert.ToInt32(StateManager.instance.isSecondLine)].SetActive(true);

        // Piece placeholders stay hidden until PreparePlayers swaps them for models and shows each
        // player's one.
        if(initFishkas!=null && initFishkas.Count>0)
        {
            foreach (Transform t in initFishkas)
            {
                t.parent.gameObject.SetActive(false);
            }
        }
        isClosed = true;
        if(cubeGenerator!=null)
        {
            cubeGenerator.Hide();
        }
    }

    /// <summary>
    /// Turns the text of the currently selected InputField into a forced move. Only text containing
    /// a plus sign feeds the move: the first character is dropped and the rest parsed, so "+5"
    /// gives 5. Without a plus the value goes to j and i stays 0, as it also does when parsing
    /// fails.
    /// </summary>
    public void MoveToTheCell()
    {
        int i = 0, j = 0;
        string text = EventSystem.current.currentSelectedGameObject.GetComponent<InputField>().text;
        if (text.Contains("+"))
        {
            int.TryParse(text.Remove(0, 1), out i);
        }
        else
        {
            int.TryParse(text, out j);
        }
        print(i);
        StartCoroutine(MoveInPlaceOfTheDie(i));
    }

    // A typed move waits for the die of the player whose turn it is, then is made in its place.
    IEnumerator MoveInPlaceOfTheDie(int i)
    {
        while (cubeGenerator.moveAllowed) yield return null;
        StopAllCoroutines();    // the move waiting on the die gives way to the typed one
        // Move runs synchronously up to its wait on moveAllowed, which is false at this point, so
        // raising the flag only after starting Move lets that wait end on the next frame, with
        // result already set to i.
        cubeGenerator.result = i;
        StartCoroutine(Move(i));
        cubeGenerator.moveAllowed = true;
    }

    /// <summary>
    /// With _pass true the game is abandoned: the exit event is sent, this object is destroyed and
    /// LaunchScreen is loaded. With false only the continue panel is shown, which is what the
    /// Escape key does.
    /// </summary>
    public void GoBackToMenu(bool _pass)
    {
        if (_pass)
        {
            SendFinalStats(false);
            Destroy(gameObject);
            SceneManager.LoadScene("LaunchScreen");
        }
        else
        {
            uiManager.panelContinue.SetActive(true);
        }
    }


    /// <summary>
    /// ThrowCube is called every time, even when unFairMoves overrides its result; with unFairMoves
    /// at 3, every roll gives 3.
    /// </summary>
    private int GenerateCubeNumber()
    {
        int i = cubeGenerator.ThrowCube();
        return unFairMoves > 0 ? unFairMoves : i;
    }

    /// <summary>
    /// Replaces the first numberOfPlayers piece placeholders with models chosen by each player's
    /// sex, then places, colours and numbers the players in list order. Player n gets
    /// initFishkas[n] and playerid n, so players and initFishkas are paired by index and players
    /// must not outnumber the placeholders.
    /// </summary>
    public void PreparePlayers()
    {
        for (int i = 0; i < StateManager.instance.numberOfPlayers; i++)
        {
            // The model takes the placeholder's position, scale and parent; the placeholder is
            // destroyed and its list slot now points at the new model, which the second loop
            // reads.
            GameObject _p = Instantiate(modelsPlayers[(int)StateManager.instance.initPlayers[i].sex]);
            _p.transform.position = initFishkas[i].position;
            _p.transform.localScale = initFishkas[i].localScale;
            _p.transform.parent = initFishkas[i].parent;
            Destroy(initFishkas[i].gameObject);
            initFishkas[i] = _p.transform;
        }

        
        int n = 0 ;
        foreach (Player _player in players)
        {
            if (StateManager.instance.isLoading == false)
            {
                // On a new game every player starts on testInitPoint. On a loaded game the first
                // waypoint whose number equals the saved number is used; if none matches, the
                // player's waypoint is left as it was.
                _player.waypoint = field.wayPoints[testInitPoint];
            }
            else
            {
                int savedNumber = _player.tempLoadNumberWP;
                foreach (WayPoint wp in field.wayPoints)
                {
                    if (wp.number == savedNumber)
                    {
                        _player.waypoint = wp;
                        break;
                    }
                }
            }
            Debug.Log("View::" + n);
            _player.fishka = initFishkas[n];
            _player.fishka.parent.gameObject.SetActive(true);
            _player.playerid = n;
            // Only direct children of the model's first child are tinted. A material name
            // containing "light" gets colour times 1.2, "Dark" times 0.6 and "Main" the plain
            // colour, checked in that order, and emission is set relative to the new colour.
            // Renderer.materials returns per-renderer instances, so each piece is tinted on its
            // own.
            foreach (Transform t in _player.fishka.GetChild(0))
            {
                if (t.GetComponent<Renderer>() != null)
                {
                    foreach (Material m in t.GetComponent<Renderer>().materials)
                    {
                        if (m.name.Contains("light"))
                        {
                            m.color = _player.colour*1.2f;
                            m.SetColor("_EmissionColor", m.color * 0.6f);
                        }
                        else if (m.name.Contains("Dark"))
                        {
                            m.color = _player.colour*0.6f;
                            m.SetColor("_EmissionColor", m.color * 0.3f);
                        }
                        else if (m.name.Contains("Main"))
                        {
                            m.color = _player.colour;
                            m.SetColor("_EmissionColor", m.color);
                        }
                    }
                }

            }
            // The player's waypoint already is the target here, so the teleport lerp stays on one
            // spot and the piece only rises and drops back.
            Teleport(_player, _player.waypoint);
            n++;
        }
        // The saved queue number picks who moves first, so a loaded game resumes with the same
        // player.
        currentPlayer = players[StateManager.instance.playerQueueNumber];
        SendInitialStats();
    }

    /// <summary>
    /// Runs as a coroutine: PreparePlayers runs half a second in, and the first turn starts about
    /// two seconds after Start begins.
    /// </summary>
    IEnumerator Start()
    {
        initTime = Time.time;  //analytics
        uiManager.SwitchPlayersUI(false);
        yield return new WaitForSeconds(0.5f);
        PreparePlayers();
        yield return new WaitForSeconds(0.5f);
        isFirst = true;
        isFirstCam = true;
        yield return new WaitForSeconds(1.0f);
        MoveNextPlayer();
    }

    private void SendInitialStats()
    {
        Dictionary<string, object> eventValue = new Dictionary<string, object>();
        eventValue["Start"] = StateManager.instance.isLoading ? "Continue_Game": "New_Game";
        Analytics.CustomEvent("Game_started", eventValue);


        Dictionary<string, object> playerSettings = new Dictionary<string, object>();
        playerSettings["NumberOfPlayers"] = "number " + StateManager.instance.numberOfPlayers;
        bool playingWithAi = false;
        int easy = 0, medium = 0, hard = 0;
        foreach (Player p in players)
        {
            if (!p.ishuman) playingWithAi = true;
            switch (p.difficulty)
            {
                case Player.Difficulty.Easy:
                    easy++;
                    break;
                case Player.Difficulty.Medium:
                    medium++;
                    break;
                case Player.Difficulty.Hard:
                    hard++;
                    break;
            }
        }
        playerSettings["PlayingWithAi"] = playingWithAi ;
        // Counts are joined as text, not summed: one easy, no medium and two hard players give
        // "difficulty 102".
        playerSettings["Difficulty"] = "difficulty " + easy + medium + hard;

        Dictionary<string, string> playerSettingsText = new Dictionary<string, string>();
        playerSettingsText["NumberOfPlayers"] = "number " + StateManager.instance.numberOfPlayers;
        playerSettingsText["PlayingWithAi"] = (playingWithAi ).ToString();
        playerSettingsText["Difficulty"] = "difficulty " + easy + medium + hard;

        Analytics.CustomEvent("Settings", playerSettings);
    }

    /// <summary>
    /// isFinished chooses between Finished, sent from Finish, and Abandoned, sent from
    /// GoBackToMenu; Playtime is in seconds since Start.
    /// </summary>
    public void SendFinalStats(bool isFinished)
    {
        Dictionary<string, object> eventValue = new Dictionary<string, object>();
        eventValue["Exit"] = isFinished ? "Finished" : "Abandoned";
        eventValue["Playtime"] = Time.time - initTime ;
        Dictionary<string, string> eventText = new Dictionary<string, string>();
        eventText["Exit"] = isFinished ? "Finished" : "Abandoned";
        eventText["Playtime"] = (Time.time - initTime).ToString();
        Analytics.CustomEvent("Game_exited", eventValue);
    }

    public void MoveNextPlayer()
    {
        StartCoroutine(DoMoveNextPlayer());
    }

    IEnumerator SwitchTurn()
    {
        uiManager.ShowSwitchTurn();
        yield return new WaitForSeconds(1f);
    }

    /// <summary>
    /// Hands the turn over. It waits three times for a short pause plus isClosed, so a zoo-entry
    /// panel that is still open holds the handover. It then checks the previous mover's achievement
    /// level, saves, switches currentPlayer from the queue number, shows the turn banner and either
    /// skips a sleeping player or rolls for the new one.
    /// </summary>
    IEnumerator DoMoveNextPlayer()
    {
        yield return new WaitForSeconds(0.35f);
        while (!isClosed)
        {
            Debug.Log("!isClosed");
            yield return null;
        }
        yield return new WaitForSeconds(0.35f);
        while (!isClosed)
        {
            Debug.Log("!isClosed");
            yield return null;
        }
        if (currentPlayer != null)
        {
            // currentPlayer still holds whoever took the last turn here; it is replaced a few
            // lines down. On the first turn it is the player PreparePlayers chose.
            instance.currentPlayer.achievement.CheckLevel();
        }

        yield return new WaitForSeconds(0.35f);
        while (!isClosed)
        {
            Debug.Log("!isClosed");
            yield return null;
        }

        // The game is saved before currentPlayer changes, with playerQueueNumber already pointing
        // at the player about to move.
        StateManager.instance.SaveGame();
        Resources.UnloadUnusedAssets();
        currentPlayer = players[StateManager.instance.playerQueueNumber];

        // Only before the first turn: the camera intro runs, the dock button is hidden for three
        // seconds, then the intro panel opens.
        if (isFirstCam)
        {
            camControl.InitCam();
            isFirstCam = false;
            uiManager.dockCamButton.gameObject.SetActive(false);
            yield return new WaitForSeconds(3f);
            introPanel.SetActive(true);
            uiManager.dockCamButton.gameObject.SetActive(true);
        }

        uiManager.buttonSettings.zoomButton.gameObject.SetActive(true);
        uiManager.SwitchPlayersUI(true);
        uiManager.UpdatePlayerUI();
        yield return StartCoroutine(SwitchTurn());
        // Waits until the UI reports the turn banner gone; SwitchTurn itself only waits one
        // second.
        while (uiManager.isTurnShownGlobal)
        {
            yield return null;
        }
        
        Resources.UnloadUnusedAssets();
        botManager.BlockForBot(!currentPlayer.ishuman);
        // A sleeping player loses this turn. The state goes back to Waiting, so only one turn is
        // lost, the queue moves on and the handover starts again for the next player.
        if (currentPlayer.state == Player.CurrentState.Sleeping)
        {
            uiManager.PlayerTurnName.text = Locale.GetLocalized("miss_the_turn");
            currentPlayer.state = Player.CurrentState.Waiting;
            StateManager.instance.playerQueueNumber = NextQueue();
            MoveNextPlayer();
        }
        else
        {
            currentPlayer.achievement.AddDays();
            uiManager.PlayerTurnName.text = Locale.GetLocalized("pass_the_turn");
            // MovingBack makes the roll negative, and Move sends negative counts to DoStepsBack.
            if (currentPlayer.state == Player.CurrentState.MovingBack)
            {
                StartCoroutine(Move(-GenerateCubeNumber()));
            }
            else
            {
                StartCoroutine(Move(GenerateCubeNumber()));
            }
            // The queue advances right after Move starts, while Move is still waiting on the die.
            // The moving player stays in currentPlayer until the next DoMoveNextPlayer reads the
            // new queue number.
            StateManager.instance.playerQueueNumber = NextQueue();
        }
    }

    /// <summary>
    /// Writes one answer row for the current player's database id, the question on uiManager.card
    /// and this game's id.
    /// </summary>
    public void PlayerAnswerQuestion(Enums.TypeAnswer typeAnswer)
    {
        int idPlayer = currentPlayer.playerIdDB;
        int idQuestion = uiManager.card.idQuestion;

        int correct = 0, incorrectOne = 0, incorrectTwo = 0;

        switch (typeAnswer)
        {
            case Enums.TypeAnswer.IncorrectOne:
                incorrectOne = 1;
                break;
            case Enums.TypeAnswer.IncorrectTwo:
                incorrectTwo = 1;
                break;
            default:
                // Every answer type other than the two incorrect ones is stored as right. Exactly
                // one of correct, incorrectOne and incorrectTwo becomes 1.
                correct++;
                break;
        }


        SqliteManager.instance.InsertPlayerAnswer(idQuestion, idPlayer, idGame, correct, incorrectOne, incorrectTwo);
    }

    /// <summary>
    /// Only stores the result for ReleaseCard and shows the reaction; the turn is not decided here.
    /// </summary>
    public void FollowTheCard(bool _isOk)
    {
        isQuestionOk = _isOk;
        uiManager.card.ShowAnswerReaction(isQuestionOk);
    }

    public void FollowTheCat(int _id)
    {
        selectedCat = _id;
        uiManager.cat.ShowCatReaction(_id);
    }

    /// <summary>
    /// A right answer keeps the same player's turn: the bonus panel is hidden and the players UI
    /// comes back, with no MoveNextPlayer here. A wrong answer passes the turn.
    /// </summary>
    public void ReleaseCard()
    {
        Camera.main.GetComponent<BlurControl>().TurnBlurOff();
        if (isQuestionOk)
        {
            uiManager.StartCoroutine(uiManager.HideBonus(false));
            
            uiManager.SwitchPlayersUI(true);
        }
        else
        {
            MoveNextPlayer();
        }
    }

    /// <summary>
    /// Applies the cat chosen through FollowTheCat. Cases that call MoveNextPlayer pass the turn at
    /// once; the others show a panel or start steps and do not pass the turn here.
    /// </summary>
    public void ReleaseCat()
    {
        Camera.main.GetComponent<BlurControl>().TurnBlurOff();
        switch (cats[selectedCat])
        {
            case WayPoint.CatInTheSackType.AddPhoto:
                // Gathers every defaultPhotos index with no matching ImageContent in the album and
                // picks one of them at random, falling back to any index once the album has them
                // all. With seven photos and an album holding 0 to 2, the candidates are 3, 4, 5
                // and 6.
                List<int> missingPhotos = new List<int>();
                missingPhotos.Clear();
                bool isFind = false;
                for (int i = 0; i < uiManager.defaultPhotos.Length; i++ )
                {
                    isFind = false;
                    foreach (PhotoCard ph in currentPlayer.album.photocards)
                    {
                        if (i == (int)ph.imagecontent)
                        {
                            isFind = true;
                        }
                    }
                    if (!isFind)
                    {
                        missingPhotos.Add(i);
                    }
                }
                int photoIndex;
                if (missingPhotos.Count > 0)
                {
                    photoIndex = missingPhotos[UnityEngine.Random.Range(0, missingPhotos.Count)];
                }
                else
                {
                    photoIndex = UnityEngine.Random.Range(0, uiManager.defaultPhotos.Length);
                }

                print(missingPhotos.Count + " picked" + photoIndex + "  " + (PhotoCard.ImageContent)photoIndex);
                
                currentPlayer.album.AddPhoto(uiManager.defaultPhotos[photoIndex], (PhotoCard.ImageContent)photoIndex);
                uiManager.ShowTakePhoto(uiManager.defaultPhotos[photoIndex]);
                break;

            case WayPoint.CatInTheSackType.BonusMove:
                // Undoes the advance DoMoveNextPlayer made, so the same player moves again. Adding
                // players.Count first keeps the value from going negative, since C# % keeps the
                // sign: with three players, current player 2 left the queue at 0, and (0 + 3 - 1)
                // % 3 gives 2 back.
                StateManager.instance.playerQueueNumber = ((StateManager.instance.playerQueueNumber + players.Count - 1) % players.Count);
                bonusMove = true;
                MoveNextPlayer();
                break;
            case WayPoint.CatInTheSackType.GetBonus:
                WayPoint.BonusType _bonus = GenerateRandomBonus();
                print(_bonus.ToString());
                uiManager.ShowPrizeBonus(_bonus);
                currentPlayer.backpack.stickers.Add(_bonus);
                uiManager.ClosePanels();
                print("GetBonus");
                break;
            case WayPoint.CatInTheSackType.LooseBonus:
                // With no stickers there is nothing to take and the turn passes at once; otherwise
                // one sticker picked at random is removed and the player's plate is refreshed.
                if (currentPlayer.backpack.stickers.Count > 0)
                {
                    WayPoint.BonusType _bonus2 = currentPlayer.backpack.stickers[UnityEngine.Random.Range(0, currentPlayer.backpack.stickers.Count)];
                    print(_bonus2.ToString());
                    uiManager.ShowLooseBonus(_bonus2);
                    currentPlayer.backpack.stickers.Remove(_bonus2);
                    uiManager.inGamePlayersPanel.innerPlates[currentPlayer.playerid].UpdateBackSack();
                }
                else
                {
                    MoveNextPlayer();
                }
                print("LooseBonus");
                break;
            case WayPoint.CatInTheSackType.None:
                MoveNextPlayer();
                break;
            case WayPoint.CatInTheSackType.SleepOneTurn:
                print("SleepOneTurn");
                currentPlayer.state = Player.CurrentState.Sleeping;
                uiManager.wentToSleep = true;
                MoveNextPlayer();
                break;
            // Two Nuts are added, though the prize panel is shown once with a single Nut.
            case WayPoint.CatInTheSackType.Get2Nuts:
                uiManager.ShowPrizeBonus(WayPoint.BonusType.Nut);
                currentPlayer.backpack.stickers.Add(WayPoint.BonusType.Nut);
                currentPlayer.backpack.stickers.Add(WayPoint.BonusType.Nut);
                uiManager.ClosePanels();
                break;
            case WayPoint.CatInTheSackType.Get1Nuts:
                uiManager.ShowPrizeBonus(WayPoint.BonusType.Nut);
                currentPlayer.backpack.stickers.Add(WayPoint.BonusType.Nut);
                uiManager.ClosePanels();
                break;
            case WayPoint.CatInTheSackType.Loose2Nuts:
                if (currentPlayer.backpack.stickers.Contains(WayPoint.BonusType.Nut))
                {
                    uiManager.ShowLooseBonus(WayPoint.BonusType.Nut);
                    // Each Remove takes away one Nut if there is one. The check above needs only
                    // one Nut, so a single Nut may be all that goes.
                    currentPlayer.backpack.stickers.Remove(WayPoint.BonusType.Nut);
                    currentPlayer.backpack.stickers.Remove(WayPoint.BonusType.Nut);
                    uiManager.inGamePlayersPanel.innerPlates[currentPlayer.playerid].UpdateBackSack();
                }
                else
                {
                    MoveNextPlayer();
                }
                break;
            case WayPoint.CatInTheSackType.Loose1Nuts:
                if (currentPlayer.backpack.stickers.Contains(WayPoint.BonusType.Nut))
                {
                    uiManager.ShowLooseBonus(WayPoint.BonusType.Nut);
                    currentPlayer.backpack.stickers.Remove(WayPoint.BonusType.Nut);
                    uiManager.inGamePlayersPanel.innerPlates[currentPlayer.playerid].UpdateBackSack();
                }
                else
                {
                    MoveNextPlayer();
                }
                break;
            // Camera flags are cleared and the piece is snapped onto its current cell before
            // DoSteps, as Move does before stepping.
            case WayPoint.CatInTheSackType.BonusMoveForward2Nut:
                camControl.InitCam();
                camControl.isDocking = false;
                camControl.isInitialazing = false;
                camControl.isSleeping = false;
                currentPlayer.fishka.parent.position = currentPlayer.waypoint.place;
                StartCoroutine(DoSteps(2));
                print("2forward");
                break;
            case WayPoint.CatInTheSackType.BonusMoveForward3Nut:
                camControl.InitCam();
                camControl.isDocking = false;
                camControl.isInitialazing = false;
                camControl.isSleeping = false;
                currentPlayer.fishka.parent.position = currentPlayer.waypoint.place;
                StartCoroutine(DoSteps(3));
                print("3forward");
                break;
        }

    }

    /// <summary>
    /// Next queue slot, wrapping to 0 after the last player: with four players, 3 becomes 0.
    /// players must be non-empty, as % by zero throws.
    /// </summary>
    private int NextQueue()
    {
        return (StateManager.instance.playerQueueNumber + 1) % players.Count;
    }

    /// <summary>
    /// Ends the game for the given player. StopAllCoroutines halts every coroutine on this object,
    /// including the DoSteps loop that called Step, so ShowCellContent and further turns are not
    /// reached.
    /// </summary>
    public void Finish(Player player)
    {
        Camera.main.GetComponent<CameraControl>().enabled = false;
        Camera.main.GetComponent<AudioSource>().enabled = false;
        uiManager.ShowHomeOnly();
        StopAllCoroutines();
        GetComponent<AudioSource>().Stop();

        currentPlayer = player;

        // The photo booth is shown only on the first line.
        if (!StateManager.instance.isSecondLine)
        {
            photoBooth.SetActive(true);
        }

        botManager.BlockForBot(false);
        AudioManager.instance.PlayOnce(AudioManager.instance.winFanfare);
        currentPlayer.fishka.Rotate(0f,180f,0f);
        Animator anim = currentPlayer.fishka.gameObject.AddComponent<Animator>();
        anim.runtimeAnimatorController = finishDance;
        // The winner row uses the player's database id, not the in-game playerid.
        SqliteManager.instance.InsertGameWinner(player.playerIdDB);
        currentPlayer.fishka.GetComponent<AnimController>().Win();

        SendFinalStats(true);
        player.achievement.AddWin();
        uiManager.panelWinner.ShowWinner(player);
    }

    /// <summary>
    /// Resumes a move interrupted by the zoo preview with the leftSteps saved then: leftSide true
    /// goes forward, false goes back.
    /// </summary>
    public void MoveZoo(bool leftSide)
    {
        uiManager.ClosePanels();
        if (leftSide)
        {
            StartCoroutine(DoSteps(leftSteps));
        }
        else
        {
            StartCoroutine(DoStepsBack(leftSteps));
        }
    }

    /// <summary>
    /// Starts a move of signed length. It resets camera state, lets a bot throw its own die and
    /// waits until the die allows moving. On a zoo cell (numbers 100 to 199) the direction may be
    /// forced; positive counts then go to DoSteps and negative ones to DoStepsBack.
    /// </summary>
    public IEnumerator Move(int steps)
    {
        uiManager.ClosePanels();
        Debug.Log("steps:" + steps);
        moveZoo = false;
        moveZooBack = false;
        camControl.isDocking = false;
        camControl.isInitialazing = false;
        camControl.isSleeping = false;
        if (!isFirstCam)
        {
            camControl.InitCam();
        }
        if (!currentPlayer.ishuman)
        {
            botManager.ThrowCube();
        }
        // Nothing moves until cubeGenerator.moveAllowed is true; MoveInPlaceOfTheDie sets it for
        // typed moves.
        while (!cubeGenerator.moveAllowed)
        {
            yield return null;
        }
        if (Camera.main.GetComponent<CameraControl>().isDocking)
        {
            camControl.isDocking = false;
            camControl.InitCam();
        }
        // Snaps the piece onto its cell so the hop starts from an exact position.
        currentPlayer.fishka.parent.position = currentPlayer.waypoint.place;
        if (currentPlayer.waypoint.number >= 100 && currentPlayer.waypoint.number < 200)
        {
            if (!StateManager.instance.isSecondLine)
            {
                if (CheckPhotosNumber() == true)
                {
                    WayPoint wp = currentPlayer.waypoint;

                    WayPoint _wp = wp;
                    // With a full album on the first line, the zoo is left toward the nearer
                    // ParkExit. Up to six cells are scanned both ways, and the sign of steps
                    // points toward the first exit found, backward checked first at each distance.
                    // An exit two cells behind turns 4 into -4. Every cell within six each way
                    // must have previous and next points.
                    for (int i = 0; i < 2 * 3; i++)
                    {
                        _wp = _wp.previousPoint;
                        wp = wp.nextPoint;

                        if (_wp.waypointtype == WayPoint.WayPointType.ParkExit)
                        {
                            steps = -Mathf.Abs(steps);
                            break;
                        }
                        if (wp.waypointtype == WayPoint.WayPointType.ParkExit)
                        {
                            steps = Mathf.Abs(steps);
                            break;
                        }
                    }

                }
                else
                {
                    // Without a full album the move becomes a zoo preview. leftSteps keeps its
                    // size, this and every other coroutine on the object stop, and ShowZoo starts
                    // afterwards so FlashZoo survives the stop.
                    leftSteps = Mathf.Abs(steps);
                    StopAllCoroutines();
                    ShowZoo(steps);
                    yield break;
                    
                }
            }
            else
            {
                // On the second line a move inside the zoo always goes forward.
                steps = Mathf.Abs(steps);
            }
        }
        // Zero steps still go through DoSteps, which flashes only the current cell and then
        // handles it again in ShowCellContent.
        if (steps >= 0)
        {
            StartCoroutine(DoSteps(steps));
        }
        else
        {
            StartCoroutine(DoStepsBack(Mathf.Abs(steps)));
        }
    }

    /// <summary>
    /// Backward counterpart of DoSteps: the list is emptied, the path is flashed, then one StepBack
    /// runs per step. StepBack does not move from cell 0 or below, so surplus steps there pass
    /// without moving.
    /// </summary>
    public IEnumerator DoStepsBack(int number)
    {
        if (isExploringZoo)
        {
            isExploringZoo = false;
            camControl.InitCam();
            yield return new WaitForSeconds(1.0f);
        }

        ClearCells(true);
        yield return StartCoroutine(FlashCellBack(number));
        // Set after the flash, so a ParkExit jump in StepBack can hand what remains to DoSteps.
        leftSteps = number; // remain
        for (int i = number; i > 0; i--)
        {
            yield return StartCoroutine(StepBack());
        }
        currentPlayer.state = Player.CurrentState.Waiting;
        ClearCells(false);
        ShowCellContent();
    }

    /// <summary>
    /// Lights the cells the coming forward move will cross, using Step's zoo and finish rules
    /// without moving the piece. It walks _number + 1 cells, the first being the current cell,
    /// which is added but never coloured, then colours the rest one by one at 0.2 s intervals.
    /// </summary>
    IEnumerator FlashCell(int _number)
    {
        Debug.Log("FlashCell");
        WayPoint wp = currentPlayer.waypoint;

        // The zoo camera is used only for the first flash of a move that starts in the zoo; after
        // that moveZoo is true and the normal camera is used.
        if (!moveZoo && wp.number >= 100 && wp.number <= 199)
        {
            Camera.main.GetComponent<CameraControl>().RaiseCamZoo();
            yield return new WaitForSeconds(2.0f);
        }
        else
        {
            Camera.main.GetComponent<CameraControl>().RaiseCam();
            yield return new WaitForSeconds(0.3f);
        }
        // The walk may clear a MovingLeft state, as Step does, so the state is saved here and
        // restored after the walk, leaving the real change to Step.
        Player.CurrentState initState = currentPlayer.state;

        for (int i = _number + 1; i > 0; i--)
        {
            // At the zoo entry without a full album the path turns into the zoo's first point, and
            // on the first line the preview stops there, because Step diverts into the zoo preview
            // at that cell.
            if (wp.number == field.zooEnterNumber)
            {
                cells.Add(field.zooLine.backCardsSprites[0].GetComponent<SpriteRenderer>());
                if (CheckPhotosNumber() == false)
                {
                    wp = field.zooWayPoints[0];
                    
                    if (!StateManager.instance.isSecondLine)
                    {
                        break;
                    }
                }
            }
            else if (wp.waypointtype == WayPoint.WayPointType.ParkExit)
            {

                // Leaving through a ParkExit with a full album jumps the path to the main-line
                // exit cell, as Step does with the same album check.
                cells.Add(field.zooLine.backCardsSprites[6].GetComponent<SpriteRenderer>());
                if (CheckPhotosNumber() == true)
                {
                    wp = field.wayPoints[field.zooExitNumber];
                }
            }
            else if (wp == field.wayPoints[field.zooExitNumber])
            {
                cells.Add(field.zooLine.backCardsSprites[6].GetComponent<SpriteRenderer>());
            }
            else
            {
                cells.Add(GetSprite(wp.number));
            }

            // Stops at the last main-line cell, since the move ends there with Finish.
            if (wp.number == field.pl.linePoints.Count - 1)
            {
                break;				//finish line was found
            }

            WayPoint targetWayPoint;

            // A MovingLeft player's next cell is wayPoints[linePoints.Count], one index past the
            // main line's last cell, instead of nextPoint.
            if (currentPlayer.state == Player.CurrentState.MovingLeft)
            {
                currentPlayer.state = Player.CurrentState.Waiting;
                targetWayPoint = field.wayPoints[field.pl.linePoints.Count];
            }
            else
            {
                targetWayPoint = wp.nextPoint;
            }

            wp = targetWayPoint;
        }

        currentPlayer.state = initState;
        yield return null;
        
        // IndexOf finds the first position, so any repeat of the first sprite is also left
        // uncoloured.
        foreach (SpriteRenderer sprite in cells)
        {
            if (cells.IndexOf(sprite) == 0) { }
            else
            {
                AudioManager.instance.PlayOnce(AudioManager.instance.boardCardSound);
                sprite.color = currentPlayer.colour;
                yield return new WaitForSeconds(0.2f);
            }
        }
        // The first flash of a move sets moveZoo and a second resets both flags; in FlashZoo the
        // forward flash leaves moveZoo true, so its backward flash uses the normal camera.
        if (moveZoo == false)
        {
            moveZoo = true;
        }
        else
        {
            moveZoo = false;
            moveZooBack = false;
        }
        if (!isExploringZoo)
        {
            camControl.isDocking = false;
        }
    }

    /// <summary>
    /// Backward counterpart of FlashCell, walking previousPoint. At the zoo entry without a full
    /// album the path enters the zoo and stops; at a ParkExit with a full album the rest of the
    /// preview is handed to a forward FlashCell.
    /// </summary>
    IEnumerator FlashCellBack(int _number)
    {
        Debug.Log("FlashCellBack");
        WayPoint wp = currentPlayer.waypoint;
        if (!moveZoo && wp.number >= 100 && wp.number <= 199)
        {
            Camera.main.GetComponent<CameraControl>().RaiseCamZoo();
            yield return new WaitForSeconds(2.0f);
        }
        else
        {
            Camera.main.GetComponent<CameraControl>().RaiseCam();
            yield return new WaitForSeconds(0.3f);
        }
        for (int i = _number + 1; i > 0; i--)
        {
            if (wp.number == field.zooEnterNumber)
            {
                cells.Add(field.zooLine.backCardsSprites[0].GetComponent<SpriteRenderer>());

                if (CheckPhotosNumber() == false)
                {
                    wp = field.zooWayPoints[0];
                    break;
                }
            }
            else if (wp.waypointtype == WayPoint.WayPointType.ParkExit)
            {
                cells.Add(field.zooLine.backCardsSprites[6].GetComponent<SpriteRenderer>());

                if (CheckPhotosNumber() == true)
                {
                    wp = field.wayPoints[field.zooExitNumber];
                    // FlashCell(i) is started without waiting, so the caller's wait on this
                    // coroutine ends now while FlashCell keeps adding to and colouring the shared
                    // cells list; i is the count of cells this walk still had left.
                    StartCoroutine(FlashCell(i));//to solve when zoo is exited bug
                    yield break;
                }
            }
            else if (wp == field.wayPoints[field.zooExitNumber])
            {
                cells.Add(field.zooLine.backCardsSprites[6].GetComponent<SpriteRenderer>());
            }
            else
            {
                cells.Add(GetSprite(wp.number));
            }

            
            // Cell 0 or below ends the walk, matching StepBack, which will not move past it.
            if (wp.number <= 0)
            {
                break;				//finish line was found
            }
            WayPoint targetWayPoint = wp.previousPoint;

            wp = targetWayPoint;
        }
        yield return null;
        foreach (SpriteRenderer sprite in cells)
        {
            if (cells.IndexOf(sprite) == 0) { }
            else
            {
                sprite.color = currentPlayer.colour;
                yield return new WaitForSeconds(0.2f);
            }
        }
        if (moveZooBack == false)
        {
            moveZooBack = true;
        }
        else
        {
            moveZoo = false;
            moveZooBack = false;
        }
        if (!isExploringZoo)
        {
            camControl.isDocking = false;
        }
    }

    /// <summary>
    /// Maps a cell number to its card sprite by range: 200 and up is the side line offset by 201,
    /// 100 to 199 the zoo line offset by 100, lower numbers the main line directly. For example,
    /// 201 gives side-line card 0 and 103 gives zoo-line card 3.
    /// </summary>
    private SpriteRenderer GetSprite(int cellNumber)
    {
        if (cellNumber >= 200)
        {
            return field.sideLine.backCardsSprites[cellNumber - 200 -1].GetComponent<SpriteRenderer>();
        }
        if (cellNumber >= 100)
        {
            return field.zooLine.backCardsSprites[cellNumber - 100].GetComponent<SpriteRenderer>();
        }
        return field.pl.backCardsSprites[cellNumber].GetComponent<SpriteRenderer>();

    }

    /// <summary>
    /// Acts on the cell the player landed on. Empty cells and unlisted types pass the turn at once;
    /// the other branches open a card, chance, bonus, cat or photo view and do not pass the turn
    /// here.
    /// </summary>
    public void ShowCellContent()
    {
        uiManager.ClosePanels();
        switch (currentPlayer.waypoint.waypointtype)
        {
            case WayPoint.WayPointType.Empty:
                MoveNextPlayer();
                break;
            case WayPoint.WayPointType.QuestionCard:
                uiManager.card.PrepareCard(cardsManager.NextCard(currentPlayer.difficulty));
                break;
            case WayPoint.WayPointType.Chance:
                uiManager.VisualizeChance(currentPlayer.waypoint);
                break;
            case WayPoint.WayPointType.Bonus:
                uiManager.ShowUseBonus(currentPlayer.waypoint);
                Debug.Log(currentPlayer.waypoint.penalty);
                break;
            case WayPoint.WayPointType.SuperQuestionCard:
                uiManager.card.PrepareCard(cardsManager.NextCard(currentPlayer.difficulty));
                break;
            case WayPoint.WayPointType.ParkExit:
            case WayPoint.WayPointType.CatInTheSack:
                // Three outcomes are drawn without repeats, since each pick is removed from
                // choices. The first line draws from the values 1 to 6, the second from 1, 2, 6,
                // 7, 8, 11 and 12, each cast to CatInTheSackType.
                cats = new List<WayPoint.CatInTheSackType>(3);
                List<int> choices = new List<int>() { 1, 2, 3, 4, 5, 6 };
                if (StateManager.instance.isSecondLine)
                {
                    choices.Clear();
                    choices = new List<int>() { 1, 2, 6, 7, 8, 11,12 };
                }
                for (int i = 0; i < 3; i++)
                {
                    int choice = choices[UnityEngine.Random.Range(0, choices.Count)];
                    cats.Add((WayPoint.CatInTheSackType)choice);
                    choices.Remove(choice);
                }
                uiManager.cat.PrepareCat(cats.ToArray());
                break;
            // On the first line, a photo cell with no photoTargetObject adds its photo straight to
            // the album; with one, the camera goes into photo mode and the board UI is hidden. On
            // the second line a fact is shown instead, and a bot closes it through botManager.
            case WayPoint.WayPointType.Photo:
                if (!StateManager.instance.isSecondLine)
                {
                    if (currentPlayer.waypoint.photoTargetObject == null)
                    {
                        int photoIndex = (int)currentPlayer.waypoint.imageContent;
                        currentPlayer.album.AddPhoto(uiManager.defaultPhotos[photoIndex], currentPlayer.waypoint.imageContent);
                        
                        uiManager.ShowTakePhoto(uiManager.defaultPhotos[photoIndex]);
                    }
                    else
                    {
                        camControl.InitPhoto(true,currentPlayer.waypoint);
                        uiManager.cardIndicator.spriteIndicator.sprite = field.pl.placeCards.waypointSprite[(int)WayPoint.WayPointType.Photo];
                        uiManager.cardIndicator.PlayForward(currentPlayer.waypoint.waypointtype);
                        uiManager.inGamePlayersPanel.gameObject.SetActive(false);
                        uiManager.photoalbum.transform.parent.gameObject.SetActive(false);
                        uiManager.backpack.transform.parent.gameObject.SetActive(false);
                        uiManager.dockCamButton.gameObject.SetActive(false);
                        uiManager.overlayCanvas.gameObject.SetActive(false);
                    }
                }
                else
                {
                    AudioManager.instance.PlayOnce(AudioManager.instance.dialogues_2);
                    uiManager.ShowFact(currentPlayer.waypoint.imageContent);
                    if (!currentPlayer.ishuman)
                    {
                        botManager.HideTheFact();
                    }

                }
                break;
            default:
                MoveNextPlayer();
                break;
        }
    }

    /// <summary>
    /// Picks a bonus for the current cell. With no possibleBonusList, a value 0 to 9 is cast to
    /// BonusType. Otherwise entries the player already holds are struck out, one entry per held
    /// sticker, and a random remaining one is returned; if all are held, any entry of the full list
    /// is used. A list A, B, C with a backpack A, A leaves B and C.
    /// </summary>
    public WayPoint.BonusType GenerateRandomBonus()
    {
        int n = UnityEngine.Random.Range(0, 10);
        if (currentPlayer.waypoint.possibleBonusList == null)
        {
            print(currentPlayer.waypoint.number + " is empty " + n);
            return (WayPoint.BonusType)n;
        }
        List<WayPoint.BonusType> bonusPart = new List<WayPoint.BonusType>();
        foreach (WayPoint.BonusType bonus in currentPlayer.waypoint.possibleBonusList)
        {
            bonusPart.Add(bonus);
        }
        foreach (WayPoint.BonusType sticker in currentPlayer.backpack.stickers.ToArray())
        {
            if (bonusPart.Count > 0 && bonusPart.Contains(sticker))
            {
                print("You have " + sticker);
                bonusPart.Remove(sticker);
            }
        }
        foreach (WayPoint.BonusType bonus in bonusPart)
        {
            print(bonus);
        }
        if (bonusPart.Count > 0)
        {
            n = UnityEngine.Random.Range(0, bonusPart.Count);
            return bonusPart[n];
        }
        // Reached when every listed bonus is already held; a non-null possibleBonusList needs at
        // least one entry for this index.
        n = UnityEngine.Random.Range(0, currentPlayer.waypoint.possibleBonusList.Count);
        return currentPlayer.waypoint.possibleBonusList[n];
    }

    /// <summary>
    /// Shows and stores one random bonus for the current cell, with none of GetBonus's second-line
    /// conversion.
    /// </summary>
    public void GetPrizeBonus()
    {
        WayPoint.BonusType bonus = GenerateRandomBonus();
        uiManager.ShowPrizeBonus(bonus);
        currentPlayer.backpack.stickers.Add(bonus);
    }

    /// <summary>
    /// On the first line the drawn bonus is stored as it is. On the second line bonuses become Nut
    /// stickers: a SuperQuestionCard always gives two, otherwise Nuts2 gives two, Nuts3 three and
    /// any other type one.
    /// </summary>
    public void GetBonus()
    {
        WayPoint.BonusType type = GenerateRandomBonus();
        if (StateManager.instance.isSecondLine)
        {
            if (currentPlayer.waypoint.waypointtype == WayPoint.WayPointType.SuperQuestionCard)
            {
                uiManager.ShowTakeBonus(WayPoint.BonusType.Nuts2);
                currentPlayer.backpack.stickers.Add(WayPoint.BonusType.Nut);
                currentPlayer.backpack.stickers.Add(WayPoint.BonusType.Nut);
            }
            else
            {
                uiManager.ShowTakeBonus(type);
                switch (type)
                {
                    case WayPoint.BonusType.Nuts2:
                        currentPlayer.backpack.stickers.Add(WayPoint.BonusType.Nut);
                        currentPlayer.backpack.stickers.Add(WayPoint.BonusType.Nut);
                        break;
                    case WayPoint.BonusType.Nuts3:
                        currentPlayer.backpack.stickers.Add(WayPoint.BonusType.Nut);
                        currentPlayer.backpack.stickers.Add(WayPoint.BonusType.Nut);
                        currentPlayer.backpack.stickers.Add(WayPoint.BonusType.Nut);
                        break;
                    default:
                        currentPlayer.backpack.stickers.Add(WayPoint.BonusType.Nut);
                        break;
                }

            }
        }
        else
        {
            uiManager.ShowTakeBonus(type);
            currentPlayer.backpack.stickers.Add(type);
        }
    }

    /// <summary>
    /// Forward move: clears the cell list, leaves any zoo preview view, flashes the path, takes one
    /// Step per count, then resets the cells and handles the landing cell. When Step calls
    /// StopAllCoroutines for the zoo entry or Finish, this loop stops too and ShowCellContent is
    /// not reached here.
    /// </summary>
    public IEnumerator DoSteps(int number)
    {
        ClearCells(true);
        if (isExploringZoo)
        {
            isExploringZoo = false; 	//return to global view
            camControl.InitCam();
            yield return new WaitForSeconds(1.0f);
        }
        yield return StartCoroutine(FlashCell(number));
        leftSteps = number;
        for (int i = number; i > 0; i--)
        {
            yield return StartCoroutine(Step());
        }
        currentPlayer.state = Player.CurrentState.Waiting;
        ClearCells(false);
        ShowCellContent();
    }

    /// <summary>
    /// Decides whether the player may skip or leave the zoo. Second line: at least 10 stickers of
    /// any type. First line: the album must hold all seven ImageContent values 0 to 6; an empty
    /// album gives false, and every imagecontent must lie in 0 to 6 to index the array.
    /// </summary>
    public bool CheckPhotosNumber()
    {
        bool isAlbumFull = true;
        if (StateManager.instance.isSecondLine)
        {
            isAlbumFull = (currentPlayer.backpack.stickers.Count >= 10);
        }
        else
        {
            bool[] containes = new bool[7];
            foreach (PhotoCard ph in currentPlayer.album.photocards)
            {
                containes[(int)ph.imagecontent] = true;
            }
            foreach (bool b in containes)
            {
                if (b == false)
                {
                    isAlbumFull = b;
                    break;
                }
            }
        }
        return isAlbumFull;
    }

    void ShowZoo(int _steps)
    {
        isExploringZoo = true; 	//all zoo exploring processes started until game is reloaded
        StartCoroutine(FlashZoo(_steps));
    }

    void ClearCells(bool fullClean)
    {
        if (!fullClean)
        {
            foreach (SpriteRenderer s in cells)
            {
                s.color = Color.white;
            }
        }
        else
        {
            cells.Clear();
        }
    }

    /// <summary>
    /// Zoo preview: lights the path forward, then backward, over the absolute step count with the
    /// list reset in between, then opens the player's album and the zoo panel with the signed step
    /// count.
    /// </summary>
    IEnumerator FlashZoo(int _steps)
    {

        ClearCells(false);
        cells.Clear();
        yield return StartCoroutine(FlashCell(Mathf.Abs(_steps)));
        yield return new WaitForSeconds(0.5f);

        ClearCells(false);
        cells.Clear();
        yield return StartCoroutine(FlashCellBack(Mathf.Abs(_steps)));
        yield return new WaitForSeconds(0.5f);

        ClearCells(false);
        cells.Clear();
        uiManager.ShowPhotoAlbum(currentPlayer.playerid);
        uiManager.panelZoo.PreparePanel(currentPlayer.waypoint, _steps);
        yield return new WaitForSeconds(1f);
    }

    /// <summary>
    /// One backward hop. The zoo rules are applied first: the zoo entry without a full album puts
    /// the piece on the zoo's first point, after a human has seen the entry panel and isClosed has
    /// turned true again; a ParkExit with a full album hands over to a forward move.
    /// </summary>
    IEnumerator StepBack()
    {
        int wpNumber = currentPlayer.waypoint.number;

        if (wpNumber == field.zooEnterNumber)
        {
            if (CheckPhotosNumber() == false)
            {
                currentPlayer.waypoint = field.zooWayPoints[0];
                wpNumber = currentPlayer.waypoint.number;

                if (currentPlayer.ishuman)
                {
                    isClosed = false;
                    uiManager.panelZooEnter.SetActive(true);
                    while (!isClosed)
                    {
                        Debug.Log("!isClosed 2:" + isClosed);
                        yield return null;
                    }
                    camControl.RaiseCamZoo();
                }
            }
        }

        if (currentPlayer.waypoint.waypointtype == WayPoint.WayPointType.ParkExit)
        {
            if (CheckPhotosNumber() == true)
            {
                currentPlayer.waypoint = field.wayPoints[field.zooExitNumber];
                wpNumber = currentPlayer.waypoint.number;
                // StopAllCoroutines also ends this StepBack and the DoStepsBack loop that called
                // it, so those stop advancing. DoSteps then carries on forward with whatever
                // leftSteps still holds, once the backward-flashed cells are reset.
                ClearCells(false);
                StopAllCoroutines();                                                // to solve bug with double zoo scanning of player
                StartCoroutine(DoSteps(leftSteps));
                yield break;
            }
        }
        Vector3 targetDir = new Vector3();

        // Cell 0 or below: no hop, and leftSteps is not lowered.
        if (wpNumber <= 0)
        { yield break; }	//exit method

        WayPoint targetWayPoint = currentPlayer.waypoint.previousPoint;

        
        // From cell 1 the piece faces along the hop to cell 0, so cell 0's previousPoint is never
        // read; from other cells it faces the way it will keep going after landing.
        if (wpNumber == 1)
        {
            targetDir = currentPlayer.waypoint.previousPoint.place - currentPlayer.waypoint.place;
        }
        else
        {
            targetDir = currentPlayer.waypoint.previousPoint.previousPoint.place - currentPlayer.waypoint.previousPoint.place;
        }
        float t = 0f;
        
        currentPlayer.fishka.GetComponent<AnimController>().Jump();
        yield return new WaitForSeconds(0.1f);
        // t grows by 2.4 per second, so the hop takes about 0.42 s, with 0.1 s before and 0.2 s
        // after; y peaks at _jumpheight when t is 0.5.
        while (t < 1f)
        {
            t += Time.deltaTime * 2.4f;
            t = Mathf.Clamp01(t);
            currentPlayer.fishka.parent.position = Vector3.Lerp(currentPlayer.waypoint.place, targetWayPoint.place, t);
            currentPlayer.fishka.parent.position = new Vector3(currentPlayer.fishka.parent.position.x, _jumpheight * Mathf.Sin(t * Mathf.PI), currentPlayer.fishka.parent.position.z);
            Vector3 newDir = Vector3.Slerp(currentPlayer.fishka.forward, targetDir, t);
            currentPlayer.fishka.rotation = Quaternion.LookRotation(newDir);
            yield return null; 	//sort of delay until new frame start 	
        }
        AudioManager.instance.PlayOnce(AudioManager.instance.jumpSound);
        yield return new WaitForSeconds(0.2f);
        leftSteps--;
        currentPlayer.waypoint = targetWayPoint;
        currentPlayer.fishka.GetComponent<AnimController>().Idle();
    }

    /// <summary>
    /// One forward hop, with the zoo, exit and finish checks made before moving and the finish
    /// check repeated after landing.
    /// </summary>
    IEnumerator Step()
    {
        int wpNumber = currentPlayer.waypoint.number;

        if (wpNumber == field.zooEnterNumber)
        {
            // Zoo entry without a full album: on the first line a human sees the entry panel, the
            // piece moves to the zoo's first point and the move becomes a zoo preview with the
            // remaining leftSteps, ending the DoSteps loop. On the second line the hop continues
            // from the zoo's first point with no panel or preview.
            if (CheckPhotosNumber() == false)
            {
                if (currentPlayer.ishuman && !StateManager.instance.isSecondLine)
                {
                    isClosed = false;
                    uiManager.panelZooEnter.SetActive(true);
                    while (!isClosed)
                    {
                        Debug.Log("!isClosed 3:" + isClosed.ToString());
                        yield return null;
                    }
                    camControl.RaiseCamZoo();
                }
                currentPlayer.waypoint = field.zooWayPoints[0];
                if (!StateManager.instance.isSecondLine)
                {
                    StopAllCoroutines();
                    ShowZoo(leftSteps);
                    yield break;
                }
                
            }
            else
            {
                // With a full album the zoo is skipped: the first line records the achievement,
                // the second shows the exit panel.
                Debug.Log("10 nuuts");
                if (!StateManager.instance.isSecondLine)
                {
                    currentPlayer.achievement.AddAlbumBeforeZoo();
                }
                else
                {
                    uiManager.showPanelExitZoo();
                }
            }
        }
        if (currentPlayer.waypoint.waypointtype == WayPoint.WayPointType.ParkExit)
        {
            // The zoo can also be left once currentPlayer.zooShown is set, even without a full
            // album.
            if (CheckPhotosNumber() == true || currentPlayer.zooShown)
            {
                currentPlayer.waypoint = field.wayPoints[field.zooExitNumber];
                wpNumber = currentPlayer.waypoint.number;
                if (currentPlayer.waypoint == field.wayPoints[field.zooExitNumber] && StateManager.instance.isSecondLine && currentPlayer.backpack.stickers.Count >= 10)
                {
                    uiManager.showPanelExitZoo();
                }
            }
        }
        Vector3 targetDir = new Vector3();

        // Starting on the last main-line cell ends the game before any hop.
        if (wpNumber == field.pl.linePoints.Count - 1)
        {
            Finish(currentPlayer);
            yield break;
        }	//exit method

        

        float t = 0f;
        
        WayPoint targetWayPoint;

        // MovingLeft lasts one hop: it is cleared here, and this hop goes to
        // wayPoints[linePoints.Count] instead of nextPoint.
        if (currentPlayer.state == Player.CurrentState.MovingLeft)
        {
            currentPlayer.state = Player.CurrentState.Waiting;
            targetWayPoint = field.wayPoints[field.pl.linePoints.Count];
            print("MovingLeft " + targetWayPoint.number);
        }
        else
        {
            targetWayPoint = currentPlayer.waypoint.nextPoint;
        }
        // On the main line's second-to-last cell, the facing direction is taken toward the last cell.
        // This avoids reading targetWayPoint.nextPoint past the end of the line.
        if (wpNumber == field.pl.linePoints.Count - 2)
        {
            targetDir = field.wayPoints[wpNumber + 1].place - currentPlayer.waypoint.place;
        }
        else
        {
            targetDir = targetWayPoint.nextPoint.place - targetWayPoint.place;
        }
        currentPlayer.fishka.GetComponent<AnimController>().Jump(); 
        yield return new WaitForSeconds(0.1f);

        while (t < 1f)
        {
            t += Time.deltaTime * 2.4f;
            t = Mathf.Clamp01(t);
            currentPlayer.fishka.parent.position = Vector3.Lerp(currentPlayer.waypoint.place, targetWayPoint.place, t);
            currentPlayer.fishka.parent.position = new Vector3(currentPlayer.fishka.parent.position.x, _jumpheight * Mathf.Sin(t * Mathf.PI), currentPlayer.fishka.parent.position.z);
            Vector3 newDir = Vector3.Slerp(currentPlayer.fishka.forward, targetDir, t);
            currentPlayer.fishka.rotation = Quaternion.LookRotation(newDir);
            yield return null; 	//sort of delay until new frame start 	
        }
        AudioManager.instance.PlayOnce(AudioManager.instance.jumpSound);
        yield return new WaitForSeconds(0.2f);
        currentPlayer.waypoint = targetWayPoint;
        leftSteps--;
        currentPlayer.fishka.GetComponent<AnimController>().Idle();
        // Landing on the last main-line cell ends the game at once; Finish stops the DoSteps loop,
        // so any steps left are dropped.
        if (currentPlayer.waypoint.number == field.pl.linePoints.Count - 1)
        {
            Finish(currentPlayer);
        }
    }

    /// <summary>
    /// Moves a piece to any waypoint in one arc, without the step rules.
    /// </summary>
    public void Teleport(Player _player, WayPoint _wp)
    {
        StartCoroutine(DoTeleport(_player, _wp));
    }

    IEnumerator DoTeleport(Player _player, WayPoint _wp)
    {
        float t = 0f;

        while (t < 1f)
        {
            t += Time.deltaTime;
            t = Mathf.Clamp01(t);
            _player.fishka.parent.position = Vector3.Lerp(_player.waypoint.place, _wp.place, t);
            // Lasts about one second; y follows 50 * sin(pi t), peaking at 50 mid-way. _wp needs a
            // nextPoint, since the facing direction is read from it.
            _player.fishka.parent.position = new Vector3(_player.fishka.parent.position.x, 50 * Mathf.Sin(t * Mathf.PI), _player.fishka.parent.position.z);
            Vector3 newDir = Vector3.Slerp(_player.fishka.forward, _wp.nextPoint.place - _wp.place, t);
            _player.fishka.rotation = Quaternion.LookRotation(newDir);
            yield return null; 	//sort of delay until new frame start 	
        }
        _player.waypoint = _wp;
    }
    #endregion
    /// <summary>
    /// Escape opens the continue panel rather than leaving the game.
    /// </summary>
    void Update()
    {

        if (Input.GetKeyDown("escape"))
        {
            GoBackToMenu(false);
        }

    }
}
