using UnityEngine;

public class ChooseGameStartPanel : MonoBehaviour
{
    public GameObject[] InsidePanels;
    // Start is called before the first frame update
    void Start()
    {
        // Index 1 for the second line, else 0; the array needs two entries.
        InsidePanels[StateManager.instance.isSecondLine ? 1 : 0].SetActive(true);
        AudioManager.instance.PlayOnce(AudioManager.instance.dialogues_2);
    }
}
