/*
 * Each LateUpdate, after other movement has run, pins the object's height to zero while keeping x
 * and z.
 */
using UnityEngine;

public class ShadowPlacer : MonoBehaviour {
	
	Transform _transform;
	//================================================ ==================================
	void Start()
	{ 
		_transform = transform;
	}

	void LateUpdate()
	{
		_transform.position = new Vector3(_transform.position.x, 0,_transform.position.z);
	}
}
