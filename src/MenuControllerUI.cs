/*
 * Runs the pre-game menu. The panels in menuPanels are shown one at a time, currentNumberPanel
 * tracks the visible one, and Escape steps back through them. Choosing a game line opens panel 4
 * and fills the player plates from the last saved group, then rebuilds each plate's dropdown from
 * stored names not typed on other plates. LoadMainGame checks the names, builds Player objects
 * from each plate's widgets into StateManager.instance.initPlayers, stores them, disables child
 * buttons and starts InitGame.StartGame; ContinueLastGame does the same hand-off from a loaded
 * save. The isLoading flag turns off Escape navigation once either hand-off starts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class MenuControllerUI : MonoBehaviour
{
    public GameObject panelFirstHelp;

    /// <summary>
    /// Indexed by the number passed to ShowAndHidePanel; Awake shows entry 0 first.
    /// </summary>
    public List<GameObject> menuPanels;
    public Sprite[] AvatarSprites;
    /// <summary>
    /// One plate per seat, each carrying a PlayerPlateUI; plate index i becomes the position of
    /// that player in initPlayers.
    /// </summary>
    public List<GameObject> playersPlates;
    /// <summary>
    /// Indexed by FishkaStateUI.currentcolorNumber and Player.colourId, so both resolve to the same
    /// palette.
    /// </summary>
    public Color[] fishkaColors;
    public int[] selectedColors;

    /// <summary>
    /// While false, the next dropDownRefresh also restores the last-used names through
    /// dropValueAndFirstRun; SetPlayersNumber sets it back to false.
    /// </summary>
    bool firstRun = false;

    /// <summary>
    /// Set once a game start begins, so Update stops reacting to Escape.
    /// </summary>
    bool isLoading = false;

    int currentNumberPanel = 0;

    public void SetGameLineOn(bool isSecondLine)
    {
        StateManager.instance.isSecondLine = isSecondLine;

        ShowAndHidePanel(4);

        Dictionary<string, object> eventData = new Dictionary<string, object>();

        // The analytics label depends only on isSecondLine.
        eventData["gameType"] = (StateManager.instance.isSecondLine) ? "Cпасатель" : "Исследователь";
        Analytics.CustomEvent("Game_type", eventData);

        StartCoroutine(firstRefresh());
    }

    /// <summary>
    /// Copies the rows of the last stored group into plates in row order, so row i fills plate i,
    /// then waits for the dropdowns to be rebuilt.
    /// </summary>
    IEnumerator firstRefresh()
    {

        int[] lastPlayers = SqliteManager.instance.GetIDLastPlayers();
        List<Dictionary<string, string>> lastPl = new List<Dictionary<string, string>>();

        lastPl = StateManager.instance.LoadGroup(lastPlayers);


        for (int i = 0; i < lastPl.Count; i++)
        {
            int id = int.Parse(lastPl[i]["idPlayer"]);
            string name = lastPl[i]["namePlayer"];
            int sex = int.Parse(lastPl[i]["sex"]);
            int diff = int.Parse(lastPl[i]["difficulty"]);
            int colorId = int.Parse(lastPl[i]["color"]);

            // The stored sex value also decides the human flag: only Robot gives false. The colour
            // is left white here and only colorId is passed on.
            Player lplayer = new Player(id, name, (sex == (int)PlayerStateUI.PlayerStateEnum.Robot) ? false : true, Color.white,
                                         colorId,
                                         new WayPoint(Vector3.zero),
                                         (Player.Difficulty)diff,
                                                (PlayerStateUI.PlayerStateEnum)sex);
            lplayer.sex = (PlayerStateUI.PlayerStateEnum)sex;
            lplayer.state = Player.CurrentState.Waiting;

            playersPlates[i].GetComponent<PlayerPlateUI>().Init(lplayer);
        }

        yield return StartCoroutine(dropDownRefresh());
    }

    /// <summary>
    /// For each plate z, this collects the typed names of every other plate in the list, active or
    /// not. It then rebuilds z's dropdown: entry 0 is the localized add_player text, followed by
    /// whatever GetFullPlayerNames returns for those names. Example: with four plates and z = 1,
    /// names holds the texts of plates 0, 2 and 3.
    /// </summary>
    public IEnumerator dropDownRefresh()
    {
        string[] names = new string[3];

        for (int z = 0; z < playersPlates.Count; z++)
        {
            int x = 0;
            for (int y = 0; y < playersPlates.Count; y++)
            {
                if (y != z)
                {
                    names[x] = playersPlates[y].gameObject.GetComponent<PlayerPlateUI>().inputPlayerName.text;
                    x++;
                }
            }

            PlayerPlateUI playerPlate = playersPlates[z].gameObject.GetComponent<PlayerPlateUI>();

            playerPlate.selectPlayerDropDown.ClearOptions();
            playerPlate.selectPlayerDropDown.AddOptions(new List<string>() { Locale.GetLocalized("add_player") });

            List<string> fullName = SqliteManager.instance.GetFullPlayerNames(names[0], names[1], names[2]);

            if (fullName.Count>0)
            {
                playerPlate.selectPlayerDropDown.AddOptions(fullName);
            }

            // If entry 0 is selected and the field still shows the placeholder text, the field is
            // cleared, opened for typing and marked with the error border.
            if (playerPlate.selectPlayerDropDown.value==0 && playerPlate.inputPlayerName.text == Locale.GetLocalized("add_player"))
            {
                playerPlate.inputPlayerName.text = string.Empty;
                playerPlate.errorLineBorder.gameObject.SetActive(true);
                playerPlate.inputPlayerName.interactable = true;
            }


        }

        // The first refresh after a reset chains into dropValueAndFirstRun, which sets firstRun
        // before calling back here, so the two coroutines call each other only once.
        if (!firstRun)
        {
           
            StartCoroutine(dropValueAndFirstRun());
           
        }


        yield return null;
    }

    /// <summary>
    /// For each active seat, this asks the database for the last name used at that seat number and
    /// selects the dropdown option with the same text, copying it into the name field. If no option
    /// matches, the plate is left unchanged.
    /// </summary>
    IEnumerator dropValueAndFirstRun()
    {
        firstRun = true;
        string lastNamePlayer = null;


        for (int z = 0; z < StateManager.instance.numberOfPlayers; z++)
        {

                    lastNamePlayer = null;
                    lastNamePlayer = SqliteManager.instance.GetLastPlayerNameByNumber(z);
                    Debug.Log("lastName: " + lastNamePlayer);
                    PlayerPlateUI playerPlate = playersPlates[z].gameObject.GetComponent<PlayerPlateUI>();
                  
                    for (int x = 0; x < playerPlate.selectPlayerDropDown.options.Count; x++)
                    {
                        if (playerPlate.selectPlayerDropDown.options[x].text == lastNamePlayer)
                        {
                            playerPlate.selectPlayerDropDown.value = x;
                            playerPlate.inputPlayerName.text = lastNamePlayer;
                        }
                    }


                }
        yield return null;
        // Refreshes again so every other dropdown drops the names that were just chosen.
        StartCoroutine(dropDownRefresh());
    }

    /// <summary>
    /// Stores the player count and shows only the first _players plates. It also clears firstRun so
    /// the next refresh restores last-used names.
    /// </summary>
    public void SetPlayersNumber(int _players)
    {
        AudioManager.instance.PlayOnce(AudioManager.instance.clickSound);

        StateManager.instance.numberOfPlayers = _players;
        firstRun = false;
        for (int i = 0; i < playersPlates.Count; i++)
        {
            if (i < StateManager.instance.numberOfPlayers)
            {
          
                playersPlates[i].SetActive(true);
                    
            }
            else
            {
                playersPlates[i].SetActive(false);
            }
        }
    }

    /// <summary>
    /// Only switches to panel 3 when a saved game exists; otherwise the menu stays where it is.
    /// </summary>
    public void InitNewGame()
    {
        StateManager.instance.isLoading = false;
        if (SqliteManager.instance.GetSaveGame())
        {
            ShowAndHidePanel(3);
            return;
        }
    }

    /// <summary>
    /// If LoadGame succeeds, the plates are rebuilt from initPlayers and the game starts at once.
    /// If it fails, the menu returns to panel 0.
    /// </summary>
    public void ContinueLastGame()
    {
        AudioManager.instance.PlayOnce(AudioManager.instance.startSound);
        if (StateManager.instance.LoadGame())
        {

            StateManager.instance.isLoading = true;
            isLoading = true;

            //загружаем количество игроков
            for (int i = 0; i < playersPlates.Count; i++)
            {
                if (i < StateManager.instance.numberOfPlayers)
                {
                    playersPlates[i].SetActive(true);

                    // Colour is looked up from colourId in this menu's palette before the plate is
                    // initialised.
                    StateManager.instance.initPlayers[i].colour = fishkaColors[StateManager.instance.initPlayers[i].colourId];




                    //загружаем данные в PlayerPlate

                    playersPlates[i].GetComponent<PlayerPlateUI>().Init(StateManager.instance.initPlayers[i]);

                    print("initsex " + StateManager.instance.initPlayers[i].sex);
                }
                else
                {
                    playersPlates[i].SetActive(false);
                }
            }

            // GetComponentsInChildren without includeInactive returns only buttons on active
            // objects, so only those are disabled.
            foreach (var item in transform.GetComponentsInChildren<Button>())
            {
                item.enabled = false;
            }
            ShowAndHidePanel(4);

            // Started on the InitGame component, so the coroutine belongs to that component rather
            // than to this menu.
            GetComponent<InitGame>().StartCoroutine(GetComponent<InitGame>().StartGame());
            return;
        }
        ShowAndHidePanel(0);
    }

    //Переключалка состояний в плэйт
    public void SwitchDifficulty(int _playerId)
    {
        // _playerId is the plate index; these three handlers only forward to the component on the
        // matching plate button.
        playersPlates[_playerId].GetComponent<PlayerPlateUI>().btnDifficulty.gameObject.GetComponent<DifficultyUI>().SwitchDifficulty();
    }
    public void SwitchAvatar(int _playerId)
    {
        playersPlates[_playerId].GetComponent<PlayerPlateUI>().btnHuman.gameObject.GetComponent<PlayerStateUI>().SwitchState();
    }
    public void SwitchCarColor(int _playerId)
    {
        playersPlates[_playerId].GetComponent<PlayerPlateUI>().btnAvatar.gameObject.GetComponent<FishkaStateUI>().NextColor();
    }

    /// <summary>
    /// Hides the current panel first. A negative index hides everything and resets the tracker to 0
    /// without showing panel 0. Example: calling with -1 from panel 2 hides panel 2, sets
    /// currentNumberPanel to 0 and leaves panel 0 hidden.
    /// </summary>
    public void ShowAndHidePanel(int showPanel)
    {
        AudioManager.instance.PlayOnce(AudioManager.instance.clickSound);

        menuPanels[currentNumberPanel].SetActive(false);
        if (showPanel > -1)
        {
            currentNumberPanel = showPanel;
            menuPanels[currentNumberPanel].SetActive(true);
        }
        else
        {
            currentNumberPanel = 0;
        }
    }

    public void LoadMainGame()
    {

        bool hasEmptyName = false;
        
        // Names are compared after Trim and ToLower, and every other plate holding the same name
        // is cleared. Example: "Ann", "ann ", "Bob" clears plate 1. When i reaches 1 its text is
        // already empty, so plate 0 keeps Ann.
        for (int i = 0; i < StateManager.instance.numberOfPlayers; i++)
        {
            string pl = playersPlates[i].GetComponent<PlayerPlateUI>().inputPlayerName.text.Trim().ToLower();
            for (int j = 0; j < StateManager.instance.numberOfPlayers; j++)
            {
                if (pl==playersPlates[j].GetComponent<PlayerPlateUI>().inputPlayerName.text.Trim().ToLower() && j!=i)
                {
                    Debug.Log("Player: " + pl);
                    playersPlates[j].GetComponent<PlayerPlateUI>().inputPlayerName.text = string.Empty;
                }
            }
        }
            // Any empty name blocks the start and makes that plate blink, including names just
            // cleared as duplicates.
            for (int i = 0; i < StateManager.instance.numberOfPlayers; i++)
        {
            if (playersPlates[i].GetComponent<PlayerPlateUI>().inputPlayerName.text.Trim().Length == 0)
            {
                Debug.Log("n:1;" + i);
                hasEmptyName = true;
                playersPlates[i].GetComponent<PlayerPlateUI>().PlayAnimataionError();

            }
           
        }

        if (!hasEmptyName)
        {
            isLoading = true;
            AudioManager.instance.PlayOnce(AudioManager.instance.startSound);

            StateManager.instance.initPlayers.Clear();
            StateManager.instance.playerQueueNumber = 0;

            for (int i = 0; i < StateManager.instance.numberOfPlayers; i++)
            {
                // Reads InputField.text, trimmed; the same name is written back further down.
                string strName = playersPlates[i].GetComponent<PlayerPlateUI>().inputPlayerName.text.Trim();
                // Unknown names are inserted first, so the id lookup below finds a row for every
                // name.
                if (!SqliteManager.instance.ExistPlayerName(strName))
                {
                    SqliteManager.instance.InsertPlayerName(strName);
                }


                int idName = SqliteManager.instance.GetIdPlayerName(strName);

                // Each plate's widgets supply one argument: the human flag and state come from
                // PlayerStateUI, the colour and its index from FishkaStateUI, and the difficulty
                // from DifficultyUI.
                Player initNewPlayer = new Player(idName,
                                              strName,
                                              playersPlates[i].GetComponent<PlayerPlateUI>().btnHuman.
                                                                GetComponent<PlayerStateUI>().isHuman,
                                              fishkaColors[playersPlates[i].GetComponent<PlayerPlateUI>().btnAvatar.
                                                                GetComponent<FishkaStateUI>().currentcolorNumber],
                                              playersPlates[i].GetComponent<PlayerPlateUI>().btnAvatar.
                                                                GetComponent<FishkaStateUI>().currentcolorNumber,
                                              new WayPoint(Vector3.zero),
                                              playersPlates[i].GetComponent<PlayerPlateUI>().btnDifficulty.
                                                                gameObject.GetComponent<DifficultyUI>().currentDifficulty,
                                              playersPlates[i].GetComponent<PlayerPlateUI>().btnHuman.
                                                                GetComponent<PlayerStateUI>().myState);



                StateManager.instance.initPlayers.Add(initNewPlayer);
            }

            for (int i = 0; i < StateManager.instance.numberOfPlayers; i++)
            {
                StateManager.instance.initPlayers[i].Playername = playersPlates[i].GetComponent<PlayerPlateUI>().inputPlayerName.text.Trim();
                AchievementManager.instance.SaveAchievement(StateManager.instance.initPlayers[i].achievement);
            }
                // Both stores receive initPlayers in seat order.
                SqliteManager.instance.InsertGame(StateManager.instance.initPlayers.ToArray());
                StateManager.instance.SaveGroup(StateManager.instance.initPlayers.ToArray());


            //Запуск игры
            foreach (var item in transform.GetComponentsInChildren<Button>())
            {
                item.enabled = false;
            }

            // Button input is already disabled at this point, so the start cannot be triggered
            // twice from the menu.
            StartCoroutine(SortPlates());




        }
    }

    /// <summary>
    /// Leaves only panel 0 visible. The first-help panel shows while the stored counter is below 2
    /// and it has not been shown this session. Example: a stored value of 0 shows it and saves 1,
    /// the next launch shows it and saves 2, and after that it stays hidden.
    /// </summary>
    void Awake()
    {
        panelFirstHelp.SetActive(false);

        foreach (var m in menuPanels)
        {
            m.SetActive(false);
        }

        menuPanels[0].SetActive(true);
        currentNumberPanel = 0;

        int fhv = SqliteManager.instance.GetFirstHelpView();
        Debug.Log("firstHelpView::"+fhv);
        if (fhv < 2 && !StateManager.instance.isFirstHelpView) {
            fhv += 1;
            Debug.Log("firstHelpView 2::" + fhv);
            SqliteManager.instance.UpdateFirstHelpView(fhv);
            panelFirstHelp.SetActive(true);
        }
        StateManager.instance.isFirstHelpView = true;



    }



    /// <summary>
    /// Waits one frame before handing control to InitGame.StartGame.
    /// </summary>
    public IEnumerator SortPlates()
    {
        yield return null;

        GetComponent<InitGame>().StartCoroutine(GetComponent<InitGame>().StartGame());
    }

    void Update()
    {

        if (isLoading)
        {
            return;
        }

        // Escape moves to the panel with the next lower number and does nothing on panel 0.
        if (currentNumberPanel>0 && Input.GetKeyDown(KeyCode.Escape))
        {
            ShowAndHidePanel(currentNumberPanel - 1);
        }

    }
}
