using UnityEngine;

public class SoundChooser : MonoBehaviour {

	public AudioClip[] audioClips;
	// Use this for initialization
	void Start () {

        // Clip 1 plays on the second line and clip 0 otherwise. Two clips are needed.
        GetComponent<AudioSource>().clip = StateManager.instance.isSecondLine? audioClips[1] : audioClips[0];
        GetComponent<AudioSource>().Play();

       
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
