/*
 * On Start, the object is placed off-screen at (-1000, -1000) in zoom-scaled units, its x and y
 * scale is multiplied by the screen zoom factor, and the escape begins. enemyEscapeStart sends it
 * along a three-point iTween path over 20 seconds. The path runs from its current position through
 * (200, -300) to (-100, 1000), with each point scaled.
 */
using UnityEngine;

public class EnemyEscape : MonoBehaviour {

	private GameObject smokeEffect;
	
	// Use this for initialization
	void Start () {
		gameObject.transform.position = new Vector3 (-1000 * MainManager.Instance.screenZoomScaleWidth, -1000 * MainManager.Instance.screenZoomScaleWidth, 0);
		Vector3 scale = transform.localScale;
		scale.x *= MainManager.Instance.screenZoomScaleWidth;
		scale.y *= MainManager.Instance.screenZoomScaleWidth;
		transform.localScale = scale;
		// Start requires a child named SmokeEffect, whose particles are drawn on the Particle
		// sorting layer.
		smokeEffect = transform.Find ("SmokeEffect").gameObject;
		smokeEffect.renderer.sortingLayerName = "Particle";

		enemyEscapeStart ();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void enemyEscapeStart() {
		Vector3[] path = new Vector3[3];
		float x = gameObject.transform.position.x;
		float y = gameObject.transform.position.y;
		float z = gameObject.transform.position.z;
		path[0].Set (x, y, z);
		path[1].Set (200 * MainManager.Instance.screenZoomScaleWidth, -300 * MainManager.Instance.screenZoomScaleWidth, z);
		path[2].Set (-100 * MainManager.Instance.screenZoomScaleWidth, 1000 * MainManager.Instance.screenZoomScaleWidth, z);
		iTween.MoveTo(gameObject, iTween.Hash("path", path, "time", 20.0f,
		                                      "easetype", iTween.EaseType.easeOutSine));
	}
}
