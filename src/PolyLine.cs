using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// Класс используется исключительно для генерации дороги в редакторе Unity. При создании в игре не заполняется никаким скриптом, а сразу же curving'js отбрасывает как лишний.
/// </summary>
public class PolyLine : MonoBehaviour
{

    /// <summary>
    /// Набор vector3, представляющий последова.тельность кривых Безье
    /// </summary>
    public List<Vector3> linePoints;

    /// <summary>
    /// набо перечислений  типов кнопок, получаемых класом Field при генерации в случае если в nspector At настройке persent установлен флаг true
    /// </summary>
    public List<WayPoint.WayPointType> initWayPointTypes;

    /// <summary>
    /// Набор игровых объектов (задняя) на сцене, которы порождают эти визуалимзации
    /// </summary>
    public List<GameObject> backCardsSprites;

    /// <summary>
    /// Набор игровых объектов (передняя) на сцене, которы порождают эти визуализации
    /// </summary>
    public List<GameObject> frontCardsSprites;

    /// <summary>
    /// Скрипт визируализации
    /// </summary>  
    public PlaceCards placeCards;
    /// <summary>
    /// Поле, содержащее координаты вершин для генерации пути на сцене
    /// </summary>
    public Field field;
    /// <summary>
    /// Номер, с которого начинается обращение к initWayPointTypes по индексам в коллекции (если надо отличать карточки от бонусов и тд)
    /// </summary>
    public int initNumber;

    /// <summary>
    /// Рисует линию между каждыми двумя точками
    /// </summary>
    public void OnDrawGizmos()
    {
        // Editor-only drawing; with fewer than two points there is nothing to connect. Field.Awake
        // reads initWayPointTypes by position, so that list needs an entry for every point here.
        if (linePoints.Count < 2)
        {
            return;
        }

        // Draws one segment per consecutive pair, so n points give n - 1 lines. The drawing is
        // never closed, even for a track that Field links into a ring.
        for (int i = 1; i < linePoints.Count; i++)
        {
            Gizmos.DrawLine(linePoints[i], linePoints[i - 1]);
        }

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
