/*
 * Moves an enemy round a circle of radius 500 centred on its placed position, turning one degree
 * per unpaused frame, so a lap takes 360 frames. Hits go through setDamage. The last hit point
 * sets crashFlag, and crash waits 0.2 seconds with a time-only iTween move. onCompleteHandler then
 * hides Head and Body, deactivates the object and resets hit points and crashFlag. Earlier hits
 * flash black, then reddish, then white.
 */
using UnityEngine;

public class EnemyMove3 : MonoBehaviour {
	
	public int listNo = -1;
	private const int MAX_HITPOINT = 1;

	private float px;
	private float py;
	private float pz;
	private float rot;
	private float rot_speed;
	private float radius;

	private int hitPoint;
	private bool crashFlag;
	
	private GameObject head;
	private GameObject body;
	private Color damageColor;

	// Use this for initialization
	void Start () {
		// Start requires children named Head and Body; their renderers are recoloured for the
		// flash and disabled on crash.
		head = transform.FindChild ("Head").gameObject;
		body = transform.FindChild ("Body").gameObject;
		damageColor = new Color();
		damageColor.r = 1.0f;
		damageColor.g = 0.3f;
		damageColor.b = 0.3f;
		damageColor.a = 1.0f;

		px = transform.position.x;
		py = transform.position.y;
		pz = transform.position.z;
		Vector3 scale = transform.localScale;
		scale.x *= MainManager.Instance.screenZoomScaleWidth;
		scale.y *= MainManager.Instance.screenZoomScaleWidth;
		transform.localScale = scale;
		rot = 0;
		rot_speed = 1;
		radius = 500f;
		hitPoint = MAX_HITPOINT;
		crashFlag = false;
	}
	
	// Update is called once per frame
	void Update () {
		if (!MainManager.Instance.pause) {
			rot += rot_speed;
			float rot_rad = rot * Mathf.PI / 180;
			Vector3 pos;
			// The radius is not scaled by the zoom factor, and at rot 1 the enemy jumps to the
			// circle's edge, about 500 units right of where it was placed.
			pos.x = px + Mathf.Cos (rot_rad) * radius;
			pos.y = py + Mathf.Sin (rot_rad) * radius;
			pos.z = pz;
			transform.position = pos;
		}
	}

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
