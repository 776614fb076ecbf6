/*
 * Swings the head back and forth about z without end, using two iTween callbacks that call each
 * other. onCompleteRotationHandler eases to 0 degrees and onCompleteRotationCenterHandler eases to
 * plus or minus 20; each waits 1 second, then turns for 1 second. direction holds the side that
 * comes next. Start tilts the head 20 degrees to a random side, flips direction, and then starts
 * the loop by returning to center.
 */
using UnityEngine;

public class EnemyHeadAnimation : MonoBehaviour {

	private int direction;

	// Use this for initialization
	void Start () {
		direction = Random.Range(0, 2);
		switch (direction) {
		case 0:
			headLeft();
			break;
		case 1:
			headRight();
			break;
		}
		onCompleteRotationHandler();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	private void headLeft() {
		gameObject.transform.Rotate (new Vector3 (0, 0, -20));
		direction = 1;
	}

	private void headRight() {
		gameObject.transform.Rotate (new Vector3 (0, 0, 20));
		direction = 0;
	}

	private void onCompleteRotationCenterHandler() {

		float angle = 0.0F;
		// Example: direction 0 gives -20 degrees and sets direction to 1, so the next swing
		// through center goes to +20.
		switch (direction) {
		case 0:
			angle = -20.0F;
			direction = 1;
			break;
		case 1:
			angle = 20.0F;
			direction = 0;
			break;
		}
		iTween.RotateTo(gameObject, iTween.Hash("z", angle, "delay", 1.0F, "time", 1.0F,
                                                "easetype", iTween.EaseType.easeOutSine, "oncomplete", "onCompleteRotationHandler", "oncompletetarget", gameObject));
	}

	private void onCompleteRotationHandler() {

		iTween.RotateTo(gameObject, iTween.Hash("z", 0.0F, "delay", 1.0F, "time", 1.0F,
		                                        "easetype", iTween.EaseType.easeOutSine, "oncomplete", "onCompleteRotationCenterHandler", "oncompletetarget", gameObject));
	}
}
