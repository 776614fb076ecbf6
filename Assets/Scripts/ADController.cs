/*
 * Rotates banner ads by weight. JSONGet fills its ADchange dictionary and calls StartAD. StartAD
 * reads the refresh and switch intervals, expands each ad's weight into a shuffled list of ad
 * indices and shows the first ad. Update then refetches the configuration every jsongettime
 * minutes and calls NextADchange every changetime seconds. NextADchange walks the shuffled list
 * and reshuffles it after every entry has been shown. Update does nothing until StartAD sets
 * ADSTART.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ADController : MonoBehaviour
{
	private bool ADSTART;												//AD用スタートフラグ
	private long jsongettime;											//Json情報取得間隔
	private long changetime;											//広告切り替え間隔
	private long nowjsongettime;										//次回Json情報更新時間
	private long nowchangetime;											//次回広告切り替え時間
	
	//乱数発生用
	private int seed;													//シード値
	private int nextadno;												//表示広告番号
	private string[] ADname;											//広告名
	private int[] ChangeADno;											//切り替え番号
		
	//iAd用IF
	private bool iAdBannerLoaded = false;	
	
	//class変数
	private Dictionary<string, object> ADpercent;						//広告名と％
	
	//i-mobileを使用する変数
	private const int IMOBILE_PUBLISHER_ID = 0;                     // パブリッシャーID
	private const int IMOBILE_MEDIA_ID_IOS = 0;				    		// メディアID
	private const int IMOBILE_MEDIA_ID_ANDROID = 0;				    		// メディアID
	
	private const int IMOBILE_SPOT_ID_IOS = 0;				        // スポットID
	private const int IMOBILE_SPOT_ID_ANDROID = 0;				        // スポットID

	private int imobileAdViewId;   // 生成した広告の管理ID

	//スタート
	public void StartAD()
	{
		//JSONから値を取り出す
		Dictionary<string, object> ADchange = GetComponent<JSONGet>().ADchange;
		// The unboxing casts need these values to be boxed longs. DateTime ticks are 100 ns, so
		// 10000*1000 ticks is one second, which makes jsongettime minutes and changetime seconds.
		jsongettime = (long)ADchange["jsongettime"];
		changetime = (long)ADchange["changetime"];
		
		//広告の名前と割合をDictionaryに格納
		ADpercent = ADchange["ADpercent"] as Dictionary<string, object>;
		
		//辞書に格納した広告名の配列名を設定
		ADname = new string[ADpercent.Count];
		int i = 0;
		// Keys and Values of one Dictionary enumerate in the same order, so index x built from
		// Values below names the same ad as ADname[x].
		foreach(string k in ADpercent.Keys)
		{
			ADname[i] = k;
			i++;
		}
		
		//広告の割合の最大値を求める
		i = 0;
		foreach(long v in ADpercent.Values)
		{
			i += (int)v;
		}
		
		//切り替える番号の数を決める
		ChangeADno = new int[i];
		
		//広告切り替え番号を広告割合分の数を格納する。
		i = 0;
		int x = 0;
		// Each ad index is written once per unit of its weight, so weights {a:3, b:1} give
		// [0,0,0,1]. A total weight of 0 leaves the array empty, and NextADchange then throws on
		// index 0.
		foreach(long v in ADpercent.Values)
		{
			for(long z = 0; z < v; z++)
			{
				ChangeADno[i] = x;
				i++;
			}
			x++;
		}
		
		//切り替える番号リストをシャッフルする
		Shuffle(ChangeADno);
		
		//imobile用広告を作成
		imobileAdViewId = iMobile.createIMobileAdView_Android( IMOBILE_MEDIA_ID_ANDROID, IMOBILE_SPOT_ID_ANDROID, 0, 590 );
		iMobile.hideIMobileAdView(imobileAdViewId);

		//次の情報取得時間を
		nowjsongettime = jsongettime * 10000 * 1000 * 60 + DateTime.Now.Ticks;
		
		//広告切替
		nowchangetime = changetime * 10000 * 1000 + DateTime.Now.Ticks;
		
		nextadno=0;
		NextADchange();
		
		ADSTART = true;
	}
		
	//シャッフルメソッド
	void Shuffle(int[] deck)
	{
        // Random.Range with int arguments excludes its upper bound, so randomIndex lies in [i,
        // Length-1], which shuffles the array in place.
        for (int i = 0; i < deck.Length; i++) {
			//i番目のカードの内容を一時退避しておきます。
			int temp = deck[i];
			//カードをどこのカードと交換するかランダムに決めます。
			int randomIndex = UnityEngine.Random.Range(i,deck.Length);
			//i番目のカードの内容に、randomIndex番目のカードの内容を代入します。
			deck[i] = deck[randomIndex];
			//randomIndex番目のカードの内容に、退避しておいたカードの内容を代入します。
			deck[randomIndex] = temp;
		}
	}

	void Update ()
	{
		if (ADSTART)
		{
			//一定時間で情報を取得する
			if (DateTime.Now.Ticks > nowjsongettime)
			{
				nowjsongettime = jsongettime * 10000 * 1000 * 60 + DateTime.Now.Ticks;
				// A successful fetch ends by calling StartAD again, which rebuilds the list and
				// restarts both timers.
				GetComponent<JSONGet>().JsonNetworkCheck();
			}
			
			//一定時間で広告を切り替える
			if (DateTime.Now.Ticks > nowchangetime)
			{
				nowchangetime = changetime * 10000 * 1000 + DateTime.Now.Ticks;
				NextADchange();
			}
		}
	}

	//広告切替メソッド
	void NextADchange()
	{
		//広告すべてを消す
		NendAdBanner.Instance.Hide();
		AdMobManager.instance.hide();
		iMobile.hideIMobileAdView(imobileAdViewId);

		//広告を切り替える
		switch(ADname[ChangeADno[nextadno]])
		{
		case "nend":
			Debug.Log("nend");
			break;
		case "admob":
			Debug.Log("admob");
			AdMobManager.instance.show();
			break;
		case "appbanknetwork":
			Debug.Log("appbanknetwork");
			NendAdBanner.Instance.Show();
			break;
		case "i-mobile":
			Debug.Log("i-mobile");
			iMobile.showIMobileAdView(imobileAdViewId);
			break;
		}
			
		nextadno++;
		
		// Reshuffling only after the whole list is used means each ad is shown exactly its
		// weight's count of times per pass.
		if(nextadno >= ChangeADno.Length)
		{
			Shuffle(ChangeADno);
			nextadno = 0;
		}
		
	}
}
