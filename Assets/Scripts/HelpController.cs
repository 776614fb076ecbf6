/*
 * Hides this help object when the first touch ends. If the mode is battle or room, it also clears
 * MainManager's pause flag so play resumes; in other modes, pause is left as it is.
 */
using UnityEngine;

public class HelpController : MonoBehaviour {

	private bool touchFlag;
	private bool mouseUpFlag;
	private Touch touch;
	private bool nextFlag;

	void Awake() {
	}
	
	// Use this for initialization
	void Start () {
		nextFlag = false;
	}
	
	// Update is called once per frame
	void Update () {
		if (!nextFlag) {
			touchFlag = false;
			mouseUpFlag = false;
			if (Input.touchCount > 0) {
				touch = Input.GetTouch (0);
				if (touch.phase == TouchPhase.Ended) {
					touchFlag = true;
				}
			}

			if (touchFlag || mouseUpFlag) {
				checkTouch ();
			}
		}
	}

	private void checkTouch() {
		nextFlag = true;
		gameObject.SetActive (false);
		if (MainManager.Instance.mode == MainManager.GAMEMODE_BATTLE || MainManager.Instance.mode == MainManager.GAMEMODE_ROOM) {
			MainManager.Instance.pause = false;
		}
		// nextFlag is cleared before returning, so the object reacts to the next touch if shown
		// again.
		nextFlag = false;
	}
}
