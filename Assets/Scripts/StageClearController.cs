/*
 * Runs the stage-clear sequence. Start reads the cleared stage number from PlayerPrefs, unlocks
 * that stage's habit, picks the report texture, saves the incremented stage number, and starts the
 * report animation. A chain of iTween completion callbacks then moves the scene along: report
 * rises, cat slides in with a balloon, the report next button appears, the report rotates and
 * flies off, then either the motion dialog or the next scene. Update polls the first touch and
 * fires a Menu-layer button only when the press and the release land on the same object. The share
 * buttons run a coroutine that copies a motion image to persistent storage and posts it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;


public class StageClearController : MonoBehaviour {

	public GameObject report;
	public GameObject paperPlane;
	public GameObject motionDialog;
	public GameObject nekoSprite;
	public GameObject uiCamera;
	public GameObject nextButton;
	public GameObject twitterButton;
	public GameObject facebookButton;
	public GameObject lineButton;
	public GameObject reportNextButton;
	public GameObject motionNextButton;
	public GameObject footer1;
	public GameObject footer1Neko;
	public GameObject footer1Fukidashi;
	public GameObject footer2;

	public Texture2D report1;
	public Texture2D report2;
	public Texture2D report3;
	public Texture2D report4;
	public Texture2D report5;
	public Texture2D report6;
	public Texture2D report7;

	public Sprite spbaloon1;
	public Sprite spbaloon2;
	public Sprite spbaloon3;
	public Sprite spbaloon4;
	public Sprite spbaloon5;
	public Sprite spbaloon6;
	public Sprite spbaloon7;
	public Sprite spbaloon8;
	public Sprite spbaloon9;
	public Sprite spbaloon10;
	public Sprite spbaloon11;
	public Sprite spbaloon12;
	public Sprite spbaloon13;
	public Sprite spbaloon14;
	public Sprite spbaloon15;
	public Sprite spbaloon16;

	public GUIText touchCountInfoGUIText;
	public GUIText touchInfoGUIText;
	public GUIText dragInfoGUIText;
	public GUIText touchNowInfoGUIText;
	public GUIText touchStartObjectInfoGUIText;
	public GUIText touchEndObjectInfoGUIText;
	public GUIText pPathInfoGUIText;

	/// <summary>
	/// Read in Start, then incremented there, so every handler after Start sees the next stage's
	/// number (clearing stage 0 leaves 1).
	/// </summary>
	private int stageNo;
	private bool touchFlag;
	private bool touchWait;
	private bool touchNowFlag;
	private bool dragStartFlag;
	private bool dragNowFlag;
	private bool touchStartFlag;
	private bool touchEndFlag;
	/// <summary>
	/// True while the share coroutine is loading the image; Update ignores all input meanwhile.
	/// </summary>
	private bool socialWait;
	private Touch touch;
	private Vector3 screenSpace;
	private Vector3 tapPoint;
	private Vector2 screenPoint;
	private Collider2D collition2d;
	private string touchStartObjectName = string.Empty;
	private RaycastHit2D hitObject;
	private int layerNo;
	private int layerMask;
	private int findgerID = -1;
	/// <summary>
	/// Set once the scene change starts, which stops Update from taking any more input.
	/// </summary>
	private bool nextFlag;
	private string socialAttachImagePath = string.Empty;
	private string socialAttachImageFileName = string.Empty;
	private WWW www;
	private int fukidashiNo;
	/// <summary>
	/// Holds spbaloon2 through spbaloon16, so index 0 is spbaloon2 and index 9 is spbaloon11;
	/// spbaloon1 stays outside the list.
	/// </summary>
	private List<Sprite> spbaloonList;


	void Awake () {
	}

	// Use this for initialization
	void Start () {

		MainManager.Instance.mode = MainManager.GAMEMODE_STAGECLEAR;
		socialAttachImagePath = Application.streamingAssetsPath;
		SoundManager.Instance.addBGM("BGM/fanfare2", "MotionGetBGM");

		//フォームの初期化
		footer1.transform.position = new Vector3(0, -(Screen.height / 2) + 100, 0);
		footer2.transform.position = new Vector3(0, -(Screen.height / 2) + 100, 0);
		// Offsets are multiplied by the same width zoom as the scales below, so a zoom of 1.5 puts
		// the dialog at y = 330.
		motionDialog.transform.position = new Vector3( 0,220 * MainManager.Instance.screenZoomScaleWidth, 0);
		motionNextButton.transform.position = new Vector3(0, -90 * MainManager.Instance.screenZoomScaleWidth , 0);
		// Only x and y are scaled; z is left unchanged.
		Vector3 localScale = footer1.transform.localScale;
		localScale.x *= MainManager.Instance.screenZoomScaleWidth;
		localScale.y *= MainManager.Instance.screenZoomScaleWidth;
		footer1.transform.localScale = localScale;
		localScale = footer2.transform.localScale;
		localScale.x *= MainManager.Instance.screenZoomScaleWidth;
		localScale.y *= MainManager.Instance.screenZoomScaleWidth;
		footer2.transform.localScale = localScale;
		localScale = motionDialog.transform.localScale;
		localScale.x *= MainManager.Instance.screenZoomScaleWidth;
		localScale.y *= MainManager.Instance.screenZoomScaleWidth;
		motionDialog.transform.localScale = localScale;
		localScale = motionNextButton.transform.localScale;
		localScale.x *= MainManager.Instance.screenZoomScaleWidth;
		localScale.y *= MainManager.Instance.screenZoomScaleWidth;
		motionNextButton.transform.localScale = localScale;

		nextFlag = false;
		// GetInt returns 0 when the key is missing, so a first run counts as stage 0.
		stageNo = PlayerPrefs.GetInt("StageNo");
		//主人格の習性設定
		MainManager.Instance.pause = false;
		MainManager.Instance.aijyou = 0;
		MainManager.Instance.fever = false;
		// Each case unlocks one habit and saves a flag under its name; stage numbers above 5
		// unlock nothing here.
		switch ( stageNo ) {
			case 0:
				MainManager.Instance.addAijyouList("Bath");
				PlayerPrefs.SetInt("Bath", 1);
				PlayerPrefs.Save();
				break;
			case 1:
				MainManager.Instance.addAijyouList("Piano");
				PlayerPrefs.SetInt("Piano", 1);
				PlayerPrefs.Save();
				break;
			case 2:
				// Makes FallProne reachable from Sit, Walk and Wagglingtail, and lets it lead on
				// to Walk or Sit; Dictionary.Add needs FallProne not to be a key already.
				MainManager.Instance.nekoNextMotionList.Add("FallProne", new List<string>{"Walk", "Sit"});
				MainManager.Instance.nekoNextMotionList["Sit"].Add("FallProne");
				MainManager.Instance.nekoNextMotionList["Walk"].Add("FallProne");
				MainManager.Instance.nekoNextMotionList["Wagglingtail"].Add("FallProne");
				PlayerPrefs.SetInt("FallProne", 1);
				PlayerPrefs.Save();
				break;
			case 3:
				MainManager.Instance.addAijyouList("Thief");
				PlayerPrefs.SetInt("Thief", 1);
				PlayerPrefs.Save();
				break;
			case 4:
				MainManager.Instance.addAijyouList("Bipedal");
				PlayerPrefs.SetInt("Bipedal", 1);
				PlayerPrefs.Save();
				break;
			case 5:
				MainManager.Instance.addAijyouList("CSE");
				PlayerPrefs.SetInt("CSE", 1);
				PlayerPrefs.Save();
				break;
		}

		//吹き出しの設定
		spbaloonList = new List<Sprite>() { spbaloon2, spbaloon3, spbaloon4, spbaloon5, spbaloon6, spbaloon7, spbaloon8, spbaloon9, spbaloon10, spbaloon11, spbaloon12, spbaloon13, spbaloon14, spbaloon15, spbaloon16 };

		//今回クリアの報告書を用意
		int stageClear = stageNo % MainManager.Instance.stageMax;
		// The remainder wraps later rounds onto the same reports, so stage stageMax + 1 shows
		// report2 again.
		switch (stageClear) {
		case 0:
			paperPlane.renderer.material.mainTexture = report1;
			break;
		case 1:
			paperPlane.renderer.material.mainTexture = report2;
			break;
		case 2:
			paperPlane.renderer.material.mainTexture = report3;
			break;
		case 3:
			paperPlane.renderer.material.mainTexture = report4;
			break;
		case 4:
			paperPlane.renderer.material.mainTexture = report5;
			break;
		case 5:
			paperPlane.renderer.material.mainTexture = report6;
			break;
		case 6:
			paperPlane.renderer.material.mainTexture = report7;
			break;
		}

		//次の習性設定にしてセーブ
		stageNo++;
		PlayerPrefs.SetInt( "StageNo", stageNo );
		PlayerPrefs.SetInt("Natsuki", 0);
		PlayerPrefs.Save();

		// The report's rise starts the callback chain; onCompleteReportUpHandler runs when it
		// ends.
		touchWait = false;
		//ミッション報告書を上昇させる
		iTween.MoveTo(report, iTween.Hash(
													"y", 1f,
													"time", 1f,
													"easetype", iTween.EaseType.easeOutSine,
													"oncomplete", "onCompleteReportUpHandler",
													"oncompletetarget",	gameObject
													)
						);
	}

	// Update is called once per frame
	void Update () {

		// Input is ignored while a touch is being handled, an image is loading, or the scene is
		// changing.
		if ( !touchWait && !socialWait && !nextFlag ) {

			touchFlag = false;
			touchStartFlag = false;
			touchEndFlag = false;
			if ( Input.touchCount > 0 ) {
				// Only the first touch is tracked; any other fingers are ignored.
				touch = Input.GetTouch(0);
				if ( touch.phase == TouchPhase.Began ) {
					touchNowFlag = true;
					findgerID = touch.fingerId;
					touchStartFlag = true;
				}
				if ( touch.phase == TouchPhase.Moved ) {
					dragNowFlag = true;
					dragStartFlag = true;
				}
				if ( touch.phase == TouchPhase.Ended )
				{
					touchFlag = true;
					touchEndFlag = true;
					touchNowFlag = false;
					dragStartFlag = false;
					dragNowFlag = false;
					findgerID = -1;
				}
			}
			else {
				// With no touches, the stored start object is cleared so a stale name cannot match
				// a later release.
				touchNowFlag = false;
				dragStartFlag = false;
				dragNowFlag = false;
				findgerID = -1;
				touchStartObjectName = string.Empty;
			}

			//タッチ情報をGUIに表示する
			touchInfoGUIText.text = "Touch: " + touchFlag.ToString();
			dragInfoGUIText.text = "Drag: " + dragNowFlag.ToString();
			touchNowInfoGUIText.text = "Touch Now: " + touchNowFlag.ToString();
			touchStartObjectInfoGUIText.text = "Touch Start Obj: " + touchStartObjectName;

			//タッチ開始時の処理
			if ( touchStartFlag ) {
				//タッチ開始オブジェクトの名前を取得する
				checkTouchStart();
			}

			// Update sets touchFlag together with touchEndFlag, so checkTouchEnd always sees
			// touchFlag true.
			if ( touchEndFlag ) {
				//タッチ終了オブジェクトの名前を取得する
				checkTouchEnd();
			}
		}
	}

	//タッチ開始時のオブジェクトの処理
	void checkTouchStart() {

		touchStartObjectName = string.Empty;

		// This object's screen depth is used as z so ScreenToWorldPoint lands on its plane;
		// assigning to the Vector2 then drops z.
		screenSpace = uiCamera.camera.WorldToScreenPoint(transform.position);
		tapPoint = new Vector3(touch.position.x, touch.position.y, screenSpace.z);
		screenPoint = uiCamera.camera.ScreenToWorldPoint(tapPoint);

		layerNo = LayerMask.NameToLayer("Menu");
		// Turns the Menu layer index into a single-bit mask, so only Menu colliders are hit.
		layerMask = 1 << layerNo;
		collition2d = Physics2D.OverlapPoint(screenPoint, layerMask);
		if ( collition2d ) {
			touchStartObjectName = collition2d.gameObject.name;
		}
	}

	void checkTouchEnd() {

		// Raised for the length of the handler and lowered at its end.
		touchWait = true;

		screenSpace = uiCamera.camera.WorldToScreenPoint(transform.position);
		if (touchFlag) {
			tapPoint = new Vector3(touch.position.x, touch.position.y, screenSpace.z);
		}
		screenPoint = uiCamera.camera.ScreenToWorldPoint(tapPoint);

		layerNo = LayerMask.NameToLayer("Menu");
		layerMask = 1 << layerNo;
		collition2d = Physics2D.OverlapPoint(screenPoint, layerMask);
		if (collition2d) {
			touchEndObjectInfoGUIText.text = "Touch End Obj: " + collition2d.gameObject.name;

			switch(collition2d.gameObject.name) {
				case "ReportNextButton":
					// A button fires only if the touch also began on it, so sliding a finger onto
					// a button does nothing.
					if ( collition2d.gameObject.name == touchStartObjectName ) {
						SoundManager.Instance.playSE("ButtonClickSE");
						onTouchReportNextButton();
					}
					break;
				case "MotionNextButton":
					if ( collition2d.gameObject.name == touchStartObjectName ) {
						SoundManager.Instance.playSE("ButtonClickSE");
						gotoNextScene();
					}
					break;
				case "TwitterButton":
					if ( collition2d.gameObject.name == touchStartObjectName ) {
						SoundManager.Instance.playSE("ButtonClickSE");
						StartCoroutine( socialAttachImageLoad("Twitter") );
					}
					break;
				case "FacebookButton":
					if ( collition2d.gameObject.name == touchStartObjectName ) {
						SoundManager.Instance.playSE("ButtonClickSE");
						StartCoroutine( socialAttachImageLoad("Facebook") );
					}
					break;
				case "LineButton":
					if ( collition2d.gameObject.name == touchStartObjectName ) {
						SoundManager.Instance.playSE("ButtonClickSE");
						StartCoroutine( socialAttachImageLoad("LINE") );
					}
					break;
			}
		}

		touchWait = false;
	}

	//レポート上昇完了時
	void onCompleteReportUpHandler(  ) {
		// The balloon and button stay hidden until onCompleteNekoMoveHandler shows them after the
		// slide-in.
		footer1Fukidashi.SetActive(false);
		reportNextButton.SetActive(false);

		//フッターのねこを出す
		if ( stageNo < 8 ) {
			switch( stageNo ) {
				case 1:
					footer1Fukidashi.GetComponent<SpriteRenderer>().sprite = spbaloon1;
					break;
				case 2:
					footer1Fukidashi.GetComponent<SpriteRenderer>().sprite = spbaloonList[0];
					break;
				case 3:
					footer1Fukidashi.GetComponent<SpriteRenderer>().sprite = spbaloonList[9];
					break;
				case 4:
					footer1Fukidashi.GetComponent<SpriteRenderer>().sprite = spbaloonList[7];
					break;
				case 5:
					footer1Fukidashi.GetComponent<SpriteRenderer>().sprite = spbaloonList[6];
					break;
				case 6:
					footer1Fukidashi.GetComponent<SpriteRenderer>().sprite = spbaloonList[2];
					break;
				case 7:
					footer1Fukidashi.GetComponent<SpriteRenderer>().sprite = spbaloonList[14];
					break;
			}
		}
		else {
			// In later rounds the first stage of each round gets spbaloon1; otherwise Random.Range
			// with an int maximum that is excluded picks an index from 0 to 14.
			if ( (stageNo-1) % MainManager.Instance.stageMax == 0 ) {
				footer1Fukidashi.GetComponent<SpriteRenderer>().sprite = spbaloon1;
			}
			else {
				footer1Fukidashi.GetComponent<SpriteRenderer>().sprite = spbaloonList[Random.Range(0, spbaloonList.Count)];
			}
		}

		// The cat is put off screen at world x = -1000 and then eased to local x = -144.
		Vector3 nekoPos = footer1Neko.transform.position;
		nekoPos.x = -1000;
		footer1Neko.transform.position = nekoPos;
		footer1.SetActive(true);
		iTween.MoveTo(footer1Neko, iTween.Hash(
													"x", -144,
													"islocal", true,
													"time", 0.5f,
													"easetype", iTween.EaseType.easeOutSine,
													"oncomplete", "onCompleteNekoMoveHandler",
													"oncompletetarget", gameObject
													)
					);
	}

	void onCompleteNekoMoveHandler() {
		footer1Fukidashi.SetActive(true);
		reportNextButton.SetActive(true);
	}

	//ミッション報告書の次へボタンタッチ
	void onTouchReportNextButton() {

		footer1.SetActive(false);
		iTween.RotateTo(report, iTween.Hash(
										"x", 0,
										"time", 0.5f,
										"oncomplete", "onCompleteReportRotateHandler",
										"oncompletetarget", gameObject
										)
						);
	}

	void onCompleteReportRotateHandler() {
		iTween.MoveTo(report, iTween.Hash(
										"z", 1000,
										"time", 1f,
										"easetype", iTween.EaseType.easeOutSine,
										"oncomplete", "onCompleteReportFryOffHandler",
										"oncompletetarget", gameObject
										)
						);
		// The sound starts together with the flight, not after it.
		SoundManager.Instance.playSE("SendReportSE");
	}

	//入手した習性表示関係
	void onCompleteReportFryOffHandler() {

		//ゲットモーションページ
		if ( stageNo < MainManager.Instance.stageMax ) {
			// The dialog starts at one tenth size and is scaled up to 1 by the ScaleTo below.
			motionDialog.transform.localScale = new Vector3(0.1f, 0.1f, 1.0f);
			motionDialog.SetActive(true);
			switch(stageNo) {
				case 1:
					nekoSprite.GetComponent<Animator>().Play("Bath");
					break;
				case 2:
					nekoSprite.GetComponent<Animator>().Play("Piano");
					break;
				case 3:
					nekoSprite.GetComponent<Animator>().Play("FallProne");
					break;
				case 4:
					nekoSprite.GetComponent<Animator>().Play("Thief");
					break;
				case 5:
					nekoSprite.GetComponent<Animator>().Play("Bipedal");
					break;
				case 6:
					nekoSprite.GetComponent<Animator>().Play("CSE");
					break;
			}
			
			// The share image name follows the stage number, e.g. stageNo 3 gives
			// "StageClear/motion03.PNG".
			socialAttachImageFileName = "StageClear/motion0" + stageNo + ".PNG";
			SoundManager.Instance.playBGM("MotionGetBGM");
			iTween.ScaleTo(motionDialog, iTween.Hash(
													"x", 1f,
													"y", 1f,
													"time", 1f,
													"easetype", iTween.EaseType.easeOutSine,
													"oncomplete", "onCompleteZoomDialogHandler",
													"oncompletetarget", gameObject
													)
							);
		}
		else {
			gotoNextScene();
		}
	}

	void onCompleteZoomDialogHandler() {
		footer2.SetActive(true);
		motionNextButton.SetActive(true);
	}

	//次のシーンへ
	void gotoNextScene() {
		// Set first so that Update stops handling touches during the load.
		nextFlag = true;
		motionNextButton.SetActive(false);
		twitterButton.SetActive(false);
		facebookButton.SetActive(false);
		lineButton.SetActive(false);
		SoundManager.Instance.removeBGM("MotionGetBGM");
		// A remainder of 0 means the last stage of a round was just cleared, which goes to Ending;
		// any other value returns to Room.
		if ( stageNo % MainManager.Instance.stageMax == 0 ) {
			Application.LoadLevel("Ending");
		}
		else {
			Application.LoadLevel("Room");
		}
	}

	IEnumerator socialAttachImageLoad(string mode)
	{

		// Raised until the post is sent, so Update cannot start a second share meanwhile.
		socialWait = true;
		// The image is read through WWW rather than File because the streaming assets path can be
		// a URL on some platforms.
		www = new WWW( socialAttachImagePath + "/" + socialAttachImageFileName );
		yield return www;
		if (www.error != null)
		{
			Debug.Log("www error: " + www.error);
		}

		// Every share writes to the same screenshot.png, which the three senders below then read.
		File.WriteAllBytes( Application.persistentDataPath + "/screenshot.png", www.bytes);

		switch( mode ) {
			case "Twitter":
				sendTwitter();
				break;
			case "Facebook":
				sendFacebook();
				break;
			case "LINE":
				sendLINE();
				break;
		}

		socialWait = false;
	}

	void sendTwitter() {
		SocialConector.PostMessage( SocialConector.ServiceType.twitter, "新しいモーションを手に入れた！ http://neko.example/app #地球防衛ねこ", string.Empty, Application.persistentDataPath + "/screenshot.png" );
	}
	void sendFacebook() {
		SocialConector.PostMessage( SocialConector.ServiceType.facebook, "新しいモーションを手に入れた！ http://neko.example/app #地球防衛ねこ", string.Empty, Application.persistentDataPath + "/screenshot.png" );
	}
	void sendLINE() {
		// Only the LINE message is URL-escaped; the other two services get the raw text.
		SocialConector.PostMessage( SocialConector.ServiceType.line, WWW.EscapeURL("新しいモーションを手に入れた！ http://neko.example/app #地球防衛ねこ"), string.Empty, Application.persistentDataPath + "/screenshot.png" );
	}
}
