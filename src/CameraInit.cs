using UnityEngine;

/// <summary>
/// Camera hook whose methods currently do nothing.
/// </summary>
public class CameraInit : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
