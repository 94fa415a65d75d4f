/*
 * Slides a set of TranslateGO objects between two local positions and fades a sprite overlay.
 * Opening places the translators at their start positions with the overlay opaque, fades toward
 * fadeTarget, and then moves them to their end positions. Hiding moves them back first and then
 * fades the overlay to 0. Completion callbacks fire only after every translator's Translate
 * callback has been counted.
 */
using UnityEngine;
using System;

[Serializable]
public class Translator
{
	public TranslateGO translator;
	public Vector3 initialPos;
	public Vector3 finalPos;
}

public class SlidingAnim : AbstractAnim {

	private bool startOpenAnim;
	private bool startHideAnim;
	public UIBasicSprite fadingPlane;
	public float fadeSpeed;
	public float fadeTarget;
	public Translator[] translators;

	public override void OnHideAnimStart(System.Action onHideAnimFinished)
	{
		base.OnHideAnimStart(onHideAnimFinished);

		int translatorCount = 0;

		if(translators.Length > 0)
		{
			foreach(var t in translators)
			{
				t.translator.transform.localPosition = t.finalPos;
				t.translator.Translate(t.initialPos, 5, 0.05f, (data1) =>
					{
						translatorCount++;
						if(translatorCount == translators.Length)
						{
							if(fadingPlane != null)
								fadingPlane.gameObject.SetActive(true);
							startHideAnim = true;
						}
					}
				);
			}
		}
		else 
		{
			if(fadingPlane != null)
				fadingPlane.gameObject.SetActive(true);
			startHideAnim = true;
		}
	}
	
	public override void OnOpenAnimStart(System.Action onOpenAnimFinished)
	{
		base.OnOpenAnimStart(onOpenAnimFinished);
		// Clears a hide still in progress, so Update runs the open branch, which it checks second.
		startHideAnim = false;

		if(fadingPlane != null)
		{
			Color c = fadingPlane.color;
			fadingPlane.color = new Color(c.r, c.g, c.b, 1);
		}
		startOpenAnim = true;

		foreach(var t in translators)
		{
			t.translator.transform.localPosition = t.initialPos;
		}
	}

	// Use this for initialization
	void Start () {
		// Zero counts as unset, so fadeTarget defaults to fully opaque.
		if(fadeTarget == 0) fadeTarget = 1;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(startHideAnim)
		{
			float newAlpha = 0;
			Color p = Color.black;

			if(fadingPlane != null)
			{
				p = fadingPlane.color;
				newAlpha = p.a - Time.deltaTime * fadeSpeed;
			}

			// Without a fading plane newAlpha stays 0, so the hide finishes on the first frame.
			if(newAlpha < 0.05f)
			{
				newAlpha = 0;
				startHideAnim = false;
				onHideAnimFinished();
			}

			if(fadingPlane != null)
				fadingPlane.color = new Color(p.r, p.g,p.b, newAlpha);
		}
		else if(startOpenAnim)
		{
			float newAlpha = 1;
			Color p = Color.black;
			if(fadingPlane != null)
			{
				p = fadingPlane.color;
				newAlpha = p.a + Time.deltaTime * fadeSpeed;
			}

			// Alpha starts at 1, so with fadeTarget 1 the first frame gives 1 plus a step, which
			// is above 0.95. The fade ends at once and control moves straight to the translators.
			if(newAlpha > fadeTarget - 0.05f)
			{
				newAlpha = fadeTarget;
				startOpenAnim = false;

				// Counts Translate callbacks; onOpenAnimFinished fires when the count equals the
				// array length, which is after the last translator arrives.
				int translatorCount = 0;
				
				if(translators.Length > 0)
				{
					foreach(var t in translators)
					{
						t.translator.transform.localPosition = t.initialPos;
						t.translator.Translate(t.finalPos, 5, 0.05f, (data) =>
						                       {
													translatorCount++;
													if(translatorCount == translators.Length)
													{
														onOpenAnimFinished();
													}
												}
						                       );
					}
				}
				else 
				{
					onOpenAnimFinished();
				}
			}
				
			if(fadingPlane != null)
				fadingPlane.color = new Color(p.r, p.g, p.b, newAlpha);
		}
	}
}
