/*
 * Halves the camera's field of view while enabled, so 60 becomes 30, and restores it on disable.
 * It also turns the object about Y against one-finger horizontal drags.
 */
using UnityEngine;

public class BinocularControl : MonoBehaviour {

    public float speed;
    float initFOV;

    void Start() {}

    void OnEnable() {
        initFOV = GetComponent<Camera>().fieldOfView;
        GetComponent<Camera>().fieldOfView = initFOV / 2f;
    }

    void OnDisable() {
        GetComponent<Camera>().fieldOfView = initFOV;
    }

    void Update() {
        if (Input.touchCount == 1)
            transform.Rotate(0, -Time.deltaTime * Input.GetTouch(0).deltaPosition.x * speed, 0);
    }

}
