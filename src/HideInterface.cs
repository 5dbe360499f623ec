/*
 * Hides the listed canvases and the cube while this object is enabled, and brings them back when
 * it is disabled.
 */
using UnityEngine;

public class HideInterface : MonoBehaviour
{
    public GameObject[] objectsToHide;

    private void OnEnable()
    {
        foreach (GameObject item in objectsToHide)
        {
            item.GetComponent<Canvas>().enabled = false;
        }
        GameManager.instance.cubeGenerator.Hide();
    }

    private void OnDisable()
    {
        foreach (GameObject item in objectsToHide)
        {
            if (item != null)
                item.GetComponent<Canvas>().enabled = true;
        }
        // OnDisable also runs during teardown, when these objects may already be destroyed, so
        // they are checked first.
        if (GameManager.instance != null&&GameManager.instance.cubeGenerator!=null)
        {
            GameManager.instance.cubeGenerator.SwitchCubeVisibility();
        }

    }
}
