/*
 * Shows a punch that shrinks into place. punchStart sets the scale to twice the screen zoom factor
 * and eases it down to one times that factor in 0.1 seconds. onCompleteHandler then hides and
 * deactivates the object.
 */
using UnityEngine;

public class Punch : MonoBehaviour {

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

	public void punchStart() {
		// This overwrites the scale that Start multiplied, so the editor scale no longer matters
		// once a punch begins.
		transform.localScale = new Vector3 (2.0f * MainManager.Instance.screenZoomScaleWidth, 2.0f * MainManager.Instance.screenZoomScaleWidth, 2.0f * MainManager.Instance.screenZoomScaleWidth);
		iTween.ScaleTo(gameObject, iTween.Hash("x", 1.0f * MainManager.Instance.screenZoomScaleWidth, "y", 1.0f * MainManager.Instance.screenZoomScaleWidth, "z", 1.0f * MainManager.Instance.screenZoomScaleWidth, "time", 0.1F,
		                                       "easetype", iTween.EaseType.easeOutSine,
		                                       "oncomplete", "onCompleteHandler", "oncompletetarget", gameObject));
	}
}
