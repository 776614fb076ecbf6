/*
 * Runs the title screen. Start reads saved stage and manga progress, sizes and places the header,
 * footer, cover, logo and start button by MainManager's width zoom, and sets up the volume icon
 * and music. Each frame, Update turns the first touch into start and end flags and debug text. A
 * press records which "Menu"-layer collider is under the finger, and a release acts only on that
 * same collider while the help window is hidden. The start button loads a scene, the volume button
 * toggles and saves mute, and the social buttons copy a bundled image before posting it.
 */
using UnityEngine;
using System.Collections;
using System.IO;

public class TitleController : MonoBehaviour {
	public GameObject blackCover;
	public GameObject helpWindow;
	public GameObject titleSprite;
	public GameObject startButton;
	public GameObject helpButton;
	public GameObject volumeButton;
	public GameObject twitterButton;
	public GameObject facebookButton;
	public GameObject lineButton;
	public GameObject uiCamera;
	public GameObject header;
	public GameObject footer;
	public GUIText touchCountInfoGUIText;
	public GUIText touchInfoGUIText;
	public GUIText dragInfoGUIText;
	public GUIText touchNowInfoGUIText;
	public GUIText touchStartObjectInfoGUIText;
	public GUIText touchEndObjectInfoGUIText;
	public GUIText pPathInfoGUIText;

	/// <summary>
	/// stageNo and watchManga come from PlayerPrefs in Start and pick the scene the start button
	/// opens.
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
	/// Name of the collider pressed at touch begin, or empty when no finger is down; a release must
	/// match it, so sliding off a button cancels the press.
	/// </summary>
	private string touchStartObjectName=string.Empty;
	private int findgerID=-1;
	private bool socialWait;
	/// <summary>
	/// Filled in Start with streamingAssetsPath and joined with socialAttachImageFileName to form
	/// the WWW URL.
	/// </summary>
	private string socialAttachImagePath=string.Empty;
	private string socialAttachImageFileName="Title/battle.png";
	private Touch touch;
	private Vector3 screenSpace;
	private Vector3 tapPoint;
	private Vector2 screenPoint;
	private Collider2D collition2d;
	private RaycastHit2D hitObject;
	private int layerNo;
	private int layerMask;
	private int watchManga;
	private WWW www;

	void Awake() {
	}

	// Use this for initialization
	void Start(){
		stageNo=PlayerPrefs.GetInt("StageNo");
		watchManga=PlayerPrefs.GetInt("WatchManga");
		MainManager.Instance.mode=MainManager.GAMEMODE_TITLE;

		socialAttachImagePath=Application.streamingAssetsPath;

		// The header sits at half the screen height above the origin, and the footer 100 units
		// above the bottom edge.
		header.transform.position=new Vector3(0,Screen.height/2,0);
		footer.transform.position=new Vector3(0,-Screen.height/2+100,0);
		// Offsets scale with the width zoom; with a zoom of 2 the logo sits 358 units above centre
		// and the start button 240 below.
		titleSprite.transform.position=new Vector3(0,179*MainManager.Instance.screenZoomScaleWidth,0);
		startButton.transform.position=new Vector3(0,-120*MainManager.Instance.screenZoomScaleWidth,0);

		// Each scale is multiplied in place, so the proportions set on the object are kept, and x
		// and y share the width factor so the aspect ratio does not change.
		Vector3 scale=header.transform.localScale;
		scale.x*=MainManager.Instance.screenZoomScaleWidth;
		scale.y*=MainManager.Instance.screenZoomScaleWidth;
		header.transform.localScale=scale;
		scale=footer.transform.localScale;
		scale.x*=MainManager.Instance.screenZoomScaleWidth;
		scale.y*=MainManager.Instance.screenZoomScaleWidth;
		footer.transform.localScale=scale;
		scale=blackCover.transform.localScale;
		scale.x*=MainManager.Instance.screenZoomScaleWidth;
		scale.y*=MainManager.Instance.screenZoomScaleWidth;
		blackCover.transform.localScale=scale;
		scale=titleSprite.transform.localScale;
		scale.x*=MainManager.Instance.screenZoomScaleWidth;
		scale.y*=MainManager.Instance.screenZoomScaleWidth;
		titleSprite.transform.localScale=scale;
		scale=startButton.transform.localScale;
		scale.x*=MainManager.Instance.screenZoomScaleWidth;
		scale.y*=MainManager.Instance.screenZoomScaleWidth;
		startButton.transform.localScale=scale;

		if(SoundManager.Instance.mute==true){
			volumeButton.GetComponent<Animator>().Play("SoundOff");
		}else{
			volumeButton.GetComponent<Animator>().Play("SoundOn");
		}

		// When the flag is already set, the opening BGM is registered, looped and played;
		// otherwise only the flag is set, so music starts on later visits.
		if(MainManager.Instance.checkOpeningToTitle==true){
			SoundManager.Instance.addBGM("BGM/opening","OpeningBGM");
			SoundManager.Instance.setLoopBGM("OpeningBGM",true);
			SoundManager.Instance.playBGM("OpeningBGM");
		}else{
			MainManager.Instance.checkOpeningToTitle=true;
		}
	}

