using UnityEngine;

/// <summary>
/// Самый главный скрипт в игре. Повисается на первую сцену и не удаляется никогда.
/// </summary>
public class MainManagerController : MonoBehaviour
{ 

    void Awake()
    {
        // Keeps this object alive across scene loads; with multi-touch off only one touch is
        // reported.
        DontDestroyOnLoad(gameObject);
        Input.multiTouchEnabled = false;
    }
}
