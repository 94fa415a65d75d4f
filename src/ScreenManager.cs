/*
 * Keeps one full-screen UI panel shown at a time and handles the back key. Awake registers each
 * configured screen by its enum in a static map shared across instances. The static ShowScreen
 * hides the current screen, after its hide animation when there is one, then shows the requested
 * screen and runs an optional callback once it is fully shown. currentScreen and screenState are
 * static and track which screen is up and whether it has finished opening.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class ScreenManager : MonoBehaviour {

	public ScreenData[] screenList;
	/// <summary>
	/// Shared across all ScreenManager instances; Awake sets each ScreenEnum, so a scene that loads
	/// again replaces the entries its earlier screens left.
	/// </summary>
	public static Dictionary<ScreenEnum , ScreenData> screens = new Dictionary<ScreenEnum, ScreenData>();
	public static ScreenEnum currentScreen;
	public static ScreenState screenState;
	public GameObject loadingPopCircle;
	public GameObject loadingPopText;

	void Awake(){
		// A scene that loads again starts with none of its screens shown.
		currentScreen = ScreenEnum.None;
		for(int i=0 ; i < screenList.Length ; i++){

			ScreenData screenData = screenList[i];
			// Screens without an AbstractAnim are switched instantly.
			screenData.anim = screenData.ascreen.GetComponent<AbstractAnim>();
			screens[screenData.screenEnum] = screenData;

			// Screens already active in the scene go through ShowScreen so currentScreen and
			// screenState match what the scene starts with.
			if(screenData.ascreen.gameObject.activeSelf)
				ShowScreen(screenData.screenEnum);
		}

	}

	void Update(){

		// Escape is ignored while either loading indicator is up or any overlay popup is open.
		bool isLoadingPopUpNotActive = !loadingPopText.activeInHierarchy && !loadingPopCircle.activeInHierarchy;

		// Back from gameplay asks to quit the table, from the room list returns to login, and from
		// login asks to quit.
		if (isLoadingPopUpNotActive && Input.GetKeyDown(KeyCode.Escape) && PopUpManager.CurrentOverlayedPopUps.Count == 0) {
			if (ScreenManager.currentScreen == ScreenEnum.GamePlayScreen) {
				PopUpManager.ShowOverlayedPopUp (PopUpType.QuitTableDialog);
			} else if (ScreenManager.currentScreen == ScreenEnum.RoomScreen) {
				ScreenManager.ShowScreen (ScreenEnum.LoginScreen);
			} else if (ScreenManager.currentScreen == ScreenEnum.LoginScreen) {
				PopUpManager.ShowOverlayedPopUp (PopUpType.QuitMenuDialog);
			}
		}
	}

	public static AbstractScreen ShowScreen(ScreenEnum screen , object optionalData = null,Action callBack = null , bool showAnim = true){
		// Indexing throws KeyNotFoundException for a screen no Awake registered.
		AbstractScreen targetScreen = screens [screen].ascreen;
		AbstractScreen newScreen = EnableNewScreen(screen , optionalData , callBack , showAnim);
		return targetScreen;
	}

	private static AbstractScreen EnableNewScreen(ScreenEnum screen , object optionalData , Action callBack , bool showAnim){
		
		if (currentScreen != ScreenEnum.None) {
			// With an animation, hiding and showing wait until the hide animation finishes, so the
			// switch completes after this method returns.
			if(screens[currentScreen].anim != null && showAnim){
				screens[currentScreen].anim.OnHideAnimStart(delegate {
					HideCurrentScreen();
					ShowNextScreen(screen , optionalData , callBack , showAnim);
				});
			} else {
				HideCurrentScreen();
				ShowNextScreen(screen , optionalData , callBack , showAnim);
			}
		} else {
			ShowNextScreen(screen , optionalData , callBack , showAnim);
		}

		return screens[currentScreen].ascreen;
	}

	private static void HideCurrentScreen(){
		screens[currentScreen].ascreen.OnHide();
		// Runs before currentScreen changes, since EnableScreenObjects acts on whatever
		// currentScreen names.
		EnableScreenObjects(false);
		screenState = ScreenState.HIDDEN;
	}

	private static void ShowNextScreen(ScreenEnum screen , object optionalData , Action callBack , bool showAnim){
		// Set first so the activation and OnShow below reach the new screen.
		currentScreen = screen;
		EnableScreenObjects(true);
		screens[currentScreen].ascreen.OnShow(optionalData);
		// screenState becomes SHOWN only when the open animation finishes.
		if(screens[currentScreen].anim != null && showAnim){
			screens[currentScreen].anim.OnOpenAnimStart(delegate {
				screenState = ScreenState.SHOWN;
				// The callback runs only after the open animation.
				if(callBack != null){
					callBack();
				}
			});
		} else {
			screenState = ScreenState.SHOWN;
			if(callBack != null){
				callBack();
			}
		}
	}

	private static void EnableScreenObjects(bool flag){
		screens[currentScreen].ascreen.gameObject.SetActive(flag);
	}
}
