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
		nextFlag=true;

		switch(MainManager.Instance.mode){
		case 4://battle
			PlayerPrefs.SetInt("WatchTutorialBattle",1);
			break;
		case 3://room
			PlayerPrefs.SetInt("WatchTutorialRoom",1);
			break;
		}

		gameObject.SetActive(false);

		if(MainManager.Instance.mode==4 || MainManager.Instance.mode==3){
			MainManager.Instance.pause=false;
		}

		nextFlag=false;
	}
}
