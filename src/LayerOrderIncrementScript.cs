/*
 * Keeps paired renderers and NGUI sprites one sorting step above target renderers, reapplying on
 * start and on each enable, in the editor as well.
 */
using UnityEngine;

[ExecuteInEditMode]
public class LayerOrderIncrementScript : MonoBehaviour {
	public Renderer[] targetSpriteRenderers;
	public Renderer[] renderers;
	public UISprite[] uiSprites;

	// Use this for initialization
	void Start () {
		Increment ();

	}

	private void Update () {
	}

	void OnEnable () {
		Increment ();
	}

	void Increment () {
		// Pairing is by index: an array whose length differs from the targets is skipped whole,
		// null pairs are skipped, e.g. target order 5 gives 6.
		if(targetSpriteRenderers.Length==renderers.Length) {
			for(int i=0;i<targetSpriteRenderers.Length;i++) {
				if(renderers[i]!=null && targetSpriteRenderers[i]!=null) {
					renderers[i].sortingOrder = targetSpriteRenderers[i].sortingOrder + 1;
				}
			}

		}
		if(targetSpriteRenderers.Length==uiSprites.Length) {
			for(int i=0;i<targetSpriteRenderers.Length;i++) {
				if(uiSprites[i]!=null && targetSpriteRenderers[i]!=null) {
					uiSprites[i].depth = targetSpriteRenderers[i].sortingOrder + 1;
				}
			}
		}
	}
}
