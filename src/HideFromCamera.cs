/*
 * Shows this object's child sprites only while the camera is within a set distance, and hides them
 * whenever the camera's PhotoControl is enabled.
 */
using UnityEngine;

public class HideFromCamera : MonoBehaviour
{
	private GameObject _go;
	private Vector3 _pos;
	public Transform _cam;
	public float threshold = 3000f;

	private PhotoControl _photoControl;

	// Use this for initialization
	void Start()
	{
		_go = this.gameObject;
		// Position is captured once, so later moves of this object are ignored.
		_pos = transform.position;
		_photoControl = _cam.GetComponent<PhotoControl>();

		print((_cam.position - _pos).sqrMagnitude);
	}

	void SetVisibility(bool _flag)
    {
		foreach (Transform _ch in transform)
		{
			_ch.GetComponent<SpriteRenderer>().enabled = _flag;
		}
	}

	// Update is called once per frame
	void Update()
	{

		if(_photoControl.enabled)
        {
			SetVisibility(false);
			return;
		}
		
		// threshold is compared with the squared distance, so 3000 means roughly 54.8 units.
		SetVisibility((_cam.position - _pos).sqrMagnitude < threshold);
	}
}
