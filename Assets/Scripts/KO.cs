/*
 * Plays a knock-out animation. koStart throws the object up and sideways, then down to y -1000
 * (scaled) along a three-point iTween path over 1.5 seconds while spinning it. onCompleteHandler
 * then hides and deactivates it. Start only scales x and y by the screen zoom factor.
 */
using UnityEngine;

public class KO : MonoBehaviour {

	// Use this for initialization
	void Start () {
		Vector3 scale = transform.localScale;
		scale.x *= MainManager.Instance.screenZoomScaleWidth;
		scale.y *= MainManager.Instance.screenZoomScaleWidth;
		transform.localScale = scale;
	}

	// Update is called once per frame
	void Update () {
	
	}

	private void onCompleteHandler() {
		gameObject.renderer.enabled = false;
		gameObject.SetActive (false);
	}

	public void koStart() {
		Vector3[] path = new Vector3[3];
		float x = gameObject.transform.position.x;
		float y = gameObject.transform.position.y;
		float z = gameObject.transform.position.z;
		path[0].Set (x, y, z);
		float hx = Random.Range(-200f * MainManager.Instance.screenZoomScaleWidth, 200f * MainManager.Instance.screenZoomScaleWidth);
		float deg = 0;
		path[1].Set (x + hx, y + 100 * MainManager.Instance.screenZoomScaleWidth, z);
		// The fall continues in the direction of the random sideways offset hx, and the spin is
		// signed opposite to it: rightward flights turn to -1024 degrees, leftward ones to +1024.
		if (hx > 0) {
			path[2].Set (x + Random.Range(hx, (hx + 200) * MainManager.Instance.screenZoomScaleWidth), -1000 * MainManager.Instance.screenZoomScaleWidth, z);
			deg = -1024;
		} else {
			path[2].Set (x + Random.Range((hx - 200) * MainManager.Instance.screenZoomScaleWidth, hx), -1000 * MainManager.Instance.screenZoomScaleWidth, z);
			deg = 1024;
		}
		iTween.RotateTo(gameObject, iTween.Hash("z", deg, "time", 1.5F));
		iTween.MoveTo(gameObject, iTween.Hash("path", path, "time", 1.5F,
		                                      "easetype", iTween.EaseType.easeOutSine,
		                                      "oncomplete", "onCompleteHandler", "oncompletetarget", gameObject));
	}
}
