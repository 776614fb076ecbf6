/*
 * Places the object at y 2000 in scaled units, scales its x and y by the screen zoom factor, then
 * eases it down to y 650 (scaled) over 25 seconds.
 */
using UnityEngine;

public class MotherShip : MonoBehaviour {

	// Use this for initialization
	void Start () {
		gameObject.transform.position = new Vector3 (0, 2000 * MainManager.Instance.screenZoomScaleWidth, 0);
		Vector3 scale = transform.localScale;
		scale.x *= MainManager.Instance.screenZoomScaleWidth;
		scale.y *= MainManager.Instance.screenZoomScaleWidth;
		transform.localScale = scale;

		iTween.MoveTo(gameObject, iTween.Hash("y", 650 * MainManager.Instance.screenZoomScaleWidth, "time", 25.0f,
		                                      "easetype", iTween.EaseType.easeOutSine));
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
