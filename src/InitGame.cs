using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Sits on the main menu's MenuControllerUI object and starts the board once the players are set.
/// </summary>
public class InitGame : MonoBehaviour
{
    /// <summary>
    /// Loads the game scene, which serves both lines, in place of the menu.
    /// </summary>
    public IEnumerator StartGame()
    {
        AsyncOperation async = SceneManager.LoadSceneAsync("Game", LoadSceneMode.Single);
        yield return async;
    }
}
