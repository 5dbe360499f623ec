using UnityEngine;

/// <summary>
/// Common base of the game's server behaviours; it adds nothing to MonoBehaviour.
/// </summary>
public class TTMonoBehaviour : MonoBehaviour
{
}
