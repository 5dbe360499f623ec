using UnityEngine;
using UnityEngine.UI;

public class AlphaPingPong : MonoBehaviour {

    public float delta;

    Image _image;

    // Use this for initialization
    void Start() {
        _image = GetComponent<Image>();
    }

    // Update is called once per frame
    void Update() {
        // Alpha swings between 0.1 and 1.0; delta offsets the phase so several images do not pulse
        // in step.
        _image.color = new Color(1f, 1f, 1f, Mathf.PingPong(Time.time + delta, 0.9f) + 0.1f);
    }
}
