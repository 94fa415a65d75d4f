/*
 * On enable, copies an inspector-set value onto this object's Renderer sorting order or, without a
 * Renderer, its UIWidget depth; it can instead set the render queue of the renderer's material.
 */
using UnityEngine;

public class AdjustSpriteRenderOrder : MonoBehaviour {

	private Renderer spriteRenderer;
	private UIWidget uiSprite;
	public Material mat;

	public int sortingOrder;
	public int renderQueue;
	public bool adjustSortingOrder;
	public bool adjustRenderQueue;

	private void Awake () {
		spriteRenderer = GetComponent<Renderer> ();
		uiSprite = GetComponent<UIWidget> ();
		if(GetComponent<Renderer>()!=null)
		mat = GetComponent<Renderer>().material;
	}

	private void OnEnable () {
		// Sorting order wins: with both flags set, the render queue is left unchanged.
		if(adjustSortingOrder) {
			if(spriteRenderer!=null) {
				spriteRenderer.sortingOrder = sortingOrder;
			}
			else if(uiSprite!=null) {
				uiSprite.depth = sortingOrder;
			}
		}
		else if(adjustRenderQueue) {
			if(mat!=null) {
				mat.renderQueue = renderQueue;
			}
		}
	}
}
