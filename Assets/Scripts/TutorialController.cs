/*
 * Dismisses a tutorial overlay on the first finished tap, records in PlayerPrefs which tutorial
 * was seen for the current battle or room mode, hides the object and unpauses those two modes.
 */
using UnityEngine;

public class TutorialController : MonoBehaviour {
	private bool touchFlag;
	private bool nextFlag;
	private Touch touch;

	void Awake() {
	}

	// Use this for initialization
	void Start(){
		nextFlag=false;
	}

	// Update is called once per frame
	void Update(){
		if(nextFlag==false){
			touchFlag=false;

			if(Input.touchCount>0){
				touch=Input.GetTouch(0);
				if(touch.phase==TouchPhase.Ended){
					touchFlag=true;
				}
			}

			if(touchFlag==true){
				checkTouch();
			}
		}
	}

	void checkTouch(){
		// nextFlag stays true until the end of this method, so Update cannot call it twice.
		nextFlag=true;

		switch(MainManager.Instance.mode){
		case MainManager.GAMEMODE_BATTLE:
			PlayerPrefs.SetInt("WatchTutorialBattle",1);
			break;
		case MainManager.GAMEMODE_ROOM:
			PlayerPrefs.SetInt("WatchTutorialRoom",1);
			break;
		}

		gameObject.SetActive(false);

		if(MainManager.Instance.mode==MainManager.GAMEMODE_BATTLE || MainManager.Instance.mode==MainManager.GAMEMODE_ROOM){
			MainManager.Instance.pause=false;
		}

		nextFlag=false;
	}
}
