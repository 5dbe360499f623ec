/*
 * Marks one photo in the album as selected. Select first resets every TurnOn under the photo album
 * to normal font and a white frame, then bolds this photo's name and tints its frame brown.
 * Enabling a photo resets it.
 */
using UnityEngine;
using UnityEngine.UI;

public class TurnOn : MonoBehaviour {

    public Text photoName;
    public Image photoFrame;
    
    void OnEnable()
    {
        Reset();
    }

    public void Reset()
    {
        photoName.fontStyle = FontStyle.Normal;
        photoFrame.color = Color.white;
    }

    public void Select()
    {
        foreach (TurnOn photo in GameManager.instance.uiManager.photoalbum.transform.GetComponentsInChildren<TurnOn>())
        {
            photo.Reset();
        }
        photoName.fontStyle = FontStyle.Bold;
        photoFrame.color = new Color(.6f, .4f, .2f);
    }
}
