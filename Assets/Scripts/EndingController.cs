/*
 * Runs the ending scene. It sets the game mode, loops the opening music and eases the staff roll
 * up to y 29.4957 over 30 seconds with iTween. The scene returns to Title when the scroll tween
 * finishes or when a touch ends. Both paths go through gotoNextScene, which clears the WatchManga
 * preference, stops and unloads the music, then loads Title.
 */
using UnityEngine;

public class EndingController : MonoBehaviour {

	public GameObject staffroll;
	public GameObject staffrollText;
	public GameObject enemyEscape;
	public GameObject motherShip;

	private int stageNo = 0;
	private bool touchFlag;
	private Touch touch;
	private bool nextFlag;

	void Awake() {
	}

	// Use this for initialization
	void Start () {
		MainManager.Instance.mode = MainManager.GAMEMODE_ENDING;
		nextFlag = false;
		//music
		SoundManager.Instance.addBGM ("BGM/opening", "OpeningBGM");
		SoundManager.Instance.setLoopBGM ("OpeningBGM", true);
		SoundManager.Instance.playBGM("OpeningBGM");
		staffrollText.renderer.sortingLayerName = "Tutorial";
		// iTween looks up the oncomplete callback by name on this object, so renaming
		// onCompleteStaffRollScrollHandler without changing this string stops the automatic return
		// to Title.
		iTween.MoveTo(staffroll, iTween.Hash("y", 29.4957f, "time", 30.0F,
		                                        "easetype", iTween.EaseType.easeOutSine,
		                                        "oncomplete", "onCompleteStaffRollScrollHandler", "oncompletetarget", gameObject));
	}

	// Update is called once per frame
	void Update () {
		// nextFlag latches after the first finished touch, so later frames stop reading input.
		if (!nextFlag) {
			touchFlag = false;
			if (Input.touchCount > 0) {
				touch = Input.GetTouch (0);
				if (touch.phase == TouchPhase.Ended) {
					touchFlag = true;
				}
			}

			if (touchFlag) {
				checkTouch ();
			}
		}
	}

	private void checkTouch() {
		nextFlag = true;
		gotoNextScene ();
	}

	private void onCompleteStaffRollScrollHandler() {
		gotoNextScene ();
	}

	private void gotoNextScene() {
		PlayerPrefs.SetInt ("WatchManga", 0);
		PlayerPrefs.Save ();
		SoundManager.Instance.stopBGM("OpeningBGM");
		SoundManager.Instance.removeBGM ("OpeningBGM");
		Application.LoadLevel ("Title");
	}
}
