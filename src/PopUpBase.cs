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
		// Expects a child path Container/ContentLabel holding a UILabel.
		gameObject.transform.FindChild("Container").FindChild("ContentLabel").GetComponent<UILabel>().text = info;
	}

	/// <summary>
	/// Replaces any earlier handler; only one is kept.
	/// </summary>
	public void AddPopUpHandler (Action<ButtonType> handler)
	{
		PopUpHandler = handler;
	}
	
	public virtual void OnButtonClick(GameObject button)
	{
		Audiomanager.Audio.PlaySfx(SFX.Button_Click);
		
		var btnType = ButtonType.OK;
		
		// Unknown button names fall back to OK.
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
			// The handler runs once per registration; a second click does nothing until re-added.
			PopUpHandler = null;
		}
		
	}

	public virtual void OnDestroy()
	{
		// Removes by popup, which this class never sets, so it is the field's default unless a
		// subclass assigns it.
		PopUpManager.dPopup.Remove(popup);
	}
}
