/*
 * Shows a short comic before the room scene. Start plays the looping room music, scales the base
 * sprite's position and size by MainManager.Instance.screenZoomScaleWidth, places the three panels
 * at fixed points scaled the same way, and starts a 1 second iTween on the base. Each iTween's
 * oncomplete names the next handler on this object, so the panels fade in one after another, over
 * 2, 2 and 3 seconds. Separately, the first touch that ends saves the WatchManga flag, stops and
 * removes the music and loads Room, and it can do so before the chain finishes.
 */
using UnityEngine;

public class MangaController : MonoBehaviour {
	//--------------------------ゲームオブジェクト--------------------------//
	//--------------イメージ系----------------//
	public GameObject baseSprite;	//BaseSprite
	public GameObject koma1Sprite;
	public GameObject koma2Sprite;
	public GameObject koma3Sprite;

	private bool touchFlag;
	private Touch touch;
	/// <summary>
	/// Set on the first accepted touch; from then on Update skips touch checks, so gotoNextScene
	/// runs only once.
	/// </summary>
	private bool nextFlag;

	/// <summary>
	/// White with alpha 0; each panel's material starts at this colour so that ColorTo can raise
	/// the alpha from 0 to 1.
	/// </summary>
	private Color alphaZero;

	// Use this for initialization
	void Start () {
		//BGM再生
		SoundManager.Instance.addBGM("BGM/room", "RoomBGM");
		SoundManager.Instance.setLoopBGM("RoomBGM", true);
		SoundManager.Instance.playBGM("RoomBGM");

		//位置調整
		baseSprite.transform.position = new Vector3(baseSprite.transform.position.x * MainManager.Instance.screenZoomScaleWidth,
		                                            baseSprite.transform.position.y * MainManager.Instance.screenZoomScaleWidth,
		                                            baseSprite.transform.position.z);
		// Panels go to fixed spots scaled by the same factor, with z set to 0; with a factor of
		// 0.5, koma1 lands at (77.5, 151.5, 0).
		koma1Sprite.transform.position = new Vector3(155f * MainManager.Instance.screenZoomScaleWidth, 303f * MainManager.Instance.screenZoomScaleWidth , 0.0f);
		koma2Sprite.transform.position = new Vector3(-160f * MainManager.Instance.screenZoomScaleWidth, 290f * MainManager.Instance.screenZoomScaleWidth , 0.0f);
		koma3Sprite.transform.position = new Vector3(0.3869934f * MainManager.Instance.screenZoomScaleWidth, -138f * MainManager.Instance.screenZoomScaleWidth , 0.0f);
		
		//大きさ調整
		Vector3 localScale = baseSprite.transform.localScale;
		localScale.x = localScale.x * MainManager.Instance.screenZoomScaleWidth;
		localScale.y = localScale.y * MainManager.Instance.screenZoomScaleWidth;    
		baseSprite.transform.localScale = localScale;

		localScale = koma1Sprite.transform.localScale;
		localScale.x = localScale.x * MainManager.Instance.screenZoomScaleWidth;
		localScale.y = localScale.y * MainManager.Instance.screenZoomScaleWidth;    
		koma1Sprite.transform.localScale = localScale;

		localScale = koma2Sprite.transform.localScale;
		localScale.x = localScale.x * MainManager.Instance.screenZoomScaleWidth;
		localScale.y = localScale.y * MainManager.Instance.screenZoomScaleWidth;    
		koma2Sprite.transform.localScale = localScale;

		localScale = koma3Sprite.transform.localScale;
		localScale.x = localScale.x * MainManager.Instance.screenZoomScaleWidth;
		localScale.y = localScale.y * MainManager.Instance.screenZoomScaleWidth;    
		koma3Sprite.transform.localScale = localScale;

		//カラー準備
		alphaZero = new Color();
		alphaZero.r = 1.0f;
		alphaZero.g = 1.0f;
		alphaZero.b = 1.0f;
		alphaZero.a = 0.0f;


		baseSprite.SetActive(true);
		iTween.MoveTo(baseSprite, iTween.Hash("time", 1.0f, "oncomplete", "onCompleteBaseHandler", "oncompletetarget", this.gameObject));
	}

	void Update () {
		//タッチ検知
		if (!nextFlag) {
			// Cleared every frame, so only a touch whose phase is Ended in this frame counts, and
			// only the first finger is read.
			touchFlag = false;
			if (Input.touchCount > 0) {
				touch = Input.GetTouch (0);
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
		nextFlag = true;
		gotoNextScene();
	}

	void onCompleteBaseHandler(){
		// Made transparent before it is activated, so the panel fades in from alpha 0.
		koma1Sprite.renderer.material.color = alphaZero;
		koma1Sprite.SetActive(true);
		iTween.ColorTo(koma1Sprite, iTween.Hash("a", 1.0f, "time", 2.0f, "easetype", iTween.EaseType.easeOutSine, "oncomplete", "onCompleteKoma1Handler", "oncompletetarget", this.gameObject)); 
	}

	void onCompleteKoma1Handler(){
		koma2Sprite.renderer.material.color = alphaZero;
		koma2Sprite.SetActive(true);
		iTween.ColorTo(koma2Sprite, iTween.Hash("a", 1.0f, "time", 2.0f, "easetype", iTween.EaseType.easeOutSine, "oncomplete", "onCompleteKoma2Handler", "oncompletetarget", this.gameObject)); 
	}

	void onCompleteKoma2Handler(){		
		koma3Sprite.renderer.material.color = alphaZero;
		koma3Sprite.SetActive(true);
		iTween.ColorTo(koma3Sprite, iTween.Hash("a", 1.0f, "time", 3.0f, "easetype", iTween.EaseType.easeOutSine, "oncomplete", "onCompleteKoma3Handler", "oncompletetarget", this.gameObject)); 
	}

	void onCompleteKoma3Handler(){
	}

	void gotoNextScene(){
		PlayerPrefs.SetInt("WatchManga", 1);
		// Writes the flag to storage now rather than leaving it to be saved on quit.
		PlayerPrefs.Save();

		//RoomBGMを止める
		SoundManager.Instance.stopBGM("RoomBGM");
		SoundManager.Instance.removeBGM("RoomBGM");
		
		Application.LoadLevel ("Room");
	}
}
