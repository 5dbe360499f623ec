/*
 * Loads the ParentUserCustom scene, replacing the current one, when LoadParentMenu is called.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class OfflineMode : MonoBehaviour {
    public void LoadParentMenu()
    { 
        SceneManager.LoadScene("ParentUserCustom"); 
    }
}
