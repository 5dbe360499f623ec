using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// Класс определяющий игрока
/// </summary>
public class Player
{

   
    /// <summary>
    /// указатель на игрока в базе дынных
    /// </summary>
    public int playerIdDB;
    /// <summary>
    /// указатель на игрока в игре : 1..n
    /// </summary>
    public int playerid;
    /// <summary>
    /// Является ли этот экземпляр игроком, выставлен ли бот
    /// </summary>
    public bool ishuman;
    /// <summary>
    /// Имя игркоа
    /// </summary>
    string playername;
    /// <summary>
    /// цвет игрока
    /// </summary>
    public Color colour;
    /// <summary>
    /// Какой-то указательна конфетный цвет.Нзвачение явно придется поменять для случая плэйера в случае диаволо
    /// </summary>
    public int colourId;
    /// <summary>
    /// Константа указывающая позицию, на которой необходимо поместть фишку, если будет производится загрузка игры.
    /// Это необходимо потому, что мы можем начинать не с null, пользуясь поиском в листе для wp, а хотим пользовать
    /// более широкий набор данных, который предоставляет инстанс типа waypoint
    /// </summary>  
    public int tempLoadNumberWP;
    /// <summary>
    /// Ссылка на текущий waypoint на котором стоит игрок в момент анализа текущей ситуации
    /// </summary>
    public WayPoint waypoint;
    /// <summary>
    /// Степень сложности для текущего игрока. Перечислимый тип, в котором доступны SuperEasy, Easy, Medium, Hard
    /// </summary>
    public Difficulty  difficulty;
    /// <summary>
    /// Текущее состояние игрока.Перечеслим от Cleeping..MovingLeft
    /// </summary>
    public CurrentState state;
    /// <summary>
    /// Ссылка на функцию, рюкзак, содержащий стикеры-бонусы текущего игрока
    /// </summary>
    public BackPack backpack;
    /// <summary>
    /// Ссылка на экземпляр альбома в памяти, содержащий сведения о фотографиях, полученных текущим игроком в версии <2.0
    /// </summary>
    public Album album;
    /// <summary>
    /// Перечислимый тип , указывающий пол игрока. перечислимый тип : Malee, Femaile, None, Vegan
    /// </summary>
    public PlayerStateUI.PlayerStateEnum sex;
    /// <summary>
    /// инстанс типа достижений, появивщийся в 2.0, чтобы хранись сведения о достиженияхц игрока
    /// </summary>
    public AchievementManager.Achievement achievement;
    /// <summary>
    /// отметка о том, что игрок побывал на вроемя в королевском курятнике
    /// </summary>
    public bool zooShown;
    /// <summary>
    /// Ссылка на инстанс в сцене, представляющий фишку
    /// </summary>
    public Transform fishka;

    /// <summary>
    /// Состояния конечного автомата игрока.Используется в конструкции switch ... case в классе PlayerMover
    /// </summary>

    public enum CurrentState
    {
        /// <summary>
        /// Игрок спит
        /// </summary>
        Sleeping,
        /// <summary>
        /// Игрок сейчас отвечает на вопрос карточки, на которой он стоит
        /// </summary>
        Quizing,
        /// <summary>
        /// Игрок ждет + ему недоступны некоторые кнопки в игре
        /// </summary>
        Waiting,
        /// <summary>
        /// Игрок анимативно перемещается назад
        /// </summary>
        MovingBack,
        /// <summary>
        /// игрок перемещается анимативно между ячейками по кругу
        /// </summary>
        MovingLeft
    }
    /// <summary>
    /// Уровни сложности.Без комментариев
    /// </summary>
    public enum Difficulty
    {
        /// <summary>
        /// Names and order match the first four values of Card.CardType; keep them aligned if one
        /// is ever converted to the other by number.
        /// </summary>
        SuperEasy,
        Easy,
        Medium,
        Hard
    }
    /// <summary>
    /// конструктор интсанса в памяти.
    /// </summary>
    /// <param name="_playerIdDB">указатель на запись в бд</param>
    /// <param name="_name">имя</param>
    /// <param name="_ishuman">флаг бот\человек</param>
    /// <param name="_colour">цвет фишки</param>
    /// <param name="_colourId">указатель числовой на цвет фишки</param>
    /// <param name="_wp">вейпоинт, на котором игрок стоит в первоначальный момент времени</param>
    /// <param name="_difficulty">уровень сложности</param>
    /// <param name="_sex">пол</param>
    public Player(int _playerIdDB, string _name, bool _ishuman, Color _colour, int _colourId, WayPoint _wp, Difficulty _difficulty, PlayerStateUI.PlayerStateEnum _sex = PlayerStateUI.PlayerStateEnum.Malee) {

        // Builds the player in the Waiting state with an empty backpack and album.
        // AchievementManager.instance must exist and LoadAchievement must return an object, since
        // its fields are written right after.
        playerIdDB = _playerIdDB;
        playername = _name;
        ishuman = _ishuman;
        colour = _colour;
        state = CurrentState.Waiting;
        // The start waypoint is stored as given, including null.
        waypoint = _wp;
        difficulty = _difficulty;
        // playerid, tempLoadNumberWP, zooShown and fishka are not set here and keep their defaults
        // of 0, false and null.
        colourId = _colourId;
        backpack = new BackPack();
        // _sex is PlayerStateUI.PlayerStateEnum.Malee when the caller omits it.
        sex = _sex;
        album = new Album();
        achievement = AchievementManager.instance.LoadAchievement(_playerIdDB);
        // The name and database id are copied into the achievement so it carries the same identity
        // as the player.
        achievement.playerName = _name;
        achievement.idDbPlayer = _playerIdDB;
        
}

    /// <summary>
    /// свойство класса, по которому валидируются имена игроков на риске с кавычками и тд
    /// </summary>
    public string Playername
    {
        // The getter and setter pass the value through unchanged, with no checks.
        get
        {
            return playername;
        }
        set
        {
            playername = value;
        }
    }

    /// <summary>
    /// Сбросить состояние конечного автомата
    /// </summary>
    public void ResetState()
    {
        // Returns to Waiting, the same state the constructor sets.
        state = CurrentState.Waiting;
    }


}
