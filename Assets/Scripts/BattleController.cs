/*
 * Runs the battle scene. Start reads the stage number and affection value from PlayerPrefs, scales
 * and places the layout by screenZoomScaleWidth, and builds pools of enemies, vanish effects,
 * punches, punch lines and KO sprites, each with MainManager.Instance.enemyMax entries. Update
 * polls the first touch each frame, calling checkTouchStart when a touch begins and checkTouchEnd
 * when it is released. A touch that begins on an enemy during play may defeat it, plays the next
 * pooled effects, raises the affection gauge and, at the stage maximum, pauses and starts the
 * clear sequence. Menu buttons act on release only when the press and the release hit the same
 * object.
 */
using UnityEngine;
using System.Collections.Generic;

public class BattleController : SingletonMonoBehaviour<BattleController>
{
	/// <summary>
	/// Name of the Menu or DefaultAd collider under the finger when the touch began. checkTouchEnd
	/// compares against it so that a button fires only when it was both pressed and released. It is
	/// cleared whenever no finger is down.
	/// </summary>
	private string touchStartObjectName = string.Empty;
	private int findgerID = -1;
	public GameObject blackCover;
	public GameObject helpWindow;
	public GameObject tutorialWindow;
	public GameObject roomButton;
	public GameObject helpButton;
	public GameObject volumeButton;
	public GameObject pauseButton;
	public GameObject natsuki3DText;
	public GameObject aijyou3DText;
	public GameObject stageNo3DText;//ステージ番号3Dテキスト
	public GameObject anmin3DText;//安眠率3Dテキスト
	//=======ここから
	public GUIText touchCountInfoGUIText;//===タッチの数
	public GUIText touchInfoGUIText;//===タッチ
	public GUIText dragInfoGUIText;//===ドラッグ
	public GUIText touchNowInfoGUIText;//===タッチ可否
	public GUIText touchStartObjectInfoGUIText;//===選択オブジェクト名
	public GUIText touchEndObjectInfoGUIText;//=====選択オブジェクト名
	//=========ここまで
	public GameObject feverHeart; // フィーバーハート
	public GameObject natsukiGaugeBG; // 懐き度ゲージ
	public GameObject natsukiGaugeBar; // 懐き度バーゲージ
	public GameObject anminGaugeBar; // 安眠度ゲージ
	public GameObject nekoSprite;//ネコのスプライト
	public GameObject bg;//背景の雲
	public GameObject header;//タイトル・ネコ目〜カーテンレール上部（成功・失敗の画像）
	public GameObject footer;//カーテンレール下部（メニュー）
	public GameObject decoration1;
	public GameObject decoration2;
	public GameObject decoration3;
	public GameObject decoration4;
	public GameObject decoration5;
	public GameObject decoration6;
	public GameObject medallion; // メダル
	public GameObject medallion1; // メダル1の位	
	public GameObject medallion10; // メダル十の位	
	public GameObject medallion100; // メダル百の位	
	public GameObject EnemyType1; // 邪魔者１の総称
	public GameObject EnemyType2; // 邪魔者２の総称
	public GameObject EnemyType3; // 邪魔者３の総称
	public GameObject Effect; // 消えるエフェクト
	public GameObject PunchSprite; // パンチのスプライト
	public GameObject PunchEffectSprite; // パンチ効果線のスプライト
	public GameObject KOSprite; // KO文字のスプライト
	public GameObject stageClearMessage;//ステージクリアメッセージ
	//
	public GUIText comboCounterInfoGUIText;//コンボ数
	
	//本体ここから↓
	// リストグループ格納
	List<GameObject> EnemyList;
	/// <summary>
	/// Each effect pool is filled in Start with enemyMax inactive instances. The pools are reused
	/// round-robin through their matching counters.
	/// </summary>
	List<GameObject> EffectList;
	List<GameObject> PunchList;
	List<GameObject> PunchEffectList;
	List<GameObject> KOList;
	// タッチ用
	bool touchFlag = false;//タッチ
	bool touchWait = false;//タッチ待ち
	bool touchNowFlag = false; // 現在タッチしているか
	bool dragStartFlag = false;//ドラッグ開始
	bool dragNowFlag = false; // 現在ドラッグしているか
	bool touchStartFlag = false;//タッチ開始
	bool touchEndFlag = false;//タッチ終了
	/// <summary>
	/// Holds Input.GetTouch(0) from the latest Update. checkTouchStart and checkTouchEnd read its
	/// position, so they must run in the same frame, after it is set.
	/// </summary>
	Touch touch;
	Vector3 screenSpace;
	Vector3 tapPoint;
	//2Dコライダ取得用
	Vector2 screenPoint;
	Collider2D collition2d;
	RaycastHit2D hitObject;
	int layerNo;
	int layerMask;
	//エフェクト
	Vector3 effectPos;
	//パンチ
	Vector3 punchPos;
	//パンチ効果線
	Vector3 punchEffectPos;
	//KO文字
	Vector3 koPos;
	//ステージ関連
	int stageNo;
	int natsukiCounter;//懐き度
	//待ち時間
	float timer = 0;
	/// <summary>
	/// timer accumulates deltaTime. The fever check runs once timer passes waitTime, and then timer
	/// restarts at zero.
	/// </summary>
	float waitTime = 1.0f;
	//エフェクト
	int effectCounter;
	//パンチ
	int punchCounter;
	//パンチ効果線
	int punchEffectCounter;
	//KO文字
	int koCounter;




