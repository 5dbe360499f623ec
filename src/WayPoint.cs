using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Описывает ячейку на экране, атрибуты на случай выпадения определенных комбинаций бонусов близловка. 
/// </summary>
public class WayPoint
{
    /// <summary>
    /// Перечисление типов бонусов
    /// </summary>
    public enum BonusType
    {
        /// <summary>
        /// Unity saves enum fields by number, so inserting or reordering values shifts what the
        /// inspector lists in Field and PolyLine already hold. This applies to every enum in this
        /// class.
        /// </summary>
        Compass,
        MagGlass,
        Torch,
        Berry,
        Hammer,
        Carrot,
        Net,
        Boots,
        Axe,
        Flask,
        Nut,
        Nuts2,
        Nuts3,
        none
    }


    /// <summary>
    /// Id matched against numberCell in Field's inspector lists; on the main track it equals the
    /// list index.
    /// </summary>
    public int number;
    /// <summary>
    /// Set by Field.Awake, not by the constructor.
    /// </summary>
    public WayPoint nextPoint;
    public WayPoint previousPoint;
    /// <summary>
    /// Stays 0 when the cell has no ladder entry.
    /// </summary>
    public int ladderExitPoint;
    public Vector3 place;
    public List<BonusType> possibleBonusList;
    public PhotoCard.ImageContent imageContent;
    public GameObject photoTarget;
    //Ниже идут действия, совершаеммые игроком пришедшим на эту клетку
    /// <summary>
    /// тип наказания: пропуск хода, назад, способов отмаза несколько
    /// </summary>
    public PenaltyType penalty;
    /// <summary>
    /// Бонусы, которые выдаются при определенном типе бонуса в ячейке
    /// </summary>
    public BonusActionType bonusAction;
    /// <summary>
    /// Тип шанса, определяющий бонуса, котоый выдается игроку, попавшему в клетку с шансЕМ
    /// </summary>
    public ChanceType chance;
    public GameObject photoTargetObject;
    //ссылка на игровой объект, в смысле, клетку.
    public GameObject cell;
    //определяет тип ячейки в игровом поле
    /// <summary>
    /// Возможные варианты выпадения карточек
    /// </summary>
    public WayPointType waypointtype;
    /// <summary>
    /// Бонус, необходимый для первого случая действия плохого и второго для действия хорошего
    /// </summary>
    public BonusType bonusNeeded;//первый случай для действия плохого и второй для действия хорошего, бонус
    //конструктор
    public WayPoint(Vector3 _pos)
    {
        // Only the position is set; all other fields keep their defaults until Field fills them.
        place = _pos;
    }

    /// <summary>
    /// Типы наказания
    /// </summary>
    public enum PenaltyType
    {
        /// <summary>
        /// None is the default value, so a cell without a bonusResults entry has no penalty.
        /// </summary>
        None,
        Turn,
        MoveBackOne,
        SleepOneTurn,
        ChooseSideLeft,
        MoveBackFour,
        MoveBackTwo,
        MoveBackThree
    };

    /// <summary>
    /// Типы бонусов, выдающихся на клетке
    /// </summary>
    public enum BonusActionType
    {
        /// <summary>
        /// Бонуса нет
        /// </summary>
        None,
        /// <summary>
        /// Пойти вперед на одну клетку
        /// </summary>
        MoveForwardOne,
        /// <summary>
        /// Воспользоваться лестницей
        /// </summary>
        UseLadder,
        /// <summary>
        /// Выбрать боковую дорожку направо
        /// </summary>
        ChooseSideRight,
        /// <summary>
        /// Загрузить фотографию, надо получить у родителей
        /// </summary>
        Photo,
        /// <summary>
        /// Выбрать боковую дорожку налево
        /// </summary>
        Sail,
        MoveForwardThree
        
    }
    //выдача типа королевского кота. Вывбирать надо с учетом комбинаций. Первоначально -выдать, исходя из бонуса, который имеет игрок.
    //если игрок не владеет необходимыми стикерами.
    public enum CatInTheSackType
    {
        RemovePhoto,
        SleepOneTurn,
        BonusMove,
        AddPhoto,
        GetBonus,
        LooseBonus,
        None,
        Get2Nuts,
        Get1Nuts,
        Loose2Nuts,
        Loose1Nuts,
        BonusMoveForward2Nut,
        BonusMoveForward3Nut

    }

    /// <summary>
    /// Типы шанса, котрый выдается игроку с ним.
    /// </summary>
    public enum ChanceType
    {
        /// <summary>
        /// GetBonus is the first value, so a cell with no chanceActions entry reads as GetBonus.
        /// </summary>
        GetBonus,
        Ladder,
        AllGoToStart,
        MoveForwardThree,
        AddPhoto,
        GetBonusPickThree,
        BonusMove,
        RemovePhoto,
        Exchange,
        LooseBonus,
        BackThree,
        BackFour,
        SleepOneTurn,
        Present1Nuts, //present
        Present2Nuts,
        Present3Nuts,
        Loose2Nuts,
        Loose1Nuts,
        none

    }


    public enum WayPointType
    {
        /// <summary>
        /// Empty is first, so it is the default type.
        /// </summary>
        Empty,
        QuestionCard,
        Bonus,
        Photo,
        Chance,
        ParkEnter,
        ParkExit,
        CatInTheSack,
        SuperQuestionCard
    }
}
