using UnityEngine;

/// <summary>
/// On each achievement plate. The plate's button (wired in the scene) clears every mark, sets this
/// plate's mark active and shows the achievement's description.
/// </summary>
public class AchievementElement : MonoBehaviour
{
    /// <summary>
    /// The plate's selection mark.
    /// </summary>
    public GameObject activeObject;

    public void hideActiveObject()
    {
        activeObject.SetActive(false);
    }
}
