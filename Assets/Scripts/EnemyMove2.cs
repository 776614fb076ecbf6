/*
 * Moves an enemy left one unit per unpaused frame while it bobs on a sine wave of amplitude 50
 * around its starting y, wrapping back to the right edge. setDamage removes one hit point. At
 * zero, crash uses a time-only iTween move to call onCompleteHandler 0.2 seconds later. That
 * handler hides Head and Body, deactivates the object and resets crashFlag and hit points for
 * reuse. Non-fatal hits run a black-then-red flash that ends in white.
 */
using UnityEngine;

public class EnemyMove2 : MonoBehaviour {

	public int listNo = -1;
	private const int MAX_HITPOINT = 1;

	private float px;
	private float py;
	private float pz;
	private float phase;
	private float phase_speed;
	private float amp;
	Vector3 pos;

	private int hitPoint;
	private bool crashFlag;

	private GameObject head;
	private GameObject body;
	private Color damageColor;

	// Use this for initialization
	void Start () {
		head = transform.FindChild ("Head").gameObject;
		body = transform.FindChild ("Body").gameObject;
		damageColor = new Color();
		damageColor.r = 1.0f;
		damageColor.g = 0.3f;
		damageColor.b = 0.3f;
		damageColor.a = 1.0f;

		// The start x ignores the placed position and is fixed at 5 units, without the zoom
		// factor.
		px = 500 * 0.01f;
		py = transform.position.y;
		pz = transform.position.z;
		Vector3 scale = transform.localScale;
		scale.x *= MainManager.Instance.screenZoomScaleWidth;
		scale.y *= MainManager.Instance.screenZoomScaleWidth;
		transform.localScale = scale;
		phase = 0;
		phase_speed = 2.5f;
		amp = 50.0f;
		hitPoint = MAX_HITPOINT;
		crashFlag = false;
	}

	// Update is called once per frame
	void Update () {
		if (!MainManager.Instance.pause) {
			phase += phase_speed;
			float rad = (float)System.Math.Sin (phase * System.Math.PI / 180);
			float sinSize = rad * amp;
			float shiftY = (py) + sinSize;
			px = px - 1;
			// Example: with a zoom factor of 0.01 the bounds are plus and minus 5, so x counts
			// down from 5 and, once below -5, jumps back to 5.
			if (px < (-500 * MainManager.Instance.screenZoomScaleWidth)) {
				px = 500 * MainManager.Instance.screenZoomScaleWidth;
			}
			pos.x = px;
			pos.y = shiftY;
			pos.z = pz;
			transform.position = pos;
		}
	}

	/// <summary>
	/// Returns true only for the hit that destroys the enemy. Hits between crashFlag being set and
	/// onCompleteHandler clearing it return false and change nothing.
	/// </summary>
	public bool setDamage() {
		if (!crashFlag) {
			hitPoint --;
			if (hitPoint <= 0) {
				crashFlag = true;
				crash ();
				return true;
			}
			else {
				flash ();
				return false;
			}
		} else {
			return false;
		}
	}
	
	public void flash() {
		head.renderer.material.color = Color.black;
		body.renderer.material.color = Color.black;
		iTween.MoveTo(gameObject, iTween.Hash("time", 0.01F,
		                                      "oncomplete", "onCompleteFlashWhiteHandler", "oncompletetarget", gameObject));
	}
	
	private void onCompleteFlashWhiteHandler() {
		flashRed ();
	}
	
	private void flashRed () {
		head.renderer.material.color = damageColor;
		body.renderer.material.color = damageColor;
		iTween.MoveTo(gameObject, iTween.Hash("time", 0.05F,
		                                      "oncomplete", "onCompleteFlashRedHandler", "oncompletetarget", gameObject));
	}
	
	private void onCompleteFlashRedHandler() {
		head.renderer.material.color = Color.white;
		body.renderer.material.color = Color.white;
	}

	public void crash() {
		if (crashFlag) {
			iTween.MoveTo(gameObject, iTween.Hash("time", 0.2F, "oncomplete", "onCompleteHandler", "oncompletetarget", gameObject));
		}
	}

	private void onCompleteHandler() {
		head.renderer.enabled = false;
		body.renderer.enabled = false;
		gameObject.SetActive (false);
		crashFlag = false;
		hitPoint = MAX_HITPOINT;
	}
}
