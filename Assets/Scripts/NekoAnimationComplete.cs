using UnityEngine;

public class NekoAnimationComplete : MonoBehaviour {
	private Vector3 saveLocalScale;

	// Use this for initialization
	void Start () {
		saveLocalScale = new Vector3();
		saveLocalScale.y = 1.0f;
		saveLocalScale.z = 1.0f;
	}
	
	// Update is called once per frame
	void Update () {
	
	}


	void transitionComplete(){
		if (SingletonMonoBehaviour<MainManager>.Instance.nekoAijyouMotionName == "CSE" ||
		    SingletonMonoBehaviour<MainManager>.Instance.nekoAijyouMotionName == "Bipedal"||
		    SingletonMonoBehaviour<MainManager>.Instance.nekoAijyouMotionName == "Thief") {
			saveLocalScale.x = SingletonMonoBehaviour<MainManager>.Instance.nekoSaveScaleX;
			this.gameObject.transform.localScale = saveLocalScale;

		}


		SingletonMonoBehaviour<MainManager>.Instance.nekoAnimationAijyouFlag = false;
		SingletonMonoBehaviour<MainManager>.Instance.nekoAijyouMotionName = "None";
		this.gameObject.GetComponent<Animator>().Play(SingletonMonoBehaviour<MainManager>.Instance.nekoMotionName);

	}

}
