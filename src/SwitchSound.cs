/*
 * Turns the sound button into a three-state cycle: MusicOn to MusicOff, MusicOff to AllOff, AllOff
 * back to MusicOn. Each state sets AudioListener.pause, enables or disables the main camera's
 * AudioSource and swaps the button sprite. The new state is saved through SqliteManager after
 * every click. CheckSound reads the saved state back in Start. Awake caches the source and image
 * that both methods use.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class SwitchSound : MonoBehaviour,IPointerClickHandler {

	public Sprite musicOnImage;
	public Sprite musicOffImage;
    public Sprite allOffImage;
    [SerializeField]
    public MusicState isMusicOn;
    Image musicImage;
    AudioSource audioSour;

    /// <summary>
    /// The integer values are what gets stored, so reordering or renumbering them changes how saved
    /// settings are read.
    /// </summary>
    public enum MusicState { MusicOn=0,MusicOff=1,AllOff=2};
	
    public void SwitchMusic()
    {
        switch (isMusicOn)
        {
            case MusicState.MusicOn:
                isMusicOn = MusicState.MusicOff;
                AudioListener.pause=false;
                audioSour.enabled=false;
                musicImage.sprite = musicOffImage;
                break;
            case MusicState.MusicOff:
                isMusicOn = MusicState.AllOff;
                // AllOff re-enables the music source but pauses the global listener, so all sound
                // is silenced by the pause rather than by the source.
                AudioListener.pause=true;
                audioSour.enabled = true;
                musicImage.sprite = allOffImage;
                break;
            case MusicState.AllOff:
                isMusicOn = MusicState.MusicOn;
                AudioListener.pause=false;
                audioSour.enabled = true;
                musicImage.sprite = musicOnImage;
                break;
        }
        print("music saved is " + isMusicOn);
        SqliteManager.instance.UpdateIsMusic((int)isMusicOn);
    }

    void Awake()
    {
        // Camera.main must exist and carry an AudioSource, or the later calls on audioSour fail.
        audioSour = Camera.main.GetComponent<AudioSource>();
        musicImage =GetComponent<Image>();
    }
	void Start () {
        CheckSound();
	}

    public void CheckSound()
    {
        // A stored value outside 0 to 2 matches no case, leaving the pause state, the source and
        // the sprite as they were.
        isMusicOn = (MusicState)SqliteManager.instance.GetIsMusic();

        print("music is " + isMusicOn);

        switch(isMusicOn)
        {
            case MusicState.MusicOn:
                AudioListener.pause=false;
                audioSour.enabled=true;
                musicImage.sprite = musicOnImage;
                break;
            case MusicState.MusicOff:
                AudioListener.pause=false;
                audioSour.enabled = false;
                musicImage.sprite = musicOffImage;
                break;

            case MusicState.AllOff:
                AudioListener.pause=true;
                audioSour.enabled = true;
                musicImage.sprite = allOffImage;
                break;
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        SwitchMusic();   
    }
}
