/*
 * Moves the main camera between several views: following the current player's piece, scripted
 * fly-in, raise and dock moves, binocular and photo views, and a fixed view over the zoo. A set of
 * shared flags (isDocking, isInitialazing, isSleeping, paralaxAllowed) decides what LateUpdate
 * does each frame: docking or initializing skips everything, parallax tilts the camera from the
 * accelerometer, and sleeping stops pinch zoom and following. Every mode change calls
 * StopAllCoroutines first, so only one transition coroutine moves the camera at a time. Awake
 * caches the starting field of view and Start records the home pose that StepDockCam and ZooDocCam
 * return to.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class CameraControl : MonoBehaviour
{
	/// <summary>
	/// Approximate time in seconds that SmoothDamp takes to catch up with the follow point in
	/// FollowTarget.
	/// </summary>
	public float smoothTime = 0.1f;
	/// <summary>
	/// Width-to-height ratio forced on the camera while a photo is captured; with a height of 512
	/// the width is (int)(512 * 1.33) = 680.
	/// </summary>
	private const float _aspect = 1.33f;

	public Transform target;
	/// <summary>
	/// While true, LateUpdate still applies parallax but skips pinch zoom and following; Start sets
	/// it and StepInitCam clears it.
	/// </summary>
	public bool isSleeping = true;

	Transform thisTransform;
	/// <summary>
	/// SmoothDamp's running velocity; it must persist between frames for the damping to stay
	/// smooth.
	/// </summary>
	Vector3 velocity;
	private float maxAngle = 40f;

	/// <summary>
	/// Offset from the target used both by FollowTarget and by the distance test in StepInitCam.
	/// </summary>
	public Vector3 distance;
	public Vector3 distRot;

	/// <summary>
	/// Home pose taken in Start; StepDockCam flies back to it and ZooDocCam reuses initRot.
	/// </summary>
	private Vector3 initPos;
	private Quaternion initRot;

	private Quaternion distRotQuat;

	public Image binocularImage;
	public Image photoImage;

	public Button clickButton;

	public bool isInitialazing = false;
	public bool isDocking = false;

	/// <summary>
	/// Cached in Awake before anything changes it; pinch zoom scales from it and StepDockCam
	/// restores it.
	/// </summary>
	private float initFOV;

	/// <summary>
	/// Set by InitPhoto(true) and read by TakePhoto, so it names the waypoint content of the last
	/// photo view that was opened.
	/// </summary>
	PhotoCard.ImageContent _currentContent;
	Texture2D virtualPhoto;

	public Vector3 distTarget;

	public Transform zooCenter;

	public bool paralaxAllowed = false;
	/// <summary>
	/// Neutral rotation that accelerometer tilt is measured from; ResetParalax sets it to the
	/// current rotation.
	/// </summary>
	private Quaternion initRotParalax;
	private Vector3 refVelocity;
	/// <summary>
	/// Squared distance between the two touches at the moment the second touch began.
	/// </summary>
	private float initDist;
	private Vector3 oldParalax;

	private void Awake()
	{
		// The overlays and the binocular and photo controllers start off; only InitBinocular and
		// InitPhoto switch them on.
		initFOV = GetComponent<Camera>().fieldOfView;
		paralaxAllowed = false;
		binocularImage.gameObject.SetActive(false);
		photoImage.gameObject.SetActive(false);
		GetComponent<BinocularControl>().enabled = false;
		GetComponent<PhotoControl>().enabled = false;
	}


	/// <summary>
	/// Enters or leaves the binocular view: on entry the camera sits 20 units above the piece with
	/// its facing and the piece is hidden; on exit InitCam flies the camera back to following.
	/// </summary>
	public void InitBinocular(bool _isInit)
	{
		Debug.Log("InitBinocular");

		paralaxAllowed = false;
		// Stops any running transition so it can't overwrite the position set below.
		StopAllCoroutines();
		binocularImage.gameObject.SetActive(_isInit);
		if (_isInit)
		{
			transform.position =  GameManager.instance.currentPlayer.fishka.position + Vector3.up * 20f;
			transform.rotation = GameManager.instance.currentPlayer.fishka.rotation;
		}
		else
		{
			InitCam();
		}

		GetComponent<BinocularControl> ().enabled = _isInit;
		// Hides each direct child of the piece while the camera sits inside it, and shows them
		// again on exit.
		foreach (Transform t in GameManager.instance.currentPlayer.fishka) {
			t.GetComponent<Renderer> ().enabled = !_isInit;
		}

		if (_isInit)
		{
			GetComponent<ZSortSprites> ().CamSort ();
		} else {
			GetComponent<ZSortSprites> ().ZSort ();
		}
	}

	/// <summary>
	/// Enters or leaves the photo view for waypoint _wp; on exit it also turns blur and
	/// PhotoControl off and returns through InitCam.
	/// </summary>
	public void InitPhoto(bool _isInit, WayPoint _wp)
	{
		paralaxAllowed = false;

		GameManager.instance.uiManager.SwitchPlayersUI(false);

		if(_isInit)
		{
			StopAllCoroutines ();
		}

		// Sleeping during the photo view keeps LateUpdate from following or pinch zooming, while
		// the parallax started by ResetParalax still tilts the camera.
		isSleeping = _isInit;

		photoImage.gameObject.SetActive(_isInit);
		if (_isInit)
		{
			StopAllCoroutines ();
			transform.position = GameManager.instance.currentPlayer.fishka.position + Vector3.up * 30f;
			transform.rotation = GameManager.instance.currentPlayer.fishka.rotation;
			// The look point is raised by the same 30 units as the camera, so the view stays close
			// to level.
			transform.LookAt(_wp.photoTargetObject.transform.position + Vector3.up * 30f, Vector3.up);
        }
		// Only the children of the piece's first child are toggled, and only those that have a
		// Renderer.
		foreach (Transform t in GameManager.instance.currentPlayer.fishka.GetChild(0)) {
			if (t.GetComponent<Renderer> ()) {
				t.GetComponent<Renderer> ().enabled = !_isInit;
			}
		}

		if(_isInit)
		{
			GetComponent<BlurControl> ().enabled = true;
			GetComponent<ZSortSprites> ().CamSort ();
			if(_wp != null)
				_currentContent = _wp.imageContent;
			ResetParalax ();
		}else {
			GetComponent<ZSortSprites> ().ZSort ();
			GetComponent<BlurControl> ().TurnBlurOff ();
            GetComponent<PhotoControl> ().enabled = false;
			InitCam ();
		}
	}
		
	void Start()
	{
		thisTransform = transform;
		initPos = thisTransform.position;
		initRot = thisTransform.rotation;

		distRotQuat = Quaternion.Euler(distRot);
		isSleeping = true;
	}

	public void InitCam()
	{
		StopAllCoroutines();
		StartCoroutine(StepInitCam());
	}

	/// <summary>
	/// Renders one frame from this camera into an off-screen texture, saves it to the current
	/// player's album and leaves the photo view.
	/// </summary>
	public void TakePhoto()
	{
        AudioManager.instance.PlayOnce(AudioManager.instance.fotoSound);
		// The screen aspect is saved here and restored after InitPhoto(false), so the photo always
		// has the fixed 1.33 ratio.
		float aspect = GetComponent<Camera>().aspect;

		int dim = 512;

		GetComponent<Camera>().aspect = _aspect;

		virtualPhoto = new Texture2D((int)(dim * _aspect), dim, TextureFormat.RGB24, false);
		RenderTexture rt = new RenderTexture((int)(dim * _aspect), dim, 24);
		GetComponent<Camera>().targetTexture = rt;
		GetComponent<Camera>().Render();
		RenderTexture.active = rt;
		// ReadPixels copies from RenderTexture.active, which is why rt is made active just before.
		virtualPhoto.ReadPixels(new Rect(0, 0, (int)(dim * _aspect), dim), 0, 0);
		virtualPhoto.Apply();

		GetComponent<Camera>().targetTexture = null;
		RenderTexture.active = null;
		Destroy(rt);
		// Clears the color and depth buffers after the off-screen render.
		GL.Clear(true, true, Color.clear);
		InitPhoto (false, null);
		GetComponent<Camera> ().aspect = aspect;

		GameManager.instance.uiManager.ShowTakePhoto (virtualPhoto);

		GameManager.instance.currentPlayer.album.AddPhoto (virtualPhoto, _currentContent);
        StartCoroutine(ShowUIInterface());
	}
        

    /// <summary>
    /// Shows the in-game panels again two seconds after a photo, then counts the photo achievement.
    /// </summary>
    IEnumerator ShowUIInterface()
    {
        yield return new WaitForSeconds(2f);
        GameManager.instance.uiManager.inGamePlayersPanel.gameObject.SetActive(true);
        GameManager.instance.uiManager.photoalbum.transform.parent.gameObject.SetActive(true);
        GameManager.instance.uiManager.backpack.transform.parent.gameObject.SetActive(true);
        GameManager.instance.uiManager.dockCamButton.gameObject.SetActive(true);
        GameManager.instance.uiManager.overlayCanvas.gameObject.SetActive(true);
        GameManager.instance.currentPlayer.achievement.AddPhoto();
        yield return new WaitForSeconds(0.1f);
        GameManager.instance.uiManager.SwitchPlayersUI(true);
    }
        
	/// <summary>
	/// Flies the camera to a start point near the piece for about two seconds when it is more than
	/// 10 units from its follow offset, then wakes following and parallax.
	/// </summary>
	IEnumerator StepInitCam()
	{
		Debug.Log("StepInitCam");
		paralaxAllowed = false;
		isInitialazing = true;
		isDocking = false;

		Vector3 startPos = new Vector3();

		target = GameManager.instance.currentPlayer.fishka.transform;
		// Example: if the camera already sits within 10 units of piece position plus distance, the
		// flight is skipped and only the flags change.
		if((thisTransform.position - GameManager.instance.currentPlayer.fishka.transform.position - distance).magnitude > 10f)
		{
			startPos = GameManager.instance.currentPlayer.fishka.transform.position + distance * 1.5f - Vector3.forward * 10f;
			Vector3 initPos = thisTransform.position;
			Quaternion initRot = thisTransform.rotation;
			float t = 0f;
			while(t < 1f)
			{
				// t rises by deltaTime/2, so the flight lasts about 2 s; Sqrt(t) makes it fast at
				// first and slow at the end.
				t += Time.deltaTime / 2f;
				thisTransform.position = Vector3.Slerp(initPos, startPos, Mathf.Sqrt(t));
				thisTransform.rotation = Quaternion.Slerp(initRot, distRotQuat, Mathf.Sqrt(t));
				yield return null;
				// Sprites are re-sorted after every frame's move, because their order depends on
				// the camera position.
				GetComponent<ZSortSprites> ().ZSort ();
			}
		}
		isInitialazing = false;
		isSleeping = false;
		ResetParalax ();
		yield break;
	}

	/// <summary>
	/// Pulls the camera 120 units back and 20 up; GameManager.isClosed is false while it moves and
	/// true afterwards.
	/// </summary>
	IEnumerator StepRaiseCam()
	{
		Debug.Log("StepRaiseCam");
		isSleeping = false;
		isInitialazing = false;
		isDocking = true;

		Vector3 newPos = new Vector3();
		newPos = thisTransform.position - thisTransform.forward * 120f;
		newPos += thisTransform.up * 20f;

		GameManager.instance.isClosed = false;

		float t = 0f;
		float koef = 0f;
		// Each frame moves a fraction koef of the remaining gap, and the loop ends once the
		// fractions add up to 1, about 1.5 s, leaving the camera about 63% of the way to newPos.
		while(t < 1f)
		{
			koef = Time.deltaTime / 1.5f;
			t += koef;
			thisTransform.position = Vector3.Lerp(thisTransform.position, newPos, koef);
			yield return null;
			GetComponent<ZSortSprites> ().ZSort ();
		}
		GameManager.instance.isClosed = true;
		yield break;
	}

	/// <summary>
	/// Like StepRaiseCam, but 240 units back and 35 up over about 2 s.
	/// </summary>
	IEnumerator StepRaiseCamZoo()
	{
		Debug.Log("StepRaiseCamZoo");
		isSleeping = false;
		isInitialazing = false;
		isDocking = true;

		GameManager.instance.isClosed = false;

		Vector3 newPos = new Vector3();
		newPos = thisTransform.position - thisTransform.forward * 240f;
		newPos += thisTransform.up * 35f;

		float t = 0f;
		float koef = 0f;
		while(t < 1f)
		{
			koef = Time.deltaTime / 2f;
			t += koef;
			thisTransform.position = Vector3.Lerp(thisTransform.position, newPos, koef);
			yield return null;
			GetComponent<ZSortSprites> ().ZSort ();
		}

		GameManager.instance.isClosed = true;
		yield break;
	}

	/// <summary>
	/// Returns the camera to the Start pose over about 5 s while also restoring the cached field of
	/// view.
	/// </summary>
	IEnumerator StepDockCam()
	{
		Debug.Log("StepDockCam");
		paralaxAllowed = false;
		isSleeping = false;
		isInitialazing = false;
		isDocking = true;

		float t = 0f;
		while(t < 1f)
		{
			// Lerp is clamped, so once t reaches 1 the camera sits exactly at initPos; the field
			// of view uses t*2 and is restored after about 2.5 s.
			t += Time.deltaTime/5f;
			thisTransform.position = Vector3.Lerp(thisTransform.position, initPos, t);
			thisTransform.rotation = Quaternion.Slerp(thisTransform.rotation, initRot, t);
			GetComponent<Camera>().fieldOfView = Mathf.Lerp(GetComponent<Camera>().fieldOfView, initFOV, t * 2f);
			yield return null;
			GetComponent<ZSortSprites> ().ZSort ();
		}

		ResetParalax ();
		yield break;
	}

	/// <summary>
	/// Toggles between the docked overview and following; it does nothing while sleeping.
	/// SetZoomSprites gets the new state because isDocking still holds the old one.
	/// </summary>
	public void DockCam()
	{
		Debug.Log("DockCam");
        if (isSleeping)
            return;

		StopAllCoroutines();

        AudioManager.instance.PlayOnce(AudioManager.instance.cutOff);

        GameManager.instance.uiManager.buttonSettings.SetZoomSprites(!isDocking);
        if (isDocking)
        {
            isDocking = false;
            InitCam();
            // Started by name so that the StopCoroutine("ShowUIGamePlayer") call in the other
            // branch can stop it.
            StartCoroutine("ShowUIGamePlayer");
        }
        else
        {
            StopCoroutine("ShowUIGamePlayer");
            GameManager.instance.uiManager.inGamePlayersPanel.gameObject.SetActive(false);
            GameManager.instance.cubeGenerator.Hide();
            StartCoroutine(StepDockCam());
        }
	}

    IEnumerator ShowUIGamePlayer()
    {
        yield return new WaitForSeconds(2.7f);
        GameManager.instance.uiManager.inGamePlayersPanel.gameObject.SetActive(true);
        GameManager.instance.uiManager.dockCamButton.gameObject.SetActive(true);
        GameManager.instance.cubeGenerator.Show();
    }

	/// <summary>
	/// Always stops running moves, but only raises the camera when StateManager's isSecondLine is
	/// false.
	/// </summary>
	public void RaiseCam()
	{
		Debug.Log("RaiseCam");
		StopAllCoroutines();
		if(!StateManager.instance.isSecondLine)
			StartCoroutine(StepRaiseCam());
	}

	public void RaiseCamZoo()
	{
		Debug.Log("RaiseCamZoo");
		StopAllCoroutines();
		if(!StateManager.instance.isSecondLine)
			StartCoroutine(StepRaiseCamZoo());
	}
	/// <summary>
	/// Example: target at (5, 3, 8) with distance (0, 40, -30) gives a follow point of (5, 40,
	/// -32), since the target's height is dropped and 10 more is taken off z.
	/// </summary>
	public void FollowTarget()
	{
		distTarget = new Vector3 (target.position.x, 0f, target.position.z) + distance - Vector3.forward*10f;
		thisTransform.position = Vector3.SmoothDamp (thisTransform.position, distTarget, ref velocity, smoothTime);
	}

	/// <summary>
	/// Jumps with no animation to 150 units above zooCenter, using the Start rotation.
	/// </summary>
	public void ZooDocCam()
	{
		Debug.Log("ZooDocCam");
		StopAllCoroutines();
		paralaxAllowed = false;
        isSleeping = false;
		isInitialazing = false;
		isDocking = true;
		thisTransform.position = zooCenter.position + Vector3.up * 150f;
		thisTransform.rotation = initRot;
		GetComponent<ZSortSprites> ().ZSort ();
		ResetParalax ();
	}


	/// <summary>
	/// Fades to full transparency every FieldObject-tagged sprite hit by a 2D raycast from the
	/// camera, which takes the piece position as its direction.
	/// </summary>
	void CheckSprites()
	{
		Debug.DrawRay (GetComponent<Camera>().transform.position, GameManager.instance.currentPlayer.fishka.transform.position - GetComponent<Camera> ().transform.position, Color.green, 0f, true);
		RaycastHit2D[] hits = Physics2D.RaycastAll (GetComponent<Camera> ().transform.position, GameManager.instance.currentPlayer.fishka.transform.position );
		foreach (RaycastHit2D _hit in hits) {
			if (_hit.transform.tag == "FieldObject") {
				_hit.transform.GetComponent<SpriteRenderer> ().color = new Color (1f, 1f, 1f, 0f);
			}
		}
	}

	/// <summary>
	/// Makes the current rotation the neutral pose and enables tilt.
	/// </summary>
	private void ResetParalax()
	{
		paralaxAllowed = true;
		initRotParalax = transform.rotation;
		oldParalax = Vector3.zero;
	}

	public void BlockParalax()
	{
		Debug.Log("BlockParalax");
		paralaxAllowed = false;
	}

	/// <summary>
	/// Order matters: the docking and initializing checks return before parallax, and sleeping
	/// returns after parallax but before pinch zoom and following.
	/// </summary>
	void LateUpdate () 
	{
		if (isDocking)
			return;

		if (isInitialazing)
			return;

		if(paralaxAllowed)
		{
			Vector3 accelerometer = Vector3.zero;
			// Readings under 0.05 in size count as zero; y gets a constant +0.2 so a level device
			// still tilts the view a little.
			accelerometer.y = (Mathf.Abs(Input.acceleration.y) > 0.05f? Input.acceleration.y : 0f) + 0.2f;
			accelerometer.x = Mathf.Abs(Input.acceleration.x) > 0.05 ? Input.acceleration.x : 0f;
			if (accelerometer.sqrMagnitude > 1f) 
			{
				accelerometer.Normalize();
			}
			// Pitch about the camera's right axis reaches up to 20 degrees, yaw about its up axis
			// up to 40 degrees, both from initRotParalax.
			Quaternion newRot = Quaternion.AngleAxis(accelerometer.y * maxAngle / 2f, transform.right) * initRotParalax;
			newRot = Quaternion.AngleAxis(-accelerometer.x * maxAngle, transform.up) * newRot;
			// Moving 5% of the way each frame smooths out sensor noise.
			transform.rotation = Quaternion.Slerp (transform.rotation, newRot, 0.05f);
			oldParalax = accelerometer;
		}

		if (isSleeping)
        {
			Debug.Log("isSleeping");
			return;
        }

		if (Input.touchCount == 2) 
		{
			if(Input.GetTouch(1).phase == TouchPhase.Began)
			{
				Debug.Log("TouchPhase.Began");
				initDist = (Input.GetTouch (0).position - Input.GetTouch (1).position).sqrMagnitude;
			}
			else {
				Debug.Log("TouchPhase.noBegan");
				// The ratio uses squared distances, so spreading the fingers from 100 px to 200 px
				// gives 10000/40000 = 0.25, clamped to 0.7, so the field of view becomes 0.7 *
				// initFOV (zoom in).
				float koef = initDist / (Input.GetTouch (0).position - Input.GetTouch (1).position).sqrMagnitude;
				koef = Mathf.Clamp(koef, 0.7f,1.3f);
				GetComponent<Camera>().fieldOfView = initFOV * koef;
		 	}
		}

		FollowTarget ();
	}
}