	//=======================
	//コントラクタ
	//=======================	
	void Awake()
	{
		CheckInstance();
	}

	// Use this for initialization
	void Start()
	{
		
		MainManager.Instance.mode = MainManager.GAMEMODE_BATTLE;
		
		// Both tracks are registered up front. The battle track loops now, and the fanfare is
		// played later from checkTouchStart when the affection gauge fills.
		SoundManager.Instance.addBGM("BGM/battle_vocal", "BattleVocalOnBGM");
		SoundManager.Instance.addBGM("BGM/fanfare", "StageClearBGM");
		SoundManager.Instance.setLoopBGM("BattleVocalOnBGM", true);
		SoundManager.Instance.playBGM("BattleVocalOnBGM");
		
		// Each key reads 0 when it has never been saved. stageNo then drives the gauge maximum,
		// the decorations and the lap medal below.
		stageNo = PlayerPrefs.GetInt("StageNo");
		natsukiCounter = PlayerPrefs.GetInt("Natsuki");
		
		natsukiGaugeBG.renderer.sortingLayerName = "Menu";
		natsukiGaugeBar.renderer.sortingLayerName = "Menu";
		// The bar's x scale is natsukiCounter over the stage maximum, times 600. For example, 250
		// of 1000 gives 0.25 × 600 = 150. The float cast keeps the ratio from truncating to 0. The
		// next line applies the same ratio to the texture's x tiling, so the image matches the bar
		// width.
		natsukiGaugeBar.transform.localScale = new Vector3((float)natsukiCounter / MainManager.Instance.stageNatsukiMax(stageNo) * 600, 100.0f, 100.0f);
		natsukiGaugeBar.renderer.material.mainTextureScale = new Vector3((float)natsukiCounter / MainManager.Instance.stageNatsukiMax(stageNo) * 0.5869140625f, 0.0947265625f, 1);
		
		// Fever carries over only if it was already set and aijyou is 80 or more. Update clears it
		// later when aijyou falls below 80.
		if(MainManager.Instance.fever == true && MainManager.Instance.aijyou >= 80)
		{
			feverHeart.SetActive(true);
			MainManager.Instance.fever = true;
		}
		
		//◇◇◇◇◇お魚座標再設定◇◇◇◇◇
		//タイトル・ネコ目〜カーテンレール上部（成功・失敗の画像）
		header.transform.position = new Vector3(0, Screen.height / 2, 0);
		//カーテンレール下部（メニュー）
		footer.transform.position = new Vector3(0, -(Screen.height / 2) + (50*2), 0);

		//ネコのスプライト
		nekoSprite.transform.position = new Vector3(0, -266.7945f * MainManager.Instance.screenZoomScaleWidth, 0);
		//フィーバーハート
		feverHeart.transform.position = new Vector3(110 * MainManager.Instance.screenZoomScaleWidth, -182 * MainManager.Instance.screenZoomScaleWidth, 0);
		//ステージクリアメッセージ
		stageClearMessage.transform.position = new Vector3(0.0f * MainManager.Instance.screenZoomScaleWidth, 123.5693f * MainManager.Instance.screenZoomScaleWidth, 0);//左上原点画像
		
		//◇◇◇◇◇お魚解像度補正◇◇◇◇◇
		//背景の雲
		Vector3 cloudScale = bg.transform.localScale;
		// Each sprite below has the x and y of its own local scale multiplied by
		// screenZoomScaleWidth, with z kept, so it grows by the same factor in both directions.
		cloudScale.x *= MainManager.Instance.screenZoomScaleWidth;
		cloudScale.y *= MainManager.Instance.screenZoomScaleWidth;
		bg.transform.localScale = cloudScale;		
		//タイトル・ネコ目〜カーテンレール上部（成功・失敗の画像）
		Vector3 headerScale = header.transform.localScale;
		headerScale.x *= MainManager.Instance.screenZoomScaleWidth;
		headerScale.y *= MainManager.Instance.screenZoomScaleWidth;
		header.transform.localScale = headerScale;			
		//カーテンレール下部（メニュー）
		Vector3 footerScale = footer.transform.localScale;
		footerScale.x *= MainManager.Instance.screenZoomScaleWidth;
		footerScale.y *= MainManager.Instance.screenZoomScaleWidth;
		footer.transform.localScale = footerScale;	
		//黒背景
		Vector3 blackCoverScale = blackCover.transform.localScale;
		blackCoverScale.x *= MainManager.Instance.screenZoomScaleWidth;
		blackCoverScale.y *= MainManager.Instance.screenZoomScaleWidth;
		blackCover.transform.localScale = blackCoverScale;
		//ヘルプ画像
		Vector3 helpWindowScale = helpWindow.transform.localScale;
		helpWindowScale.x *= MainManager.Instance.screenZoomScaleWidth;
		helpWindowScale.y *= MainManager.Instance.screenZoomScaleWidth;
		helpWindow.transform.localScale = helpWindowScale;	
		//チュートリアル画像
		Vector3 tutorialWindowScale = tutorialWindow.transform.localScale;
		tutorialWindowScale.x *= MainManager.Instance.screenZoomScaleWidth;
		tutorialWindowScale.y *= MainManager.Instance.screenZoomScaleWidth;
		tutorialWindow.transform.localScale = tutorialWindowScale;
		
		//ネコのスプライト
		Vector3 nekoScale = nekoSprite.transform.localScale;
		nekoScale.x *= MainManager.Instance.screenZoomScaleWidth;
		nekoScale.y *= MainManager.Instance.screenZoomScaleWidth;
		nekoSprite.transform.localScale = nekoScale;				
		//フィーバーハート
		Vector3 feverHeartScale = feverHeart.transform.localScale;
		feverHeartScale.x *= MainManager.Instance.screenZoomScaleWidth;
		feverHeartScale.y *= MainManager.Instance.screenZoomScaleWidth;
		feverHeart.transform.localScale = feverHeartScale;			
		//ステージクリアメッセージ
		Vector3 stageClearMessageScale = stageClearMessage.transform.localScale;
		stageClearMessageScale.x *= MainManager.Instance.screenZoomScaleWidth;
		stageClearMessageScale.y *= MainManager.Instance.screenZoomScaleWidth;
		stageClearMessage.transform.localScale = stageClearMessageScale;
		
		// ステージ別装飾表示
		switch(stageNo % MainManager.Instance.stageMax)
		{
			// The remainder of stageNo divided by stageMax sets how many decorations show,
			// cumulatively: a remainder of 3 shows decorations 1 to 3. A remainder of 0, or any
			// value outside 1 to 6, falls to default and hides all six.
			case 1:
				decoration1.SetActive(true);
				decoration2.SetActive(false);
				decoration3.SetActive(false);
				decoration4.SetActive(false);
				decoration5.SetActive(false);
				decoration6.SetActive(false);
				break;
			case 2:
				decoration1.SetActive(true);
				decoration2.SetActive(true);
				decoration3.SetActive(false);
				decoration4.SetActive(false);
				decoration5.SetActive(false);
				decoration6.SetActive(false);
				break;
			case 3:
				decoration1.SetActive(true);
				decoration2.SetActive(true);
				decoration3.SetActive(true);
				decoration4.SetActive(false);
				decoration5.SetActive(false);
				decoration6.SetActive(false);
				break;
			case 4:
				decoration1.SetActive(true);
				decoration2.SetActive(true);
				decoration3.SetActive(true);
				decoration4.SetActive(true);
				decoration5.SetActive(false);
				decoration6.SetActive(false);
				break;
			case 5:
				decoration1.SetActive(true);
				decoration2.SetActive(true);
				decoration3.SetActive(true);
				decoration4.SetActive(true);
				decoration5.SetActive(true);
				decoration6.SetActive(false);
				break;
			case 6:
				decoration1.SetActive(true);
				decoration2.SetActive(true);
				decoration3.SetActive(true);
				decoration4.SetActive(true);
				decoration5.SetActive(true);
				decoration6.SetActive(true);
				break;
			default:
				decoration1.SetActive(false);
				decoration2.SetActive(false);
				decoration3.SetActive(false);
				decoration4.SetActive(false);
				decoration5.SetActive(false);
				decoration6.SetActive(false);
				break;

		}
		//ステージ周回メダル判定
		if(stageNo / MainManager.Instance.stageMax > 0)
		{
			// gStageNo counts completed laps of stageMax stages. It is capped at 999 so it fits
			// the three digit medallions.
			int gStageNo;
			gStageNo = stageNo / MainManager.Instance.stageMax;
			if(gStageNo > 999) gStageNo = 999;
			int j100;
			int j10;
			int j;
			medallion.SetActive(true);
			medallion100.SetActive(true);
			medallion10.SetActive(true);
			medallion1.SetActive(true);
			//１００の位
			j100 = gStageNo / 100;
			// Each digit plays the Animator state named by that digit. For 123: j100 = 1, j10 =
			// (123 - 100) / 10 = 2, and j = 123 - 100 - 20 = 3.
			medallion100.GetComponent<Animator>().Play(j100.ToString());
			//１０の位
			j10 = (gStageNo - (j100 * 100)) / 10;
			medallion10.GetComponent<Animator>().Play(j10.ToString());
			//１の位
			j = gStageNo - (j100 * 100) - (j10 * 10);
			medallion1.GetComponent<Animator>().Play(j.ToString());
		}
		else
		{
			// With no completed lap, the medallion and all three digits are hidden.
			medallion.SetActive(false);
			medallion100.SetActive(false);
			medallion10.SetActive(false);
			medallion1.SetActive(false);
		}
		int watchTutorialBattle;
		watchTutorialBattle = PlayerPrefs.GetInt("WatchTutorialBattle");
		// The key reads 0 until it is saved, so the tutorial opens with play paused. Nothing in
		// this class sets the key.
		if(watchTutorialBattle == 0)
		{
		
			MainManager.Instance.pause = true;
			tutorialWindow.SetActive(true);
		}
		//ボリューム設定
		if(SoundManager.Instance.mute == true)
		{
			volumeButton.GetComponent<Animator>().Play("SoundOff");
		}
		else
		{
			volumeButton.GetComponent<Animator>().Play("SoundOn");
		}
		//============================================
		// 邪魔者処理
		//============================================
		int i;
		GameObject obj;
		GameObject objHead;
		GameObject objBody;
		int objCounter = 0;
		// All enemyMax enemies are created inactive with hidden renderers on the Enemy layer.
		// checkTouchStart's OverlapPoint mask relies on that layer.
		EnemyList = new List<GameObject>();
		for(i = 0 ; i < MainManager.Instance.enemyMax ; i++)
		{
			//=======================================
			// 邪魔者追加
			//=======================================
			obj = (GameObject)Instantiate(EnemyType1); // 邪魔者のプレハブから作るよー
			objHead = obj.transform.FindChild("Head").gameObject; // 頭のオブジェクト
			objBody = obj.transform.FindChild("Body").gameObject; // 体のオブジェクト
			//
			obj.SetActive(false);//一旦オフでやる
			obj.layer = LayerMask.NameToLayer("Enemy");//2Dコライダ考慮
			objBody.layer = LayerMask.NameToLayer("Enemy");//2Dコライダ考慮
			objBody.renderer.enabled = false; // 一旦ナイショする
			objBody.renderer.sortingLayerName = "Character"; //レンダー順調整のため連番用意
			// objCounter gives each enemy two sortingOrder values, body then head. Enemy i
			// therefore uses 2i and 2i+1, and later enemies draw above earlier ones.
			objBody.renderer.sortingOrder = objCounter++;
			//
			objHead.layer = LayerMask.NameToLayer("Enemy");//2Dコライダ考慮
			objHead.renderer.enabled = false; // 一旦ナイショする
			objHead.renderer.sortingLayerName = "Character"; //レンダー順調整のため連番用意
			objHead.renderer.sortingOrder = objCounter++;
			// listNo stores the enemy's index in EnemyList on its EnemyMove1 component.
			obj.GetComponent<EnemyMove1>().listNo = i; // ListのIDをくっつける
			// The spawn point is random within x -250 to 250 and y -50 to 200, both scaled by
			// screenZoomScaleWidth.
			obj.transform.position = new Vector3(Random.Range(-250 * MainManager.Instance.screenZoomScaleWidth, 250 * MainManager.Instance.screenZoomScaleWidth), Random.Range(-50 * MainManager.Instance.screenZoomScaleWidth, 200 * MainManager.Instance.screenZoomScaleWidth), 0); // 出現場所
			EnemyList.Add(obj);
		}
		// 邪魔者の追加
		for(i = 0 ; i < MainManager.Instance.enemyDisplayCounter; i++)
		{
			// Only the first enemyDisplayCounter slots are shown at start. The indexing requires
			// that count to be no larger than enemyMax.
			objHead = EnemyList[i].transform.FindChild("Head").gameObject;
			objBody = EnemyList[i].transform.FindChild("Body").gameObject;
			objHead.renderer.enabled = true;
			objBody.renderer.enabled = true;
			EnemyList[i].SetActive(true);
		}

		//=======================================
		// 消えるエフェクト追加
		//=======================================
		effectCounter = 0;
		// Each pool counter starts at 0, so the first defeat uses slot 0 of every pool.
		EffectList = new List<GameObject>();
		for(i = 0 ; i < MainManager.Instance.enemyMax; i++)
		{
			GameObject effectObject;
			effectObject = (GameObject)Instantiate(Effect);
			effectObject.SetActive(false);//一旦オフでやる
			// The particle system stays stopped and hidden until Effect.playEffect starts it.
			effectObject.particleSystem.Stop();
			effectObject.renderer.enabled = false;
			effectObject.renderer.sortingLayerName = "Effect";
			EffectList.Add(effectObject);
		}
		//=======================================
		// パンチ追加
		//=======================================
		punchCounter = 0;
		// The punch, punch-line and KO pools are built the same way, with renderers off until
		// checkTouchStart shows an entry.
		PunchList = new List<GameObject>();
		for(i = 0 ; i < MainManager.Instance.enemyMax; i++)
		{
			GameObject punchObject;
			punchObject = (GameObject)Instantiate(PunchSprite);
			punchObject.SetActive(false);//一旦オフでやる
			punchObject.renderer.enabled = false;
			punchObject.renderer.sortingLayerName = "Effect";
			PunchList.Add(punchObject);
		}
		//=======================================
		// パンチ効果線追加
		//=======================================
		punchEffectCounter = 0;
		PunchEffectList = new List<GameObject>();
		for(i = 0 ; i < MainManager.Instance.enemyMax; i++)
		{
			GameObject punchEffectObject;
			punchEffectObject = (GameObject)Instantiate(PunchEffectSprite);
			punchEffectObject.SetActive(false);//一旦オフでやる
			punchEffectObject.renderer.enabled = false;
			punchEffectObject.renderer.sortingLayerName = "Effect";
			PunchEffectList.Add(punchEffectObject);
		}
		//=======================================
		// KO文字追加
		//=======================================
		koCounter = 0;
		KOList = new List<GameObject>();
		for(i = 0 ; i < MainManager.Instance.enemyMax; i++)
		{
			GameObject koObject;
			koObject = (GameObject)Instantiate(KOSprite);
			koObject.SetActive(false);//一旦オフでやる
			koObject.renderer.enabled = false;
			koObject.renderer.sortingLayerName = "Effect";
			KOList.Add(koObject);
		}
	}

