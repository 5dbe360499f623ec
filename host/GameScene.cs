using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityStandardAssets.ImageEffects;
using static SceneKit;

// Builds the Game scene (build index 1), one scene for both lines: the managers, the camera, the die,
// the two boards, the player models and token places, the photo booth; the interface is in GameSceneUI.cs.
public static partial class GameScene
{
    // The boards, one token a cell: E empty, Q question, S super question, B bonus, P photo, C chance,
    // N park (zoo) enter, X park exit, K cat in the sack. C:chance type; P:animal, "*" with a photo
    // target object; B:needed sticker:bonus action:penalty[:animal]; ">N" a ladder to cell N.
    // Main line cells are numbered from 0 (the last is the finish), the zoo loop from 100, the side
    // line from 201. On both lines the side line leaves after cell 10 and rejoins at 18; the zoo loop is
    // entered after cell 24 (without a full album) and left from its park exit (106) to cell 25.
    static readonly string[][] Lines =
    {
        new[] {
            "E Q C:GetBonus P:Fox B:Compass:MoveForwardOne:MoveBackOne K Q C:Ladder>29 E P:Bear* " +
            "B:Torch:ChooseSideRight:SleepOneTurn Q C:SleepOneTurn S B:MagGlass:UseLadder:Turn>19 C:BackThree Q P:Pig E " +
            "C:AddPhoto Q B:Boots:Sail:MoveBackTwo>23 C:MoveForwardThree Q N E Q C:BackFour K E C:LooseBonus " +
            "B:Net:MoveForwardThree:MoveBackFour P:Hare C:RemovePhoto Q C:AllGoToStart B:Carrot:Photo:MoveBackThree:Duck* " +
            "C:GetBonusPickThree C:BonusMove C:Exchange Q E",
            "Q C:GetBonus P:Wolf E Q",
            "E P:Wolf P:Bear K P:Hare P:Deer X P:Fox Q P:Pig P:Duck C:GetBonus" },
        new[] {
            "E Q C:Present1Nuts S B:Nut:MoveForwardOne:MoveBackOne K Q C:Ladder>29 E P:Bear " +
            "B:Nuts2:ChooseSideRight:SleepOneTurn Q C:Loose1Nuts S B:Nut:UseLadder:Turn>19 C:BackThree Q P:Pig E " +
            "C:Present2Nuts Q B:Nuts2:Sail:MoveBackTwo>23 C:MoveForwardThree S N E Q C:Loose2Nuts K E C:Present3Nuts " +
            "B:Nut:MoveForwardThree:MoveBackFour P:Hare C:SleepOneTurn S C:BackFour B:Nuts3:MoveForwardOne:MoveBackThree " +
            "C:Present1Nuts C:BonusMove C:Exchange Q E",
            "Q C:Present1Nuts P:Wolf E S",
            "E P:Wolf P:Bear K P:Hare P:Deer X P:Fox S P:Pig P:Duck C:Present2Nuts" },
    };
    const int TurnCell = 10, JumpCell = 18, ZooEnter = 24, ZooExit = 25, Step = 12;
    static readonly Vector3 ZooCentre = new Vector3(Step * 24.5f, 0, 70);

    static Sprite blank;
    static GameObject cellPrefab;

