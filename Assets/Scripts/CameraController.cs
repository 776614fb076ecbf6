using UnityEngine;

public class CameraController : MonoBehaviour {
	// Use this for initialization

	void Awake()
	{
		if(camera.orthographic)
		{
			camera.orthographicSize = Screen.height / 2f;
		}
	}
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
