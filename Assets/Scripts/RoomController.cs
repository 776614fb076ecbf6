/*
 * Runs the room scene, where a cat wanders around. The cat can be tapped, dragged and dropped, and
 * it plays affection motions when a button is pressed. Start reads the stage number and gauge
 * value from PlayerPrefs, scales the scene by MainManager's zoom factor, sets up the background
 * and medallions and picks the cat's first motion. Update then runs three strands each frame: a
 * tick of roughly 0.1 seconds that advances idle motions, per-frame walking or falling movement,
 * and a touch pass that hands presses to checkTouchStart and releases to checkTouchEnd. Motion
 * names, the affection flag, fever, aijyou and pause live on MainManager, and the flags decide
 * which strand may act on a given frame.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

public class RoomController : MonoBehaviour
{
    // ゲームオブジェクト
    public GameObject blackCover;
    /// <summary>
    /// While either window is active, checkTouchEnd ignores every button release, so the help and
    /// tutorial windows block the menu until they are closed.
    /// </summary>
    public GameObject helpWindow;
    public GameObject tutorialWindow;
    public GameObject titleButton;
    public GameObject battleButton;
    public GameObject breedButton;
    public GameObject helpButton;
    public GameObject volumeButton;
    public GameObject natsuki3DText;
    public GameObject aijyou3DText;
    public GameObject stageNo3DText;
    /// <summary>
    /// These GUIText fields are debug readouts. Update and checkTouchEnd write touch, drag and cat
    /// position state into several of them.
    /// </summary>
    public GUIText aijyouFlagInfoGUIText;
    public GUIText aijyouInfoGUIText;
    public GUIText aijyouResetTimerInfoGUIText;
    public GUIText nekoMotionInfoGUIText;
    public GUIText touchCountInfoGUIText;
    public GUIText touchInfoGUIText;
    public GUIText dragInfoGUIText;
    public GUIText touchNowInfoGUIText;
    public GUIText touchStartObjectInfoGUIText;
    public GUIText touchEndObjectInfoGUIText;
    public GUIText nekoPositionInfoGUIText;
    public GameObject feverHeart;
    public GameObject natsukiGaugeBG;
    public GameObject natsukiGaugeBar;
    /// <summary>
    /// nekoSprite is the object that walking, dragging, falling and clamping move. nekoMotion
    /// carries the Animator, and its x scale is flipped between 1 and -1 so the cat faces its
    /// walking direction.
    /// </summary>
    public GameObject nekoSprite;
    public GameObject nekoMotion;
    /// <summary>
    /// One heart object is reused for every affection gain. addAijyouPoint moves it onto the cat
    /// and tweens it, and onCompleteAddAijyouPointHandler hides it again.
    /// </summary>
    public GameObject aijyouHeartSprite;
    public GameObject bg;
    public GameObject header;
    public GameObject footer;
    public GameObject decoration1;
    public GameObject decoration2;
    public GameObject decoration3;
    public GameObject decoration4;
    public GameObject decoration5;
    public GameObject decoration6;
    /// <summary>
    /// The three digit medallions show the completed round count. Start sets their Animator states
    /// once.
    /// </summary>
    public GameObject medallion;
    public GameObject medallion1;
    public GameObject medallion10;
    public GameObject medallion100;

    // ネコのモーションタイマーリスト
    private Dictionary<string, float> nekoTimerList = new Dictionary<string, float>()
	{
		{ "Sit", 50f },
        { "Walk", 50f },
		{ "Sleep", 50f },
		{ "Wagglingtail", 20f },
        { "SitToSleep", 5f },
        { "SleepToSit", 5f },
		{ "WalkToSit", 5f },
		{ "SitToWalk", 5f },
		{ "FallProne", 50f }
	};


    // スプライト
    private Sprite soundOnSprite;
    private Sprite soundOffSprite;

    // タッチフラグ
    private bool touchFlag = false;
    /// <summary>
    /// touchFlag, touchStartFlag and touchEndFlag are one-frame pulses cleared at the start of each
    /// touch pass. touchNowFlag, dragStartFlag and dragNowFlag persist until the finger is
    /// released.
    /// </summary>
    private bool touchNowFlag = false;
    private bool dragStartFlag = false; 
    private bool dragNowFlag = false;
    /// <summary>
    /// fallNowFlag is true from a release above the drop line until nekoFall lands the cat. It
    /// stops the affection reset in Update from clearing the flag in mid-fall.
    /// </summary>
    private bool fallNowFlag = false;
    private bool touchStartFlag = false;
    private bool touchEndFlag = false;

    /// <summary>
    /// Holds the collider name found under the press. Buttons and the cat react on release only
    /// when the release lands on the same name, and a drag starts only if the press began on
    /// NekoMotion.
    /// </summary>
    private string touchStartObjectName = string.Empty;

    // タッチ処理関連読み込み
    private int findgerID = -1;
    /// <summary>
    /// While true, Update skips the whole touch pass. It is raised and lowered inside the same
    /// call, around a motion change or a release check.
    /// </summary>
    private bool touchWait = false;
    private Touch touch;
    /// <summary>
    /// Only its z is used. It is the screen-space depth of this controller's object and serves as
    /// the depth when touch positions are converted back to world space.
    /// </summary>
    private Vector3 screenSpace;
    private Vector3 tapPoint;
    /// <summary>
    /// A Vector2, so the world point converted from a touch loses its z. When it is assigned to the
    /// sprite's position, z becomes 0.
    /// </summary>
    private Vector2 screenPoint;
    private Collider2D collition2d;
    private RaycastHit2D hitObject;
    /// <summary>
    /// The mask is built as 1 shifted by the layer index, so each OverlapPoint call tests colliders
    /// on that one layer only.
    /// </summary>
    private int layerNo;
    private int layerMask;

    // 現在のステージ番号
    private int stageNo;
    
    // ネコのモーション
    private string nekoMotionOldName;
    /// <summary>
    /// Counts down by one per tick of about 0.1 s, starting from nekoTimerList's value for the
    /// current motion. For example, "Sit" at 50 lasts about 50 ticks, roughly five seconds, and
    /// "SitToWalk" at 5 lasts about half a second.
    /// </summary>
    private float nekoTimer;           
    /// <summary>
    /// Directions follow a numeric keypad layout: 7, 8 and 9 go upward, 4 and 6 go sideways, and 1,
    /// 2 and 3 go downward, matching the four lists below and the cases in nekoMove. The starting
    /// value 6 means right.
    /// </summary>
    private int nekoWalkDirection = 6; 
    /// <summary>
    /// World units per movement step in a straight direction. Diagonal steps use 0.7 of it on each
    /// axis.
    /// </summary>
    private float nekoMoveSpeed = 2.5f;
    private float nekoFallSpeed = 2.5f;
    /// <summary>
    /// Together with nekoFallSpeed, this makes fall step n drop 2.5 + 0.8 × n units: 3.3, then 4.1,
    /// then 4.9 and so on.
    /// </summary>
    private float nekoFallGravity = 0.8f;
    /// <summary>
    /// Reset to 0 on every release above the drop line, so each fall starts slow again.
    /// </summary>
    private float nekoFallCounter;
    /// <summary>
    /// Scratch vector for the next position. checkDirection also reads it, so it holds the last
    /// position computed, and its z stays 0.
    /// </summary>
    private Vector3 nekoNextPosition;
    /// <summary>
    /// Start fixes y and z at 1. Only x changes afterwards, to 1 or -1, so reassigning the whole
    /// vector to nekoMotion flips the cat without resizing it.
    /// </summary>
    private Vector3 nekoNextLocalScale;

    // ネコの移動タイマー
    private float nekoWalkWaitTime = 1.0f / 60.0f;
    /// <summary>
    /// Grows every frame. A walking step happens once it passes 1/60 s and is then reset, so there
    /// is at most one step per frame. Below 60 fps the cat therefore covers less distance per
    /// second.
    /// </summary>
    private float nekoWalkTimer;

    // 愛情タッチ終了時リセット猶予関連
    private float aijyouResetWaitTime = 1.0f;
    /// <summary>
    /// Adds only the current frame's deltaTime once per tick, not the 0.1 s between ticks. At 60
    /// fps it passes 1.0 after about 60 ticks, roughly seven seconds. The breed button resets it to
    /// 0.
    /// </summary>
    private float aijyouResetTimer;

    // 獲得済み愛情の数
    private int natsuki;

    // 経過時間
    private float waitTime = 0.1f;
    /// <summary>
    /// Accumulates frame time for the idle-motion tick in Update and is zeroed each time the tick
    /// runs.
    /// </summary>
    private float timer;

    // ネコの移動方向
    private List<int> directionRight = new List<int> { 9, 6, 3 };
    /// <summary>
    /// Each list holds the directions that point away from one edge. checkDirection picks one at
    /// random when the cat is at that edge.
    /// </summary>
    private List<int> directionLeft = new List<int> { 7, 4, 1 };
    private List<int> directionUp = new List<int> { 7, 8, 9 };
    private List<int> directionDown = new List<int> { 1, 2, 3 };


    // ------------------------------------------------------------


    // Use this for initialization
    void Awake ()
    {

    }

    // Use this for initialization
    void Start ()
    {
        // ゲームメインの状態（ブリード）
        MainManager.Instance.mode = MainManager.GAMEMODE_ROOM;

        // BGMの再生
        SoundManager.Instance.addBGM("BGM/room", "RoomBGM");
        SoundManager.Instance.setLoopBGM("RoomBGM", true);
        SoundManager.Instance.playBGM("RoomBGM");

        // 現在のステージ番号の取得
        stageNo = PlayerPrefs.GetInt("StageNo");
        // PlayerPrefs.GetInt returns 0 for a missing key, so a fresh save starts at stage 0 with
        // an empty gauge.
        natsuki = PlayerPrefs.GetInt("Natsuki");

        // ネコのなつきゲージを表示
        natsukiGaugeBG.renderer.sortingLayerName = "Menu";
        natsukiGaugeBar.renderer.sortingLayerName = "Menu";
        // The bar width is natsuki's share of the stage maximum times 600; for example, 3 of a
        // maximum of 10 gives 180. The texture scale on the next line uses the same fraction, so
        // the visible part of the texture shrinks along with the bar.
        natsukiGaugeBar.transform.localScale = new Vector3((float)natsuki / MainManager.Instance.stageNatsukiMax(stageNo) * 600.0f, 100, 100);
        natsukiGaugeBar.renderer.material.mainTextureScale = new Vector3((float)natsuki / MainManager.Instance.stageNatsukiMax(stageNo) * 0.5869140625f, 0.09472656f, 1);      // 600 / 1024, 97 / 1024


        // フィーバーしていたらアニメーション開始
        if (MainManager.Instance.fever && MainManager.Instance.aijyou >= 80)
        {
            // The fever heart is shown only when fever was saved on and aijyou is still at least
            // 80. This is the same 80 threshold Update uses to end fever.
            feverHeart.SetActive(true);
            MainManager.Instance.fever = true;
        }


        // ヘッダーとフッターの座標をずらす
        header.transform.position = new Vector3(0, Screen.height / 2, 0);
        footer.transform.position = new Vector3(0, -Screen.height / 2 + 100, 0);


        // ステージのゲームオブジェクトのスケール変更
        Vector3 localScale;

        // Each of these objects gets x and y multiplied by the same screenZoomScaleWidth, which
        // keeps its aspect ratio. The hard-coded bounds used later (±300, -80, 60) are multiplied
        // by the same factor, so they stay aligned with the scaled background.
        localScale = bg.transform.localScale;
        localScale.x *= MainManager.Instance.screenZoomScaleWidth;
        localScale.y *= MainManager.Instance.screenZoomScaleWidth;
        bg.transform.localScale = localScale;
        localScale = header.transform.localScale;
        localScale.x *= MainManager.Instance.screenZoomScaleWidth;
        localScale.y *= MainManager.Instance.screenZoomScaleWidth;
        header.transform.localScale = localScale;
        localScale = footer.transform.localScale;
        localScale.x *= MainManager.Instance.screenZoomScaleWidth;
        localScale.y *= MainManager.Instance.screenZoomScaleWidth;
        footer.transform.localScale = localScale;

        localScale = blackCover.transform.localScale;
        localScale.x *= MainManager.Instance.screenZoomScaleWidth;
        localScale.y *= MainManager.Instance.screenZoomScaleWidth;
        blackCover.transform.localScale = localScale;
        localScale = helpWindow.transform.localScale;
        localScale.x *= MainManager.Instance.screenZoomScaleWidth;
        localScale.y *= MainManager.Instance.screenZoomScaleWidth;
        helpWindow.transform.localScale = localScale;
        localScale = tutorialWindow.transform.localScale;
        localScale.x *= MainManager.Instance.screenZoomScaleWidth;
        localScale.y *= MainManager.Instance.screenZoomScaleWidth;
        tutorialWindow.transform.localScale = localScale;

        localScale = nekoSprite.transform.localScale;
        localScale.x *= MainManager.Instance.screenZoomScaleWidth;
        localScale.y *= MainManager.Instance.screenZoomScaleWidth;
        nekoSprite.transform.localScale = localScale;

        localScale = feverHeart.transform.localScale;
        localScale.x *= MainManager.Instance.screenZoomScaleWidth;
        localScale.y *= MainManager.Instance.screenZoomScaleWidth;
        feverHeart.transform.localScale = localScale;


        // ステージの背景を選択（周回内のステージ番号）
        switch (stageNo % MainManager.Instance.stageMax)
        {
            // The remainder of stageNo within a round sets how many decorations show: remainder 1
            // shows decoration1, remainder 3 shows decorations 1 to 3, and 6 shows all six. Any
            // other remainder, including 0, falls to default and hides them all.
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


        // ステージの周回数が0以上の時メダルを表示
        int roundCount = stageNo / MainManager.Instance.stageMax;

        // roundCount is the number of full cycles of stageMax. For example, with a stageMax of 7,
        // stageNo 15 gives round 2 and background remainder 1, so the medallion shows 002.
        if (roundCount > 0)
        {
            // Capped at 999 because there are only three digit medallions.
            if (roundCount >= 1000)
            {
                roundCount = 999;
            }

            medallion.SetActive(true);
            medallion100.SetActive(true);
            medallion10.SetActive(true);
            medallion1.SetActive(true);

            // n % 100 または n - 100 * floor(n/100)

            int medallion100Count = roundCount / 100;
            // Digit split for 123: the hundreds digit is 123 / 100 = 1, the tens digit is (123 -
            // 100) / 10 = 2, and the units digit is 123 - 100 - 20 = 3. Each digit's string is
            // used as the Animator state name.
            medallion100.GetComponent<Animator>().Play( medallion100Count.ToString() );

            int medallion10Count = (roundCount - medallion100Count * 100) / 10;
            medallion10.GetComponent<Animator>().Play(medallion10Count.ToString());

            int medallion1Count = roundCount - medallion100Count * 100 - medallion10Count * 10;
            medallion1.GetComponent<Animator>().Play(medallion1Count.ToString());
        }
        else
        {
            medallion.SetActive(false);
            medallion100.SetActive(false);
            medallion10.SetActive(false);
            medallion1.SetActive(false);
        }


        // ルームチュートリアルが終了しているか
        int tutorialRoom = PlayerPrefs.GetInt("WatchTutorialRoom");

        // A value of 0, which includes a missing key, pauses the tick in Update and opens the
        // tutorial window. While it is open, every button release is ignored.
        if (tutorialRoom == 0)
        {
            // 一時停止
            MainManager.Instance.pause = true;

            // チュートリアル表示
            tutorialWindow.SetActive(true);
        }

        
        // サウンドのオンオフ表示
        if (SoundManager.Instance.mute)
        {
            // The button's state reflects the mute setting SoundManager already holds when the
            // scene opens.
            volumeButton.GetComponent<Animator>().Play("SoundOff");
        }
        else
        {
            volumeButton.GetComponent<Animator>().Play("SoundOn");
        }


        // ネコのモーションを立ち座りにセットする
        MainManager.Instance.nekoMotionName = "Sit";
        MainManager.Instance.nekoAijyouMotionName = "None";

        // ネコの次のモーションを決める
        int nextMotionCount = UnityEngine.Random.Range(0, MainManager.Instance.nekoNextMotionList[MainManager.Instance.nekoMotionName].Count);
        // The first motion is a random successor of "Sit" from nekoNextMotionList, not "Sit"
        // itself. The chosen name must be a key in nekoTimerList, or the dictionary indexer on the
        // next lines throws KeyNotFoundException.
        MainManager.Instance.nekoMotionName = MainManager.Instance.nekoNextMotionList[MainManager.Instance.nekoMotionName][nextMotionCount];
        nekoMotionOldName = MainManager.Instance.nekoMotionName;
        nekoTimer = nekoTimerList[MainManager.Instance.nekoMotionName];

        // ネコの移動方向をランダムにする
        nekoWalkDirection = UnityEngine.Random.Range(1, 9 + 1);
        // nekoNextPosition is still the zero vector here, which lies inside every bound, so the
        // random direction stands unchanged.
        checkDirection();




        // ネコの動く座標をリセット
        nekoNextPosition = new Vector3();
        nekoNextPosition.z = 0;

        nekoNextLocalScale = new Vector3();
        // y and z are set once here. Every later write to nekoNextLocalScale changes only x.
        nekoNextLocalScale.y = 1;
        nekoNextLocalScale.z = 1;

        // ネコの愛情アニメーションフラグをリセット             
        MainManager.Instance.nekoAnimationAijyouFlag = false;

        // ネコの立ち座りアニメーション開始
        nekoMotion.GetComponent<Animator>().Play(MainManager.Instance.nekoMotionName);
    }

    // Update is called once per frame
    void Update ()
    {
        // 経過時間を加算
        timer += Time.deltaTime;
        nekoWalkTimer += Time.deltaTime;
        // Runs once timer passes 0.1 s and the game is not paused. timer is zeroed at the end, so
        // leftover time is dropped and a tick happens at most once per frame; at 60 fps that is
        // about every sixth or seventh frame.
        if (timer > waitTime && !MainManager.Instance.pause)
        {
            // 愛情度カウントがフィーバーポイント以下でフィーバー時ハートカウント減らす
            if (MainManager.Instance.aijyou > 0 && MainManager.Instance.fever && MainManager.Instance.aijyou < 80)
            {
                // Fever ends once aijyou is between 1 and 79. At exactly 0 fever is left as it is.
                feverHeart.SetActive(false);
                MainManager.Instance.fever = false;
            }


            // ネコの立ち座りアニメーション               
            if(!dragNowFlag && !MainManager.Instance.nekoAnimationAijyouFlag)
            {
                // Idle motions advance only when the cat is not held and no affection motion is
                // running. nekoTimer drops by one per tick.
                nekoTimer--;
                if (!MainManager.Instance.nekoAnimationAijyouFlag && nekoTimer <= 0)
                {
                    // touchWait is lowered again before Update reaches the touch pass, so the pass
                    // still runs in this frame.
                    touchWait = true;
                    nekoMotionOldName = MainManager.Instance.nekoMotionName;

                    // The next motion is a random successor of the current one. nekoMotionOldName
                    // keeps the previous name, and the new motion's tick count comes from
                    // nekoTimerList.
                    int nextMotionCount = UnityEngine.Random.Range(0, MainManager.Instance.nekoNextMotionList[MainManager.Instance.nekoMotionName].Count);
                    MainManager.Instance.nekoMotionName = MainManager.Instance.nekoNextMotionList[MainManager.Instance.nekoMotionName][nextMotionCount];
                    nekoTimer = nekoTimerList[MainManager.Instance.nekoMotionName];

                    // A new direction is drawn only when entering Walk. FallProne, which also
                    // moves, keeps the last direction.
                    if (MainManager.Instance.nekoMotionName == "Walk")
                    {
                        // ネコの移動方向をランダムにする
                        nekoWalkDirection = UnityEngine.Random.Range(1, 9 + 1);
                        checkDirection();
                    }

                    nekoMotion.GetComponent<Animator>().Play(MainManager.Instance.nekoMotionName);
                    touchWait = false;
                }
            }
            else
            {
                // This branch runs while the cat is held, falling or playing an affection motion.
                aijyouResetTimer += Time.deltaTime;

                // Clears the affection flag once the reset timer passes aijyouResetWaitTime and
                // the cat is neither held nor falling. Idle ticking and walking then resume.
                if(!dragNowFlag && !fallNowFlag && aijyouResetTimer > aijyouResetWaitTime)
                {
                    Debug.Log("********** Aijyou Reset! **********");
                    MainManager.Instance.nekoAnimationAijyouFlag = false;
                }
            }

            // Zeroing here instead of subtracting waitTime means ticks drift with frame timing
            // rather than keeping an exact 0.1 s rhythm.
            timer = 0;
        }


        // ネコの移動
        if (!dragNowFlag && !MainManager.Instance.nekoAnimationAijyouFlag && nekoWalkTimer > nekoWalkWaitTime)
        {
            // ネコの移動
            if (MainManager.Instance.nekoMotionName == "Walk" || MainManager.Instance.nekoMotionName == "FallProne")
            {
                // Only Walk and FallProne move the cat. For other motions nekoWalkTimer keeps
                // growing, so the first step after switching to Walk happens at once.
                nekoMove();
                nekoWalkTimer = 0;
            }
        }

        // ネコの摘まれたときの処理
        if (!dragNowFlag && MainManager.Instance.nekoAnimationAijyouFlag && MainManager.Instance.nekoAijyouMotionName == "Pinch")
        {
            // Runs every frame without the walk timer, so fall speed in real time depends on frame
            // rate. The drag check keeps it from running while the finger still holds the cat.
            nekoFall();
        }



        // タッチ処理
        if (!touchWait)
        {
            // The pulses are cleared before input is read, so checkTouchStart and checkTouchEnd
            // each run only in the frame their phase occurs.
            touchFlag = false;
            touchStartFlag = false;
            touchEndFlag = false;

            touchCountInfoGUIText.text = "Touch Count " + Input.touchCount.ToString();

            if (Input.touchCount > 0)
            {
                // Only touch index 0 is read. Moved, Ended and Canceled act only when its fingerId
                // matches the one recorded at Began.
                touch = Input.GetTouch(0);

                // Began records the finger. checkTouchStart runs later in this same pass to find
                // what was pressed.
                if (touch.phase == TouchPhase.Began)
                {
                    // タッチ開始
                    touchNowFlag = true;
                    findgerID = touch.fingerId;
                    touchStartFlag = true;
                }

                // ネコ画像から指が離れたらブラーを解除する為のフラグ
                if (touch.phase == TouchPhase.Moved && findgerID == touch.fingerId)
                {
                    // A drag begins on the first Moved phase of a press that started on
                    // NekoMotion, and only when no pinch or affection motion is running and no
                    // drag began yet in this press. Raising the affection flag stops idle ticking
                    // and walking while the cat is held.
                    if (MainManager.Instance.nekoAijyouMotionName != "Pinch"
                        && touchStartObjectName == "NekoMotion"
                        && !MainManager.Instance.nekoAnimationAijyouFlag
                        && !dragStartFlag)
                    {
                        dragNowFlag = true;
                        dragStartFlag = true;

                        MainManager.Instance.nekoAnimationAijyouFlag = true;
                        MainManager.Instance.nekoAijyouMotionName = "Pinch";

                        // 愛情アニメの開始
                        nekoMotion.GetComponent<Animator>().Play("Pinch");
                    }
                }

                if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
                {
                    // 指を離した時
                    if (findgerID == touch.fingerId)
                    {
                        // ドラッグ中だったら
                        if (dragNowFlag)
                        {
                            // The release height decides the outcome. At or above 60 × zoom, the
                            // top of the walking area, the cat keeps the Pinch pose and nekoFall
                            // drops it. Below that line the pinch ends at once and the current
                            // idle motion replays.
                            if (nekoSprite.transform.position.y >= 60f * MainManager.Instance.screenZoomScaleWidth)
                            {
                                fallNowFlag = true;
                                nekoFallCounter = 0;

                                MainManager.Instance.nekoAnimationAijyouFlag = true;
                                MainManager.Instance.nekoAijyouMotionName = "Pinch";

                                // 愛情アニメの開始
                                nekoMotion.GetComponent<Animator>().Play("Pinch");
                            }
                            else
                            {
                                MainManager.Instance.nekoAnimationAijyouFlag = false;
                                MainManager.Instance.nekoAijyouMotionName = "None";

                                nekoMotion.GetComponent<Animator>().Play(MainManager.Instance.nekoMotionName);
                            }
                        }

                        // タッチ終了
                        touchFlag = true;
                        touchEndFlag = true;
                        touchNowFlag = false;
                        dragStartFlag = false;
                        dragNowFlag = false;
                        findgerID = -1;
                    }
                }
            }
            else
            {
                // マウスボタンを離した時
                if (dragNowFlag)
                {
                    // This branch runs on every frame with no touches. It ends a drag still marked
                    // active using the same height rule as a touch release, but it raises no end
                    // pulse, so checkTouchEnd does not run from here.
                    if (nekoSprite.transform.position.y >= 60f * MainManager.Instance.screenZoomScaleWidth)
                    {
                        fallNowFlag = true;
                        nekoFallCounter = 0;
                                                
                        MainManager.Instance.nekoAnimationAijyouFlag = true;
                        MainManager.Instance.nekoAijyouMotionName = "Pinch";

                        // 愛情アニメの開始
                        nekoMotion.GetComponent<Animator>().Play("Pinch");
                    }
                    else
                    {
                        MainManager.Instance.nekoAnimationAijyouFlag = false;
                        MainManager.Instance.nekoAijyouMotionName = "None";

                        nekoMotion.GetComponent<Animator>().Play(MainManager.Instance.nekoMotionName);
                    }
                }

                touchNowFlag = false;
                dragStartFlag = false;
                dragNowFlag = false;
                findgerID = -1;
                // Clearing the start name every idle frame means a later release only matches a
                // button if its own press recorded that button.
                touchStartObjectName = string.Empty;
            }

            // 座標GUI表示
            touchInfoGUIText.text = "Touch: " + touchFlag.ToString();
            dragInfoGUIText.text = "Drag: " + dragNowFlag.ToString();
            touchNowInfoGUIText.text = "Touch Now: " + touchNowFlag.ToString();
            touchStartObjectInfoGUIText.text = "Touch Start Obj: " + touchStartObjectName;


            // checkTouchStart records what the press landed on, and checkTouchEnd acts on the
            // release. Each runs in the frame its pulse was raised.
            if (touchStartFlag)
            {
                checkTouchStart();
            }

            if (touchEndFlag)
            {
                checkTouchEnd();
            }


            if (dragNowFlag)
            {
                // The depth comes from screenSpace.z, which checkTouchStart computed at the press.
                tapPoint = new Vector3(touch.position.x, touch.position.y, screenSpace.z);
                screenPoint = Camera.main.ScreenToWorldPoint(tapPoint);

                // ネコスプライトのドラッグ中の表示位置設定
                if (screenPoint.x > -300f * MainManager.Instance.screenZoomScaleWidth && screenPoint.x < 300f * MainManager.Instance.screenZoomScaleWidth && screenPoint.y > -80f * MainManager.Instance.screenZoomScaleWidth)
                {
                    // The sprite follows the finger only while the point is within x ±300 × zoom
                    // and above y -80 × zoom; outside that it stays put. There is no upper limit,
                    // so the cat can be lifted above the 60 × zoom drop line.
                    nekoSprite.transform.position = screenPoint;
                }

                
                nekoNextPosition.x = nekoSprite.transform.position.x;
                nekoNextPosition.y = nekoSprite.transform.position.y;

                // checkNekoPosition writes the clamped position back. While dragNowFlag is set it
                // skips the upper clamp, so a lifted cat stays high.
                checkNekoPosition();
            }
        }


        // 座標GUI表示
        nekoPositionInfoGUIText.text = "Neko Pos: " + nekoSprite.transform.position.x + ", " + nekoSprite.transform.position.y + ", " + nekoSprite.transform.position.z + ", ";
    }


    // ----------------------------------


    // タッチ開始
    private void checkTouchStart()
    {
        // 掴んでいるネコとタッチポイントの距離
        screenSpace = Camera.main.WorldToScreenPoint(transform.position);

        // Uses the depth of this controller's object, so the converted point lies on the plane the
        // 2D colliders are tested against.
        tapPoint = new Vector3(touch.position.x, touch.position.y, screenSpace.z);

        screenPoint = Camera.main.ScreenToWorldPoint(tapPoint);

        touchStartObjectName = string.Empty;

        // メニューレイヤーが重なってる2Ｄコライダー
        layerNo = LayerMask.NameToLayer("Menu");
        layerMask = 1 << layerNo;
        // Menu is tested first and Neko second. A Neko hit overwrites the name, so the cat wins
        // over a menu collider under the same point. With no hit, the name stays empty.
        collition2d = Physics2D.OverlapPoint(screenPoint, layerMask);
        if (collition2d)
        {
            touchStartObjectName = collition2d.gameObject.name;
        }

        // ネコレイヤーが重なってる2Ｄコライダー
        layerNo = LayerMask.NameToLayer("Neko");
        layerMask = 1 << layerNo;
        collition2d = Physics2D.OverlapPoint(screenPoint, layerMask);
        if (collition2d)
        {
            touchStartObjectName = collition2d.gameObject.name;
        }
    }


    // タッチ終了
    private void checkTouchEnd()
    {
        // タッチ終了してから何かしらの動作終わるまで一時待機
        touchWait = true;

        // 掴んでいるネコとタッチポイントの距離
        screenSpace = Camera.main.WorldToScreenPoint(transform.position);

        // メニューレイヤーが重なってる2Ｄコライダー
        if(touchFlag)
        {
            // checkTouchEnd is only called after a touch release, which always raises touchFlag
            // with it, so tapPoint here is the finger's final position.
            tapPoint = new Vector3(touch.position.x, touch.position.y, screenSpace.z);
        }
        screenPoint = Camera.main.ScreenToWorldPoint(tapPoint);

        layerNo = LayerMask.NameToLayer("Menu");
        layerMask = 1 << layerNo;
        collition2d = Physics2D.OverlapPoint(screenPoint, layerMask);
        if (collition2d)
        {
            touchEndObjectInfoGUIText.text = "Touch End Obj: " + collition2d.gameObject.name;

            // Each button acts only when the press and the release hit the same button and neither
            // window is open. Sliding off a button before release cancels it.
            switch (collition2d.gameObject.name)
            {
                case "BreedButton":
                    // ブリードボタンが押された
                    if (collition2d.gameObject.name == touchStartObjectName
                        && !helpWindow.activeSelf
                        && !tutorialWindow.activeSelf
                        && !MainManager.Instance.nekoAnimationAijyouFlag)
                    {
                        // Setting the flag stops idle ticking and walking. Resetting
                        // aijyouResetTimer starts the wait after which Update clears the flag
                        // again.
                        MainManager.Instance.nekoAnimationAijyouFlag = true;
                        aijyouResetTimer = 0;

                        // ネコの愛情モーションを選ぶ
                        int rnd = 0;

                        // rnd caps how many entries of getAijyouList can be drawn. Random.Range
                        // with ints excludes its upper bound, so stage 0 draws among the first
                        // three entries, stage 1 among four, and stage 6 and above among eight.
                        // The raw stageNo is used here, not the remainder within a round.
                        switch (stageNo)
                        {
                            case 0:
                                rnd = 3;
                                break;
                            case 1:
                                rnd = 4;
                                break;
                            case 2:
                                rnd = 5;
                                break;
                            case 3:
                                rnd = 5;
                                break;
                            case 4:
                                rnd = 6;
                                break;
                            case 5:
                                rnd = 7;
                                break;
                            case 6:
                                rnd = 8;
                                break;
                            default:
                                rnd = 8;
                                break;
                        }

                        MainManager.Instance.nekoAijyouMotionName = MainManager.Instance.getAijyouList()[UnityEngine.Random.Range(0, rnd)];

                        // Each recognised motion plays the click, adds 10 affection and starts its
                        // animation. "None" or an unknown name clears the flag at once, so nothing
                        // waits for the reset timer.
                        switch (MainManager.Instance.nekoAijyouMotionName)
                        {
                            case "Eat":
                                SoundManager.Instance.playSE("ButtonClickSE");
                                addAijyouPoint();
                                nekoMotion.GetComponent<Animator>().Play("Eat");
                                break;
                            case "Grooming":
                                SoundManager.Instance.playSE("ButtonClickSE");
                                addAijyouPoint();
                                nekoMotion.GetComponent<Animator>().Play("Grooming");
                                break;
                            case "Mew":
                                SoundManager.Instance.playSE("ButtonClickSE");
                                addAijyouPoint();
                                nekoMotion.GetComponent<Animator>().Play("Mew");
                                SoundManager.Instance.playSE("Mew");
                                break;
                            case "Bath":
                                SoundManager.Instance.playSE("ButtonClickSE");
                                addAijyouPoint();
                                nekoMotion.GetComponent<Animator>().Play("Bath");
                                break;
                            case "CSE":
                                SoundManager.Instance.playSE("ButtonClickSE");
                                addAijyouPoint();
                                // These three motions store the current facing in
                                // MainManager.nekoSaveScaleX so it can be read back, then force x
                                // scale 1 before playing.
                                MainManager.Instance.nekoSaveScaleX = nekoMotion.transform.localScale.x;
                                nekoNextLocalScale.x = 1;
                                nekoMotion.transform.localScale = nekoNextLocalScale;
                                nekoMotion.GetComponent<Animator>().Play("CSE");
                                break;
                            case "Bipedal":
                                SoundManager.Instance.playSE("ButtonClickSE");
                                addAijyouPoint();
                                MainManager.Instance.nekoSaveScaleX = nekoMotion.transform.localScale.x;
                                nekoNextLocalScale.x = 1;
                                nekoMotion.transform.localScale = nekoNextLocalScale;
                                nekoMotion.GetComponent<Animator>().Play("Bipedal");
                                break;
                            case "Thief":
                                SoundManager.Instance.playSE("ButtonClickSE");
                                addAijyouPoint();
                                MainManager.Instance.nekoSaveScaleX = nekoMotion.transform.localScale.x;
                                nekoNextLocalScale.x = 1;
                                nekoMotion.transform.localScale = nekoNextLocalScale;
                                nekoMotion.GetComponent<Animator>().Play("Thief");
                                break;
                            case "Piano":
                                SoundManager.Instance.playSE("ButtonClickSE");
                                addAijyouPoint();
                                nekoMotion.GetComponent<Animator>().Play("Piano");
                                SoundManager.Instance.playSE("Piano");
                                break;
                            case "None":
                                // アニメーションを止める
                                Debug.Log("********** Aijyou None **********");
                                MainManager.Instance.nekoAnimationAijyouFlag = false;
                                break;
                            default:
                                Debug.Log("********** Aijyou Default **********");
                                MainManager.Instance.nekoAnimationAijyouFlag = false;
                                break;
                        }
                    }
                    break;
                case "BattleButton":
                    // バトルボタンが押された
                    if (collition2d.gameObject.name == touchStartObjectName && !helpWindow.activeSelf && !tutorialWindow.activeSelf)
                    {
                        SoundManager.Instance.playSE("ButtonClickSE");

                        // Room（Breed）BGMを止める
                        SoundManager.Instance.stopBGM("RoomBGM");

                        // 指定したAudioSourceを破棄する
                        SoundManager.Instance.removeBGM("RoomBGM");

                        // The cover is shown and every button hidden before loading Battle. The
                        // room BGM was stopped and its source removed first, so it does not play
                        // in the next scene.
                        blackCover.SetActive(true);
                        titleButton.SetActive(false);
                        battleButton.SetActive(false);
                        breedButton.SetActive(false);
                        helpButton.SetActive(false);
                        volumeButton.SetActive(false);
                        Application.LoadLevel("Battle");
                    }
                    break;
                case "HelpButton":
                    // ヘルプボタンが押された
                    if (collition2d.gameObject.name == touchStartObjectName && !helpWindow.activeSelf && !tutorialWindow.activeSelf)
                    {
                        SoundManager.Instance.playSE("ButtonClickSE");

                        // 一時停止
                        MainManager.Instance.pause = true;
                        // pause stops the tick in Update, and the open window makes every button
                        // release be ignored.
                        helpWindow.SetActive(true);
                    }
                    break;
                case "VolumeButton":
                    // サウンドボタンが押された
                    if (collition2d.gameObject.name == touchStartObjectName && !helpWindow.activeSelf && !tutorialWindow.activeSelf)
                    {
                        // The mute state is toggled first and then read back, so the button's
                        // animation and the saved SoundMute value (1 muted, 0 sound on) both match
                        // the new state.
                        SoundManager.Instance.muteToggleVolume();

                        
                        if (SoundManager.Instance.mute)
                        {
                            volumeButton.GetComponent<Animator>().Play("SoundOff");

                            // ミュートする
                            PlayerPrefs.SetInt("SoundMute", 1);
                            PlayerPrefs.Save();
                        }
                        else
                        {
                            volumeButton.GetComponent<Animator>().Play("SoundOn");

                            // 音のをつける
                            PlayerPrefs.SetInt("SoundMute", 0);
                            PlayerPrefs.Save();
                        }
                    }
                    break;
            }
        }


        // ネコレイヤーが重なってる2Ｄコライダー
        layerNo = LayerMask.NameToLayer("Neko");
        layerMask = 1 << layerNo;
        collition2d = Physics2D.OverlapPoint(screenPoint, layerMask);
        if (collition2d)
        {
            touchEndObjectInfoGUIText.text = "Touch End Obj: " + collition2d.gameObject.name;
            switch (collition2d.gameObject.name)
            {
                case "NekoMotion":
                    // A release on the cat that also began on it, while the cat is walking and no
                    // affection motion runs, switches it to Wagglingtail. That lasts 20 ticks,
                    // about two seconds, and a fresh direction is drawn.
                    if (collition2d.gameObject.name == touchStartObjectName && !MainManager.Instance.nekoAnimationAijyouFlag && MainManager.Instance.nekoMotionName == "Walk")
                    {
                        nekoMotionOldName = MainManager.Instance.nekoMotionName;
                        MainManager.Instance.nekoMotionName = "Wagglingtail";
                        nekoTimer = nekoTimerList[MainManager.Instance.nekoMotionName];

                        nekoWalkDirection = UnityEngine.Random.Range(1, 9 + 1);
                        checkDirection();

                        nekoMotion.GetComponent<Animator>().Play("Wagglingtail");
                    }
                    break;
            }
        }

        // タッチ処理完了
        touchStartObjectName = string.Empty;
        // touchWait was raised at the top of this call and is lowered before the next frame's
        // touch pass.
        touchWait = false;
    }


    // ネコが画面外に行かないようにする
    private void checkNekoPosition()
    {
        // Bounds are ±300 on x, -80 at the bottom and 60 at the top, each times the zoom factor.
        // For example, a zoom of 1.5 keeps x in -450 to 450 and y in -120 to 90.
        if (nekoNextPosition.x < -300f * MainManager.Instance.screenZoomScaleWidth)
        {
            nekoNextPosition.x = -300f * MainManager.Instance.screenZoomScaleWidth;
        }
        if (nekoNextPosition.x > 300f * MainManager.Instance.screenZoomScaleWidth)
        {
            nekoNextPosition.x = 300f * MainManager.Instance.screenZoomScaleWidth;
        }
        if (nekoNextPosition.y < -80f * MainManager.Instance.screenZoomScaleWidth)
        {
            nekoNextPosition.y = -80f * MainManager.Instance.screenZoomScaleWidth;
        }
        // The top clamp is skipped while dragging, so a held cat can be lifted above the drop line
        // and fall when released.
        if (!dragNowFlag
            && nekoNextPosition.y > 60f * MainManager.Instance.screenZoomScaleWidth)
        {
            nekoNextPosition.y = 60f * MainManager.Instance.screenZoomScaleWidth;
        }

        nekoSprite.transform.position = nekoNextPosition;
    }


    // ネコの方向
    private void checkDirection()
    {
        // Checks run x first, then y, and a later match overwrites an earlier one, so in a corner
        // the vertical choice wins. At the bottom-left corner the result is 7, 8 or 9. Because <=
        // and >= are used, sitting exactly on a bound also counts.
        if (nekoNextPosition.x <= -300f * MainManager.Instance.screenZoomScaleWidth)
        {
            nekoWalkDirection = directionRight[UnityEngine.Random.Range(0, directionRight.Count)];
        }
        if (nekoNextPosition.x >= 300f * MainManager.Instance.screenZoomScaleWidth)
        {
            nekoWalkDirection = directionLeft[UnityEngine.Random.Range(0, directionLeft.Count)];
        }
        if (nekoNextPosition.y <= -80f * MainManager.Instance.screenZoomScaleWidth)
        {
            nekoWalkDirection = directionUp[UnityEngine.Random.Range(0, directionUp.Count)];
        }
        if (nekoNextPosition.y >= 60f * MainManager.Instance.screenZoomScaleWidth)
        {
            nekoWalkDirection = directionDown[UnityEngine.Random.Range(0, directionDown.Count)];
        }
    }


    // ネコの移動
    private void nekoMove()
    {
        // The direction is re-checked before every step. nekoMove does not clamp the position, so
        // these edge checks are what turn the cat back. It can overshoot a bound by up to one step
        // before turning.
        checkDirection();

        switch (nekoWalkDirection)
        {
            case 1:
                // 左下方向
                nekoNextPosition.x = nekoSprite.transform.position.x - nekoMoveSpeed * 0.7f;
                nekoNextPosition.y = nekoSprite.transform.position.y - nekoMoveSpeed * 0.7f;
                // Leftward directions and straight up use x scale 1; rightward directions and
                // straight down use -1.
                nekoNextLocalScale.x = 1;
                nekoMotion.transform.localScale = nekoNextLocalScale;
                break;
            case 2:
                // 下方向
                nekoNextPosition.x = nekoSprite.transform.position.x;
                nekoNextPosition.y = nekoSprite.transform.position.y - nekoMoveSpeed;
                nekoNextLocalScale.x = -1;
                nekoMotion.transform.localScale = nekoNextLocalScale;
                break;
            case 3:
                // 右下方向
                nekoNextPosition.x = nekoSprite.transform.position.x + nekoMoveSpeed * 0.7f;
                nekoNextPosition.y = nekoSprite.transform.position.y - nekoMoveSpeed * 0.7f;
                nekoNextLocalScale.x = -1;
                nekoMotion.transform.localScale = nekoNextLocalScale;
                break;
            case 4:
                // 左方向
                nekoNextPosition.x = nekoSprite.transform.position.x - nekoMoveSpeed;
                nekoNextPosition.y = nekoSprite.transform.position.y;
                nekoNextLocalScale.x = 1;
                nekoMotion.transform.localScale = nekoNextLocalScale;
                break;
            // Direction 5 moves left exactly as 4 does.
            case 5:
                // 左方向
                nekoNextPosition.x = nekoSprite.transform.position.x - nekoMoveSpeed;
                nekoNextPosition.y = nekoSprite.transform.position.y;
                nekoNextLocalScale.x = 1;
                nekoMotion.transform.localScale = nekoNextLocalScale;
                break;
            case 6:
                // 右方向
                nekoNextPosition.x = nekoSprite.transform.position.x + nekoMoveSpeed;
                nekoNextPosition.y = nekoSprite.transform.position.y;
                nekoNextLocalScale.x = -1;
                nekoMotion.transform.localScale = nekoNextLocalScale;
                break;
            case 7:
                // 左上方向
                nekoNextPosition.x = nekoSprite.transform.position.x - nekoMoveSpeed * 0.7f;
                nekoNextPosition.y = nekoSprite.transform.position.y + nekoMoveSpeed * 0.7f;
                nekoNextLocalScale.x = 1;
                nekoMotion.transform.localScale = nekoNextLocalScale;
                break;
            case 8:
                // 上方向
                nekoNextPosition.x = nekoSprite.transform.position.x;
                nekoNextPosition.y = nekoSprite.transform.position.y + nekoMoveSpeed;
                nekoNextLocalScale.x = 1;
                nekoMotion.transform.localScale = nekoNextLocalScale;
                break;
            case 9:
                // 右上方向
                nekoNextPosition.x = nekoSprite.transform.position.x + nekoMoveSpeed * 0.7f;
                nekoNextPosition.y = nekoSprite.transform.position.y + nekoMoveSpeed * 0.7f;
                nekoNextLocalScale.x = -1;
                nekoMotion.transform.localScale = nekoNextLocalScale;
                break;
        }

        nekoSprite.transform.position = nekoNextPosition;
    }


    // ネコの落下
    private void nekoFall()
    {
        // The counter is incremented before the step, so the first step already includes one unit
        // of gravity: 2.5 + 0.8 = 3.3.
        nekoFallCounter += 1;

        nekoNextPosition.x = nekoSprite.transform.position.x;
        nekoNextPosition.y = nekoSprite.transform.position.y - nekoFallSpeed - nekoFallGravity * nekoFallCounter;

        nekoSprite.transform.position = nekoNextPosition;

        // The cat lands once it is below 60 × zoom, the top of the walking area, and may end up to
        // one step below that line. Landing clears the fall and pinch state and replays the
        // current idle motion.
        if (nekoNextPosition.y < 60f * MainManager.Instance.screenZoomScaleWidth)
        {
            fallNowFlag = false;
            MainManager.Instance.nekoAnimationAijyouFlag = false;
            MainManager.Instance.nekoAijyouMotionName = "None";
            nekoMotion.GetComponent<Animator>().Play(MainManager.Instance.nekoMotionName);
        }
    }


    // 愛情ポイント追加
    private void addAijyouPoint()
    {
        // Adds 10 and caps at 100, and reaching 100 turns fever on. For example, 95 becomes 105
        // and is clamped to 100, and from 0 it takes ten gains.
        MainManager.Instance.aijyou += 10;

        // フィーバー中の処理
        if (MainManager.Instance.aijyou >= 100)
        {
            // 愛情が100最大値におさめる
            MainManager.Instance.aijyou = 100;
            MainManager.Instance.fever = true;

            feverHeart.SetActive(true);
        }

        // ネコから愛情の印がハートが飛んでいく
        float x = nekoSprite.transform.position.x;
        float y = nekoSprite.transform.position.y;
        float z = nekoSprite.transform.position.z;
        aijyouHeartSprite.transform.position = new Vector3(x, y, z);
        // The heart starts at 0.2 × zoom and grows to 0.5 × zoom in 0.3 s through the ScaleTo
        // tween below.
        aijyouHeartSprite.transform.localScale = new Vector3(0.2f * MainManager.Instance.screenZoomScaleWidth, 0.2f * MainManager.Instance.screenZoomScaleWidth, 0.2f * MainManager.Instance.screenZoomScaleWidth);
        // The colour is reset to opaque white because the previous fade left the heart's alpha at
        // 0.
        aijyouHeartSprite.renderer.material.color = Color.white;
        aijyouHeartSprite.SetActive(true);

        // The heart rises 100 × zoom in one second. The fade starts after 0.5 s and lasts 0.5 s,
        // so it ends with the rise. On completion iTween calls the method named in oncomplete on
        // this gameObject.
        iTween.MoveTo(
            aijyouHeartSprite,
            iTween.Hash(
                "y", y + 100 * MainManager.Instance.screenZoomScaleWidth,
                "time", 1f,
                "easetype", iTween.EaseType.easeOutSine
                )
            );
        iTween.ScaleTo(
            aijyouHeartSprite,
            iTween.Hash(
                "x", 0.5f * MainManager.Instance.screenZoomScaleWidth,
                "y", 0.5f * MainManager.Instance.screenZoomScaleWidth,
                "time", 0.3f,
                "easetype", iTween.EaseType.easeOutSine
                )
            );
        iTween.ColorTo(
            aijyouHeartSprite,
            iTween.Hash(
                "a", 0f,
                "delay", 0.5f,
                "time", 0.5f,
                "easetype", iTween.EaseType.easeOutSine,
                "oncomplete", "onCompleteAddAijyouPointHandler",
                "oncompletetarget", this.gameObject
                )
            );
    }

    private void onCompleteAddAijyouPointHandler()
    {
        // Hides the faded heart so it stays invisible until the next gain sets it up again.
        aijyouHeartSprite.SetActive(false);
    }
}
