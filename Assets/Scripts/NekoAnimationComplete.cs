/*
 * Ends a special motion: for three motion names it restores the saved horizontal scale, then
 * resets MainManager's motion state and replays the regular motion on the Animator.
 */
using UnityEngine;

public class NekoAnimationComplete : MonoBehaviour {
	private Vector3 saveLocalScale;

	// Use this for initialization
	void Start () {
		saveLocalScale = new Vector3();
		// Y and z stay 1, so only x changes when the scale is restored from MainManager.
		saveLocalScale.y = 1.0f;
		saveLocalScale.z = 1.0f;
	}
	
	// Update is called once per frame
	void Update () {
	
	}


	void transitionComplete(){
		if (MainManager.Instance.nekoAijyouMotionName == "CSE" ||
		    MainManager.Instance.nekoAijyouMotionName == "Bipedal"||
		    MainManager.Instance.nekoAijyouMotionName == "Thief") {
			saveLocalScale.x = MainManager.Instance.nekoSaveScaleX;
			this.gameObject.transform.localScale = saveLocalScale;

		}


		MainManager.Instance.nekoAnimationAijyouFlag = false;
		MainManager.Instance.nekoAijyouMotionName = "None";
		this.gameObject.GetComponent<Animator>().Play(MainManager.Instance.nekoMotionName);

	}

}
