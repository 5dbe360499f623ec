using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Game state shared between scenes: the chosen line and players, whose turn it is, the launch
/// flags, and the saved game. It lives on the object tagged MainManager, which is never destroyed.
/// </summary>
public class StateManager : MonoBehaviour
{
    private static StateManager _instance;

    /// <summary>
    /// typeItem values in the items table: one row per sticker type or per photo content.
    /// </summary>
    private const int itemSticker = 0;
    private const int itemPhoto = 1;

    public bool isSecondLine;
    public Enums.IsInternet isInternet;
    /// <summary>
    /// The plates shown in the menu: two until the player picks another number.
    /// </summary>
    public int numberOfPlayers = 2;
    /// <summary>
    /// Index in initPlayers of the player whose turn it is.
    /// </summary>
    public int playerQueueNumber;
    /// <summary>
    /// The players of the game being set up or played. GameManager plays with this same list.
    /// </summary>
    public List<Player> initPlayers = new List<Player>();
    /// <summary>
    /// Name of the scene that opened the additive Achievements or Enciclopedia scene.
    /// </summary>
    public string previousScene;
    /// <summary>
    /// True when the game was continued from a save rather than started new.
    /// </summary>
    public bool isLoading;
    public bool isFirstRun;
    public bool isInitDB;
    public bool isFirstHelpView;
    public bool isIPhone;
    /// <summary>
    /// Encyclopedia sizes and weights in metric units, or in inches and pounds when false.
    /// </summary>
    public bool isMetric = true;
    public System.Random seedRand = new System.Random();

    /// <summary>
    /// Needs an object tagged "MainManager" in the scene. The StateManager component is added to
    /// that object if it is missing.
    /// </summary>
    public static StateManager instance
    {
        get
        {
            if (_instance == null)
            {
                GameObject mainManager = GameObject.FindGameObjectWithTag("MainManager");
                _instance = mainManager.GetComponent<StateManager>();
                if (!_instance)
                {
                    _instance = mainManager.AddComponent<StateManager>();
                }
            }
            return _instance;
        }
    }

    /// <summary>
    /// Stores the running game: player count, line and turn in the game row, each player's state,
    /// cell and zoo flag in tempGame, and the count of every sticker type and photo content in
    /// items.
    /// </summary>
    public void SaveGame()
    {
        SqliteManager.instance.UpdateSaveGameData(initPlayers.Count, Convert.ToInt32(isSecondLine), playerQueueNumber);
        SqliteManager.instance.InsertOrReplaceTempGame(initPlayers);

        int[] ids = new int[initPlayers.Count];
        int[,] stickers = new int[initPlayers.Count, Enum.GetValues(typeof(WayPoint.BonusType)).Length];
        int[,] photos = new int[initPlayers.Count, Enum.GetValues(typeof(PhotoCard.ImageContent)).Length];
        for (int i = 0; i < initPlayers.Count; i++)
        {
            ids[i] = initPlayers[i].playerIdDB;
            foreach (WayPoint.BonusType sticker in initPlayers[i].backpack.stickers)
            {
                stickers[i, (int)sticker]++;
            }
            foreach (PhotoCard photo in initPlayers[i].album.photocards)
            {
                photos[i, (int)photo.imagecontent]++;
            }
        }
        SqliteManager.instance.InsertOrReplaceItems(ids, stickers, itemSticker);
        SqliteManager.instance.InsertOrReplaceItems(ids, photos, itemPhoto);
    }

    /// <summary>
    /// Rebuilds the unfinished game into initPlayers, numberOfPlayers, playerQueueNumber and
    /// isSecondLine. Colours are left white: only the colour index is stored, and the menu turns it
    /// back into a colour. Photos come back without a texture; the album shows the default photo
    /// of that content. Returns false when there is no unfinished game.
    /// </summary>
    public bool LoadGame()
    {
        Dictionary<string, string> game = SqliteManager.instance.LoadSaveGameData();
        if (game.Count == 0)
        {
            return false;
        }

        isSecondLine = game["typeGame"] == "1";
        playerQueueNumber = int.Parse(game["turnPlayer"]);

        initPlayers.Clear();
        foreach (int id in SqliteManager.instance.GetIDLastPlayers())
        {
            Dictionary<string, string> info = SqliteManager.instance.GetInfoLoadPlayer(id);
            int sex = int.Parse(info["sex"]);
            // As in the menu, the stored sex 2 (Robot) marks a computer player.
            Player player = new Player(id, info["namePlayer"], sex != (int)PlayerStateUI.PlayerStateEnum.Robot, Color.white,
                                       int.Parse(info["color"]),
                                       new WayPoint(Vector3.zero),
                                       (Player.Difficulty)int.Parse(info["difficulty"]),
                                       (PlayerStateUI.PlayerStateEnum)sex);
            player.state = (Player.CurrentState)int.Parse(info["state"]);
            player.tempLoadNumberWP = int.Parse(info["wayPoint"]);
            player.zooShown = info["zooPassed"] == "1";

            foreach (Dictionary<string, string> item in SqliteManager.instance.GetItemsPlayer(id))
            {
                int idItem = int.Parse(item["idItem"]);
                int count = int.Parse(item["countItem"]);
                for (int n = 0; n < count; n++)
                {
                    if (int.Parse(item["typeItem"]) == itemSticker)
                    {
                        player.backpack.stickers.Add((WayPoint.BonusType)idItem);
                    }
                    else
                    {
                        player.album.AddPhoto(null, (PhotoCard.ImageContent)idItem);
                    }
                }
            }

            initPlayers.Add(player);
        }

        numberOfPlayers = initPlayers.Count;
        return numberOfPlayers > 0;
    }

    /// <summary>
    /// Remembers each player's name, sex, difficulty and colour index, so the menu can offer the
    /// same group next time.
    /// </summary>
    public void SaveGroup(Player[] players)
    {
        foreach (Player player in players)
        {
            SqliteManager.instance.UpdatePlayer(player.playerIdDB, (int)player.sex, (int)player.difficulty,
                                                player.colourId, player.Playername);
        }
    }

    /// <summary>
    /// One row per id, in the given order, with the keys idPlayer, namePlayer, sex, color and
    /// difficulty.
    /// </summary>
    public List<Dictionary<string, string>> LoadGroup(int[] playerIds)
    {
        List<Dictionary<string, string>> group = new List<Dictionary<string, string>>();
        foreach (int id in playerIds)
        {
            group.Add(SqliteManager.instance.GetInfoLastPlayer(id));
        }
        return group;
    }

    private void Awake()
    {
        // The first instance wins, as with the other managers on MainManager.
        if (_instance == null)
        {
            _instance = this;
        }
        isIPhone = Application.platform == RuntimePlatform.IPhonePlayer;
    }
}
