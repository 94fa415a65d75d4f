/*
 * Base for pop-up dialogs. It maps a clicked button's name to a ButtonType, passes that to one
 * registered handler, and removes this dialog's entry from PopUpManager's shared dictionary when
 * destroyed.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public abstract class PopUpBase : MonoBehaviour {
	
	protected PopUpType popup;

	public UILabel MessageText;
	public UILabel CaptionText;

	protected Action<ButtonType> PopUpHandler;

	public abstract void OnShow(object data = null);
	public abstract void OnHide();

	public virtual void Start()
	{

	}

	public void SetLabel(string info)
	{
		// Expects a child named Container that holds a ContentLabel with a UILabel; any other
		// hierarchy makes the lookup fail.
		gameObject.transform.FindChild("Container").FindChild("ContentLabel").GetComponent<UILabel>().text = info;
	}

	public void AddPopUpHandler (Action<ButtonType> handler)
	{
		PopUpHandler = handler;
	}
	
	public virtual void OnButtonClick(GameObject button)
	{
		Audiomanager.Audio.PlaySfx(SFX.Button_Click);
		
		// Button names other than the three listed fall through and report OK.
		var btnType = ButtonType.OK;
		
		switch (button.name)
		{
			case "BtnClose" :
			btnType = ButtonType.CLOSE;
			break;
			case "BtnCancel" :
			btnType = ButtonType.CANCEL;
			break;
			case "BtnOk" :
			btnType = ButtonType.OK;
			break;
		}
				
		if (PopUpHandler != null)
		{
			PopUpHandler(btnType);
			// Cleared after one call, so each AddPopUpHandler registration answers a single click.
			PopUpHandler = null;
		}
		
	}

	public virtual void OnDestroy()
	{
		// Removes the entry that holds this dialog, so a scene that loads again can register its own.
		foreach (KeyValuePair<PopUpType, PopUpManager.PopUpData> entry in PopUpManager.dPopup)
		{
			if (entry.Value.popUpBase == this)
			{
				PopUpManager.dPopup.Remove(entry.Key);
				break;
			}
		}
	}
}
