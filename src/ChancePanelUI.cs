using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds the chance pop-up's picture and text; Start and Update do nothing.
/// </summary>
public class ChancePanelUI : MonoBehaviour
{
    public Image chancePic;
    public Text message;
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
