/*
 * Each LateUpdate moves this object onto the current player's piece, skipping frames where any
 * link is null.
 */
using UnityEngine;

public class AudioListenerController : MonoBehaviour {

	void Start () {
	}
	
	// Update is called once per frame
	void LateUpdate () {
        if (GameManager.instance != null && GameManager.instance.currentPlayer != null && GameManager.instance.currentPlayer.fishka != null) transform.position = GameManager.instance.currentPlayer.fishka.position;
	}
}
