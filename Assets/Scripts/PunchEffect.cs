/*
 * Plays a hit burst. punchEffectStart grows the object from 0.1 to 1.2 times the screen zoom
 * factor in 0.2 seconds. After a 0.5-second delay, it fades alpha to zero over 2 seconds.
 */
using UnityEngine;

public class PunchEffect : MonoBehaviour {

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

	public void punchEffectStart() {
		transform.localScale = new Vector3 (0.1f * MainManager.Instance.screenZoomScaleWidth, 0.1f * MainManager.Instance.screenZoomScaleWidth, 0.1f * MainManager.Instance.screenZoomScaleWidth);
		iTween.ScaleTo(gameObject, iTween.Hash("x", 1.2f * MainManager.Instance.screenZoomScaleWidth, "y", 1.2f * MainManager.Instance.screenZoomScaleWidth, "z", 1.2f * MainManager.Instance.screenZoomScaleWidth, "time", 0.2F,
		                                       "easetype", iTween.EaseType.easeOutSine,
		                                       "oncomplete", "onCompleteHandler", "oncompletetarget", gameObject));
		// Both tweens name onCompleteHandler, so the object is hidden and deactivated as soon as
		// the 0.2-second scale ends, well before the delayed fade would finish.
		iTween.ColorTo(gameObject, iTween.Hash("a", 0f, "delay", 0.5F, "time", 2.0F,
		                                       "easetype", iTween.EaseType.easeOutSine,
		                                       "oncomplete", "onCompleteHandler", "oncompletetarget", gameObject));
	}
}
