/*
 * A generic base that lets each subclass reach one instance through Instance, found lazily with
 * FindObjectOfType and cached. CheckInstance destroys the component on any other copy.
 */
using UnityEngine;

public class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour {
	//他のクラスから参照できるインスタンス
	//どのクラスからも参照できるからシングルトン
	private static T instance;

	//プロパティ
	//クラスに束縛されず取得出来る。
	public static T Instance {
		get{
			if(instance == null){
				//nullチェック
				instance = (T)FindObjectOfType(typeof(T));
				
				//取得できなかった場合
				if(instance == null){
					Debug.LogError(typeof(T)+"is nothing");
				}
			}
			
			return instance;
		}
	}
	
	//インスタンスのチェック
	public bool CheckInstance() {
		//自分がインスタンスならtrueを返す
		if(this == Instance) {
			return true;
		}
		
		//自分がインスタンスでなければコンポーネントを削除
		Destroy (this);
		return false;
	}
}
