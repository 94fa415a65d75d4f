/*
 * Fades a texture overlay in two directions. Hiding starts the plane transparent and raises its
 * alpha to opaque, while opening starts it opaque and lowers it to transparent. Each direction
 * calls its stored completion callback once.
 */
using UnityEngine;

public class FadeInOutAnim : AbstractAnim {

	private bool startOpenAnim;
	private bool startHideAnim;
	public UITexture fadingPlane;
	public float fadeSpeed;

	public override void OnHideAnimStart(System.Action onHideAnimFinished)
	{
		base.OnHideAnimStart(onHideAnimFinished);
		Color c = fadingPlane.color;
		fadingPlane.color = new Color(c.r, c.g, c.b, 0);

		startHideAnim = true;
	}

	public override void OnOpenAnimStart(System.Action onOpenAnimFinished)
	{
		base.OnOpenAnimStart(onOpenAnimFinished);
		Color c = fadingPlane.color;
		fadingPlane.color = new Color(c.r, c.g, c.b, 1);

		startOpenAnim = true;
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(startHideAnim)
		{
			Color p = fadingPlane.color;
			float newAlpha = p.a + Time.deltaTime * fadeSpeed;
			// Snaps to 1 once alpha passes 0.95 so the fade ends. For example, fadeSpeed 2 at 60
			// fps adds about 0.033 per frame and finishes in roughly 29 frames.
			if(newAlpha > 0.95f)
			{
				newAlpha = 1;
				startHideAnim = false;
				onHideAnimFinished();
			}

			fadingPlane.color = new Color(p.r, p.g, p.b, newAlpha);
		}
		else if(startOpenAnim)
		{
			Color p = fadingPlane.color;
			float newAlpha = p.a - Time.deltaTime * fadeSpeed;
			if(newAlpha < 0.05f)
			{
				newAlpha = 0;
				startOpenAnim = false;
				onOpenAnimFinished();
			}
			
			fadingPlane.color = new Color(p.r, p.g,p.b, newAlpha);
		}
	}
}
