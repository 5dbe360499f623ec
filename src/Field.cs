/*
 * Builds the board's cell graph on Awake. Each point of the main PolyLine and then the side line
 * becomes a WayPoint, numbered and typed from its line and filled in from the inspector tables
 * keyed by cell number. Each one gets a hidden cell object and is appended to wayPoints. Main and
 * side points are chained by next and previous links, with the side track joined to the main track
 * at turnNumber and jumpFromSideLineNumber. Zoo points form their own closed ring and are appended
 * last.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class Field : MonoBehaviour
{

    /// <summary>
    /// After Awake this holds main points, then side points, then zoo points; list positions match
    /// WayPoint.number only on the main track.
    /// </summary>
    public List<WayPoint> wayPoints;
    public List<WayPoint> zooWayPoints;

    public PolyLine pl;
    public PolyLine sideLine;
    public PolyLine zooLine;
    public GameObject cellPrefab;

    public int turnNumber;
    public int turnExitNumber;

    /// <summary>
    /// List index in wayPoints that the last side-track point leads to; that point's previous link
    /// is redirected to the side track's end.
    /// </summary>
    public int jumpFromSideLineNumber;
    /// <summary>
    /// Number of the first side-track point; the rest count up from it, and it is subtracted to
    /// index sideLine.initWayPointTypes from 0.
    /// </summary>
    public int startNumberSideLine;
    public int startNumberZooLine;
    public int zooEnterNumber;
    public int zooExitNumber;

    //сначала определим в какие-ячейки попадают какие бонусы, используя индексы ячеек
    [System.Serializable]
    public class Bonuses
    { 
        /// <summary>
        /// Compared with WayPoint.number, so side and zoo cells are addressed by their numbers, not
        /// by list positions.
        /// </summary>
        public int numberCell;
        public List<WayPoint.BonusType> possibleBonuses;
    }
    public List<Bonuses> possibleBonusTypes = new List<Bonuses>();


    //определеим, на какие ячейки попадают как-какие фотографии
    [System.Serializable]
    public class PhotoTarget
    {
        public int numberCell;
        public GameObject photoTarget;
        public PhotoCard.ImageContent imageContent;
    }

    //в какие индексные номера клеток, какие картинки падают
    public List<PhotoTarget> photoTargets = new List<PhotoTarget>();

    //выдача дополнительного хода
    [System.Serializable]
    public class ChanceAction
    {
        public int numberCell;
        public WayPoint.ChanceType chanceType;
    }
    public List<ChanceAction> chanceActions = new List<ChanceAction>();

    //в какие клетки попадают бонусы определенного вида
    [System.Serializable]
    public class BonusResult
    {
        public int numberCell;
        public WayPoint.BonusType bonusNeeded;
        public WayPoint.PenaltyType penalty;
        public WayPoint.BonusActionType bonusAction;

    }
    public List<BonusResult> bonusResults = new List<BonusResult>();

    [System.Serializable]
    public class Ladder
    {
        public int numberCell;
        public int exitNumberCell;
    }
    public List<Ladder> ladders = new List<Ladder>();



    public Field()
    {

    }


    private void Awake()
    {
        wayPoints= new List<WayPoint>();
        wayPoints.Clear();
        zooWayPoints = new List<WayPoint>();
        zooWayPoints.Clear();
        // Main-track points are numbered from 0, so number equals list index; initWayPointTypes
        // needs at least as many entries as linePoints.
        int i = 0;
        foreach (Vector3 point in pl.linePoints)
        {
            WayPoint wp = new WayPoint(point);
            wp.number = i;
            wp.waypointtype = pl.initWayPointTypes[i];
            AnalizeWayPoint(wp);
            wayPoints.Add(wp);
            GenerateCell(wp);
            i++;
        }

        //а теперь у нас есть и вторая - боковая дорожка
        int sidenumber = startNumberSideLine;
        foreach (Vector3 point in sideLine.linePoints)
        {
            WayPoint wp = new WayPoint(point);
            wp.number = sidenumber;
            wp.waypointtype = sideLine.initWayPointTypes[sidenumber - startNumberSideLine];
            AnalizeWayPoint(wp);
            wayPoints.Add(wp);
            GenerateCell(wp);
            sidenumber++;
        }

        //перезаполняем коллекции с учетом боковой дорожки.
        //начинаем перепривязку waypoint'ов
        for (i = 0; i < wayPoints.Count - 1; i++)
        {
            // Links run through the combined list, so the last main point's next is the first side
            // point; with 40 main and 10 side points, index 39 leads to 40.
            wayPoints[i].nextPoint = wayPoints[i + 1];
            wayPoints[i+1].previousPoint = wayPoints[i];
        }

        //замыкаем кружок на клетку под номером turnNumber.
        //Таким образом, только одна клетка в основании пятиугольника не имеет waypoint'а для захода на боковую.
        //Все остальные - имеют. (при горизонтальном осмотре, конечно)
        wayPoints[pl.linePoints.Count].previousPoint = wayPoints[turnNumber];

        // The side track's end leads back into the main track, and that cell's previous link now
        // points to the side end instead of its main predecessor, so stepping back from it enters
        // the side track.
        wayPoints[wayPoints.Count - 1].nextPoint = wayPoints[jumpFromSideLineNumber];
        wayPoints[jumpFromSideLineNumber].previousPoint = wayPoints[wayPoints.Count - 1];

        //контур с королевским курятником
        int zoonumber = startNumberZooLine;
        foreach (Vector3 point in zooLine.linePoints)
        {
            WayPoint wp = new WayPoint(point);

            wp.number = zoonumber;

            wp.waypointtype = zooLine.initWayPointTypes[
                zoonumber - startNumberZooLine];

            AnalizeWayPoint(wp);
            zooWayPoints.Add(wp);
            GenerateCell(wp);
            zoonumber++;

        }

        for (i = 0; i < zooWayPoints.Count; i++)
        {
            // The modulo closes the ring: the last zoo point's next is the first, and the first's
            // previous is the last.
            zooWayPoints[i].nextPoint = zooWayPoints[(i + 1) % zooWayPoints.Count];
            zooWayPoints[(i + 1) % zooWayPoints.Count].previousPoint = zooWayPoints[i];
        }
        // Zoo points join wayPoints only after all linking is done, so the main and side chain
        // never leads into them.
        wayPoints.AddRange(zooWayPoints);


    }

    /// <summary>
    /// Сопоставление waypoint'а с игровой доской
    /// </summary>
    /// <param name="wp"></param>
    private void AnalizeWayPoint(WayPoint wp)
    {
        //сопоставление клеток с возможным результатом броска
        foreach (var item in bonusResults)
        {
            // When several entries share a cell number, the last match in each list wins, because
            // each match overwrites.
            if (item.numberCell == wp.number)
            {
                wp.penalty = item.penalty;
                wp.bonusAction = item.bonusAction;               
            }

        }

        foreach (var item in photoTargets)
        {
            
            if (item.numberCell == wp.number)
            {
                wp.imageContent = item.imageContent;
                wp.photoTargetObject = item.photoTarget;            
            }
        } 

        foreach (var item in possibleBonusTypes)
        {
            if (item.numberCell == wp.number)
            {
                wp.possibleBonusList = item.possibleBonuses;
               
            }
        }

        foreach (var item in chanceActions)
        {
            if (item.numberCell == wp.number)
            {
                wp.chance = item.chanceType;
            }
        }

        //заполняем информацию о лестницах
        foreach (var item in ladders)
        {
            if (item.numberCell == wp.number)
            {
                wp.ladderExitPoint = item.exitNumberCell;

            }
        }

        // This second pass also sets bonusNeeded, while writing the same penalty and bonusAction
        // as the first pass.
        foreach (var item in bonusResults)
        {
            if (item.numberCell == wp.number)
            {
                wp.bonusAction = item.bonusAction;
                wp.penalty = item.penalty;
                wp.bonusNeeded = item.bonusNeeded;
            }
        }

    }

    /// <summary>
    /// Вставляем в сцену цветной квадрат, отличающий типы полей.Пока для отладки
    /// </summary>
    /// <param name="_wp"></param>
    private void GenerateCell(WayPoint _wp)
    {
        // Skips by number, so the first and last main-track cells get no cell object and keep cell
        // null; side or zoo points with those numbers are skipped too.
        if (_wp.number == 0 || _wp.number == pl.linePoints.Count - 1)
            return;

        GameObject cell;
        cell = Instantiate(cellPrefab, _wp.place, cellPrefab.transform.rotation) as GameObject;
        _wp.cell = cell;
        // The color comes from uiManager.cardColors at indexes 0 to 4. Empty, ParkExit,
        // CatInTheSack and SuperQuestionCard cells keep the prefab color. GameManager.instance
        // must already be set when Field awakes.
        switch (_wp.waypointtype)
        {
            case WayPoint.WayPointType.Chance:
                cell.GetComponent<Renderer>().material.color = GameManager.instance.uiManager.cardColors[0];
                break;
            case WayPoint.WayPointType.Bonus:
                cell.GetComponent<Renderer>().material.color = GameManager.instance.uiManager.cardColors[1];
                break;
            case WayPoint.WayPointType.QuestionCard:
                cell.GetComponent<Renderer>().material.color = GameManager.instance.uiManager.cardColors[2];
                break;
            case WayPoint.WayPointType.Photo:
                cell.GetComponent<Renderer>().material.color = GameManager.instance.uiManager.cardColors[3];
                break;
            case WayPoint.WayPointType.ParkEnter:
                cell.GetComponent<Renderer>().material.color = GameManager.instance.uiManager.cardColors[4];
                break;

        }
        // Cells are created invisible but stay reachable through wp.cell.
        cell.GetComponent<Renderer>().enabled = false; //debug only
        
    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }
}
