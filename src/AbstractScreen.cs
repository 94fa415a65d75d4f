/*
 * Base for screens that receive view and model event handlers, play the click sound on button
 * presses, and remove their own entry from ScreenManager's shared screens dictionary when
 * destroyed.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class AbstractScreen : MonoBehaviour {

	protected ScreenEnum screen;
	public IViewEventHandler viewEventHandler;
	public IModelEventHandler modelEventHandler;

	public abstract void OnShow(object optionalData = null);
	public abstract void OnHide();

	public void SetEventHandlers(IViewEventHandler viewEventHandler, IModelEventHandler modelEventHandler)
	{
		this.viewEventHandler = viewEventHandler;
		this.modelEventHandler = modelEventHandler;
	}

	public virtual void OnButtonClickEvent(GameObject param)
	{
		Audiomanager.Audio.PlaySfx(SFX.Button_Click);
	}

	/// <summary>
	/// Removes this screen's entry from the shared ScreenManager list on destroy.
	/// </summary>
	public virtual void OnDestroy()
	{
		foreach (KeyValuePair<ScreenEnum, ScreenData> entry in ScreenManager.screens)
		{
			if (entry.Value.ascreen == this)
			{
				ScreenManager.screens.Remove(entry.Key);
				// Stops enumerating right after the removal, because changing the dictionary
				// inside the foreach would make the next iteration throw.
				break;
			}
		}
	}
}
