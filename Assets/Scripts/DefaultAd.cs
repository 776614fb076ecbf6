/*
 * At startup, places this object horizontally centered on the screen's lower edge and scales the
 * background to the device width.
 */
using UnityEngine;

public class DefaultAd : MonoBehaviour
{
	public GameObject uiCamera;				//UIカメラ
	public GameObject bg;					//背景

	public GameObject Ninja;                // 忍び猫
	public GameObject Pharaoh;              // ファラオ猫
	public GameObject Noroi;                // 呪われ猫
	public GameObject Fujyoshi;

	//クリック操作用変数
	private bool touchFlag;					//タッチ用フラグ
	private bool mouseUpFlag;				//マウスアップ用フラグ
	private Touch touch;					//タッチ用変数
	private Vector3 screenSpace;					//スクリーン座標からワールド座標に変換するために使用する
	private Vector3 tapPoint;					//タッチ座標
	private Vector2 screenPoint;				//スクリーンポイント
	private Collider2D collition2d; 		//押した物体のcollider
	private RaycastHit2D hitObject;				//タッチした2D物体の情報
	private int layerNo;					//クリックしたレイヤーNo
	private int layerMask;					//クリック判定用レイヤーマスク

	void Awake()
	{
	}
	void Start ()
	{
		//バナーの中央に表示
		transform.position = new Vector3(0, -(Screen.height / 2), 0);
		
		//背景のズーム
		Vector3 tempScale = bg.transform.localScale;
		// Both axes use the width factor (Screen.width/640), which keeps the background's aspect
		// ratio; a 1080-pixel-wide screen gives 1.6875.
		tempScale.x *= MainManager.Instance.screenZoomScaleWidth;
		tempScale.y *= MainManager.Instance.screenZoomScaleWidth;
		bg.transform.localScale = tempScale;
	}
	void Update ()
	{
	}
}
