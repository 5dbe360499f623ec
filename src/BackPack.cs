using System.Collections.Generic;

/// <summary>
/// В этот структуре хранится информация о бонусах, лежацих в рюкзаке у целевого игрока
/// </summary>
public class BackPack  {


    /// <summary>
    /// A list, so the same sticker type may appear several times.
    /// </summary>
    public List<WayPoint.BonusType> stickers;
    /// <summary>
    /// Конструктор
    /// </summary>
    public BackPack()
    {
        stickers = new List<WayPoint.BonusType>();
    }




}