	// Update is called once per frame
	void Update(){
		// touchWait and socialWait freeze all input handling while a release is processed or a
		// share coroutine is pending.
		if(touchWait==false && socialWait==false){
			// These three flags last one frame; touchNowFlag and dragNowFlag persist until release
			// or until no finger remains.
			touchFlag=false;
			touchStartFlag=false;
			touchEndFlag=false;

			if(Input.touchCount>0){
				// Only touch index 0 is read, so extra fingers are ignored.
				touch=Input.GetTouch(0);
				if(touch.phase==TouchPhase.Began){
					touchNowFlag=true;
					findgerID=touch.fingerId;
					touchStartFlag=true;
				}
				if(touch.phase==TouchPhase.Moved){
					dragNowFlag=true;
					dragStartFlag=true;
				}
				if(touch.phase==TouchPhase.Ended){
					touchFlag=true;
					touchEndFlag=true;
					touchNowFlag=false;
					dragStartFlag=false;
					dragNowFlag=false;
					findgerID=-1;
				}
			}else{
				// With no touches, all held state is cleared, including the pressed object name.
				touchNowFlag=false;
				dragStartFlag=false;
				dragNowFlag=false;
				findgerID=-1;
				touchStartObjectName=string.Empty;
			}

			touchInfoGUIText.text="Touch: "+touchFlag.ToString();
			dragInfoGUIText.text="Drag: "+dragNowFlag.ToString();
			touchNowInfoGUIText.text="Touch Now: "+touchNowFlag.ToString();
			touchStartObjectInfoGUIText.text="Touch Start Obj: "+touchStartObjectName;

			if(touchStartFlag==true){
				checkTouchStart();
			}
			if(touchEndFlag==true){
				checkTouchEnd();
			}
		}
	}

	void checkTouchStart(){
		touchStartObjectName=string.Empty;

		// The depth of this object's screen position is used so that ScreenToWorldPoint maps the
		// tap onto its plane.
		screenSpace=uiCamera.camera.WorldToScreenPoint(transform.position);
		tapPoint=new Vector3(touch.position.x,touch.position.y,screenSpace.z);
		screenPoint=uiCamera.camera.ScreenToWorldPoint(tapPoint);
		layerNo=LayerMask.NameToLayer("Menu");
		// Turns the layer index into a one-bit mask; layer 8 gives 256.
		layerMask=1<<layerNo;
		collition2d=Physics2D.OverlapPoint(screenPoint,layerMask);
		if(collition2d){
			touchStartObjectName=collition2d.gameObject.name;
		}
	}

