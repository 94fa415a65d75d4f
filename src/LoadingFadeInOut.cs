/*
 * Fades a texture overlay in the reverse direction of a plain fade. Opening raises alpha from 0 to
 * 1, while hiding waits one second, snaps alpha to 1 and then lowers it to 0. Update drives both
 * fades each frame and calls the stored callback when one of them finishes.
 */
using UnityEngine;
using System.Collections;

public class LoadingFadeInOut : AbstractAnim {
	
	private bool startOpenAnim;
	private bool startHideAnim;
	public UITexture fadingPlane;
	public float fadeInSpeed;
	
	public override void OnHideAnimStart(System.Action onHideAnimFinished)
	{
		base.OnHideAnimStart(onHideAnimFinished);
		// The coroutine is started by name, so this string must match the StartHideAnim method
		// name.
		StartCoroutine("StartHideAnim");
	}
	
	public override void OnOpenAnimStart(System.Action onOpenAnimFinished)
	{
		base.OnOpenAnimStart(onOpenAnimFinished);
		Color c = fadingPlane.color;
		fadingPlane.color = new Color(c.r, c.g, c.b, 0);
		startOpenAnim = true;
	}

	IEnumerator StartHideAnim()
	{
		yield return new WaitForSeconds(1f);
		Color c = fadingPlane.color;
		fadingPlane.color = new Color(c.r, c.g, c.b, 1);
		startHideAnim = true;
	}
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		// The open fade is checked first, so if both flags are set the hide fade waits until the
		// open fade has finished.
		if(startOpenAnim)
		{
			Color p = fadingPlane.color;
			float newAlpha = p.a + Time.deltaTime * fadeInSpeed;
			if(newAlpha > 0.95f)
			{
				newAlpha = 1;
				startOpenAnim = false;
				onOpenAnimFinished();
			}
			
			fadingPlane.color = new Color(p.r, p.g, p.b, newAlpha);
		}
		
		else if(startHideAnim)
		{
			Color p = fadingPlane.color;
			float newAlpha = p.a - Time.deltaTime * fadeInSpeed;
			if(newAlpha < 0.05f)
			{
				newAlpha = 0;
				startHideAnim = false;
				onHideAnimFinished();
			}
			
			fadingPlane.color = new Color(p.r, p.g,p.b, newAlpha);
		}
	}
}