    public static void Build()
    {
        blank = Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), new Vector2(0.5f, 0.5f));
        // GameManager comes first: its Awake hides both boards and wakes only the one of the chosen line.
        GameObject gmGo = Obj("GameManager");
        GameManager gm = Add<GameManager>(gmGo);
        Add<AudioSource>(gmGo);
        Add<BonusActionManager>(gmGo).bonusKeysTextAssets = new[] { Resources.Load<TextAsset>("BonusKeys"), Resources.Load<TextAsset>("BonusKeysSecond") };
        gm.chanceManager = Add<ChanceManager>(Obj("ChanceManager"));
        gm.chanceManager.chanceKeysTextAssets = new[] { Resources.Load<TextAsset>("ChanceKeys"), Resources.Load<TextAsset>("ChanceKeysSecond") };
        gm.cardsManager = Add<CardsManager>(Obj("CardsManager"));
        gm.testInitPoint = 0;
        gm.cats = new List<WayPoint.CatInTheSackType>();

        GameObject camGo = Obj("Main Camera");
        camGo.tag = "MainCamera";
        camGo.transform.position = new Vector3(Step * 20, 250, -150);
        camGo.transform.rotation = Quaternion.Euler(50, 0, 0);
        Add<Camera>(camGo);
        Add<AudioSource>(camGo);
        Add<SoundChooser>(camGo).audioClips = new[] { new AudioClip { name = "ExplorerMusic" }, new AudioClip { name = "RescuerMusic" } };
        Add<Blur>(camGo);
        Add<BlurControl>(camGo).enabled = false;
        Add<BinocularControl>(camGo).enabled = false;
        Add<PhotoControl>(camGo).enabled = false;
        Add<ZSortSprites>(camGo);
        gm.camControl = Add<CameraControl>(camGo);
        gm.camControl.distance = new Vector3(0, 60, -50);
        gm.camControl.distRot = new Vector3(45, 0, 0);
        gm.camControl.zooCenter = Obj("ZooCenter").transform;
        gm.camControl.zooCenter.position = ZooCentre;
        Add<AudioListenerController>(Obj("AudioListener")).gameObject.AddComponent<AudioListener>();
        Add<EventSystem>(Obj("EventSystem"));

        gm.uiManager = BuildUI(gm);
        gm.botManager = Add<BotManager>(Obj("BotManager"));
        gm.botManager.botUIBlocker = Hidden(Fill(Img("BotBlocker", gm.uiManager.overlayCanvas).gameObject));
        gm.botManager.botUIInGameBlocker = Hidden(Fill(Img("BotBlocker", gm.uiManager.inGameCanvas).gameObject));
        // A panel a person taps during a computer player's turn is drawn above the blockers.
        gm.uiManager.panelZooExit.transform.SetSiblingIndex(gm.uiManager.overlayCanvas.transform.childCount);

        // The die: a click on it (a ray hit on its collider, seen through the die's camera) stops it.
        GameObject cubeGo = Obj("Cube", Obj("CubeHolder"));
        Add<Animator>(cubeGo);
        Add<BoxCollider>(cubeGo);
        GameObject body = Obj("CubeBody", cubeGo);
        Add<MeshRenderer>(body).materials = new[] { Mat("Red"), Mat("White") };
        Add<TrailRenderer>(body);
        gm.cubeGenerator = Add<Cube>(cubeGo);
        gm.cubeGenerator.moveAllowed = true;    // the die at rest until its first throw
        gm.cubeGenerator.cube = body.transform;
        gm.cubeGenerator.cubeCamera = Add<Camera>(Obj("CubeCamera"));

        cellPrefab = EngineHost.Prefab("Cell");
        Add<MeshRenderer>(cellPrefab);
        gm.initFields = new[] { BuildField("Field", Lines[0]), BuildField("FieldSecond", Lines[1]) };
        gm.roadMaps = new[] { Obj("RoadMap"), Obj("RoadMapSecond") };
        // Board decoration: standing sprites the camera sorts and hides when far or in photo mode.
        GameObject trees = Obj("Trees");
        trees.transform.position = new Vector3(Step * 12, 0, 40);
        Add<HideFromCamera>(trees)._cam = camGo.transform;
        for (int i = 0; i < 2; i++)
        {
            GameObject tree = Obj("Tree" + i, trees);
            tree.tag = "FieldObject";
            Add<SpriteRenderer>(tree).sprite = blank;
        }

        // Player models by PlayerStateEnum (boy, girl, robot); PreparePlayers tints their materials by name.
        gm.modelsPlayers = new[] { Model("Boy"), Model("Girl"), Model("Robot") };
        gm.initFishkas = new List<Transform>();
        for (int i = 0; i < 4; i++)
            gm.initFishkas.Add(Obj("Token" + i, Obj("TokenPlace" + i)).transform);

        // The photo booth (main line finish) takes three pictures of the winner, the interface hidden meanwhile.
        GameObject booth = Obj("PhotoBooth");
        FotoBoothController fb = Add<FotoBoothController>(booth);
        fb.photoCam = Add<Camera>(Obj("BoothCamera", booth));
        fb.fotoPlaces = Enumerable.Range(0, 3).Select(i => Obj("BoothPlace" + i, booth).transform).ToArray();
        fb.backSprite = Add<SpriteRenderer>(Obj("BoothBack", booth)).transform;
        fb.sourceImages = Enumerable.Range(0, 3).Select(i => new Texture2D(512, 384)).ToArray();
        Add<HideInterface>(booth).objectsToHide = new[] { gm.uiManager.inGameCanvas, gm.uiManager.overlayCanvas };
        gm.photoBooth = Hidden(booth);
    }

    static GameObject Hidden(GameObject go)
    {
        go.SetActive(false);
        return go;
    }

    static Material Mat(string name)
    {
        return new Material(Shader.Find("Standard")) { name = name };
    }

    static GameObject Model(string name)
    {
        GameObject model = EngineHost.Prefab(name);
        Add<AnimController>(model);
        GameObject body = Obj("Body", model);
        Add<Animator>(body);
        Add<MeshRenderer>(body);
        Add<MeshRenderer>(Obj("Mesh", body)).materials = new[] { Mat("Main"), Mat("light"), Mat("Dark") };
        return model;
    }

    static Field BuildField(string name, string[] lines)
    {
        GameObject go = Obj(name);
        Field f = Add<Field>(go);
        f.cellPrefab = cellPrefab;
        f.turnNumber = TurnCell;
        f.turnExitNumber = JumpCell;
        f.jumpFromSideLineNumber = JumpCell;
        f.startNumberSideLine = 201;
        f.startNumberZooLine = 100;
        f.zooEnterNumber = ZooEnter;
        f.zooExitNumber = ZooExit;
        // The main line's PolyLine sits on the Field object itself (UIManager reads it there).
        f.pl = Line(go, f, lines[0], 0, k => new Vector3(Step * k, 0, 0));
        f.sideLine = Line(Obj("SideLine", go), f, lines[1], f.startNumberSideLine, k => new Vector3(Step * (TurnCell + (k + 1) * 8 / 6f), 0, 30));
        f.zooLine = Line(Obj("ZooLine", go), f, lines[2], f.startNumberZooLine,
            k => ZooCentre + Quaternion.Euler(0, 30 * k, 0) * new Vector3(0, 0, -50));
        // A cell that pays a sticker offers those the next two bonus cells ahead need.
        foreach (int n in f.pl.initWayPointTypes.Select((t, n) => n))
        {
            List<WayPoint.BonusType> ahead = f.bonusResults.Where(b => b.numberCell > n).Take(2).Select(b => b.bonusNeeded).ToList();
            if (ahead.Count > 0 && "QSCK".IndexOf(Letters[(int)f.pl.initWayPointTypes[n]]) >= 0)
                f.possibleBonusTypes.Add(new Field.Bonuses { numberCell = n, possibleBonuses = ahead });
        }
        return f;
    }

    const string Letters = "EQBPCNXKS";   // by WayPoint.WayPointType

    static T Parse<T>(string s)
    {
        return (T)Enum.Parse(typeof(T), s);
    }

    static PolyLine Line(GameObject go, Field f, string cells, int first, Func<int, Vector3> place)
    {
        PolyLine line = Add<PolyLine>(go);
        line.field = f;
        line.initNumber = first;
        line.linePoints = new List<Vector3>();
        line.initWayPointTypes = new List<WayPoint.WayPointType>();
        line.backCardsSprites = new List<GameObject>();
        line.frontCardsSprites = new List<GameObject>();
        // UIManager.VisualizeChance finds a side-line card at number - 200, the back cards at number - 201.
        for (int k = 0; k < first % 100; k++)
            line.frontCardsSprites.Add(Card(go.name + "Front", go, place(0)));
        string[] tokens = cells.Split(' ');
        for (int k = 0; k < tokens.Length; k++)
        {
            Vector3 p = place(k);
            int number = first + k;
            string tok = tokens[k];
            line.linePoints.Add(p);
            line.backCardsSprites.Add(Card(go.name + "Back" + number, go, p));
            line.frontCardsSprites.Add(Card(go.name + "Front" + number, go, p));
            int ladder = tok.IndexOf('>');
            if (ladder > 0)
            {
                f.ladders.Add(new Field.Ladder { numberCell = number, exitNumberCell = int.Parse(tok.Substring(ladder + 1)) });
                tok = tok.Substring(0, ladder);
            }
            bool target = tok.EndsWith("*");
            string[] part = tok.TrimEnd('*').Split(':');
            line.initWayPointTypes.Add((WayPoint.WayPointType)Letters.IndexOf(part[0][0]));
            if (part[0] == "C")
                f.chanceActions.Add(new Field.ChanceAction { numberCell = number, chanceType = Parse<WayPoint.ChanceType>(part[1]) });
            if (part[0] == "B")
                f.bonusResults.Add(new Field.BonusResult { numberCell = number, bonusNeeded = Parse<WayPoint.BonusType>(part[1]),
                    bonusAction = Parse<WayPoint.BonusActionType>(part[2]), penalty = Parse<WayPoint.PenaltyType>(part[3]) });
            string animal = part[0] == "P" ? part[1] : part.Length > 4 ? part[4] : null;
            if (animal == null)
                continue;
            GameObject photoTarget = null;
            if (target)
            {
                photoTarget = Obj("PhotoTarget" + number, go);
                photoTarget.transform.position = p + new Vector3(0, 0, 40);
            }
            f.photoTargets.Add(new Field.PhotoTarget { numberCell = number, photoTarget = photoTarget, imageContent = Parse<PhotoCard.ImageContent>(animal) });
        }
        line.placeCards = Add<PlaceCards>(go);
        line.placeCards.waypointSprite = Sprites(Enum.GetValues(typeof(WayPoint.WayPointType)).Length);
        line.placeCards.bonusSprites = Sprites(Enum.GetValues(typeof(WayPoint.PenaltyType)).Length - 1);
        line.placeCards.bonusActionSprites = Sprites(Enum.GetValues(typeof(WayPoint.BonusActionType)).Length - 1);
        return line;
    }

    static List<Sprite> Sprites(int count)
    {
        return Enumerable.Repeat(blank, count).ToList();
    }

    static GameObject Card(string name, GameObject parent, Vector3 place)
    {
        GameObject card = Obj(name, parent);
        card.transform.position = place;
        // Each card its own picture: a chance card shows the picture of its cell.
        Add<SpriteRenderer>(card).sprite = Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), new Vector2(0.5f, 0.5f));
        return card;
    }
}
