/*
 * Scales a pooled particle effect to the screen, plays it on request and hides it once its
 * particles end.
 */
using UnityEngine;

public class Effect : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
    	Vector3 scale = transform.localScale;
		scale.x *= MainManager.Instance.screenZoomScaleWidth;
		scale.y *= MainManager.Instance.screenZoomScaleWidth;
    	transform.localScale = scale;
    }
	
	// Update is called once per frame
    void Update()
    {
		// IsAlive turns false once every particle has expired.
		if(gameObject.particleSystem.IsAlive() == false)
		{
			gameObject.renderer.enabled = false;
			gameObject.SetActive(false);
		}
	}
	
	public void playEffect()
	{
			gameObject.renderer.enabled = true;
			gameObject.SetActive(true);
			gameObject.particleSystem.Play();
	}
	
}
