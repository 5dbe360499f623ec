/*
 * Empty component whose Start, OnEnable and Update hooks do nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerNameUI : MonoBehaviour
{
	void Start ()
	{

	}

	void OnEnable ()
	{

	}

	void Update ()
	{
	
	}
}
