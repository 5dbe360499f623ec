/*
 * Drives the camera Blur effect around photo mode. Enabling this component hides the click button
 * and pulses blurSpread along |sin(πt)|, from 0 up to 1 and back over about half a second, then
 * switches blur off and enables PhotoControl. TurnBlurOff instead fades the current spread to 0 in
 * about an eighth of a second and disables both the blur and this component.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BlurControl : MonoBehaviour {

    UnityStandardAssets.ImageEffects.Blur blurEffect;

    void Awake() {
        blurEffect = GetComponent<UnityStandardAssets.ImageEffects.Blur>();
        blurEffect.enabled = false;
    }

    void OnEnable() {
        blurEffect.enabled = true;
        GetComponent<CameraControl>().clickButton.gameObject.SetActive(false);
        StartCoroutine(SetBlur());
    }

    public void TurnBlurOff() {
        StartCoroutine(TurnBlurOffCoroutine());
    }

    IEnumerator TurnBlurOffCoroutine() {
        float initBlur = blurEffect.blurSpread;
        float _t = 0f;
        while (_t < 1f) {
            _t += Time.deltaTime * 8f;
            blurEffect.blurSpread = Mathf.Lerp(initBlur, 0f, _t);
            yield return null;
        }
        blurEffect.enabled = false;
        enabled = false;
    }

    IEnumerator SetBlur() {
        float _t = 0f;
        while (_t < 1f) {
            _t += Time.deltaTime * 2f;
            blurEffect.blurSpread = Mathf.Abs(Mathf.Sin(_t * Mathf.PI));
            yield return null;
        }
        blurEffect.blurSpread = 0f;
        blurEffect.enabled = false;
        GetComponent<PhotoControl>().enabled = true;
    }

    void Update() {
    }
}
