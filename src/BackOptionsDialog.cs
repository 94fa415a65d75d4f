/*
 * In-game back menu for returning to the room list, leaving the table, standing up or closing. On
 * show, it greys out and disables the stand-up button when the player has no seat. It listens to
 * TeenPattiEvents.OnLeave only while visible. That way, the loading view turned on by a leave or
 * stand-up request is hidden once this player's leave is reported.
 */
using UnityEngine;

public class BackOptionsDialog : PopUpBase {
	public GameObject loadingGo;
	public GameObject standUpBbtn;

	public override void OnShow (object data=null)
	{
		if (TeenPattiFactory.game.mySittedPlayer == null) {
						standUpBbtn.GetComponent<BoxCollider> ().enabled = false;
						standUpBbtn.transform.FindChild ("Base").GetComponent<UISprite> ().color = new Color (0.3f, 0.3f, 0.3f);
				} else {
						standUpBbtn.GetComponent<BoxCollider> ().enabled = true;
						standUpBbtn.transform.FindChild ("Base").GetComponent<UISprite> ().color = new Color (1f, 1f, 1f);
				}
		TeenPattiEvents.OnLeave += OnLeaveHandler;
	}

	public override void OnHide ()
	{
		TeenPattiEvents.OnLeave -= OnLeaveHandler;
	}

	public override void OnButtonClick (GameObject button)
	{
		base.OnButtonClick (button);
		switch (button.name) {
			case "BackToRoomBtn":
				PopUpManager.HideOverlayedPopUp (PopUpType.BackOptionsDialog);
                // endTime is stamped before FlurryLogTimePlaying, which measures the time from
                // startTime up to it.
                AnalyticsManager.Instance.endTime = System.DateTime.Now;
                AnalyticsManager.Instance.FlurryLogTimePlaying(TeenPattiFactory.game.roomObj.roomName);
			ScreenManager.ShowScreen (ScreenEnum.RoomScreen);


			
			
			//adding for sngle userjoin issue back button
			if(TeenPattiFactory.game.mySittedPlayer == null)
			{
				// The dropped games stop listening, or a table joined again hears each broadcast twice.
				foreach (TeenPattiGamePlay gameData in TeenPattiFactory.GameDataMap.Values)
				{
					gameData.DeRegisterBroadCasts();
				}
				// Clearing after deregistering leaves an empty map for the next join.
				TeenPattiFactory.GameDataMap.Clear ();
			}

			break;
		case "ExitTableBtn":
			loadingGo.SetActive(true);

            AnalyticsManager.Instance.endTime = System.DateTime.Now;
            AnalyticsManager.Instance.FlurryLogTimePlaying("TimeSpentInRoom");

			// For a seated player, the winner animation coroutine is stopped and the pot container
			// destroyed before the leave request goes out.
			if(TeenPattiFactory.game.mySittedPlayer!=null)
			{
				if (GamePlayScreen.Instance.winnerAnimation != null) {
					GamePlayScreen.Instance.StopCoroutine(GamePlayScreen.Instance.winnerAnimation);
				}
				
				GamePlayScreen.Instance.DestroyInstantiatedPotContainer();
			}
			TeenPattiFactory.game.LeaveRequest ();
			PopUpManager.HideOverlayedPopUp (PopUpType.BackOptionsDialog);
			break;
		case "StandUpBbtn":
			if(TeenPattiFactory.game.mySittedPlayer!=null)
			{
				if (GamePlayScreen.Instance.winnerAnimation != null) {
					GamePlayScreen.Instance.StopCoroutine(GamePlayScreen.Instance.winnerAnimation);
				}
				
				GamePlayScreen.Instance.DestroyInstantiatedPotContainer();
			}
				
				loadingGo.SetActive(true);
				// The true argument asks to stand up instead of exiting the table. The loading
				// view stays on until OnLeaveHandler sees this player's id.
				TeenPattiFactory.game.LeaveRequest(true);
				PopUpManager.HideOverlayedPopUp (PopUpType.BackOptionsDialog);

			break;
		case "CloseMenuBtn":
			PopUpManager.HideOverlayedPopUp (PopUpType.BackOptionsDialog);
			break;
		}
	}

	private void OnLeaveHandler(string userId , bool isStandUp){
		// Leaves by other players are ignored. isStandUp is not checked, so both a stand-up and an
		// exit clear the loading view.
		if (userId == ProfileData.playerId) {
			loadingGo.SetActive(false);
		}
	}
}
