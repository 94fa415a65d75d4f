/*
 * Registers dialogs from an inspector list into a static dictionary keyed by pop-up type, then
 * shows and hides them while a static list tracks the open ones in the order they were shown.
 * Showing activates the dialog, calls OnShow, and can run its open animation before the callback.
 * Hiding can run the hide animation first and deactivates the dialog only in that animation's
 * completion. Escape closes the most recently shown dialog unless a loading indicator is active or
 * that dialog is in an excluded set.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// Need to have all the pop ups that were queried listed in here with their corresponding animations
/// </summary>

public class PopUpManager : MonoBehaviour {
	
	[System.Serializable]
	public struct PopUpData
	{
		public PopUpType popUpType;
		public PopUpBase popUpBase;
		public AbstractAnim anim;
	}

	/// <summary>
	/// Static, so shared across instances and scenes; Awake sets each PopUpType, so a scene that
	/// loads again replaces the entries its earlier dialogs left.
	/// </summary>
	public static Dictionary<PopUpType, PopUpData> dPopup = new Dictionary<PopUpType, PopUpData>(); 

	public static PopUpType CurrentPopUp;

	public static List<PopUpType> CurrentOverlayedPopUps = new List<PopUpType>();

	public PopUpData[] popUpList;

	public GameObject loadingPopCircle;
	public GameObject loadingPopText;

	private bool tempCheck;

	void Awake()
	{
		for(int i = 0; i < popUpList.Length; i++)
		{
			PopUpData data = popUpList[i];
			// Takes the animation from the dialog's own object, so a dialog without an
			// AbstractAnim component gets null and shows or hides without animation.
			data.anim = data.popUpBase.GetComponent<AbstractAnim>();
			dPopup[data.popUpType] = data;
		}
	}

	void Update()
	{
		// True only when both loading objects are inactive, so Escape is ignored while either
		// loading indicator is showing.
		bool loadingShowing = !loadingPopText.activeInHierarchy && !loadingPopCircle.activeInHierarchy;
		if(loadingShowing && Input.GetKeyDown("escape") && CurrentOverlayedPopUps.Count > 0)
		{
			PopUpType popup = CurrentOverlayedPopUps[CurrentOverlayedPopUps.Count - 1];
			if(popup != PopUpType.QuitMenuDialog && popup != PopUpType.QuitTableDialog
			&& popup != PopUpType.SomethingWentWrongDialog && popup != PopUpType.LoginDialog
			&& popup != PopUpType.MultipleLogin) // ignore quit, something went wrong and login dialogs
				HideOverlayedPopUp(popup, true);
		}
	}

	public static PopUpBase ShowOverlayedPopUp(PopUpType popup, bool playAnim = true, System.Action callBack = null, object param = null)
	{
		// A dialog already in the list is not shown again, but the call still returns its
		// instance.
		if(popup != PopUpType.CLEAR_ALL && !CurrentOverlayedPopUps.Contains(popup))
		{
			CurrentOverlayedPopUps.Add(popup);
			dPopup[popup].popUpBase.gameObject.SetActive(true);
			dPopup[popup].popUpBase.OnShow(param);
			if(dPopup[popup].anim != null && playAnim)
			{
				dPopup[popup].anim.OnOpenAnimStart(
					() =>
					{
						if(callBack!=null)
							callBack();
					}
				);
			}
			else 
			{
				if(callBack != null)
					callBack();
			}
		}
		
		if(popup == PopUpType.CLEAR_ALL)
		{
			HideAllPopUps();
		}
		
		return dPopup[popup].popUpBase;
	}

	public static void HideOverlayedPopUp(PopUpType popup, bool playAnim = true, System.Action callBack = null)
	{
		if(popup != PopUpType.CLEAR_ALL && CurrentOverlayedPopUps.Contains(popup))
		{
			if(dPopup[popup].anim != null && playAnim)
			{
				dPopup[popup].anim.OnHideAnimStart(
					() =>
					{
						HideCurrentPopUp(popup);
						if(callBack!=null)
							callBack();
					}
				);
			}
			else 
			{
				HideCurrentPopUp(popup);
				
				if(callBack != null)
					callBack();
			}
		}
	}
	
	private static void HideCurrentPopUp(PopUpType popup)
	{
		CurrentOverlayedPopUps.Remove(popup);
		dPopup[popup].popUpBase.OnHide();
		dPopup[popup].popUpBase.gameObject.SetActive(false);
	}
	
	public static void HideAllPopUps()
	{
		foreach(var p in CurrentOverlayedPopUps)
		{
			if(dPopup.ContainsKey(p))
			{
				// Hide animations start with an empty callback, and the dialog is deactivated
				// right below without waiting for them.
				if(dPopup[p].anim)
				{
					dPopup[p].anim.OnHideAnimStart(()=>{});
				}

				dPopup[p].popUpBase.OnHide();
				dPopup[p].popUpBase.gameObject.SetActive(false);
			}
		}
		// Cleared after the loop, because removing items inside the foreach would throw.
		CurrentOverlayedPopUps.Clear();
	}
}
