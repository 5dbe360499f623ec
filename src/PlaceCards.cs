using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Card pictures of a track, used for the panels and the card indicator.
/// </summary>
public class PlaceCards : MonoBehaviour
{
    /// <summary>
    /// Indexed by the WayPointType value.
    /// </summary>
    public List<Sprite> waypointSprite;

    /// <summary>
    /// Indexed by the PenaltyType value minus one, since None has no picture.
    /// </summary>
    public List<Sprite> bonusSprites;

    /// <summary>
    /// Indexed by the BonusActionType value minus one, since None has no picture.
    /// </summary>
    public List<Sprite> bonusActionSprites;
}
