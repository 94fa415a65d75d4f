/*
 * Runs the card-table screen. On show it rebuilds the table view from
 * TeenPattiFactory.game.joinTable and subscribes handlers to TeenPattiEvents and the game timer;
 * on hide it removes the same handlers. Button clicks are routed by GameObject name into requests
 * on TeenPattiFactory.game (moves, sit, sit out, tip, top-up). Those requests' callbacks and the
 * server events then switch ChaalUI buttons, pot labels, notices and the per-seat PlayerViews.
 * Slot 3 of playerViews is swapped between myPlayer and the view it held at Awake, depending on
 * whether the local player is seated. The isBtnPressed flag, set through ActivateMoveBtns, blocks
 * a second move until the move buttons are enabled again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Random = UnityEngine.Random;
using SimpleJson;
using AppodealAds.Unity.Api;
#pragma warning disable 0618

/// <summary>
/// Screen for one table. Instance is set in Awake so that other code can reach the live screen, and
/// the last screen to wake wins.
/// </summary>
public class GamePlayScreen : AbstractScreen
{

	public PlayerView[] playerViews;
	public static GamePlayScreen Instance;
	/// <summary>
	/// Index in playerViews whose view is swapped between myPlayer, used when the local player is
	/// seated, and otherPlayerAt3, used when another player or nobody has that slot.
	/// </summary>
	private int centreSeatNum = 3;
	public	PlayerView myPlayer;
	/// <summary>
	/// Captured in Awake before any swap, so it always holds the scene's own view for slot 3 and
	/// can be put back when the local player leaves or stands up.
	/// </summary>
	private PlayerView otherPlayerAt3;
	public	GameObject [] roomBtns;
	public	GameObject CentreContainer;
	public	GameObject ChaalUI;
	public GameObject chaalButton;
	public	GameObject plusButton;
	public	GameObject minusButton;
	public GameObject showButtonActive;
	public GameObject showButtonDeactive;
	public GameObject seeBtnLoadingImg;
	/// <summary>
	/// Whether side show may be offered. It is updated by card-seen, turn, sideshow-accept,
	/// game-start and game-over handling, and it is read by ActivateMoveBtns and OnTimerHandle when
	/// they choose which side-show button to show.
	/// </summary>
	private bool sideShowEnable =false;
	public GameObject notificationUI;
	public	GameObject tipNotificationUI;
	public	GameObject potContainer;
	public	GameObject userWinLable;
	public	GameObject loadingGO;
	public	GameObject tipBtn;
	public	GameObject tipUI;
	public	GameObject nextRoundNotice;
	public	GameObject chatButton;
	public Transform initalCardPosition;
	string[] channelIds;
	public	UILabel betAmount;
	public	int startGameTimer;
	public	GameObject tempPotContainerPrefab;
	public GameObject resumeGameBtn;
	public GameObject sitOutBtn;
	GameObject tempPotContainer;
	[Range(0,1)]
	public float countdownDelay;
	/// <summary>
	/// Tip size. It is always reset to the table's boot amount before use.
	/// </summary>
	decimal tipAmount;
	/// <summary>
	/// Set true by ActivateMoveBtns(false) and false by ActivateMoveBtns(true). While it is true,
	/// MakeMovedata ignores clicks, so one turn cannot send two moves.
	/// </summary>
	private bool isBtnPressed = false;
	UILabelNumberTween uiLabelTweenAnim;
	public GameObject topUpButton;
	public decimal minimumAvailableAmount;
	public GameObject potContainerSecond;
	/// <summary>
	/// Id of the player asked for a side show, taken from OnSideShowStatusHandler. It is cleared on
	/// accept or refusal, so a timer that runs out with it null sends nothing.
	/// </summary>
	private string sideShowResponderID;
	/// <summary>
	/// Pot left after each winner is paid in Winner_LooserAnimation. It is kept in a field so the
	/// final label update after the loop can read the last value.
	/// </summary>
	private decimal newPotAmount;
	/// <summary>
	/// Start value for StartSideShowRequestTimer. Its loop runs while the count is at least 0, so 5
	/// gives six one-second waits before the timeout refusal.
	/// </summary>
	private int timer = 5;
	private Coroutine sideShowRequestTimer;
	public Coroutine winnerAnimation;
	/// <summary>
	/// State saved by IncrementAmount before it may force ALLIN. DecrementAmount restores it.
	/// </summary>
	PlayerState PrevState;
	public bool SideShowEnable {
		get { return sideShowEnable; }
		set { sideShowEnable = value; }
	}
	
	/// <summary>
	/// Runs before OnShow, so slot 3 is captured while it still holds the scene's original view.
	/// </summary>
	private void Awake(){
		Instance = this;
		otherPlayerAt3 = playerViews [centreSeatNum];
	}
	/// <summary>
	/// Count of tip notifications still on screen. Each received tip adds one, and each delayed
	/// DeactivateTipNotification takes one off. The banner hides only at 0: with two tips one
	/// second apart, the first timeout leaves 1 and the second hides it.
	/// </summary>
	int tipsRecived;
	/// <summary>
	/// Order matters. The table is built from current state first, then handlers are attached. Each
	/// subscription here has a matching removal in OnHide; keep the two lists in step, or a screen
	/// shown twice would run a handler twice per event.
	/// </summary>
	public override void OnShow (object data)
	{
		// Pre-loads a rewarded video so that the VideoGiftButton case has one ready to show.
		Appodeal.cache (Appodeal.REWARDED_VIDEO);
		ShowNextRoundNotice ("", false);
		if (loadingGO.activeSelf) {
			loadingGO.SetActive (false);
		}
		SetDisplayTable ();
		// A viewer with no seat gets the game info dialog on entry.
		if (TeenPattiFactory.game.mySittedPlayer == null) {
			
			PopUpManager.ShowOverlayedPopUp (PopUpType.GameInfoDialog, true);
		}
		
		TeenPattiEvents.GameStartsIn += HandleGameStartsIn;
		TeenPattiEvents.OnGameStart += OnGameStart;
		TeenPattiEvents.OnGameOver += OnGameOver;
		TeenPattiEvents.OnSit_Broadcast += OnSit_BroadCast;
		TeenPattiEvents.OnTurn += OnTurn;
		TeenPattiEvents.PlayerTurnNotifyEvent += OnTurnNotification;
		TeenPattiEvents.CardSeenEvent += HandleCardSeenEvent;
		TeenPattiEvents.OnDealerTip += DealerTipRecieved;
		TeenPattiEvents.OnLeave += HandleOnLeave;
		TeenPattiEvents.OnInActivePlayers += HandleOnInActivePlayers;
		TeenPattiEvents.OnSideShow += OnSideShow;
		TeenPattiEvents.OnSideShowAccept += OnSideShowAccept;
		TeenPattiEvents.OnSideShowStatus += OnSideShowStatusHandler;
		TeenPattiEvents.OnMoneyUpdated += OnMoneyUpdatedHandler;
		TeenPattiEvents.OnshowCardsAfter += CardShowingAfterFinishBlindLimit;
		TeenPattiEvents.OnStandUpMode += OnStandUpMode;
		TeenPattiEvents.OnMultipleLogin += OnMultipleLogin;
		TeenPattiEvents.OnMaintenanceToStart += OnMaintenanceToStart;
		TeenPattiEvents.OnKickPlayer += HandleOnKickPlayer;
		TeenPattiEvents.OnTopUp += OnTopUp;
		TeenPattiEvents.OnCasinoClosed += OnCasinoClosed;
		TeenPattiEvents.OnSitOut += OnSitOut;
		TeenPattiEvents.OnDisconnected += OnDisconnectedOtherPlayer;
		// This is the current game's timer, not a static event. OnHide detaches it only while that
		// channel is still in GameDataMap.
		TeenPattiFactory.game.timerObj.TimerEvent += OnTimerHandle;
		TeenPattiEvents.OnRedeemRejected += OnRedeemRejected;
		TeenPattiEvents.OnCalledDailyHourlyBonus += OnCalledDailyHourlyBonus;
		TeenPattiEvents.OnPlayerBuyIn += OnPlayerBuyInUpdate;
		TeenPattiEvents.PlayerWinLoseStandUp += PlayerWinLosePopUP;
		CheckDisconnectionResume ();
		
	}
	
	/// <summary>
	/// Reacts only when the buy-in belongs to the local seated player, and tweens the bottom
	/// balance label to the new amountOnTable.
	/// </summary>
	void OnPlayerBuyInUpdate(string playerId)
	{
		if (TeenPattiFactory.game.mySittedPlayer != null && TeenPattiFactory.game.mySittedPlayer.playerId == playerId) {
			CentreContainer.transform.FindChild ("UserAmount_Label").GetComponent <UILabelNumberTween>().StartTweening (TeenPattiFactory.game.mySittedPlayer.amountOnTable);
		}
	}
	
	/// <summary>
	/// Routes clicks by the clicked object's name, so scene object names must match these strings
	/// exactly. The move cases pass the same name on to MakeMovedata, which switches on it again.
	/// </summary>
	public override void OnButtonClickEvent (GameObject param)
	{
		base.OnButtonClickEvent (param);
		
		switch (param.name) {
			
		case "SettingButton":
			PopUpManager.ShowOverlayedPopUp (PopUpType.GameplaySettings_OptionsDialog, true);
			break;
		case "ChatButton":
			PopUpManager.ShowOverlayedPopUp(PopUpType.ChatDialog, true);
			break;
		case "BackButton" :
			PopUpManager.ShowOverlayedPopUp(PopUpType.BackOptionsDialog , true);
			break;
		case "ALLIN":
			MakeMovedata ("ALLIN");

			break;
		case "BlindButton":
			MakeMovedata ("BlindButton");
			break;
		case "ChaalButton":
			MakeMovedata ("ChaalButton");
			break;
		case "PackButton":
			MakeMovedata ("PackButton");
			break;
		case "SideShowButton":
			MakeMovedata ("SideShowButton");
			break;
		case "ShowButtonActive":
			MakeMovedata ("ShowButtonActive");
			break;
		
		case "MinusButton":
			DecrementAmount ();
			break;
		case "PlusButton":
			IncrementAmount ();
			break;
		case "SeeButton":
			CardsSeenRequest (param);
			break;
		
		case "PlayerRoomButton":
			break;
		case "SitHere_Container":
			OnSit_Request (param);
			break;
		// The room buttons index channelIds by position: button 1 uses entry 0, and so on.
		case "1_RoomBtn":
			SwitchRoom (channelIds [0]);
			break;
		case "2_RoomBtn":
			SwitchRoom (channelIds [1]);
			break;
		case "3_RoomBtn":
			SwitchRoom (channelIds [2]);
			break;
		
		case "TopUP_Btn":
			TopUpRecharge ();
			break;
		// The tip equals the boot amount. The button hides at once, but the request goes out only
		// if the balance covers the tip and the tip plus the current bet stays strictly below the
		// balance. Example: balance 100, boot 10, bet 20 gives 30 < 100, so it sends. With balance
		// 30, 10 + 20 < 30 fails and nothing is sent.
		case "TipBtn":
			
			if (TeenPattiFactory.game.mySittedPlayer != null) {
				 tipAmount = TeenPattiFactory.game.joinTable.gamedata.bootAmount;
				 tipBtn.SetActive (false);
				if (TeenPattiFactory.game.mySittedPlayer.amountOnTable >= tipAmount && (tipAmount + decimal.Parse (betAmount.text) < TeenPattiFactory.game.mySittedPlayer.amountOnTable)) {
					TipToDealerRequest (tipAmount);
				}
			} else {
				// With no seat, the tip action's route name is passed as the message of the error
				// dialog.
				string msg = "connector.entryHandler.tipToDealer";
				PopUpManager.ShowOverlayedPopUp (PopUpType.SomethingWentWrongDialog, true, null, msg);
			}
			break;
		case "SitOut_Btn":
			PopUpManager.ShowOverlayedPopUp (PopUpType.QuitTableDialog, true, null, "SITOUT");
			break;
		case "ResumeGame_Btn":
			SitOut (false);
			break;
		case "BuyButton":
			PopUpManager.ShowOverlayedPopUp (PopUpType.IAPInGamePlay, true);
			break ;
		// Prepares DisconnectionProcess to credit 1000 coins with a "Processing" label, shows the
		// rewarded video, then caches the next one.
		case "VideoGiftButton":
			DisconnectionProcess.Instance.setLodingLabelText = "Processing";
			DisconnectionProcess.Instance.IsCoinUpdateRequest = true;
			DisconnectionProcess.Instance.amountTobeadded = 1000;
			Appodeal.show (Appodeal.REWARDED_VIDEO);
			Appodeal.cache (Appodeal.REWARDED_VIDEO);
			break;

		}	
	}
	/// <summary>
	/// Only logs when a disconnected-player record exists.
	/// </summary>
	void CheckDisconnectionResume ()
	{
		if (TeenPattiFactory.disconnectedPlayer != null) {
			Debug.LogError ("i m called last");
		}
	}
	/// <summary>
	/// Reacts only to the local player's own disconnect. It stores that player's data, closes the
	/// connection and then starts a reconnect, in that order.
	/// </summary>
	void OnDisconnectedOtherPlayer(string playerId){
		if (playerId == ProfileData.playerId) {
			DisconnectionProcess.Instance.StoreDisconnectedPlayerData ();
			TeenPattiFactory.api.Disconnect ();
			DisconnectionProcess.Instance.ReconnectToServer (true);
		}
	}
	/// <summary>
	/// Acts only on a successful status for the local seated player. ONBREAK shows Resume. NONE
	/// hides Resume, and also hides Sit Out while the table is WAITING.
	/// </summary>
	void OnSitOut(string playerId, bool status, string info) {
		
		if (status && TeenPattiFactory.game.mySittedPlayer != null && playerId == TeenPattiFactory.game.mySittedPlayer.playerId) { 
			if (TeenPattiFactory.game.joinTable.players[playerId].playerState == PlayerState.ONBREAK) {
				
				sitOutBtn.SetActive (false);
				resumeGameBtn.SetActive (true);
			}else if (TeenPattiFactory.game.joinTable.players[playerId].playerState == PlayerState.NONE){
				if (TeenPattiFactory.game.joinTable.gamedata.gamestate == GameState.WAITING ){
					sitOutBtn.SetActive (false);
					resumeGameBtn.SetActive (false);
				} else {
					resumeGameBtn.SetActive (false);
				}
			}
		}
	}
	/// <summary>
	/// status true sends a sit-out request, false sends a resume request. When the sit-out succeeds
	/// and came from a button press, the hand is also packed. isBtnPressed is cleared first because
	/// MakeMovedata ignores calls while it is set.
	/// </summary>
	public void SitOut(bool status, bool IsButtonClicked = false) {
		if (status) {
			if (TeenPattiFactory.game.mySittedPlayer != null) {

				if (TeenPattiFactory.game.mySittedPlayer.playerState != PlayerState.WAITING || TeenPattiFactory.game.mySittedPlayer.playerState != PlayerState.NONE ||
				    TeenPattiFactory.game.mySittedPlayer.playerState != PlayerState.PACKED) {
					
					TeenPattiFactory.game.SitOutRequest ((CallBack) => {
						sitOutBtn.SetActive (false);
						resumeGameBtn.SetActive (false);
						if (CallBack && IsButtonClicked) {
							isBtnPressed = false;
							MakeMovedata ("PackButton");
						}
					});
				}
			}
		} else {
			// Both buttons are hidden only if the server accepts the resume.
			TeenPattiFactory.game.ResumeGameRequest ((CallBack) => {
				if (CallBack) {
					sitOutBtn.SetActive (false);
					resumeGameBtn.SetActive (false);
				}
		});
	}
}
	void OnMultipleLogin (string code,string msg)
	{
		PopUpManager.ShowOverlayedPopUp (PopUpType.MultipleLogin, true, null, msg);
	}
	
	private void OnMoneyUpdatedHandler(decimal obj)
	{
	}
	
	/// <summary>
	/// Shows the status text, then reads "animate" and "status" from the JSON. bool.Parse throws if
	/// either field's text is not True or False.
	/// </summary>
	private void OnSideShowStatusHandler(string obj, string playerID1, string playerID2, JsonObject jsonObj)
	{
		StartCoroutine(ShowNotificationUI(obj));
		bool animate = bool.Parse(jsonObj.GetField("animate").ToString());
		bool status = bool.Parse(jsonObj.GetField("status").ToString());
		sideShowResponderID = playerID2;
		// When both flags are false, the requester's side show ended without a match. If the local
		// player was the requester, ChaalUI is tweened back in, the buttons are enabled again, the
		// timeout coroutine is stopped and the responder is cleared.
		if(!animate && !status)
		{
			if(TeenPattiFactory.game.mySittedPlayer != null && TeenPattiFactory.game.mySittedPlayer.playerId == playerID1)
			{
				TweenPositionAnim (ChaalUI, 1f, new Vector3 (0f, -138f, 0f), Vector3.zero);
				ActivateMoveBtns (true);
				if (sideShowRequestTimer != null) {
					StopCoroutine(sideShowRequestTimer);
				}
				sideShowResponderID = null;
			}
		}
	}

	/// <summary>
	/// The outcome acts 2 seconds later. The loser packs, and the winner plays a side-show chaal if
	/// it is still their turn. Invoke looks methods up by name, so renaming MoveCards or
	/// SideShowChaal breaks this without a compile error.
	/// </summary>
	private void OnSideShowAccept(string winnerId, string looserId)
	{
		sideShowEnable = true;
		if(looserId == ProfileData.playerId)
		{
			// Cleared so that the delayed pack in MoveCards is not dropped by MakeMovedata's
			// guard.
			isBtnPressed = false;
			Invoke("MoveCards", 2f);
		}
		if(winnerId == ProfileData.playerId && TeenPattiFactory.game.joinTable.gamedata.currentplayerId == ProfileData.playerId)
		{
			Invoke("SideShowChaal",2f);
			TweenPositionAnim(ChaalUI, 1f, new Vector3 (0f, -138f, 0f), Vector3.zero);
		}
		sideShowResponderID = null;
	}

	/// <summary>
	/// Sends a SIDESHOWCHAAL for the amount shown on betAmount. decimal.Parse throws if that label
	/// holds no number.
	/// </summary>
	void SideShowChaal()
	{
		if (ChaalUI.activeInHierarchy && ChaalUI.transform.position == Vector3.zero) {	
			ChaalUI.transform.localPosition = new Vector3 (0f, -138f, 0f);
		}
		TeenPattiFactory.game.MoveRequest (MoveType.SIDESHOWCHAAL, decimal.Parse(betAmount.text));
	}
	/// <summary>
	/// Packs through the normal move path, so the usual UI updates and callback still run.
	/// </summary>
	void MoveCards()
	{
		MakeMovedata ("PackButton");
	}

	/// <summary>
	/// Marks each listed inactive player as NONE. If the local seated player is among them, it
	/// sends a leave request, opens the purchase dialog and stops scanning. The sit-out list is
	/// applied afterwards either way.
	/// </summary>
	void HandleOnInActivePlayers ()
	{
		foreach (string playerid in TeenPattiFactory.game.inActivePlayerList) {
			if (TeenPattiFactory.game.joinTable.players.ContainsKey (playerid)) {
				
				TeenPattiFactory.game.joinTable.players [playerid].playerState = PlayerState.NONE;
				if (playerid == ProfileData.playerId && TeenPattiFactory.game.mySittedPlayer != null) {
                      	TeenPattiFactory.game.LeaveRequest(true);
						PopUpManager.ShowOverlayedPopUp(PopUpType.IAPInGamePlay, true);
					break;
				}
			}
		}
		HandleSitOutPlayer ();
	
	}
	
	/// <summary>
	/// Marks each listed sit-out player ONBREAK. For the local seated player it swaps Sit Out for
	/// Resume. Ids no longer in players are skipped.
	/// </summary>
	void HandleSitOutPlayer ()
	{
		foreach (string playerid in TeenPattiFactory.game.sitOutPlayerList) {
			
			if (TeenPattiFactory.game.joinTable.players.ContainsKey (playerid)) {
				
				TeenPattiFactory.game.joinTable.players [playerid].playerState = PlayerState.ONBREAK;
				
				if (playerid == ProfileData.playerId && TeenPattiFactory.game.mySittedPlayer != null) {
					resumeGameBtn.SetActive (true);
					sitOutBtn.SetActive (false);
				}	
			}	 
		}
	}
	
	/// <summary>
	/// When the local player goes, slot 3 gets its original view back and seat controls are hidden.
	/// Standing up keeps the viewer at the table, so the table is rebuilt and ChaalUI tweens to y
	/// -138. A full leave closes all popups and places ChaalUI there at once.
	/// </summary>
	void HandleOnLeave (string obj, bool isStandUp)
	{	
		if (obj == ProfileData.playerId) {
			playerViews [centreSeatNum] = otherPlayerAt3;
			myPlayer.gameObject.SetActive (false);
			otherPlayerAt3.gameObject.SetActive (isStandUp);
			chatButton.SetActive (false);
			sitOutBtn.SetActive (false);
			resumeGameBtn.SetActive (false);
			if (isStandUp) {
				SetDisplayTable ();

				TweenPositionAnim (ChaalUI, 1f, Vector3.zero, new Vector3 (0f, -138f, 0f));	
				if (loadingGO.activeSelf) {
					loadingGO.SetActive (false);
				} 
			} else {
				PopUpManager.HideAllPopUps ();
				ChaalUI.transform.localPosition = new Vector3 (0f, -138f, 0f);
			}
		} else {
			// For another player's departure, the response depends only on how many entries
			// players holds at this point.
			if (TeenPattiFactory.game.joinTable.players.Count == 2) {
				ActivateMoveBtns(true);
			}
			if (TeenPattiFactory.game.joinTable.players.Count == 1) {
				ShowNextRoundNotice ("Waiting for players", true);
			}
		}

	}
	
	/// <summary>
	/// StopAllCoroutines stops every coroutine on this component, including any running
	/// notification, side-show timeout and payout animation, before the new countdown starts.
	/// </summary>
	private void HandleGameStartsIn (float obj)
	{
		if (TeenPattiFactory.game.mySittedPlayer != null && TeenPattiFactory.game.mySittedPlayer.playerState == PlayerState.WAITING) {
			ShowNextRoundNotice ("", false);
		}
		StopAllCoroutines ();
		StartCoroutine (StartGameTimer (obj));
	}

	/// <summary>
	/// The tip button shows only for a seated player in BLIND or CHAAL whose amountOnTable covers
	/// the boot amount. Every other case hides it.
	/// </summary>
	void TipButtonStatus() {
		if (TeenPattiFactory.game.mySittedPlayer != null) {
			PlayerState pState= TeenPattiFactory.game.mySittedPlayer.playerState;
			tipAmount= TeenPattiFactory.game.joinTable.gamedata.bootAmount;
			if (pState == PlayerState.BLIND || pState == PlayerState.CHAAL){

				decimal userAmt= TeenPattiFactory.game.joinTable.players[ProfileData.playerId].amountOnTable;

				if (userAmt >= tipAmount && TeenPattiFactory.game.mySittedPlayer != null) {
					tipBtn.SetActive (true);
				}else {
					tipBtn.SetActive (false);
				}
			}else{
				tipBtn.SetActive (false);
			}
		} else {
			tipBtn.SetActive(false);
		}
	}
	/// <summary>
	/// Resets tip and side-show state for the next hand. The payout coroutine handle is kept in
	/// winnerAnimation so that other code can stop it.
	/// </summary>
	private void OnGameOver (string[] winnerId, string[] reason, decimal[] amt, GameEndingType gameEndingType)
	{
		if (TeenPattiFactory.game.joinTable.players.Count <= 1) {
			notificationUI.SetActive (false);
		}

		tipBtn.SetActive (false);
		sideShowEnable = false;
		winnerAnimation = StartCoroutine (Winner_LooserAnimation (winnerId, amt));


	}
	
	/// <summary>
	/// Pays each winner in turn. amt and deductAmount are indexed by winner, and amt.Length is
	/// taken as the number of pots. Example: amt [50,30], deduct [5,3], pot 88. Winner 0 is paid
	/// from the second container, whose label drops 55 to 0, and the pot becomes 33. Winner 1 is
	/// paid from the main container, whose label shows 0.
	/// </summary>
	public IEnumerator Winner_LooserAnimation (string[] winnerId, decimal[] amt)
	{
		int potContainerCount = amt.Length;
		decimal potamountSecondary = 0;
		// Sums every pot except the last, deduction included. That sum is the starting figure for
		// the second container.
		for (int i = 0; i < potContainerCount - 1; i++) {
			potamountSecondary += (amt[i] + TeenPattiFactory.game.joinTable.deductAmount[i]);
		}
		GameObject miniPot;
		for (int i = 0; i< winnerId.Length; i++)  {
			if (TeenPattiFactory.game.joinTable.players.ContainsKey (winnerId [i])) {
				PlayerProfileBottomUI (winnerId [i] == ProfileData.playerId);
				Vector3 potTargetPos = potContainer.transform.localPosition;
				PlayerView playerView = playerViews [TeenPattiFactory.game.joinTable.players [winnerId [i]].playerRotatedPos];
				
				Transform playercontainer = playerView.transform.FindChild ("PlayerContainer").FindChild ("Player");
				
				potContainer.SetActive (true);
				
				// The remaining pot never goes below zero, so totalPotAmount below is never set
				// negative.
				newPotAmount = TeenPattiFactory.game.joinTable.gamedata.totalPotAmount - (amt [i] + TeenPattiFactory.game.joinTable.deductAmount[i]);
				if (newPotAmount < 0) {
					newPotAmount = 0m;
				}
				
				// While more than one pot is left, the payout comes from the second container and
				// its label is reduced by this winner's share.
				if (potContainerCount > 1) {
					potContainerCount--;
					potamountSecondary -= (amt[i] + TeenPattiFactory.game.joinTable.deductAmount[i]);
					// The number tween is turned off so that the label shows the set value at
					// once. Both tweens are turned back on after the loop.
					potContainerSecond.transform.FindChild ("PotAmount_Label").GetComponent <UILabelNumberTween>().enabled=false;
					potContainerSecond.transform.FindChild("PotAmount_Label").GetComponent<UILabel>().text = potamountSecondary.ToString();
			
					// A temporary pot copy is spawned at the container, parented to it and set to
					// unit scale, then flown to the winner's avatar.
					tempPotContainer = (GameObject)Instantiate (tempPotContainerPrefab, potContainerSecond.transform.position, Quaternion.identity);
					tempPotContainer.transform.parent = potContainerSecond.transform;
					tempPotContainer.transform.localScale = Vector3.one;
					miniPot = potContainerSecond.transform.FindChild ("MiniPotContainer").gameObject;
				} else {	
					if (potContainerSecond.activeInHierarchy) {
						DestroyInstantiatedPotContainer ();
						potContainerSecond.SetActive (false);
					}
					
					potContainer.transform.FindChild ("PotAmount_Label").GetComponent <UILabelNumberTween>().enabled=false;
					potContainer.transform.FindChild("PotAmount_Label").GetComponent<UILabel>().text = newPotAmount.ToString();
					
					tempPotContainer = (GameObject)Instantiate (tempPotContainerPrefab, potContainer.transform.position, Quaternion.identity);
				tempPotContainer.transform.parent = potContainer.transform;
					
					tempPotContainer.transform.localScale = Vector3.one;
					miniPot = potContainer.transform.FindChild ("MiniPotContainer").gameObject;
				}	

				if (newPotAmount >= 0) {
					TeenPattiFactory.game.joinTable.gamedata.totalPotAmount = newPotAmount;
				}
				
				// A positive deduction shows a mini pot that flies toward the tip button. Its
				// finish callback hides it, resets its alpha and moves it back to local zero, so
				// it can be reused.
				if (TeenPattiFactory.game.joinTable.deductAmount[i] > 0) {
					miniPot.SetActive (true);
					miniPot.transform.FindChild ("PotAmount_Label").GetComponent<UILabel> ().text = (TeenPattiFactory.game.joinTable.deductAmount[i]).ToString ();
					miniPot.GetComponent<TweenAlpha> ().enabled = true;
					miniPot.GetComponent<TranslateGO> ().Translate (tipBtn.transform.position, .5f, .1f, (_vale) => {
						miniPot.SetActive (false);
						miniPot.GetComponent<TweenAlpha> ().ResetToBeginning ();
						miniPot.transform.localPosition = Vector3.zero;
					}, winnerId [i]);
				}

				tempPotContainer.GetComponentInChildren<UILabel> ().text = amt [i].ToString ();
				tempPotContainer.GetComponent<TweenAlpha> ().enabled = true;
				tempPotContainer.GetComponent<TweenAlpha> ().ResetToBeginning ();
				// winnerId[i] is passed as the last argument, and the finish callback looks _vale
				// up as a player id to announce the win. It also lowers ChaalUI and removes the
				// temporary pot.
				tempPotContainer.GetComponent<TranslateGO> ().Translate (playercontainer.transform.position, .5f, .1f, (_vale) => {
					if (TeenPattiFactory.game.joinTable.players.ContainsKey (_vale.ToString ())) {
						string message = TeenPattiFactory.game.joinTable.players [_vale.ToString ()].playername + " wins the game";
						
						StartCoroutine (ShowNotificationUI (message));
					}
					if (ChaalUI.transform.localPosition == Vector3.zero) {
						TweenPositionAnim (ChaalUI, 1f, Vector3.zero, new Vector3 (0f, -138f, 0f));
					}
					Destroy (tempPotContainer);
					miniPot = null;
					tempPotContainer = null;
				}, winnerId [i]);
				Audiomanager.Audio.PlaySfx (SFX.Win);
				// Waits 2.5 seconds per winner still at the table, so the payouts play one after
				// another. Winners no longer in players are skipped with no wait.
				yield return new WaitForSeconds (2.5f);
			}
			// The notice is set inside the loop, once per entry in winnerId, from the current
			// player count.
			if (TeenPattiFactory.game.joinTable.players.Count == 1) {
				ShowNextRoundNotice ("Waiting for players", true);
			} else if (TeenPattiFactory.game.joinTable.players.Count > 1) {
				ShowNextRoundNotice ("Please wait for the next round", true);
			} else {
				ShowNextRoundNotice ("", false);
			}
			
		}
		// With more than one player and the pot still shown, the label is left at the remaining
		// amount, or 0. Otherwise the pot is hidden.
		if (potContainer.activeInHierarchy && TeenPattiFactory.game.joinTable.players.Count > 1) {
			if (newPotAmount > 0) {
				potContainer.GetComponentInChildren<UILabel> ().text = newPotAmount.ToString ();
			} else {
				potContainer.GetComponentInChildren<UILabel> ().text = 0 + string.Empty;
			}
		} else {
			potContainer.SetActive (false);
		}
		potContainer.transform.FindChild ("PotAmount_Label").GetComponent<UILabelNumberTween>().enabled=true;
		potContainerSecond.transform.FindChild ("PotAmount_Label").GetComponent<UILabelNumberTween>().enabled=true;
		// Sweeps any temporary pots still present. Only objects tagged PotContainerAnim are
		// removed.
		DestroyInstantiatedPotContainer ();
	}
	private void OnSideShow (string playerName)
	{
	
		PopUpManager.ShowOverlayedPopUp (PopUpType.SideShowDialog, true, null, playerName);
	
	}
	
	/// <summary>
	/// Uses the current player id from game data. The local player's turn plays a sound, refreshes
	/// the tip button and tweens ChaalUI from y -138 to 0. Anyone else's turn snaps it to -138. The
	/// mover's seat is then highlighted.
	/// </summary>
	public void PlayerTurn ()
	{
		string playerId = TeenPattiFactory.game.joinTable.gamedata.currentplayerId; 
			if (!string.IsNullOrEmpty (playerId)) {
				
				if (playerId == ProfileData.playerId) {
			
					Audiomanager.Audio.PlaySfx (SFX.PlayerTurn);
					TipButtonStatus ();

						TweenPositionAnim (ChaalUI, 1f, new Vector3 (0f, -138f, 0f), Vector3.zero);
				} else {
					ChaalUI.transform.localPosition = new Vector3 (0f, -138f, 0f);
				}	
				if (TeenPattiFactory.game.joinTable.players.ContainsKey (playerId)) {
					Player player = TeenPattiFactory.game.joinTable.players [playerId];
					int playerPos = player.playerRotatedPos;

					playerViews [playerPos].ActivateNextTurn ();
				}
			}
		if(TeenPattiFactory.game.mySittedPlayer != null)
		{
			PopUpManager.HideOverlayedPopUp(PopUpType.IAPDialog);
		}
	
	}

	/// <summary>
	/// The blind limit is copied into a working counter, which each BLIND move in MakeMovedata
	/// lowers by one.
	/// </summary>
	private void OnGameStart ()
	{
		TeenPattiFactory.game.joinTable.tableBlindLimitTemp = TeenPattiFactory.game.joinTable.tableBlindLimit;
		sideShowEnable = false;
		Audiomanager.Audio.PlaySfx (SFX.GameStart);
		// Bottom profile UI and tip are set only for a seated player who is in this hand, meaning
		// neither NONE nor ONBREAK.
		if (TeenPattiFactory.game.mySittedPlayer != null && TeenPattiFactory.game.joinTable.players [ProfileData.playerId].playerState != PlayerState.NONE &&
		    TeenPattiFactory.game.joinTable.players [ProfileData.playerId].playerState != PlayerState.ONBREAK) {
			TipButtonStatus ();
			PlayerProfileBottomUI (true);
			ShowNextRoundNotice ("", false);
		} else if (TeenPattiFactory.game.mySittedPlayer == null) {
			ShowNextRoundNotice ("", false);
		}
		// Boot chip UIs are reset and hidden on every seat before the new boot is collected.
		foreach (PlayerView playerView in playerViews) {
			playerView.bootAmountUI.GetComponent<TweenPosition> ().ResetToBeginning ();
			playerView.bootAmountUI.SetActive (false);
		}
		// Counts the WAITING players whose boot animation started. Each finish callback takes one
		// off, and the last one to finish tweens the pot and triggers card distribution. With 3
		// waiting players, the third callback fires it. If no seat is WAITING, distribution is not
		// triggered here.
		int count = 0;
		foreach (PlayerView playerView in playerViews) {
			if (playerView.player != null) {
				playerView.OnGameStart ();
				if (playerView.player.playerState == PlayerState.WAITING) {
					count++;
					playerView.ActivateBootAmt (MoveType.BOOT, TeenPattiFactory.game.joinTable.gamedata.bootAmount, () => {
						count--;
						if (count == 0) {
							PotAmountTween ();
							notificationUI.SetActive (false);
							tipNotificationUI.SetActive (false);
							TeenPattiGameEvents.OnTriggerCardDistribution ();
						}
					});
				}
			}
		}
	}

	/// <summary>
	/// With several pots, the main label tweens to the first pot and the second label to the sum of
	/// the rest: [100, 40, 20] shows 100 and 60. With one pot, the second container is hidden.
	/// potAmount[0] throws on an empty array.
	/// </summary>
	public void PotAmountTween ()
	{
		potContainer.transform.FindChild ("PotAmount_Label").GetComponent<UILabelNumberTween>().enabled = true;
		potContainerSecond.transform.FindChild ("PotAmount_Label").GetComponent<UILabelNumberTween>().enabled = true;
		if (TeenPattiFactory.game.joinTable.gamedata.potAmount.Length > 1) {
			potContainerSecond.SetActive (true);
			potContainerSecond.transform.FindChild("MiniPotContainer").gameObject.SetActive(false);
			decimal TempSecPotAmount = 0;
			for (int i = 0; i < TeenPattiFactory.game.joinTable.gamedata.potAmount.Length; i++) {
				if (TeenPattiFactory.game.joinTable.gamedata.potAmount.Length > 1 && i != 0) {
					TempSecPotAmount += TeenPattiFactory.game.joinTable.gamedata.potAmount [i];
				}
			}
			
			potContainer.GetComponentInChildren<UILabelNumberTween> ().StartTweening(TeenPattiFactory.game.joinTable.gamedata.potAmount [0]);
			potContainerSecond.GetComponentInChildren<UILabelNumberTween> ().StartTweening(TempSecPotAmount);
		} else {
			potContainerSecond.SetActive (false);
			potContainer.SetActive (true);
			potContainer.transform.FindChild("MiniPotContainer").gameObject.SetActive(false);
			decimal TemppotAmount = 0;
			TemppotAmount = TeenPattiFactory.game.joinTable.gamedata.potAmount [0];
			potContainer.GetComponentInChildren<UILabelNumberTween> ().StartTweening(TemppotAmount);
		}
	}
	
	/// <summary>
	/// The time argument is replaced by the startGameTimer field. The countdown runs only in
	/// CARDTOBEDISTRIB and stops as soon as the state changes. Example: startGameTimer 5 shows 5
	/// down to 1, one step per countdownDelay, then "Collecting Boot Amount". A value of 0 or less
	/// skips the loop, and a negative value also skips the after-countdown block.
	/// </summary>
	private IEnumerator StartGameTimer(float time)
	{
		time = startGameTimer;
		if (TeenPattiFactory.game.joinTable.gamedata.gamestate == GameState.CARDTOBEDISTRIB) {
			
			notificationUI.SetActive (true);
			
			while (time > 0) {
				if (TeenPattiFactory.game.joinTable.gamedata.gamestate != GameState.CARDTOBEDISTRIB) {
					yield break;
				}
				if (notificationUI != null && notificationUI.activeSelf) {
					notificationUI.transform.FindChild ("Text_Label").GetComponent<UILabel> ().text = "Game Starts in  " + time + " Seconds";
				}
				time--;
				yield return new WaitForSeconds (countdownDelay);
			}
			if (time == 0) {
				if (notificationUI != null && notificationUI.activeSelf) {
					notificationUI.transform.FindChild ("Text_Label").GetComponent<UILabel> ().text = "Collecting Boot Amount";
				}
				// After the countdown, a seated player on break gets Resume and any other seated
				// player gets Sit Out.
				if (TeenPattiFactory.game.mySittedPlayer != null && TeenPattiFactory.game.mySittedPlayer.playerState == PlayerState.ONBREAK) {
					sitOutBtn.SetActive (false);
					resumeGameBtn.SetActive (true);
				} else if (TeenPattiFactory.game.mySittedPlayer != null) {
					sitOutBtn.SetActive (true);
					resumeGameBtn.SetActive (false);
				}
				// Waiting overlays are removed only for seated players who are in the hand,
				// meaning not ONBREAK or NONE.
				foreach (PlayerView playerView in playerViews) {
					if (playerView.player != null && playerView.player.playerState != PlayerState.ONBREAK && 
					    playerView.player.playerState != PlayerState.NONE) {
						playerView.waitingUI.SetActive (false);		
					}
				}
				
			}
			if (TeenPattiFactory.GameDataMap.ContainsKey (TeenPattiFactory.currentChannelID) && TeenPattiFactory.game.joinTable.gamedata.gamestate != GameState.CARDTOBEDISTRIB) {
				
				yield break;
			}
		}			
	}
	
	/// <summary>
	/// An empty message shows nothing. A message is held for 3 seconds, and if the banner is
	/// already up it waits 1 second first.
	/// </summary>
	private IEnumerator ShowNotificationUI (string msg)
	{
		if (!string.IsNullOrEmpty (msg)) {
			// Introduced to avoid the over lap of MSG text between two transitions
			if (notificationUI.activeSelf) {
				yield return new WaitForSeconds (1f);
			}
			notificationUI.SetActive (true);
			
			notificationUI.GetComponentInChildren<UILabel> ().text = msg;
			
			
			yield return new WaitForSeconds (3);
		
			notificationUI.SetActive (false);
		}
		StopCoroutine("ShowNotificationUI");
	}
	
	
	#region Handling Coins Recharge
	/// <summary>
	/// A kick drops the connection, closes every popup and returns to the login screen.
	/// </summary>
	private void HandleOnKickPlayer ()
	{
	
		API.Disconnect ();
		PopUpManager.HideAllPopUps ();	
		ScreenManager.ShowScreen (ScreenEnum.LoginScreen, null, null, true);
	}
	
	/// <summary>
	/// The maintenance notice reuses the multiple-login popup, with the server's text.
	/// </summary>
	void OnMaintenanceToStart(string info){
		PopUpManager.ShowOverlayedPopUp (PopUpType.MultipleLogin, true, null, info);
	}
	
	#endregion
	#region Game Startup
	/// <summary>
	/// Rebuilds the whole table from joinTable: the notice, sit-out marks, the slot 3 swap,
	/// per-state pot/ChaalUI/timer setup, and then every seat. Called from OnShow and after
	/// standing up.
	/// </summary>
	void SetDisplayTable ()
	{
		
		if (TeenPattiFactory.game.mySittedPlayer == null && TeenPattiFactory.game.joinTable.players.Count <= 1) {
			ShowNextRoundNotice ("Please Have A Seat To Play The Game", true);
		} else if (TeenPattiFactory.game.mySittedPlayer != null && TeenPattiFactory.game.joinTable.players.Count == 1) {
			
			ShowNextRoundNotice ("Waiting For Players", true);
		}
		HandleSitOutPlayer ();
		if (TeenPattiFactory.game.mySittedPlayer != null) {
			playerViews [centreSeatNum] = myPlayer;
			myPlayer.gameObject.SetActive (true);
			otherPlayerAt3.gameObject.SetActive (false);
			TipButtonStatus();
			chatButton.SetActive (true);
		} else {
			playerViews [centreSeatNum] = otherPlayerAt3;
			myPlayer.gameObject.SetActive (false);
			otherPlayerAt3.gameObject.SetActive (true);
			tipBtn.SetActive (false);
			chatButton.SetActive (false);
			sitOutBtn.SetActive (false);
			resumeGameBtn.SetActive (false);
		}
		
		notificationUI.SetActive (false);
		tipNotificationUI.SetActive (false);
		DeactivateTip ();
	
		JoinTable joinTable = TeenPattiFactory.game.joinTable;
		GameState gameState = TeenPattiFactory.game.joinTable.gamedata.gamestate;
		Debug.Log ("game state is..." + TeenPattiFactory.game.joinTable.gamedata.gamestate);
		userWinLable.SetActive (false);

		// States other than these three leave the pot, ChaalUI and timer as they are.
		switch (gameState) {
		case GameState.WAITING:
			if (TeenPattiFactory.game.mySittedPlayer != null && TeenPattiFactory.game.mySittedPlayer.playerState == PlayerState.ONBREAK) {
				sitOutBtn.SetActive (false);
				resumeGameBtn.SetActive (true);
			} else {
				sitOutBtn.SetActive (false);
				resumeGameBtn.SetActive (false);
			}

			potContainer.SetActive (false);
			potContainerSecond.SetActive (false);
			ChaalUI.transform.localPosition = new Vector3 (0f, -138f, 0f);
			TeenPattiFactory.game.timerObj.FireEmergencyEvent();
			break;
		case GameState.CARDTOBEDISTRIB:
			
			potContainer.SetActive (false);
			potContainerSecond.SetActive (false);
			ChaalUI.transform.localPosition = new Vector3 (0f, -138, 0f);
			break;
		case GameState.GAMEISON:
			
			potContainer.SetActive (true);
			potContainerSecond.SetActive (false);
			// Rejoining a running hand restarts the turn timer. Side show starts from the normal
			// flag and is forced on when the after-reconnect flag is set.
			if (TeenPattiFactory.game.timerObj.RemainingTime > 0) {
				TeenPattiFactory.game.timerObj.Reset ();
			}
			TeenPattiFactory.game.timerObj.TimerRunning = true;
			TeenPattiFactory.game.timerObj.TimerTicking = true;
			sideShowEnable = TeenPattiFactory.game.joinTable.sideshowEnableNormal;
			if (TeenPattiFactory.game.joinTable.sideshowEnableAfterReconnect) {
				sideShowEnable = TeenPattiFactory.game.joinTable.sideshowEnableAfterReconnect;
			}
			
			ManageSitOutBtn ();
		
			// ChaalUI sits at local zero only when it is the local player's turn.
			if (TeenPattiFactory.game.joinTable.gamedata.currentplayerId == ProfileData.playerId) {
					ChaalUI.transform.localPosition = new Vector3 (0f, 0f, 0f);
			} else if (ChaalUI.transform.localPosition == Vector3.zero) {
				ChaalUI.transform.localPosition = new Vector3 (0f, -138f, 0f);
			}
			potContainer.GetComponentInChildren<UILabel> ().text = joinTable.gamedata.totalPotAmount.ToString ();
			
			ShowNextRoundNotice ("", false);
			break;
		}
		

		SetRoomBtns ();
		// Every view is reset first, so seats with nobody in joinTable end up empty. Then each
		// player is drawn at its playerRotatedPos.
		foreach (PlayerView playerView in playerViews) {
			playerView.ResetPlayerView ();
		}
		foreach (string playerId in joinTable.players.Keys) {
			playerViews [joinTable.players [playerId].playerRotatedPos].PlayerViewActivate (joinTable.players [playerId]);
			if (playerId == ProfileData.playerId) {
				playerViews [joinTable.players [playerId].playerRotatedPos].ActivateNextTurn ();
			}
		}
		
		
		
		
	}
	/// <summary>
	/// Showing the notice also hides the bottom profile UI. Hiding the notice leaves the profile UI
	/// as it is.
	/// </summary>
	void ShowNextRoundNotice (string text, bool isActive)
	{
		nextRoundNotice.SetActive (isActive);
		if (isActive) {
			nextRoundNotice.GetComponentInChildren<UILabel> ().text = text;
			PlayerProfileBottomUI(false);
			
		}
	}

	/// <summary>
	/// The tween always runs for 0.3 seconds with ease-in-out. It is skipped when the object
	/// already sits at the target height, unless isAutoPack forces it.
	/// </summary>
	void TweenPositionAnim (GameObject go, float time, Vector3 startPos, Vector3 targetPos, bool isAutoPack = false)
	{
		if (go.transform.localPosition.y != targetPos.y && !isAutoPack) {
			go.transform.localPosition = startPos;
			TweenPosition tp = TweenPosition.Begin (go, .3f, targetPos);
			tp.method = UITweener.Method.EaseInOut;
			tp.ResetToBeginning ();
		} else if (isAutoPack) {
			go.transform.localPosition = startPos;
			TweenPosition tp = TweenPosition.Begin (go, .3f, targetPos);
			tp.method = UITweener.Method.EaseInOut;
			tp.ResetToBeginning ();
		}
	}
	#endregion
	#region ONCLICK Events
	void SetRoomBtns ()
	{
	}

	
	/// <summary>
	/// Ignored while isBtnPressed is set. If the balance is below the bet label, any button becomes
	/// PACK: balance 15 against bet 20 packs. The buttons are locked before the request. A true
	/// reply keeps them locked, and a false reply unlocks them so the player can try again.
	/// </summary>
	public void MakeMovedata (string currentMoveType)
	{

		if (!isBtnPressed) {
			MoveType currentMove = MoveType.NONE;
		// Requires a seated player. mySittedPlayer is dereferenced with no null check.
		if (TeenPattiFactory.game.mySittedPlayer.amountOnTable >= decimal.Parse (betAmount.text)) {
			switch (currentMoveType) {
			case "ChaalButton":
				TeenPattiFactory.game.joinTable.gamedata.lastChaalAmt = decimal.Parse (betAmount.text);
				currentMove = MoveType.CHAAL;
				break;
			case "BlindButton":
				currentMove = MoveType.BLIND;
				TeenPattiFactory.game.joinTable.gamedata.lastBlindAmt = decimal.Parse (betAmount.text);
				
				// Counts down the blinds left before cards must be seen. It is refilled from
				// tableBlindLimit at each game start.
				TeenPattiFactory.game.joinTable.tableBlindLimitTemp--;
				break;
			case "ShowButtonActive":
				currentMove = MoveType.SHOW;
				break;
			case "PackButton":
				currentMove = MoveType.PACK;
				break;
			// Starts the timeout that refuses the side show after six seconds if no answer
			// arrives, and shows the disabled side-show button meanwhile.
			case "SideShowButton":
				
				currentMove = MoveType.SIDE_SHOW;
				sideShowRequestTimer = StartCoroutine(StartSideShowRequestTimer(timer));
				TeenPattiFactory.game.joinTable.gamedata.lastChaalAmt = decimal.Parse (betAmount.text);
				ChaalUI.transform.FindChild("DeActiveSideShowButton").gameObject.SetActive(true);
				ChaalUI.transform.FindChild("SideShowButton").gameObject.SetActive(false);
				break;
			case "ALLIN":
				currentMove = MoveType.ALLIN;
				break;
			}
		} else {
			currentMove = MoveType.PACK;
		}
			playerViews [TeenPattiFactory.game.mySittedPlayer.playerRotatedPos].TweenPlayerView (true, new Vector3 (1.2f, 1.2f, 1.2f), new Vector3 (1.0f, 1.0f, 1.0f));
			TweenPositionAnim (ChaalUI, 1f, Vector3.zero, new Vector3 (0f, -138f, 0f));	
			ActivateMoveBtns (false);
			TeenPattiFactory.game.MoveRequest (currentMove, decimal.Parse (betAmount.text), (_callback) => {
				PlayerProfileBottomUI (_callback);
				if(currentMove == MoveType.SIDE_SHOW)
				{
					// A side-show request uses up the offer whatever the reply.
					sideShowEnable = false;
				}
				if(_callback)
				{
					ActivateMoveBtns (false);
				}else{
					ActivateMoveBtns (true);
				}
			});
		}
	}

	/// <summary>
	/// Hides the tip button during the request. The callback refreshes the balance and then decides
	/// again whether the button should show.
	/// </summary>
	public void TipToDealerRequest (decimal tipAmount)
	{
		tipBtn.SetActive (false);
		TeenPattiFactory.game.TipRequest (tipAmount, () => {
			PlayerProfileBottomUI (true);
			TipButtonStatus();
		});
	}
	
	/// <summary>
	/// Same request without touching the tip button.
	/// </summary>
	public void GiveTipToDealer (decimal tipAmount)
	{
		TeenPattiFactory.game.TipRequest (tipAmount, () => {
			PlayerProfileBottomUI (true);
		});
	}
	
	/// <summary>
	/// Also run by name from the tip tween's finish event in DealerTipRecieved. It resets the tip
	/// animation and refreshes the tip button.
	/// </summary>
	void DeactivateTip ()
	{
		tipUI.SetActive (false);
		tipUI.GetComponent<TweenPosition> ().ResetToBeginning ();
		tipUI.GetComponent<TweenAlpha> ().ResetToBeginning ();
		TipButtonStatus ();
	}
	
	/// <summary>
	/// Raises the bet to exactly twice MinBetAllowed, but only if the balance covers it. When that
	/// uses the whole balance, the local state becomes ALLIN and only the ALLIN button shows.
	/// Example: min 10, balance 20 gives bet 20 and ALLIN. Only one step up is possible, so plus is
	/// disabled and minus enabled.
	/// </summary>
	void IncrementAmount ()
	{
		if (TeenPattiFactory.game.joinTable.players [ProfileData.playerId].amountOnTable >= (TeenPattiFactory.game.joinTable.gamedata.MinBetAllowed * 2)) {
			betAmount.text = ((TeenPattiFactory.game.joinTable.gamedata.MinBetAllowed) * 2).ToString ();
			PrevState = TeenPattiFactory.game.joinTable.players [ProfileData.playerId].playerState;
			if ((TeenPattiFactory.game.joinTable.players [ProfileData.playerId].amountOnTable - decimal.Parse (betAmount.text) == 0)) {
				TeenPattiFactory.game.joinTable.players [ProfileData.playerId].playerState = PlayerState.ALLIN;
				ChaalUI.transform.FindChild ("ALLIN").gameObject.SetActive (true);
				ChaalUI.transform.FindChild ("BlindButton").gameObject.SetActive (false);
				ChaalUI.transform.FindChild ("ChaalButton").gameObject.SetActive (false);
			}
			
			plusButton.GetComponent<BoxCollider> ().enabled = false;
			plusButton.transform.FindChild ("Background").GetComponent<UISprite> ().color = new Color ((float)0.3, (float)0.3, (float)0.3);
			
			minusButton.GetComponent<BoxCollider> ().enabled = true;
			minusButton.transform.FindChild ("Background").GetComponent<UISprite> ().color = new Color (1, 1, 1);
		}
	}
	/// <summary>
	/// Puts the bet back to MinBetAllowed and restores the state saved in PrevState.
	/// ActivateMoveBtns then rebuilds the move buttons from that state.
	/// </summary>
	void DecrementAmount ()
	{
		betAmount.text = TeenPattiFactory.game.joinTable.gamedata.MinBetAllowed.ToString ();
		if (TeenPattiFactory.game.joinTable.players [ProfileData.playerId].amountOnTable >= (TeenPattiFactory.game.joinTable.players [ProfileData.playerId].amountOnTable - decimal.Parse (betAmount.text))) {
			TeenPattiFactory.game.joinTable.players [ProfileData.playerId].playerState = PrevState;
			ActivateMoveBtns (true);
		}
		
		minusButton.GetComponent<BoxCollider> ().enabled = false;
		minusButton.transform.FindChild ("Background").GetComponent<UISprite> ().color = new Color ((float)0.3, (float)0.3, (float)0.3);
		
		plusButton.GetComponent<BoxCollider> ().enabled = true;
		plusButton.transform.FindChild ("Background").GetComponent<UISprite> ().color = new Color (1, 1, 1);
	}
	


	/// <summary>
	/// Points the factory at the chosen channel and shows this screen again for it.
	/// </summary>
	void SwitchRoom (string channelID)
	{
		TeenPattiFactory.SetCurrentGame (channelID);

		ScreenManager.ShowScreen (ScreenEnum.GamePlayScreen, null, null, true);
	}
	/// <summary>
	/// Shows a loading image until the reply arrives. The reply reveals the local cards, sets
	/// sideShowEnable from its "sideShowEnable" field and enables the move buttons again.
	/// </summary>
	void CardsSeenRequest (GameObject go)
	{
		Audiomanager.Audio.PlaySfx (SFX.CardSeen);
		seeBtnLoadingImg.SetActive (true);	
		TeenPattiFactory.game.CardSeenRequest ((cards)=>{
			playerViews [TeenPattiFactory.game.mySittedPlayer.playerRotatedPos].ShowCards ();
			sideShowEnable = bool.Parse(cards.GetField("sideShowEnable").ToString());
			ActivateMoveBtns(true);
			seeBtnLoadingImg.SetActive (false);
			Audiomanager.Audio.PlaySfx (SFX.CardSeen);
		});
	}
	
	/// <summary>
	/// Server-driven form of card seeing, used once the blind limit is used up. It makes no
	/// request.
	/// </summary>
	void CardShowingAfterFinishBlindLimit (JsonObject cards)
	{
		playerViews [TeenPattiFactory.game.mySittedPlayer.playerRotatedPos].ShowCards ();
		sideShowEnable = bool.Parse(cards.GetField("sideShowEnable").ToString());
		ActivateMoveBtns(true);
	}
	

	
	/// <summary>
	/// When the local player sits, slot 3 switches to myPlayer, every seat is reset and
	/// reactivated, and all players are redrawn. When someone else takes slot 3, it switches back
	/// to otherPlayerAt3 before that player is drawn.
	/// </summary>
	public void OnSit_BroadCast (Player player)
	{			
		int n = 0;
		if(player.playerId == ProfileData.playerId)
		{
			SetRoomBtns ();
			if (TeenPattiFactory.game.joinTable.players.Count > 2) {
				ShowNextRoundNotice ("Please wait for next round", true);
			}else if (TeenPattiFactory.game.joinTable.players.Count <= 2) {
				ShowNextRoundNotice ("Waiting For Players", true);	
			} 
			playerViews [centreSeatNum] = myPlayer;
			myPlayer.gameObject.SetActive (true);
			otherPlayerAt3.gameObject.SetActive (false);
			PopUpManager.HideOverlayedPopUp (PopUpType.IAPDialog);
			chatButton.SetActive (true);
			foreach (PlayerView playerView in playerViews) {
				playerView.ResetPlayerView ();
				playerView.ActivateSeat ();
			}
			JoinTable temp = TeenPattiFactory.game.joinTable;
			foreach (string playerId in temp.players.Keys) {
				n++;
				playerViews [temp.players [playerId].playerRotatedPos].PlayerViewActivate (temp.players [playerId]);
			}
		}else {
			if (player.playerRotatedPos == centreSeatNum) {
				playerViews [centreSeatNum] = otherPlayerAt3;
				myPlayer.gameObject.SetActive (false);
				otherPlayerAt3.gameObject.SetActive (true);
			}

			playerViews [player.playerRotatedPos].PlayerViewActivate (player);
		}
		
	}
	
	
	public void OnSit_Request (GameObject go)
	{
		// The seat number is the text after the first underscore in the parent's name, so "Seat_2"
		// gives 2. A name with no underscore or a non-numeric part throws.
		int centreSeat = int.Parse (go.transform.parent.name.Split (new char[] {'_'}) [1].ToString ());
		// Sitting needs chips worth at least three boots. With boot 100, 300 chips are required.
		if ((TeenPattiFactory.game.roomObj.bootAmount * 3) <=  ProfileData.playerChips) {
			loadingGO.SetActive(true);
			TeenPattiFactory.game.SitRequest ((success) => {
				Debug.Log ("Request Sithere = " + success);
				loadingGO.SetActive(false);
			}, centreSeat, ProfileData.playerChips);
		} else {
			PopUpManager.ShowOverlayedPopUp(PopUpType.InsufficientCoinsDialog, true);
		}
		
	}
	
	void ResetSeats ()
	{
		foreach (PlayerView playerView in playerViews) {
			playerView.ActivateSeat ();
		}
	}
	
	#endregion 
	/// <summary>
	/// Only the five listed move types produce text. Any other move leaves it empty, and
	/// ShowNotificationUI then shows nothing.
	/// </summary>
	void ShowDealerMsg (Player player, MoveType move, decimal bet)
	{
		string msg = string.Empty;
		switch (move) {
			

		case MoveType.CHAAL:
			msg = player.playername + " played a chaal of " + bet + " chips";

			break;
		case MoveType.PACK:
			msg = player.playername + " has packed";

			break;
		case MoveType.SHOW:
			msg = player.playername + " has called for show";

			break;
		case MoveType.BLIND:
			msg = player.playername + " played a blind of " + bet + " chips";

			break;
			
		case MoveType.ALLIN:
			msg = player.playername + " played a ALL IN with " + bet + " chips";

			break;
		}
		StartCoroutine (ShowNotificationUI (msg));
	}
	
	void DeactivateNotification ()
	{
		notificationUI.SetActive (false);
	}
	/// <summary>
	/// Run 3 seconds after each received tip through Invoke by name.
	/// </summary>
	void DeactivateTipNotification ()
	{
		tipsRecived--;
		if (tipsRecived == 0) {
			tipNotificationUI.SetActive (false);
		}
	}
	
	/// <summary>
	/// Shows or hides the bottom profile panel. Showing it also hides the next-round notice, tweens
	/// the balance for a seated player and writes the profile name.
	/// </summary>
	public void PlayerProfileBottomUI (bool flag)
	{
		CentreContainer.SetActive (flag);
		if (flag && nextRoundNotice.activeSelf) {
			ShowNextRoundNotice("", !flag);
		}
		 
		if (flag) {
			if (TeenPattiFactory.game.mySittedPlayer != null) {
				
				CentreContainer.transform.FindChild ("UserAmount_Label").GetComponent <UILabelNumberTween>().StartTweening (TeenPattiFactory.game.mySittedPlayer.amountOnTable);
			}
			
			CentreContainer.transform.FindChild ("UserName_Label").GetComponent <UILabel> ().text = ProfileData.playerName;

		}
	}
	
	/// <summary>
	/// The parameter has the same name as the field, hence this. Buttons are enabled again only
	/// when side show became available. players[token] throws if the id is not at the table.
	/// </summary>
	private void HandleCardSeenEvent (string token, bool sideShowEnable)
	{
		this.sideShowEnable = sideShowEnable;
		string message = TeenPattiFactory.game.joinTable.players [token].playername + " has seen cards ";
		StartCoroutine (ShowNotificationUI (message));
		if (sideShowEnable) {
			ActivateMoveBtns(true);
		}
	}
	
	
	
	/// <summary>
	/// Flies the tip amount from the tipper's boot position to the tip button and shows a random
	/// thank-you line after the tipper's name. The banner closes when DeactivateTipNotification
	/// brings the counter back to zero.
	/// </summary>
	private void DealerTipRecieved (string playerId, string playerName, int tipAmount, string channelId)
	{
		tipsRecived++;
		tipUI.SetActive (true);
		tipUI.GetComponent<TweenPosition> ().to = tipBtn.transform.localPosition;
		tipUI.GetComponent<TweenPosition> ().from = playerViews [TeenPattiFactory.game.joinTable.players [playerId].playerRotatedPos].bootAmountUI.transform.localPosition;
		tipUI.GetComponent<TweenPosition> ().PlayForward ();
		tipUI.GetComponent<TweenPosition> ().AddOnFinished (new EventDelegate (this, "DeactivateTip"));
		tipUI.GetComponent<TweenAlpha> ().PlayForward ();
		tipUI.GetComponentInChildren<UILabel> ().text = tipAmount.ToString ();
		
		tipNotificationUI.SetActive (true);
		
		tipNotificationUI.GetComponentInChildren<UILabel> ().text = playerName + ", " + TipToDealerMsgs.Messages [Random.Range (0, TipToDealerMsgs.Messages.Length)];
		Invoke ("DeactivateTipNotification", 3);
	}
	#region Base Removing Things
	/// <summary>
	/// Must mirror OnShow's subscriptions one for one. The timer detach is guarded because it reads
	/// the current game through TeenPattiFactory.
	/// </summary>
	public override void OnHide ()
	{
		TeenPattiEvents.GameStartsIn -= HandleGameStartsIn;
		TeenPattiEvents.OnGameStart -= OnGameStart;
		TeenPattiEvents.OnGameOver -= OnGameOver;
		TeenPattiEvents.OnSideShow -= OnSideShow;
		TeenPattiEvents.OnSit_Broadcast -= OnSit_BroadCast;
		TeenPattiEvents.OnTurn -= OnTurn;
		TeenPattiEvents.PlayerTurnNotifyEvent -= OnTurnNotification;
		TeenPattiEvents.CardSeenEvent -= HandleCardSeenEvent;
		TeenPattiEvents.OnDealerTip -= DealerTipRecieved;
		TeenPattiEvents.OnSideShowAccept -= OnSideShowAccept;
		TeenPattiEvents.OnSideShowStatus -= OnSideShowStatusHandler;
		TeenPattiEvents.OnLeave -= HandleOnLeave;
		TeenPattiEvents.OnInActivePlayers -= HandleOnInActivePlayers;
		TeenPattiEvents.OnMoneyUpdated -= OnMoneyUpdatedHandler;
		TeenPattiEvents.OnshowCardsAfter -= CardShowingAfterFinishBlindLimit;
		TeenPattiEvents.OnStandUpMode -= OnStandUpMode;
		TeenPattiEvents.OnMultipleLogin -= OnMultipleLogin;
		TeenPattiEvents.OnMaintenanceToStart -= OnMaintenanceToStart;
		TeenPattiEvents.OnKickPlayer -= HandleOnKickPlayer;
		TeenPattiEvents.OnTopUp -= OnTopUp;
		TeenPattiEvents.OnCasinoClosed -= OnCasinoClosed;
		
		TeenPattiEvents.OnSitOut -= OnSitOut;
		TeenPattiEvents.OnRedeemRejected -= OnRedeemRejected;
		TeenPattiEvents.OnDisconnected -= OnDisconnectedOtherPlayer;
		TeenPattiEvents.OnCalledDailyHourlyBonus -= OnCalledDailyHourlyBonus;
		TeenPattiEvents.OnPlayerBuyIn -= OnPlayerBuyInUpdate;
		TeenPattiEvents.PlayerWinLoseStandUp -= PlayerWinLosePopUP;
		if (TeenPattiFactory.GameDataMap.ContainsKey (TeenPattiFactory.currentChannelID)) {
			TeenPattiFactory.game.timerObj.TimerEvent -= OnTimerHandle;
		}
	}
	
	private void OnRedeemRejected (string msg, decimal profileChip)
	{
		PopUpManager.ShowOverlayedPopUp (PopUpType.TopUpMsgDialogue, true, null, "RedeemRejected").SetLabel(msg);
	}
	
	/// <summary>
	/// Spectator notice shows only while anyone is seated. With nobody seated, the notice is
	/// hidden.
	/// </summary>
	private void OnStandUpMode ()
	{
		if(TeenPattiFactory.game.joinTable.players.Count != 0)
		{
		ShowNextRoundNotice ("Spectator Mode", true);
		}
		else
		{
			ShowNextRoundNotice ("", false);
		}
		
	}
	#endregion
	
	/// <summary>
	/// flag false only locks moves through isBtnPressed. flag true, for a seated player, resets the
	/// bet to MinBetAllowed and picks a button set. Not CHAAL with balance above the bet shows
	/// Blind. Not BLIND with balance above it shows Chaal. Otherwise it is all-in with the bet
	/// equal to the whole balance: CHAAL with balance 10 and min 10 goes all-in at 10.
	/// </summary>
	public void ActivateMoveBtns (bool flag, bool makeDefaultMove = false)
	{
		isBtnPressed = !flag;
		if (flag && TeenPattiFactory.game.mySittedPlayer != null) {
		PlayerProfileBottomUI (true);

				minusButton.GetComponent<BoxCollider> ().enabled = false;
				minusButton.transform.FindChild ("Background").GetComponent<UISprite> ().color = new Color ((float)0.3, (float)0.3, (float)0.3);
				
				plusButton.GetComponent<BoxCollider> ().enabled = true;
				plusButton.transform.FindChild ("Background").GetComponent<UISprite> ().color = new Color (1, 1, 1);
				betAmount.text = TeenPattiFactory.game.joinTable.gamedata.MinBetAllowed.ToString ();
				if (TeenPattiFactory.game.mySittedPlayer.playerState != PlayerState.CHAAL && TeenPattiFactory.game.mySittedPlayer.amountOnTable > decimal.Parse(betAmount.text)) {
					ChaalUI.transform.FindChild ("ALLIN").gameObject.SetActive (false);
					ChaalUI.transform.FindChild ("BlindButton").gameObject.SetActive (true);
					ChaalUI.transform.FindChild ("ChaalButton").gameObject.SetActive (false);
					ChaalUI.transform.FindChild ("DeactiveShowButton").gameObject.SetActive(false);
					ChaalUI.transform.FindChild ("DeActiveSideShowButton").gameObject.SetActive(false);
					ChaalUI.transform.FindChild ("ShowButtonActive").gameObject.SetActive (true);

				} else if (TeenPattiFactory.game.mySittedPlayer.playerState != PlayerState.BLIND && TeenPattiFactory.game.mySittedPlayer.amountOnTable > decimal.Parse(betAmount.text)) {
					ChaalUI.transform.FindChild ("ALLIN").gameObject.SetActive (false);
					ChaalUI.transform.FindChild ("BlindButton").gameObject.SetActive (false);
					ChaalUI.transform.FindChild ("ChaalButton").gameObject.SetActive (true);
					ChaalUI.transform.FindChild ("DeactiveShowButton").gameObject.SetActive(false);
					ChaalUI.transform.FindChild ("DeActiveSideShowButton").gameObject.SetActive(false);
					ChaalUI.transform.FindChild ("ShowButtonActive").gameObject.SetActive (true);
				} else if ((TeenPattiFactory.game.mySittedPlayer.amountOnTable <= decimal.Parse (betAmount.text)) || (TeenPattiFactory.game.mySittedPlayer.amountOnTable - decimal.Parse (betAmount.text) <= 0)) {
					betAmount.text = TeenPattiFactory.game.mySittedPlayer.amountOnTable.ToString();
					tipBtn.SetActive (false);
					ChaalUI.transform.FindChild ("ALLIN").gameObject.SetActive (true);
					ChaalUI.transform.FindChild ("BlindButton").gameObject.SetActive (false);
					ChaalUI.transform.FindChild ("ChaalButton").gameObject.SetActive (false);
					ChaalUI.transform.FindChild ("DeactiveShowButton").gameObject.SetActive(true);
					ChaalUI.transform.FindChild ("DeActiveSideShowButton").gameObject.SetActive(false);
					ChaalUI.transform.FindChild ("ShowButtonActive").gameObject.SetActive (false);
				}
				// n counts players still betting (BLIND or CHAAL). With exactly 2, side show is
				// hidden. With more than 2, side show replaces Show, as an active button only when
				// sideShowEnable is set and the player is not all-in. With 1, only the disabled
				// Show remains.
				int n = 0;
					foreach (string playerid in TeenPattiFactory.game.joinTable.players.Keys) {
					if(TeenPattiFactory.game.joinTable.players[playerid].playerState == PlayerState.BLIND || TeenPattiFactory.game.joinTable.players[playerid].playerState == PlayerState.CHAAL){
						n++;
						}
				}
				if(n == 2){
						ChaalUI.transform.FindChild("SideShowButton").gameObject.SetActive(false);
						ChaalUI.transform.FindChild("DeActiveSideShowButton").gameObject.SetActive(false);
				}else if(sideShowEnable && n > 2){
					ChaalUI.transform.FindChild("SideShowButton").gameObject.SetActive(true);
					ChaalUI.transform.FindChild("DeActiveSideShowButton").gameObject.SetActive(false);
					ChaalUI.transform.FindChild("DeactiveShowButton").gameObject.SetActive(false);
					ChaalUI.transform.FindChild("ShowButtonActive").gameObject.SetActive(false);
					if((TeenPattiFactory.game.mySittedPlayer.amountOnTable <= decimal.Parse (betAmount.text)) || (TeenPattiFactory.game.mySittedPlayer.amountOnTable - decimal.Parse (betAmount.text) <= 0)){
						ChaalUI.transform.FindChild("SideShowButton").gameObject.SetActive(false);
						ChaalUI.transform.FindChild("DeActiveSideShowButton").gameObject.SetActive(true);
						ChaalUI.transform.FindChild("DeactiveShowButton").gameObject.SetActive(false);
						ChaalUI.transform.FindChild("ShowButtonActive").gameObject.SetActive(false);
				
				}
				}else if(n > 2){
						ChaalUI.transform.FindChild("DeActiveSideShowButton").gameObject.SetActive(true);
						ChaalUI.transform.FindChild("SideShowButton").gameObject.SetActive(false);
						ChaalUI.transform.FindChild("ShowButtonActive").gameObject.SetActive(false);
						ChaalUI.transform.FindChild("DeactiveShowButton").gameObject.SetActive(false);

			}
				if(n == 1){
					ChaalUI.transform.FindChild("SideShowButton").gameObject.SetActive(false);
					ChaalUI.transform.FindChild("DeActiveSideShowButton").gameObject.SetActive(false);
					ChaalUI.transform.FindChild("DeactiveShowButton").gameObject.SetActive(true);
					ChaalUI.transform.FindChild("ShowButtonActive").gameObject.SetActive(false);
				}
			}
	}
	
	/// <summary>
	/// Handled only while a hand is on. It announces the move, takes the server's side-show flag,
	/// locks the buttons, and advances the turn UI only when currentplayerId already points at
	/// someone other than the mover.
	/// </summary>
	private void OnTurn (Player playerWhoMadeMove, MoveType move, decimal bet, bool isSideShowEnable)
	{

		if (TeenPattiFactory.game.joinTable.gamedata.gamestate == GameState.GAMEISON) {

			if (playerWhoMadeMove.playerId == ProfileData.playerId && move == MoveType.SHOW) {
			} else if (playerWhoMadeMove.playerId == ProfileData.playerId && playerWhoMadeMove.playerState == PlayerState.PACKED) {
				sitOutBtn.SetActive (false);

				resumeGameBtn.SetActive (false);

			}
			ShowDealerMsg (playerWhoMadeMove, move, bet);
			sideShowEnable = isSideShowEnable;
			ActivateMoveBtns (false);
			if (playerWhoMadeMove.playerId != TeenPattiFactory.game.joinTable.gamedata.currentplayerId) {
				PlayerTurn ();
			}
		}
	}
	
	private void OnTurnNotification (string obj, bool status)
	{
		if(TeenPattiFactory.GameDataMap.Count == 0){
			return;
		}
		
	}
	private void OnCasinoClosed()
	{
		PopUpManager.ShowOverlayedPopUp (PopUpType.MultipleLogin, true, null, "Casino Closed");
	}
	
	private void OnTopUp(decimal amount,decimal topUpAmount, string info)
	{
			PopUpManager.ShowOverlayedPopUp (PopUpType.TopUpMsgDialogue, true, null, info);
	}
	
	/// <summary>
	/// On a FIRED tick whose elapsed time is under 0.15, with side show on and more than two
	/// players, the active side-show button is swapped for its disabled form.
	/// </summary>
	private void OnTimerHandle (object sender, Timer.TimerEventArgs e)
	{
		TimerEventType eventType = e.eventType;
		switch (eventType) {
		case TimerEventType.FIRED:
			if (e.totalTimeElapsed < 0.15f && sideShowEnable && TeenPattiFactory.game.joinTable.players.Count > 2) {
				ChaalUI.transform.FindChild("DeActiveSideShowButton").gameObject.SetActive(true);
				ChaalUI.transform.FindChild("SideShowButton").gameObject.SetActive(false);
			}
			break;
		default:
			break;
		}
	}
	
	/// <summary>
	/// Normal mode shows Resume on break and Sit Out otherwise. SITOUT mode shows only Resume, and
	/// only on break. With no seat, the buttons are left as they are.
	/// </summary>
	void ManageSitOutBtn ()
	{
		if (TeenPattiFactory.game.mySittedPlayer != null && TeenPattiFactory.game.mySittedPlayer.sitOutState == SitOutState.NORMAL) {
			if (TeenPattiFactory.game.mySittedPlayer.playerState == PlayerState.ONBREAK) {
				sitOutBtn.SetActive (false);
				resumeGameBtn.SetActive (true);
			} else {
				sitOutBtn.SetActive (true);
				resumeGameBtn.SetActive (false);
			}
		} else if (TeenPattiFactory.game.mySittedPlayer != null && TeenPattiFactory.game.mySittedPlayer.sitOutState == SitOutState.SITOUT) {
			if (TeenPattiFactory.game.mySittedPlayer.playerState == PlayerState.ONBREAK) {
				sitOutBtn.SetActive (false);
				resumeGameBtn.SetActive (true);
			} else {
				sitOutBtn.SetActive (false);
				resumeGameBtn.SetActive (false);
			}
		}
	}
	
	/// <summary>
	/// Finds the temporary pot copies by tag and destroys every one found.
	/// </summary>
	public void DestroyInstantiatedPotContainer ()
	{
		GameObject[] destroyTempPotContainer = GameObject.FindGameObjectsWithTag ("PotContainerAnim");
		if (destroyTempPotContainer.Length > 0) {
			foreach (GameObject pc in destroyTempPotContainer) {
				Destroy (pc);
			}
		}
	}
	/// <summary>
	/// Starting from 5, the loop waits at 5, 4, 3, 2, 1 and 0, ending at -1, so a refusal is sent
	/// after six seconds unless the coroutine is stopped first.
	/// </summary>
	private IEnumerator StartSideShowRequestTimer (float time)
	{
		while (time >= 0) {
			time--;
			yield return new WaitForSeconds (1f);
		}
		if(time<0)
		{
			SideShow(false, sideShowResponderID);
		}	
	}

	/// <summary>
	/// Does nothing when no responder is recorded, which is the case after an accept or a cleared
	/// status. Otherwise it sends the accept or refuse answer for that responder and ignores the
	/// reply.
	/// </summary>
	void SideShow(bool isAccepted, string responderID = null)
	{
		StopCoroutine("StartSideShowRequestTimer");
		if(responderID == null)
		{
			return;
		}
		TeenPattiFactory.game.RequestAcceptDenial(isAccepted, responderID, (response)=>{
		});
	}
	
	private void OnCalledDailyHourlyBonus (string type)
	{
			PopUpManager.ShowOverlayedPopUp (PopUpType.DailyBonusDialog, true, null, type);
	}
	
	/// <summary>
	/// Only for a seated player. At or above the room's max buy-in a message is shown; below it,
	/// the top-up dialog opens.
	/// </summary>
	private void TopUpRecharge ()
	{
		if (TeenPattiFactory.game.mySittedPlayer != null) {

			if (TeenPattiFactory.game.mySittedPlayer.amountOnTable >= TeenPattiFactory.game.roomObj.maxBuyIn) {
				string Msg = "You have already max amount.";
				PopUpManager.ShowOverlayedPopUp (PopUpType.TopUpMsgDialogue, true, null, Msg);
			}else{
				PopUpManager.ShowOverlayedPopUp(PopUpType.InGameTopUpDialog, true, null, "Recharge");
			}
		}
	}
	
	/// <summary>
	/// Shows the win/lose dialog with no message.
	/// </summary>
	private void PlayerWinLosePopUP(){
		PopUpManager.ShowOverlayedPopUp (PopUpType.PlayerWinLoseDialog, true, null, null);
	}
}
