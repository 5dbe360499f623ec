using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One row of the encyclopedia list: the animal's picture and name, and its chapter index.
/// </summary>
public class ListPanelElement : MonoBehaviour
{
    public RawImage mainPic;
    public Text mainText;
    public int Id;
}
