/*
 * Holds the image and text references for one bonus entry.
 */
using UnityEngine;
using UnityEngine.UI;

public class BonusChild : MonoBehaviour {
    public Image bonusImage;
    public Text bonusName;
}