	void checkTouchEnd(){
		touchWait=true;

		screenSpace=uiCamera.camera.WorldToScreenPoint(transform.position);
		if(touchFlag==true){
			tapPoint=new Vector3(touch.position.x,touch.position.y,screenSpace.z);
		}
		screenPoint=uiCamera.camera.ScreenToWorldPoint(tapPoint);
		layerNo=LayerMask.NameToLayer("Menu");
		layerMask=1<<layerNo;
		collition2d=Physics2D.OverlapPoint(screenPoint,layerMask);
		if(collition2d){
			touchEndObjectInfoGUIText.text="Touch End Obj: "+collition2d.gameObject.name;
			switch(collition2d.gameObject.name){
			case "StartButton":
				// Requires the press to have begun on this same button and the help window to be
				// closed; the other buttons use the same test.
				if(collition2d.gameObject.name==touchStartObjectName && helpWindow.activeSelf==false){
					SoundManager.Instance.stopBGM("OpeningBGM");
					SoundManager.Instance.removeBGM("OpeningBGM");
					SoundManager.Instance.playSE("StaruButtonClickSE");
					blackCover.SetActive(true);
					startButton.SetActive(false);
					twitterButton.SetActive(false);
					facebookButton.SetActive(false);
					lineButton.SetActive(false);

					// With stageMax 5, stageNo 0 or 10 opens Manga if it has not been watched,
					// while stageNo 3 opens Room; a missing key reads as 0.
					if(stageNo%MainManager.Instance.stageMax==0 && watchManga==0){
						Application.LoadLevel("Manga");
					}else{
						Application.LoadLevel("Room");
					}
				}
				break;
			case "VolumeButton":
				if(collition2d.gameObject.name==touchStartObjectName && helpWindow.activeSelf==false){
					// The mute state after the toggle decides the icon and the saved SoundMute
					// value, 1 for muted and 0 for sound on.
					SoundManager.Instance.muteToggleVolume();

					if(SoundManager.Instance.mute==true){
						volumeButton.GetComponent<Animator>().Play("SoundOff");
						PlayerPrefs.SetInt("SoundMute",1);
						PlayerPrefs.Save();
					}else{
						volumeButton.GetComponent<Animator>().Play("SoundOn");
						PlayerPrefs.SetInt("SoundMute",0);
						PlayerPrefs.Save();
					}
				}
				break;
			case "TwitterButton":
				if(collition2d.gameObject.name==touchStartObjectName && helpWindow.activeSelf==false){
					SoundManager.Instance.playSE("ButtonClickSE");
					// The mode string must match a case in socialAttachImageLoad, or nothing is
					// posted.
					StartCoroutine(socialAttachImageLoad("Twitter"));
				}
				break;
			case "FacebookButton":
				if(collition2d.gameObject.name==touchStartObjectName && helpWindow.activeSelf==false){
					SoundManager.Instance.playSE("ButtonClickSE");
					StartCoroutine(socialAttachImageLoad("Facebook"));
				}
				break;
			case "LineButton":
				if(collition2d.gameObject.name==touchStartObjectName && helpWindow.activeSelf==false){
					SoundManager.Instance.playSE("ButtonClickSE");
					StartCoroutine(socialAttachImageLoad("LINE"));
				}
				break;
			default:
				break;
			}
		}

		touchWait=false;
	}

	private IEnumerator socialAttachImageLoad(string mode){
		socialWait=true;
		www=new WWW(socialAttachImagePath+"/"+socialAttachImageFileName);
		// Waits for the load to finish; socialWait stays true meanwhile, blocking Update.
		yield return www;
		// Overwrites screenshot.png in persistent storage, the path every send method attaches.
		File.WriteAllBytes(Application.persistentDataPath+"/screenshot.png",www.bytes);
		switch(mode){
		case "Twitter":
			sendTwitter();
			break;
		case "Facebook":
			sendFacebook();
			break;
		case "LINE":
			sendLINE();
			break;
		default:
			break;
		}
		socialWait=false;
	}

	void sendTwitter(){
		SocialConector.PostMessage(SocialConector.ServiceType.twitter,"ねこパンチで地球を守れ！ http://promo.example/game #地球防衛ねこ",string.Empty,Application.persistentDataPath+"/screenshot.png");
	}

	void sendFacebook(){
		SocialConector.PostMessage(SocialConector.ServiceType.facebook,"ねこパンチで地球を守れ！ http://promo.example/game #地球防衛ねこ",string.Empty,Application.persistentDataPath+"/screenshot.png");
	}

	void sendLINE(){
		// Unlike the other two posts, the LINE message is URL-escaped first.
		SocialConector.PostMessage(SocialConector.ServiceType.line,WWW.EscapeURL("ねこパンチで地球を守れ！ http://promo.example/game #地球防衛ねこ"),string.Empty,Application.persistentDataPath+"/screenshot.png");
	}
}
