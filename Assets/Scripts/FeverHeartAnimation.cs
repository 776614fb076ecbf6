using UnityEngine;

public class FeverHeartAnimation : MonoBehaviour
{	
	// Use this for initialization
	void Start ()
	{
		iTween.ScaleTo(gameObject, iTween.Hash("x", 0.6 * MainManager.Instance.screenZoomScaleWidth, "y", 0.6 * MainManager.Instance.screenZoomScaleWidth, "time", 1f, "easetype", iTween.EaseType.easeOutSine, "looptype", iTween.LoopType.loop));	
	}

	// Update is called once per frame
	void Update ()
	{
	}
}