	// Update is called once per frame
	void Update()
	{

	    // 一秒ごとに実行
	    timer += Time.deltaTime;
	    if (timer > waitTime)
	    {
			//フィーバー解除
			if(MainManager.Instance.aijyou > 0 && MainManager.Instance.fever == true && MainManager.Instance.aijyou < 80)
			{
				// Fever ends only while aijyou is between 1 and 79. At 0 the flag is left as it
				// is.
				feverHeart.SetActive(false);
				MainManager.Instance.fever = false;
			}
			timer = 0.0f;
		}

		//=======================================
		// ぽちぽち処理
		//=======================================
		if(touchWait == false)
		{
			// 初期化
			touchFlag = false; // タッチしたぜ
			// Clearing these flags each pass makes a Began or Ended phase trigger its handler
			// once.
			touchStartFlag = false; // タッチ開始したぜ
			touchEndFlag = false; // タッチ終了したぜ

			//デバッグ用
			touchCountInfoGUIText.text = "Touch Count " + Input.touchCount.ToString();
			
			if(Input.touchCount > 0)
			{
				// Only the first touch is read, and other fingers are ignored.
				touch = Input.GetTouch(0);
				
				// スワイプなし
				if(touch.phase == TouchPhase.Began)
				{
					touchNowFlag = true; // タッチしたぜ
					findgerID = touch.fingerId;
					touchStartFlag = true; // タッチ開始したぜ
				}

				// ドラッグ
				if(touch.phase == TouchPhase.Moved)
				{
					// The drag flags set on Moved only feed the debug text here.
					dragNowFlag = true; // ドラッグしたぜ
					dragStartFlag = true; // ドラッグ開始したぜ
				}
				
				// タッチ終了
				if(touch.phase == TouchPhase.Ended)
				{
					// On release, touchFlag and touchEndFlag are both set. checkTouchEnd uses
					// touchFlag to refresh the tap point.
					touchFlag = true;
					touchEndFlag = true; // タッチ終了したぜ
					
					touchNowFlag = false; // タッチしてないぜ
					dragStartFlag = false; // ドラッグ開始してないぜ
					dragNowFlag = false; // ドラッグしてないぜ
					findgerID = -1;
				}
			} else {
				// With no finger down, all persistent touch state resets, including
				// touchStartObjectName, so a later release cannot match an old press.
				touchNowFlag = false;
				dragStartFlag = false; // ドラッグ開始してないぜ
				dragNowFlag = false; // ドラッグしてないぜ
				findgerID = -1;
				touchStartObjectName = string.Empty;
			}
			
			//デバッグ用
			touchInfoGUIText.text = "Touch: " + touchFlag.ToString();
			dragInfoGUIText.text = "Drag: " + dragNowFlag.ToString();
			//---
			touchNowInfoGUIText.text = "Touch Now: " + touchNowFlag.ToString();
			touchStartObjectInfoGUIText.text = "Touch Start Obj: " + touchStartObjectName;
			
		
			//タッチしたら
			//=======================================
			if(touchStartFlag == true)
			{
				// The start check runs before the end check in the same frame, so a touch that
				// begins and ends within one frame goes through both.
				checkTouchStart();
			}
			//タッチ終了したら
			//=======================================
			if(touchEndFlag == true)
			{
				checkTouchEnd();
			}
		}
	}



