/*
 * Runs the opening scene: it sets the game mode, scales the black cover to the screen, starts
 * looping BGM and scrolls the story text for 29 seconds. A finished touch loads the Title scene,
 * and so does a one-second wait after the scroll ends; nextFlag stops further touch handling.
 */
using UnityEngine;

//OpeningControllerクラスの生成
public class OpeningController : SingletonMonoBehaviour<OpeningController> {
	
	public GameObject blackCover;
	public GameObject story3DText;

	private bool touchFlag;
	private Touch touch;
	private bool nextFlag;

	void Awake () {
		//重複チェック
		CheckInstance();
	}

	// Use this for initialization
	void Start () {
		//mode 1 新ゲーム
		MainManager.Instance.mode = MainManager.GAMEMODE_OPENING;

		//next Flag
		nextFlag = false;

		//BlackCOver大きさ調整
		Vector3 localScale = blackCover.transform.localScale;
		// Both axes use the width factor, so the cover keeps its proportions.
		localScale.x = localScale.x * MainManager.Instance.screenZoomScaleWidth;
		localScale.y = localScale.y * MainManager.Instance.screenZoomScaleWidth;    
		blackCover.transform.localScale = localScale;
	
		//BGM再生
		SoundManager.Instance.addBGM("BGM/opening", "OpeningBGM");
		SoundManager.Instance.setLoopBGM("OpeningBGM", true);
		SoundManager.Instance.playBGM("OpeningBGM");

		iTween.MoveTo(story3DText, iTween.Hash("x",92.0f, "y", 44.84935f, "z", 55.14526f,  "time", 29.0f, "easetype", iTween.EaseType.easeOutSine, "oncomplete", "onCompleteStoryScrollHandler", "oncompletetarget", this.gameObject)); 
	}

	// Update is called once per frame
	void Update () {
		if (!nextFlag) {
			//タッチ検知
			touchFlag = false;
			if (Input.touchCount > 0) {
				touch = Input.GetTouch (0);
				// Only the first touch is checked, and only in the frame it lifts.
				if (touch.phase == TouchPhase.Ended) {
					touchFlag = true;
				}
			}
			if (touchFlag) {
				checkTouch();
			}
		}
	}

	
	void checkTouch(){
		// Set before loading so later frames skip touch checks while the scene changes.
		nextFlag = true;
		gotoNextScene();
	}


	void onCompleteStoryScrollHandler(){
		//1秒ウェイトしてシーン遷移
		iTween.MoveTo(this.gameObject, iTween.Hash("time", 1.0f, "oncomplete", "onCompleteWaitHandler", "oncompletetarget", this.gameObject)); 
	}

	void onCompleteWaitHandler(){
		gotoNextScene();
	}




	void gotoNextScene(){
		Application.LoadLevel ("Title");
	}
	
}
