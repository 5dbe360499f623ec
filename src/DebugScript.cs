/*
 * On start, fills the Text component on the same GameObject with the names of the languages
 * TTSManager reports, joined by commas.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DebugScript : MonoBehaviour
{
    private void Start()
    {
        List<TTSManager.Locale> voices = TTSManager.GetAvailableLanguages();
        gameObject.GetComponent<Text>().text = string.Join(", ", voices.ConvertAll(voice => voice.Name).ToArray());
    }

    // Update is called once per frame
    private void Update()
    {
    }
}
