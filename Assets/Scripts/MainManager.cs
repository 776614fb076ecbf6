/*
 * Holds global game state that persists across scenes: mode, pause, the affection gauge, fever,
 * the food counter and the cat motion tables, which other scripts use through properties. Update
 * ticks about once a second. Unless the game is paused, each tick lowers the gauge in room and
 * battle modes and adds one food item every enemyAddTime ticks, or every half as many during
 * fever. When the app goes to the background the time is saved, and on return the food owed for
 * the elapsed seconds is credited up to enemyMax.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class MainManager : SingletonMonoBehaviour<MainManager>
{
	//モード定義
	public const int GAMEMODE_INIT = 0;
	public const int GAMEMODE_OPENING = 1;
	public const int GAMEMODE_TITLE = 2;
	public const int GAMEMODE_ROOM = 3;
	public const int GAMEMODE_BATTLE = 4;
	public const int GAMEMODE_STAGECLEAR = 5;
	public const int GAMEMODE_ENDING = 6;

	public const string SCREENSHOT_FILE_NAME = "/screenshot.png";

	public const string NEKO_MOTION_NONE = "None";
	public const string NEKO_MOTION_SIT = "Sit";
	public const string NEKO_MOTION_WALK = "Walk";
	public const string NEKO_MOTION_SLEEP = "Sleep";
	public const string NEKO_MOTION_FALL = "Pinch";					//AnimationのPinchのミスだった…
	public const string NEKO_MOTION_WAGGLING_TAIL = "Wagglingtail";	
	/// <summary>
	/// Same string as NEKO_MOTION_FALL, so the two compare equal and cannot be told apart.
	/// </summary>
	public const string NEKO_MOTION_DRAG = "Pinch";
	
	public const string NEKO_MOTION_SIT_TO_SLEEP = "SitToSleep";
	public const string NEKO_MOTION_SLEEP_TO_SIT = "SleepToSit";

	public const string NEKO_MOTION_WALK_TO_SIT = "WalkToSit";
	public const string NEKO_MOTION_SIT_TO_WALK = "SitToWalk";
	
	public const string NEKO_MOTION_EAT = "Eat";
	public const string NEKO_MOTION_GROOMING = "Grooming";
	public const string NEKO_MOTION_MEW = "Mew";

	public const string NEKO_MOTION_BATH = "Bath";
	public const string NEKO_MOTION_FALLPRONE = "FallProne";
	public const string NEKO_MOTION_CSE = "CSE";
	public const string NEKO_MOTION_BIPEDAL = "Bipedal";
	public const string NEKO_MOTION_THIEF = "Thief";
	public const string NEKO_MOTION_PIANO = "Piano";

	//Unityスクリーンサイズ用変数
	private float _screenZoomScaleWidth = 1f;
	private float _screenZoomScaleHeight = 1f;
	
	private int _enemyDisplayCounter;
	
	private bool _zenMetsuFlag;
	private int _comboCounter;
	
	private bool _checkOpeningToTitle;
	
	
	//場内管理用変数
	private int modeNo = -1;					//ゲームモード管理用番号
	private int _enemyMax = 20;					//もらえる餌の最大数

	private float waitTime = 1;					//（餌減る＆餌追加）のタイミング取得用カウンタ[1s]
	private float timer;					//時間を取得するカウンタ

	private int _enemyAddTime = 5;				//餌（余分なものも含む）が増えるタイミング　（＊＊＊＊試行中）
	private int enemyAddTimeCounter;			//餌が増えるタイミング取得用カウンタ

	private int _stageMax = 7;				//現在のステージ＋1
	private int _aijyou;					//なつきカウント
	private bool feverFlag;					//フィーバーフラグ（true:フィーバー、false:フィーバーじゃない）
	private bool pauseFlag;					//ポーズフラグ
	
	
	//猫の管理に使う変数
	private string _nekoMotionName;
	private string _nekoAijyouMotionName;
	private bool _nekoAnimationAijyouFlag;              // Animationなつきフラグ
	
	private float _nekoSaveScaleX = 1f;						//次の猫用に現在の猫のスケールを保存する
	
	//場外保存用変数
	private int saveStartBackgroundTime;	//最後にゲームを終了した日時
	
	//猫モーションの作り方
	//ここで指示した通りに猫の行動切り替えを行うので、具体的に切り替えたいモーションを入力する
	//"現在行っている猫モーション":{"次に行うモーションリスト"}
	private Dictionary<string, List<string>> _nekoNextMotionList = new Dictionary<string, List<string>>(){
		//座り
		{NEKO_MOTION_SIT, new List<string>(){NEKO_MOTION_SIT_TO_WALK, NEKO_MOTION_SIT_TO_SLEEP, NEKO_MOTION_SIT}},	
		//歩く
		{NEKO_MOTION_WALK, new List<string>(){NEKO_MOTION_WALK, NEKO_MOTION_WALK_TO_SIT}},
		//寝る
		{NEKO_MOTION_SLEEP, new List<string>(){NEKO_MOTION_SLEEP_TO_SIT, NEKO_MOTION_SLEEP}},
		//しっぽをピーンする
		{NEKO_MOTION_WAGGLING_TAIL, new List<string>(){NEKO_MOTION_WALK, NEKO_MOTION_SIT}},
									
		{NEKO_MOTION_SIT_TO_SLEEP, new List<string>(){NEKO_MOTION_SLEEP}},
		{NEKO_MOTION_SLEEP_TO_SIT, new List<string>(){NEKO_MOTION_SIT}},
		{NEKO_MOTION_WALK_TO_SIT, new List<string>(){NEKO_MOTION_SIT}},
		{NEKO_MOTION_SIT_TO_WALK, new List<string>(){NEKO_MOTION_WALK}},
	};

	//相互作用リスト
	private List<string> _aijyouList = new List<string>(){
		NEKO_MOTION_EAT,
		NEKO_MOTION_GROOMING,
		NEKO_MOTION_MEW,
	};
	
	//未入手の追加モーション
	private Dictionary<string, bool> _alreadyGetAdditionalMotionList = new Dictionary<string, bool>(){
		//相互作用上は
		{NEKO_MOTION_EAT, true},
		{NEKO_MOTION_GROOMING, true},
		{NEKO_MOTION_MEW, true},
		//WallMotionは
		{NEKO_MOTION_BATH, false},
		{NEKO_MOTION_FALLPRONE, false},
		{NEKO_MOTION_CSE, false},
		{NEKO_MOTION_BIPEDAL, false},
		{NEKO_MOTION_THIEF, false},
		{NEKO_MOTION_PIANO, false},
	};	


	
	void Awake()
	{
		// CheckInstance destroys this component unless it is the one Instance resolves to, so only
		// that one is kept across scenes.
		if(CheckInstance()) DontDestroyOnLoad(gameObject);
	}
	void Start ()
	{
		pause = false;
		aijyou = 0;
		fever = false;

		// These are factors relative to a 640x1136 layout: a 1080x1920 screen gives 1.6875 wide
		// and about 1.69 high.
		_screenZoomScaleWidth = Screen.width/640.0f;
		_screenZoomScaleHeight = Screen.height/1136.0f;

		Debug.Log("screensize: "+Screen.width.ToString()+"x"+Screen.height.ToString());
	
	}

	// Update is called once per frame
	void Update ()
	{
		//時間確認
		timer += Time.deltaTime;
		// timer is reset to 0 rather than reduced by waitTime, so each frame's overshoot is
		// dropped and ticks come slightly later than once a second.
		if(timer > waitTime )
		{

			//---------------ここからタイマー内処理始まり-------
			
			//Battle中（ゲームモードが３とか4）なら相互作用ゲージを減らす
			if(pause == false)	//ポーズ中は実行しない
			{

				if (mode == GAMEMODE_ROOM || mode == GAMEMODE_BATTLE)
				{
					if(aijyou > 0)
					{
						aijyou--;
					}
					else
					{
						aijyou = 0;
					}
				}
				
				
				//余分なものも含む餌の数が[enemyAddTime]の時に、+1されて出現(フィーバー時は半分の[enemyAddTime]/2で出現)
				enemyAddTimeCounter++;

				
				// && binds tighter than ||, so this reads (fever and counter a multiple of
				// enemyAddTime/2) or (no fever and a multiple of enemyAddTime). With enemyAddTime
				// 5, integer division gives every 2 ticks in fever and every 5 otherwise. A value
				// below 2 would make the fever divisor 0.
				if (feverFlag && enemyAddTimeCounter % (enemyAddTime/2) == 0 || !feverFlag && enemyAddTimeCounter % enemyAddTime == 0)
				{
				
					enemyDisplayCounter++;

					// The counter goes up first and is then clamped: with enemyMax 20, 19 becomes
					// 20 and spawns, while 20 becomes 21, returns to 20 and spawns nothing.
					if(enemyDisplayCounter > enemyMax)
					{
						//余分なものも含む餌は最大[enemyMax]個
						enemyDisplayCounter = enemyMax;
					}
					else
					{
						//最大数に達してない時だけ追加
						if(mode == GAMEMODE_BATTLE) {
							// Outside battle mode the counter still rises, but nothing is spawned.
							BattleController.Instance.addEnemy();	//餌を追加する
						}
					}
					//何呼ばかれたかリセット
					enemyAddTimeCounter = 0;
				}
			}
			timer = 0;
		}
	}
	
	//アクセス用プロパティ群
	public float screenZoomScaleWidth {get{return _screenZoomScaleWidth;} set{_screenZoomScaleWidth = value;}}
	public float screenZoomScaleHeight {get{return _screenZoomScaleHeight;} set{_screenZoomScaleHeight = value;}}
	
	public int mode {get{return modeNo;} set{modeNo = value;}}
	
	public bool pause {get{return pauseFlag;} set{pauseFlag = value;}}
	public void togglePause()
	{
		if(pauseFlag)
		{
			pauseFlag = false;
		}
		else
		{
			pauseFlag = true;
		}
	}

	public bool checkOpeningToTitle {get{return _checkOpeningToTitle;} set{_checkOpeningToTitle = value;}}

	public int enemyDisplayCounter {get{return _enemyDisplayCounter;} set{_enemyDisplayCounter = value;}}
	public int enemyMax {get{return _enemyMax;}}
	public int enemyAddTime {get{return _enemyAddTime;}}		//忙しさを調節
	
	/// <summary>
	/// Stage numbers wrap by stageMax, so stage 9 reads entry 2. A negative stageNo yields a
	/// negative index, and the list lookup throws.
	/// </summary>
	public int stageNatsukiMax (int stageNo) {return StageData.Instance.getStageNatsukiMax(stageNo % stageMax); }
	public int stageMax {get{return _stageMax;}}
	public int aijyou {get{return _aijyou;} set{ _aijyou = value;}}
	
	public bool fever {get{return feverFlag;} set{feverFlag = value;}}
	
	public bool zenMetsuFlag {get{return _zenMetsuFlag;} set{_zenMetsuFlag = value;}}
	public int comboCounter {get{return _comboCounter;} set{_comboCounter = value;}}
	
	public string nekoMotionName {get{return _nekoMotionName;} set{_nekoMotionName = value;}}
	public string nekoAijyouMotionName {get{return _nekoAijyouMotionName;} set{_nekoAijyouMotionName = value;}}
	public bool nekoAnimationAijyouFlag {get{return _nekoAnimationAijyouFlag;} set{_nekoAnimationAijyouFlag = value;}}
	
	public float nekoSaveScaleX {get{return _nekoSaveScaleX;} set{_nekoSaveScaleX = value;}}
	
	//相互作用に使うリストを返す
	public List<string> getAijyouList(){
		// Returns the shared list itself, so a caller that changes it changes what every later
		// caller sees.
		return _aijyouList;
	}
	//リストにNekoMotion名を追加する
	public List<string> addAijyouList(string name){
		_aijyouList.Add(name);
		return _aijyouList;
	}
	
	//その追加モーションを入手済みかどうか
	public bool alreadyGetAdditionalMotion(string name) {
		// Throws KeyNotFoundException for a motion name that is not in the table.
		return _alreadyGetAdditionalMotionList[name];
	}
	
	//[Motion名:[次に行うモーションリスト]]ってなってる
	public Dictionary<string,List<string>> nekoNextMotionList {get{return _nekoNextMotionList;} set{_nekoNextMotionList = value;}}

	public void addNekoNextMotionList(string name, List<string> l) {
		// Dictionary.Add throws ArgumentException if name already has an entry, so this cannot
		// replace an existing motion's successors.
		_nekoNextMotionList.Add(name, l);
	}
	
	//BGを見に行ったり復帰したりしたとき
	void OnApplicationFocus() {		
		Debug.Log ("OnApplicationFocus");
	}
	
	//iPhone＋アンドロイド
	void OnApplicationPause(bool pauseStatus) {
		// Unity passes true when the app is paused or sent to the background and false when it
		// resumes.
		if (pauseStatus) {
			Debug.Log ("applicationWillResignActive or onPause");
			saveQuitTime();
		} else {
			Debug.Log ("applicationDidBecomeActive or onResume");
			// Whole seconds since the Unix epoch, computed from local time.
			int nowTime = (int)(DateTime.Now - new DateTime(1970, 1, 1)).TotalSeconds;
			// Elapsed seconds since saveQuitTime are divided by enemyAddTime, so 23 s away with
			// enemyAddTime 5 gives 4 items. If no pause was recorded, saveStartBackgroundTime is 0
			// and the large result is clamped to enemyMax.
			int dispCount = (nowTime - saveStartBackgroundTime)/enemyAddTime;
			
			int saveEnemyDispCount = 0;
			int saveCount = enemyDisplayCounter;
			enemyDisplayCounter = enemyDisplayCounter + dispCount;
			if(enemyDisplayCounter > enemyMax)
			{
				enemyDisplayCounter = enemyMax;
			}
			// Only the increase that survives the clamp is spawned: a counter of 18 plus 4 clamps
			// to 20, so 2 items are added, and only in battle mode.
			saveEnemyDispCount = enemyDisplayCounter - saveCount;
			if(mode == GAMEMODE_BATTLE)
			{
				for(int i = 0; i < saveEnemyDispCount; i++)
				{
					BattleController.Instance.addEnemy();
				}
			}
		}
	}
	
	//アンドロイド
	void OnApplicationQuit() {
		Debug.Log ("OnApplicationQuit");
		saveQuitTime ();
	}
	
	//ゲームを終了する準備
	private void saveQuitTime()
	{
		int nowTime = (int)(DateTime.Now - new DateTime(1970, 1, 1)).TotalSeconds;
		// Kept in memory for the resume path in OnApplicationPause, and also written to
		// PlayerPrefs with the food counter; Save flushes them to disk.
		saveStartBackgroundTime = nowTime;
		
		PlayerPrefs.SetInt("AppQuitTime", nowTime);		//ゲームを終了した日時をセット
		PlayerPrefs.SetInt("EnemyDispCounter", _enemyDisplayCounter);					//ゲームを終了した時の表示中の餌の数（＋余分なものも）をセット
		PlayerPrefs.Save();
	}
}
