/*
 * Fetches the ad rotation configuration over HTTP, keeps its androidADchange object in ADchange
 * and hands off to the ADController on the same GameObject. The GameObject survives scene loads. A
 * fetch starts on Awake and whenever JsonNetworkCheck is called while the network is reachable.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using MiniJSON;

public class JSONGet : MonoBehaviour
{
	//外部参照用
	public Dictionary<string, object> ADchange;
	
	//API番号用
	private int apiVersion = 1;

	//初期動作
	void Awake()
	{
		DontDestroyOnLoad(gameObject);
		
		JsonNetworkCheck();
	}

	public void JsonNetworkCheck()
	{
		//ネット接続状況チェック
		if (Application.internetReachability == NetworkReachability.NotReachable)
		{
			Debug.Log("接続されていない");
		}
		else
		{
			StartCoroutine("GetJSON");
		}

	}

	//Json情報を取得
	IEnumerator GetJSON ()
	{
		//現在のUnix時間を求める
		int unixtime = (int)(DateTime.Now - new DateTime(1970, 1, 1)).TotalSeconds;
		
		//Json情報を取得
		WWW www = new WWW("http://adconfig.example/ADchange/Neco/?v=" + apiVersion + "&u=" + unixtime);
		yield return www;

		// エラーチェック
		if (!string.IsNullOrEmpty(www.error)) {
			Debug.LogError(string.Format("Fail Whale!\n{0}", www.error));
			// On a request error ADchange keeps its previous value and StartAD is not called.
			yield break;
		}

		// 取得完了
		string json = www.text;
		Dictionary<string, object> alllist = Json.Deserialize(json) as Dictionary<string, object>;
		// A response that is not a JSON object, or that lacks this key, throws here before StartAD
		// is reached.
		ADchange = alllist["androidADchange"] as Dictionary<string, object>;
		GetComponent<ADController>().StartAD();
	}
}
