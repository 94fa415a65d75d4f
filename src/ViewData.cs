/*
 * Registers each instance in a static map from GameObject name to its main UI component, picked in
 * a fixed order, so other code can look up views by name; the entry is removed on destroy.
 */
using UnityEngine;
using System.Collections.Generic;


	public class ViewData :  MonoBehaviour {

		public static Dictionary<string, object> viewRef;

		static ViewData() {
			viewRef = new Dictionary<string, object>();
		}

		public virtual void Awake () {
			// Add throws if two objects with this component share a name; Awake is virtual so
			// subclasses can extend it.
			viewRef.Add(gameObject.name,GetReference(gameObject));
		}

		protected object GetReference(GameObject go) {
			// Order: label, sprite, texture, progress bar, slider, sprite renderer, then position,
			// alpha and scale tweens; the first one found is stored.
			UILabel label  = go.GetComponent<UILabel>();

			if(label!=null){
				
				return label;
			}

			UISprite sprite = go.GetComponent<UISprite>();
			if(sprite!=null){
				return sprite;

			}

			UITexture texture = go.GetComponent<UITexture>();
			if(texture !=null){
				return texture;

			}

			UIProgressBar progressBar = go.GetComponent<UIProgressBar>();
			if(progressBar !=null){
				
				return progressBar;
				
			}

			UISlider uiSlider = go.GetComponent<UISlider>(); 
			if(uiSlider!=null){
				return uiSlider;
			}

			SpriteRenderer spRend = go.GetComponent<SpriteRenderer>();
			if(spRend !=null){
				
				return spRend;
				
			}

			TweenPosition tweenPosition = go.GetComponent<TweenPosition>();
			if(tweenPosition!=null){
				return tweenPosition;
			}

			TweenAlpha tweenAlpha = go.GetComponent<TweenAlpha>();
			if(tweenAlpha!=null){
				return tweenAlpha;
			}

			TweenScale tweenScale = go.GetComponent<TweenScale>();
			if(tweenScale!=null){
				return tweenScale;
			}

			// With none of these, the ViewData itself is stored.
			return this;
		}

		void OnDestroy () {
			// Removal is by name, dropping whichever entry holds it.
			viewRef.Remove(gameObject.name);
		}
	}
