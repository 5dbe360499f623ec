/*
 * Flips the bonus panel while input is blocked through the scene's EventSystem. It plays a sound
 * and drives the Y scale with PingPong(t·4, startY) for one second, which for a start Y of 1
 * closes and opens the panel twice. It then restores the scale and unblocks input.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections;
using System.Collections.Generic;

public class BonusActionPanelUI : MonoBehaviour {

    public Text message;
    public Image bonusPic;

    void Start() {
        
    }

    public IEnumerator Flip() {
        var es = FindObjectOfType<EventSystem>();
        StaticMethods.BlockButtons(es, true);

        AudioManager.instance.PlayOnce(AudioManager.instance.coupBoards);

        Vector3 initScale = transform.localScale;
        float _t = 0f;
        while (_t < 1f) {
            _t += Time.deltaTime;
            transform.localScale = new Vector3(initScale.x, Mathf.PingPong(_t * 4f, initScale.y), initScale.z);
            yield return null;
        }
        transform.localScale = initScale;

        StaticMethods.BlockButtons(es, false);
    }

    void Update() { 

    }
}
