/*
 * Slides four sprites to x 0 one after another, each over 0.5 seconds: the star, then the blue
 * background, the stage label and the clear label. Each step starts from the previous tween's
 * oncomplete callback on this object. The order therefore depends on the handler names matching
 * the strings passed to iTween.
 */
using UnityEngine;

public class StageClearMessage : MonoBehaviour {

	public GameObject blueBackSprite;
	public GameObject clearSprite;
	public GameObject stageSprite;
	public GameObject starSprite;

	// Use this for initialization
	void Start () {
		iTween.MoveTo(starSprite, iTween.Hash("x", 0, "time", 0.5,
		                                      "easetype", iTween.EaseType.easeOutSine,
		                                      "oncomplete", "onCompleteStarHandler", "oncompletetarget", gameObject));
	}

	// Update is called once per frame
	void Update () {
	
	}

	private void onCompleteStarHandler() {
		iTween.MoveTo(blueBackSprite, iTween.Hash("x", 0, "time", 0.5,
		                                      "easetype", iTween.EaseType.easeOutSine,
		                                      "oncomplete", "onCompleteBlueBackHandler", "oncompletetarget", gameObject));
	}

	private void onCompleteBlueBackHandler() {
		iTween.MoveTo(stageSprite.gameObject, iTween.Hash("x", 0, "time", 0.5,
		                                      "easetype", iTween.EaseType.easeOutSine,
		                                      "oncomplete", "onCompleteStageHandler", "oncompletetarget", gameObject));
	}

	private void onCompleteStageHandler() {
		iTween.MoveTo(clearSprite.gameObject, iTween.Hash("x", 0, "time", 0.5,
		                                      "easetype", iTween.EaseType.easeOutSine,
		                                      "oncomplete", "onCompleteClearHandler", "oncompletetarget", gameObject));
	}

	/// <summary>
	/// The chain ends here; nothing follows once the clear sprite arrives, about 2 seconds after
	/// Start.
	/// </summary>
	private void onCompleteClearHandler() {
	}
}
