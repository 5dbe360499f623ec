public class Chance
{
    public string message;
    public WayPoint.ChanceType chanceType;
    //дополнительный идентификатор, который понадобится в дальнейшем для конкретных случаев
    public string chanceId;

    /// <summary>
    /// chanceId is not set here and stays null until assigned.
    /// </summary>
    public Chance(string _message, WayPoint.ChanceType _chanceType)
    {
        message = _message;
        chanceType = _chanceType;
    }
}