	/// <summary>
	/// Converts the touch to world space at this object's depth and records which Menu or DefaultAd
	/// collider lies under it. Unless play is paused, it also damages the Enemy collider there.
	/// When setDamage reports a defeat, the method updates the combo and remaining count, places
	/// the next pooled vanish effect, punch, punch lines and KO text at the enemy, adds 100
	/// affection and saves it, and starts the clear sequence once the stage maximum is reached.
	/// </summary>
	private void checkTouchStart()
	{
		GameObject hit;
		GameObject effect;
		GameObject punch;
		GameObject punchEffect;
		GameObject ko;
		bool enemyFlag = false;
		touchStartObjectName = string.Empty;
		
		// ■■■■■■■■■■■■■■ レイヤー別取得開始 ■■■■■■■■■■■■■■
		
		screenSpace = Camera.main.WorldToScreenPoint(transform.position);
		tapPoint = new Vector3(touch.position.x, touch.position.y, screenSpace.z);
		screenPoint = Camera.main.ScreenToWorldPoint(tapPoint);
		
		layerNo = LayerMask.NameToLayer("Menu");
		// The mask has only the named layer's bit set. For example, layer 8 gives 1 << 8 = 256.
		layerMask = 1 << layerNo;
		collition2d = Physics2D.OverlapPoint(screenPoint, layerMask);
		if(collition2d)
		{
			touchStartObjectName = collition2d.gameObject.name;
		}
		
		//広告レイヤー
		layerNo = LayerMask.NameToLayer("DefaultAd");
		layerMask = 1 << layerNo;
		// The ad layer is checked after Menu, so if both are hit the ad collider's name is kept.
		collition2d = Physics2D.OverlapPoint(screenPoint, layerMask);
		if(collition2d)
		{			
			touchStartObjectName = collition2d.gameObject.name;	
			
		}
		// ■■■■■■■■■■■■■■ レイヤー別取得終了 ■■■■■■■■■■■■■■
		
		// レイヤー情報取得
		if(MainManager.Instance.pause == false)
		{
			layerNo = LayerMask.NameToLayer("Enemy");
			layerMask = 1 << layerNo;
			collition2d = Physics2D.OverlapPoint(screenPoint,layerMask);
			if(collition2d)
			{
				hit = collition2d.gameObject;
				if(hit.GetComponent<EnemyMove1>() != null)
				{
					// setDamage's return value decides whether this hit counts as a defeat. An
					// object without EnemyMove1 leaves enemyFlag false.
					enemyFlag = hit.GetComponent<EnemyMove1>().setDamage();
				}

				if(enemyFlag == true)
				{

					// enemyDisplayCounter tracks enemies still on screen. When it reaches 0 or
					// below, zenMetsuFlag is set and the combo restarts at 0.
					MainManager.Instance.enemyDisplayCounter--;
			
					MainManager.Instance.comboCounter++;
					comboCounterInfoGUIText.text = MainManager.Instance.comboCounter + " Combo";
					
				
					//全滅チェック
					if(MainManager.Instance.enemyDisplayCounter <= 0)
					{
						MainManager.Instance.zenMetsuFlag = true;
						comboCounterInfoGUIText.text = MainManager.Instance.comboCounter + " Combo [確定]";
						
						MainManager.Instance.comboCounter = 0;
						comboCounterInfoGUIText.text = MainManager.Instance.comboCounter + " Combo";
					}
					
					// 消えるエフェクト
					effectPos.x = hit.transform.position.x;
					effectPos.y = hit.transform.position.y;
					// Each effect is placed at the enemy's x and y, 2 units lower in z.
					effectPos.z = hit.transform.position.z - 2;
					
					effect = EffectList[effectCounter];
					effect.transform.position = effectPos;
					effect.gameObject.GetComponent<Effect>().playEffect();
					// The counter wraps round-robin: with enemyMax 3 it goes 0, 1, 2, 0. A slot is
					// reused after enemyMax newer effects have played.
					effectCounter++;
					if(effectCounter >= MainManager.Instance.enemyMax)
					{
						effectCounter = 0;
					}
					
					// 再生
					SoundManager.Instance.playSE("EnemyCrashSE");
					
					// パンチ
					punchPos.x = hit.transform.position.x;
					punchPos.y = hit.transform.position.y;
					punchPos.z = hit.transform.position.z - 2;
					
					punch = PunchList[punchCounter];
					punch.transform.position = punchPos;
					punch.renderer.enabled = true;
					punch.SetActive(true);
					punch.GetComponent<Punch>().punchStart();
					
					punchCounter++;
					if(punchCounter >= MainManager.Instance.enemyMax)
					{
						punchCounter = 0;
					}
					
					// パンチエフェクト
					punchEffectPos.x = hit.transform.position.x;
					punchEffectPos.y = hit.transform.position.y;
					punchEffectPos.z = hit.transform.position.z - 2;
					
					punchEffect = PunchEffectList[punchEffectCounter];
					punchEffect.transform.position = punchEffectPos;
					punchEffect.renderer.enabled = true;
					punchEffect.SetActive(true);
					punchEffect.GetComponent<PunchEffect>().punchEffectStart();
					punchEffectCounter++;
					if(punchEffectCounter >=MainManager.Instance.enemyMax)
					{
						punchEffectCounter = 0;
					}
					
					// KO文字
					koPos.x = collition2d.gameObject.transform.position.x;
					koPos.y = collition2d.gameObject.transform.position.y;
					koPos.z = collition2d.gameObject.transform.position.z - 2;
					
					ko = KOList[koCounter];
					ko.transform.position = koPos;
					ko.renderer.enabled = true;
					ko.SetActive(true);
					ko.GetComponent<KO>().koStart();
					koCounter++;
					if(koCounter >= MainManager.Instance.enemyMax)
					{
						koCounter = 0;
					}
					
					//懐き度計算
					natsukiCounter = natsukiCounter + 100;
					PlayerPrefs.SetInt("Natsuki", natsukiCounter);

					//懐き度ゲージ
					natsukiGaugeBG.renderer.sortingLayerName = "Menu";
					natsukiGaugeBar.renderer.sortingLayerName = "Menu";
					natsukiGaugeBar.transform.localScale = new Vector3((float)natsukiCounter / MainManager.Instance.stageNatsukiMax(stageNo) * 600, 100.0f, 100.0f);
					natsukiGaugeBar.renderer.material.mainTextureScale = new Vector3((float)natsukiCounter / MainManager.Instance.stageNatsukiMax(stageNo) * 0.5869140625f, 0.0947265625f, 1);
					
					//懐いたらコンプリートの処理
					if(natsukiCounter >= MainManager.Instance.stageNatsukiMax(stageNo))
					{
						//ゲーム一時停止
						MainManager.Instance.pause = true;
						
						// Setting pause stops enemy hits, and deactivating the buttons takes their
						// colliders out of the Menu OverlapPoint checks.
						roomButton.SetActive(false);
						helpButton.SetActive(false);
						volumeButton.SetActive(false);
						
						//バトル画面から流れてるBGM・VocalをStageClearに切り替える
						SoundManager.Instance.stopBGM("BattleVocalOnBGM");
						// The battle track is stopped and unregistered before the fanfare plays.
						SoundManager.Instance.removeBGM("BattleVocalOnBGM");
						SoundManager.Instance.playBGM("StageClearBGM");
						
						//凱旋ネコアニメーション
						nekoSprite.GetComponent<Animator>().Play("StageClearNeko");	
						
						stageClearMessage.SetActive(true);
						
						// The hash holds no position, so the call serves as a timer. After the
						// fanfare's length, it calls onCompleteStageClearWaitHandler on this
						// object.
						iTween.MoveTo(gameObject, iTween.Hash(
							"time",SoundManager.Instance.BGMLength("StageClearBGM"),
							"oncomplete","onCompleteStageClearWaitHandler",
							"oncompletetarget",gameObject
						));
					}
				}
			}
		}
	}
	//タッチ終了
	private void checkTouchEnd()
	{
		// Resolves the release point against the Menu layer. It runs the room, help or volume
		// action only when the release hits the same object as the press and neither the help nor
		// the tutorial window is active. touchWait is raised for the length of this call.
		touchWait = true;

		// ■■■■■■■■■■■■■■ レイヤー別取得開始 ■■■■■■■■■■■■■■
		screenSpace = Camera.main.WorldToScreenPoint(transform.position); 
		if(touchFlag == true)
		{
			tapPoint = new Vector3(touch.position.x, touch.position.y, screenSpace.z);
		}
        screenPoint = Camera.main.ScreenToWorldPoint(tapPoint);
		
		layerNo = LayerMask.NameToLayer("Menu");
		layerMask = 1 << layerNo;
		collition2d = Physics2D.OverlapPoint(screenPoint,layerMask);
		if(collition2d)
		{
			touchEndObjectInfoGUIText.text = "Touch End Obj: " + collition2d.gameObject.name;			
			// Dispatch matches GameObject names exactly, so a button with any other name takes no
			// action.
			switch(collition2d.gameObject.name)
			{
				//--------------------------
				// 部屋へ
				//--------------------------	
				case ("RoomButton"):
					// The room action stops and unregisters both tracks, hides the menu behind
					// blackCover, clears zenMetsuFlag and the combo, and then loads the next
					// scene.
					if((collition2d.gameObject.name == touchStartObjectName) && (helpWindow.activeSelf == false) && (tutorialWindow.activeSelf == false))
					{
						//再生
						SoundManager.Instance.playSE("ButtonClickSE");
						
						//バトルから流れてるBGM・Vocalを止める
						SoundManager.Instance.stopBGM("BattleVocalOnBGM");
						SoundManager.Instance.removeBGM("BattleVocalOnBGM");
						SoundManager.Instance.removeBGM("StageClearBGM");
						
						//ステージクリアシーンを読み込み
						Application.LoadLevel("StageClear");
						
						blackCover.SetActive(true);
						roomButton.SetActive(false);
						helpButton.SetActive(false);
						volumeButton.SetActive(false);
						
						MainManager.Instance.zenMetsuFlag = false;
						MainManager.Instance.comboCounter = 0;
						
						//シーン遷移
						Application.LoadLevel("Room");
					}
					break;
				//--------------------------
				// ヘルプ
				//--------------------------	
				case ("HelpButton"):
					if((collition2d.gameObject.name == touchStartObjectName) && (helpWindow.activeSelf == false) && (tutorialWindow.activeSelf == false))
					{
						//再生
						SoundManager.Instance.playSE("ButtonClickSE");
						
						//ゲーム一時停止
						MainManager.Instance.pause = true;
						
						helpWindow.SetActive(true);
					}
					break;
				//--------------------------
				// ボリューム
				//--------------------------	
				case ("VolumeButton"):
					if((collition2d.gameObject.name == touchStartObjectName) && (helpWindow.activeSelf == false) && (tutorialWindow.activeSelf == false))
					{
						
						//BGM・SEミュート切り替え
						SoundManager.Instance.muteToggleVolume();
						
						if(SoundManager.Instance.mute == true)
						{
							volumeButton.GetComponent<Animator>().Play("SoundOff");
							//音カットステータスを保存
							PlayerPrefs.SetInt("SoundMute",1);
							PlayerPrefs.Save();
						}
						else
						{
							volumeButton.GetComponent<Animator>().Play("SoundOn");
							//音カットステータスを保存
							PlayerPrefs.SetInt("SoundMute",0);
							PlayerPrefs.Save();
						}
					}
					break;
				
				
				
			}// /switch(collition2d.gameObject.name
		}
		touchWait = false;
	}
	
	
	/// <summary>
	/// Shows one hidden enemy from the pool. It lists every inactive slot and picks one at random.
	/// If no slot is free, it decrements enemyDisplayCounter and returns. If enemyDisplayCounter
	/// exceeds enemyMax, the random pick is skipped and slot 0 is used.
	/// </summary>
	public void addEnemy()
	{
		GameObject obj;
		GameObject objHead;
		GameObject objBody;
		int displayCounter = 0;
		List<int> idCounter;
		int loopCounter;
		
		// 全滅
		if(MainManager.Instance.zenMetsuFlag == true && MainManager.Instance.enemyDisplayCounter == 1) // フラグが立っていたら
		{
			// zenMetsuFlag is cleared when the display count is exactly 1.
			MainManager.Instance.zenMetsuFlag = false;
		}
		
		//ランダム
		if(MainManager.Instance.enemyDisplayCounter <= MainManager.Instance.enemyMax)
		{
			idCounter = new List<int>();
			// For example, if slots 1 and 4 are inactive, idCounter is [1, 4]. The integer
			// Random.Range excludes its upper bound, so it picks index 0 or 1.
			for (loopCounter = 0 ; loopCounter < MainManager.Instance.enemyMax ; loopCounter++)
			{
				if(EnemyList[loopCounter].activeSelf == false)
				{
					idCounter.Add(loopCounter);
				}
			}
			//倒れ途中でまだ全員表示中なら今回は追加しない
			if(idCounter.Count == 0)
			{
				MainManager.Instance.enemyDisplayCounter--;
				return;
			}
			displayCounter = idCounter[UnityEngine.Random.Range(0, idCounter.Count)];
		}
		
		//邪魔者
		obj = EnemyList[displayCounter];
		objHead = obj.transform.FindChild("Head").gameObject; // ヘッドのオブジェクト
		objBody = obj.transform.FindChild("Body").gameObject; // ボディのオブジェクト
		
		// The renderers are re-enabled together with SetActive because setup hid both.
		objHead.renderer.enabled = true;
		objBody.renderer.enabled = true;
		obj.SetActive(true);
		
		
	}

	
	
	/// <summary>
	/// Runs from the iTween timer once the fanfare has played. It stops and unregisters the
	/// fanfare, clears zenMetsuFlag and the combo, and loads the StageClear scene.
	/// </summary>
	private void onCompleteStageClearWaitHandler(){
		
		SoundManager.Instance.stopBGM("StageClearBGM");
		SoundManager.Instance.removeBGM("StageClearBGM");
		
		MainManager.Instance.zenMetsuFlag = false;
		MainManager.Instance.comboCounter = 0;
		Application.LoadLevel("StageClear");
		
	}
}
