/*
 * Renders three snapshots of the current player's piece for the winner panel, one per photo spot
 * and background image, then switches itself off. Start waits one frame before shooting. TakePhoto
 * places a copy of the piece, renders the camera into an off-screen texture and copies the pixels
 * into a new Texture2D.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FotoBoothController : MonoBehaviour
{
	public Camera photoCam;
	public Transform[] fotoPlaces;
	public Transform backSprite;
	public Texture2D[] sourceImages;

	private Texture2D virtualPhoto;

	GameObject[] tempFishka;
	
	// Use this for initialization
	IEnumerator Start () {
		photoCam.orthographic = true;
		tempFishka = new GameObject[3];
		yield return null;
		TakePhoto(0);
		TakePhoto(1);
		TakePhoto(2);
		gameObject.SetActive(false);
	}
	void TakePhoto(int _id)
    {
		tempFishka[_id] = Instantiate(GameManager.instance.currentPlayer.fishka.gameObject);
		// Layer 11 is set on the copy and every child, so the whole piece shares it.
		foreach (Transform item in tempFishka[_id].gameObject.GetComponentsInChildren<Transform>())
		{
			item.gameObject.layer = 11;
		}
		tempFishka[_id].gameObject.layer = 11;
		tempFishka[_id].transform.SetParent(transform);
		tempFishka[_id].transform.localScale = fotoPlaces[_id].transform.localScale;
		tempFishka[_id].transform.rotation = fotoPlaces[_id].transform.rotation;
		tempFishka[_id].transform.position = fotoPlaces[_id].transform.position;
		backSprite.GetComponent<SpriteRenderer>().sprite = Sprite.Create(sourceImages[_id], new Rect(0.0f, 0.0f, sourceImages[_id].width, sourceImages[_id].height), new Vector2(0.5f, 0.5f), 1.0f);
		backSprite.transform.localScale = new Vector3(2, 2, 2);
		// Same size as the render target, so ReadPixels copies the full frame.
		virtualPhoto = new Texture2D(512, 384, TextureFormat.RGB24, false);

		RenderTexture rt = new RenderTexture(512, 384, 24);
		photoCam.targetTexture = rt;
		photoCam.Render();
		RenderTexture.active = rt;

		// ReadPixels reads from RenderTexture.active, which is why rt is made active first; Apply
		// uploads the copied pixels.
		virtualPhoto.ReadPixels(new Rect(0, 0, 512, 384), 0, 0);
		virtualPhoto.Apply();

		photoCam.targetTexture = null;
		RenderTexture.active = null;
		Destroy(rt);
		GL.Clear(true, true, Color.clear);
		GameManager.instance.uiManager.panelWinner.winImages[_id].texture = virtualPhoto;
		// Hidden so this copy does not appear in the next shot.
		tempFishka[_id].gameObject.SetActive(false);

	}
}
