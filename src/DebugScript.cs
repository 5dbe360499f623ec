using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DebugScript : MonoBehaviour
{
    private void Start()
    {
        // Lists the text-to-speech voices so they can be checked on the device.
        List<TTSManager.Locale> voices = TTSManager.GetAvailableLanguages();
        // List.ToString prints the type name, not the voices.
        gameObject.GetComponent<Text>().text = voices.ToString();
    }

    // Update is called once per frame
    private void Update()
    {
    }
}
