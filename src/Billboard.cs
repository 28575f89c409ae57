using UnityEngine;

public class Billboard : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Turns the object so it faces the same way as the main camera, keeping it flat toward the
		// view.
		transform.LookAt (
			transform.position + Camera.main.transform.rotation * Vector3.forward,
			Camera.main.transform.rotation * Vector3.up
		);
	}
}
