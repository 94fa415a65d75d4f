/*
 * Drives one seat at the card table: it shows the seated player's avatar, name, chips, cards,
 * timer and state labels, or an empty "Sit Here" slot when no player is set. PlayerViewActivate
 * binds a Player, and ResetPlayerView or a leave or stand-up event clears it. The game events
 * hooked in OnEnable then update the seat, each handler acting only when the event's player id
 * matches this seat's player. Most of these handlers go through CheckPlayerState, which reads the
 * shared TeenPattiFactory.game table data and picks one of the per-state views. Chip, pack and win
 * animations run on timed Invoke calls and a coroutine that close the round and set the player
 * back to waiting.
 */
using UnityEngine;
using System.Collections;
using SimpleJson;
using System.Collections.Generic;

public class PlayerView : MonoBehaviour {

	/// <summary>
	/// Player shown in this seat; null means the seat is empty, and most handlers test this before
	/// doing anything.
	/// </summary>
	public Player player;
	public UISprite playerPic;
	public UILabel playerName;
	public UILabel playerChipAmount;

	public GameObject sitHere;
	public GameObject arrowOfSitHere;
	public GameObject playerContainer;


	public GameObject BackCardsUI;
	public GameObject packTarget;
	public GameObject timer;
	public GameObject waitingUI;
	public GameObject playStateUI;
	public GameObject seeButton;
	public GameObject showOpenCardsUI;
	public GameObject DealerUI;
	public GameObject opponetWinLable;

	public GameObject playerLastChaalUI;
	public GameObject sideShowAnim;

	public GameObject bootAmountUI;
	/// <summary>
	/// Face-up card objects, one per two-character card code in player.cards, filled by SetCards in
	/// the same order.
	/// </summary>
	public GameObject[] showCards;
	public GameObject chatPopUP;
	/// <summary>
	/// Home position of the back-card group, saved on activation so CallbackTween can return the
	/// cards there after the pack slide moves them.
	/// </summary>
	private Vector3 backCardLocalPos;
	private bool sideShowEnable = false;
	/// <summary>
	/// Chip amount from the last side-show amount event, used later when a side-show status arrives
	/// without animation.
	/// </summary>
	private decimal sideShowAmount;
	/// <summary>
	/// Makes sure the timer asks for sit-out at most once per turn; cleared after asking and set
	/// again when the timer ends or the turn is not this seat's.
	/// </summary>
	private bool timerSitOutRequest = true;

	/// <summary>
	/// Binds a player to the seat and builds its first display. The local user's avatar comes from
	/// PlayerLocalData and any other player's avatar comes from the Player object.
	/// </summary>
	public void PlayerViewActivate(Player player)
	{
		this.sideShowAnim.SetActive (false);
		this.player = player;
		if (player.playerId == ProfileData.playerId) {
			playerPic.spriteName = PlayerLocalData.AvtarId.ToString();
		} else {
			playerPic.spriteName = player.avatarId.ToString ();
		}
		playerName.text = player.playername;
		playerChipAmount.text = string.Empty;
		// An opponent win label left from a finished round is hidden only when no game is running.
		if(TeenPattiFactory.game.joinTable.gamedata.gamestate != GameState.GAMEISON)
		{
			opponetWinLable.SetActive(false);
		}
		ActivateSeat ();
		CheckPlayerState ();
		// Saved after CheckPlayerState has run, so this is the position the back cards hold when
		// the seat is first shown.
		backCardLocalPos = BackCardsUI.transform.localPosition;
	}

	/// <summary>
	/// Turns this seat's cards face up. player.cards holds two characters per card, so "AhKs" gives
	/// two loop steps: offset 0 with "Ah" and offset 2 with "Ks".
	/// </summary>
	public void ShowCards ()
	{
		Audiomanager.Audio.PlaySfx(SFX.CardSeen);//cardseen
		playStateUI.SetActive (false);
		seeButton.SetActive (false);
		DisableBackCards ();
		showOpenCardsUI.SetActive (true);
		for (int i = 0; i < player.cards.Length / 2; i++) {
			string cards = player.cards.Substring (i * 2, 2);
			// Passes the character offset, not the card index; SetCards halves it again to find
			// the showCards slot.
			SetCards(cards,i*2);
		}
	}

	/// <summary>
	/// Switches between the empty-seat prompt and the player container. An empty seat can be
	/// clicked only while the local user has no seat, and otherwise its collider is off and its
	/// label blank.
	/// </summary>
	public void ActivateSeat ()
	{
		if (player == null) {
			playerContainer.SetActive (false);
			sitHere.SetActive (true);

			bool enable = TeenPattiFactory.game.mySittedPlayer == null;
			sitHere.GetComponent<Collider>().enabled = enable;

			string showText = enable ? "Sit Here" : string.Empty;
			sitHere.GetComponentInChildren<UILabel>().text = showText;
		} else {
			playerContainer.SetActive (true);
			// Opponents at rotated position 3 get a name label and the local user does not. Other
			// positions keep whatever visibility the label already has.
			if(player.playerRotatedPos == 3 && player.playerId != ProfileData.playerId){
				playerName.gameObject.SetActive(true);
			}
			else if(player.playerId == ProfileData.playerId)
			{
				playerName.gameObject.SetActive(false);
			}
			sitHere.SetActive (false);
		}
	}

	private void OnPlayerNameChanged(string playerId, string playerName){
		if (player != null && player.playerId == playerId) {
			this.playerName.text = playerName;
		}
	}

	/// <summary>
	/// Sets one face-up card from a code whose last character is the suit and whose other
	/// characters are the rank. For example "Kh" with offset 2 goes to slot 1 with heart sprites,
	/// red rank colour, rank "K" and the large image "King".
	/// </summary>
	private void SetCards (string _Card,int i)
	{
		// Turns the character offset from ShowCards back into a card index: 0 becomes 0, 2 becomes
		// 1, 4 becomes 2.
		i = i / 2;

		// Suit letters are matched in either case. Clubs and spades get a black rank and diamonds
		// and hearts a red one. An unknown letter leaves the slot's earlier sprites in place.
		switch (_Card.Substring (_Card.Length - 1, 1)) {
		
		case "c":
		case "C":
			showCards[i].transform.FindChild("smallSuitImg").gameObject.GetComponent<UISprite>().spriteName = "Club_S";
			showCards [i].transform.FindChild ("LargeSuitImg").gameObject.GetComponent<UISprite> ().spriteName = "Club";
			showCards[i].transform.FindChild("Number").GetComponent<UISprite>().color = new Color(0,0,0);
			break;
			
		case "d":
		case "D":
			showCards[i].transform.FindChild("smallSuitImg").gameObject.GetComponent<UISprite>().spriteName = "Diamond_S";
			showCards [i].transform.FindChild ("LargeSuitImg").gameObject.GetComponent<UISprite> ().spriteName = "Diamond";
			showCards[i].transform.FindChild("Number").GetComponent<UISprite>().color = new Color(255,0,0);
			break;
			
		case "s":
		case "S":
			showCards[i].transform.FindChild("smallSuitImg").gameObject.GetComponent<UISprite>().spriteName = "Spade_S";
			showCards [i].transform.FindChild ("LargeSuitImg").gameObject.GetComponent<UISprite> ().spriteName = "Spade";
			showCards[i].transform.FindChild("Number").GetComponent<UISprite>().color = new Color(0,0,0);
			break;
			
		case "h":
		case "H":
			
			showCards[i].transform.FindChild("smallSuitImg").gameObject.GetComponent<UISprite>().spriteName = "Heart_S";
			showCards [i].transform.FindChild ("LargeSuitImg").gameObject.GetComponent<UISprite> ().spriteName = "Heart";
			showCards[i].transform.FindChild("Number").GetComponent<UISprite>().color = new Color(255,0,0);
			break;
		}
		
		
		// Runs after the suit switch on purpose: for K, Q and J it replaces the large suit image
		// with a face picture, and ace and number cards keep the suit image.
		switch (_Card.Substring (0, _Card.Length - 1)) {
			case "A":
			case "a":
				showCards [i].transform.FindChild ("Number").GetComponent<UISprite> ().spriteName = "A";
				break;
			case "K":
			case "k":
				showCards [i].transform.FindChild ("Number").GetComponent<UISprite> ().spriteName = "K";
			showCards [i].transform.FindChild ("LargeSuitImg").gameObject.GetComponent<UISprite> ().spriteName = "King";
				break;
			case "Q":
			case "q":
				showCards [i].transform.FindChild ("Number").GetComponent<UISprite> ().spriteName = "Q";
			showCards [i].transform.FindChild ("LargeSuitImg").gameObject.GetComponent<UISprite> ().spriteName = "Queen";
				break;
			case "J":
			case "j":
			showCards [i].transform.FindChild ("Number").GetComponent<UISprite> ().spriteName = "J";
			showCards [i].transform.FindChild ("LargeSuitImg").gameObject.GetComponent<UISprite> ().spriteName = "Jack";
				break;
			case "10":
			case "T":
				showCards [i].transform.FindChild ("Number").GetComponent<UISprite> ().spriteName = "10";
				break;
			case "9":
				showCards [i].transform.FindChild ("Number").GetComponent<UISprite> ().spriteName = "9";
				break;
			case "8":
				showCards [i].transform.FindChild ("Number").GetComponent<UISprite> ().spriteName = "8";
				break;
			case "7":
				showCards [i].transform.FindChild ("Number").GetComponent<UISprite> ().spriteName = "7";
				break;
			case "6":
				showCards [i].transform.FindChild ("Number").GetComponent<UISprite> ().spriteName = "6";
				break;
			case "5":
				showCards [i].transform.FindChild ("Number").GetComponent<UISprite> ().spriteName = "5";
				break;
			case "4":
				showCards [i].transform.FindChild ("Number").GetComponent<UISprite> ().spriteName = "4";
				break;
			case "3":
				showCards [i].transform.FindChild ("Number").GetComponent<UISprite> ().spriteName = "3";
				break;
			case "2":
				showCards [i].transform.FindChild ("Number").GetComponent<UISprite> ().spriteName = "2";
				break;
		}

	}

	/// <summary>
	/// Chooses this seat's view from the player's state. That view is used only while the current
	/// channel has game data and the game is on. Otherwise the seat shows the waiting view, or the
	/// break view if the player is on break.
	/// </summary>
	public void CheckPlayerState ()
	{
		// The timer is hidden for any seat whose player is not the one whose turn it is.
		if (TeenPattiFactory.game.joinTable.players.ContainsKey(player.playerId) &&  player != null && player.playerId != TeenPattiFactory.game.joinTable.gamedata.currentplayerId) {
			timer.SetActive (false);
		}
		
		if (TeenPattiFactory.GameDataMap.ContainsKey (TeenPattiFactory.currentChannelID) && TeenPattiFactory.game.joinTable.gamedata.gamestate == GameState.GAMEISON) {
			switch (player.playerState) {
			// NONE, WAITING and OUTOFMONEY all use the same waiting view, so players not in the
			// hand show no cards or dealer badge.
			case PlayerState.NONE:
				WaitingView ();
				break;
			case PlayerState.BLIND:
				SetBlindView ();
				break;
			case PlayerState.CHAAL:
				PlayerSeenCards ();
				break;
			case PlayerState.PACKED:
				SetPackedView ();
				break;
			case PlayerState.WAITING:
				WaitingView();
				break;
			case PlayerState.OUTOFMONEY:
				
				WaitingView ();
				break;
			case PlayerState.ALLIN:
				AllInView();
				break;
			case PlayerState.ONBREAK:
				
				OnBreakView ();
				break;
			case PlayerState.DISCONNECTED:
				OnDisconnectedView();
				break;
			}
		} else if(player != null && player.playerState != PlayerState.ONBREAK){
			WaitingView();
		}
		
		else {
			OnBreakView ();
		}
	}

	/// <summary>
	/// Shows "NOT CONNECTED" over the seat, and only when the player is still flagged DISCONNECTED.
	/// </summary>
	private void OnDisconnectedView ()
	{
		if(player.playerState == PlayerState.DISCONNECTED)
		{
			waitingUI.SetActive(true);
			waitingUI.GetComponentInChildren<UILabel>().text = "NOT \n CONNECTED";
		}
	}

	/// <summary>
	/// "ALL IN" is shown on opponents' seats only. The local user's own seat keeps its other UI.
	/// </summary>
	private void AllInView ()
	{
		if( player.playerId != ProfileData.playerId)
		{
			waitingUI.SetActive(true);
			waitingUI.GetComponentInChildren<UILabel>().text = "ALL IN";
		}

	}

	private void ChangeOnBreakView ()
	{
		waitingUI.SetActive (true);
		waitingUI.GetComponentInChildren<UILabel> ().text = "ON BREAK";
	}

	/// <summary>
	/// On break the see button is always hidden. Opponents lose their play-state label, while the
	/// local user's seat keeps the dealer badge if the dealer token matches and hides its open
	/// cards.
	/// </summary>
	private void OnBreakView ()
	{
		ChangeOnBreakView ();
		seeButton.SetActive (false);
		if (player.playerId != ProfileData.playerId) {
			playStateUI.SetActive (false);
		} else {
			DealerUI.SetActive(player.playerId == TeenPattiFactory.game.joinTable.gamedata.dealerToken);
			showOpenCardsUI.SetActive (false);
		}
	}

	/// <summary>
	/// Clears the waiting text and hides the back cards and play-state label, leaving only the base
	/// player display.
	/// </summary>
	public void SetNormalView ()
	{
		waitingUI.SetActive (false);
		waitingUI.transform.FindChild ("Label").GetComponent<UILabel> ().text = string.Empty;
		
		DisableBackCards ();
		
		playStateUI.SetActive (false);
	}
	
	/// <summary>
	/// Shows a player who is playing blind. Opponents get a "BLIND" label and the amount from
	/// amountOnTable. The local user gets the see button and the bottom profile bar instead.
	/// </summary>
	private void SetBlindView ()
	{
		waitingUI.SetActive (false);
		
		
		BackCardsUI.SetActive (true);
		DealerUI.SetActive(player.playerId == TeenPattiFactory.game.joinTable.gamedata.dealerToken);
		// Each back card is shown one by one only while a game is on, because DisableBackCards
		// hides the children as well as the group.
		if(TeenPattiFactory.game.joinTable.gamedata.gamestate == GameState.GAMEISON)
		{
			for (int i = 0; i < BackCardsUI.transform.childCount; i++) {
				BackCardsUI.transform.GetChild (i).gameObject.SetActive (true);
			}
		}
		
		if (player.playerId != ProfileData.playerId) {
			playerLastChaalUI.SetActive(true);
			playerLastChaalUI.transform.FindChild("PlayerAmount_Label").GetComponent<UILabel>().text =  player.amountOnTable.ToString();
			playStateUI.SetActive (true);
			playStateUI.transform.FindChild ("Label").GetComponent<UILabel> ().text = "BLIND";
		} else {
			playStateUI.SetActive (false);
			seeButton.SetActive (player.playerId == ProfileData.playerId);
			GamePlayScreen.Instance.PlayerProfileBottomUI (true);
		}
	}
	
	/// <summary>
	/// Shows a folded player: face-down cards under a "PACKED" label, with chips, last bet, see
	/// button and open cards hidden.
	/// </summary>
	private void SetPackedView ()
	{
		playerLastChaalUI.SetActive (false);
		
		DealerUI.SetActive(player.playerId == TeenPattiFactory.game.joinTable.gamedata.dealerToken);
		playerChipAmount.text = string.Empty;
		// The group is always active after this step, so the loop that follows always shows every
		// back card.
		if (!BackCardsUI.activeSelf) {
			BackCardsUI.SetActive (true);
		}
		if (BackCardsUI.activeSelf) {
			for (int i = 0; i < BackCardsUI.transform.childCount; i++) {
				BackCardsUI.transform.GetChild (i).gameObject.SetActive (true);
			}
		}
		
		seeButton.SetActive (false);
		playStateUI.SetActive (false);
		showOpenCardsUI.SetActive (false);
		waitingUI.SetActive (true);
		waitingUI.transform.FindChild ("Label").GetComponent<UILabel> ().text = "PACKED";
		
		TweenPlayerView(true,new Vector3(1.2f,1.2f,1f),new Vector3(0.9f,0.9f,0.9f));
		
	}
	
	/// <summary>
	/// Shows a player who has seen their cards. Opponents keep face-down cards with a "SEEN" label
	/// and their table amount, and the local user's own cards are turned face up.
	/// </summary>
	private void PlayerSeenCards ()
	{
		waitingUI.SetActive (false);

		DealerUI.SetActive(player.playerId == TeenPattiFactory.game.joinTable.gamedata.dealerToken);
		
		if (player.playerId != ProfileData.playerId) {
			
			playStateUI.SetActive (true);
			BackCardsUI.SetActive (true);
			if(TeenPattiFactory.game.joinTable.gamedata.gamestate == GameState.GAMEISON)
			{
				for (int i = 0; i < BackCardsUI.transform.childCount; i++) {
					BackCardsUI.transform.GetChild (i).gameObject.SetActive (true);
				}
			}
			playerLastChaalUI.SetActive(true);
			playerLastChaalUI.transform.FindChild("PlayerAmount_Label").GetComponent<UILabel>().text =  player.amountOnTable.ToString();
			playStateUI.transform.FindChild ("Label").GetComponent<UILabel> ().text = "SEEN";
		} else {
			seeButton.SetActive (false);
			ShowCards ();
			GamePlayScreen.Instance.PlayerProfileBottomUI (true);
		}
	}
	
	/// <summary>
	/// Seat view for a player who is not in the current hand: empty waiting label, no cards, no
	/// state label and no dealer badge.
	/// </summary>
	private void WaitingView ()
	{
		playerChipAmount.text = string.Empty;
		waitingUI.SetActive (true);
		waitingUI.transform.FindChild ("Label").GetComponent<UILabel> ().text = string.Empty;

		DisableBackCards ();
		
		playStateUI.SetActive (false);
		
		showOpenCardsUI.SetActive (false);
		
		DealerUI.SetActive (false);
	}
	/// <summary>
	/// Empties the seat and puts every per-round element back to its default. It ends by showing
	/// the seat prompt through ActivateSeat, which sees the player is now null.
	/// </summary>
	public void ResetPlayerView()
	{
		player = null;
		
		// Sets the player sprite's scale back to 1.
		playerContainer.transform.FindChild ("Player").localScale = new Vector3 (1, 1, 1);

		DisableBackCards ();
		
		seeButton.SetActive (false);
		
		showOpenCardsUI.SetActive (false);
		
		DealerUI.SetActive (false);
		ActivateSeat ();

		GamePlayScreen.Instance.PlayerProfileBottomUI (false);
		GamePlayScreen.Instance.userWinLable.SetActive (false);
		opponetWinLable.SetActive(false);
		playerLastChaalUI.SetActive (false);
		playerContainer.transform.FindChild ("WinOther").gameObject.SetActive (false);
		playerContainer.transform.FindChild ("Win").gameObject.SetActive (false);
	}
	
	/// <summary>
	/// The side-show flag is stored on every seat, but only the seat of the player who saw their
	/// cards is redrawn.
	/// </summary>
	private void HandleCardSeenEvent (string token,bool sideShowEnable)
	{
		this.sideShowEnable = sideShowEnable;
		if (player != null && player.playerId == token) {
			CheckPlayerState ();
		}
	}
	
	private void OnLeave (string token, bool isStandUp)
	{
		// For the local user, leaving returns to the room screen; standing up keeps the table open
		// and only hides the timer. Only the local user's own seat drops its player.
		if (token == ProfileData.playerId){
			if (player != null && player.playerId == token) {
				player = null;
			}
			if(!isStandUp)
			{
				ScreenManager.ShowScreen(ScreenEnum.RoomScreen);
			}
			else{
				timer.SetActive(false);
			}

		}
		else if (player != null && player.playerId == token) {
			playerChipAmount.text = string.Empty;
			playerLastChaalUI.SetActive (false);
			
			player = null;
			ActivateSeat();
			
		}
	}

	/// <summary>
	/// Standing up frees the matching seat: chips are cleared and the seat goes back to the
	/// sit-here prompt.
	/// </summary>
	private void OnSpectate (string token)
	{
		if (player != null && player.playerId == token) {
			playerChipAmount.text = string.Empty;
			player = null;
			ActivateSeat();
		}
	}

	/// <summary>
	/// Plays one player's move on their seat. The state refresh is skipped for a side-show chaal,
	/// whose chips are handled by the side-show status event. Every other move except SHOW sends
	/// the chip animation to the pot.
	/// </summary>
	void OnTurn (Player playerWhoMadeTurn, MoveType move,decimal bet,bool isSideShowEnable)
	{
		if (player != null && player.playerId == playerWhoMadeTurn.playerId) {
			if(player.playerId != ProfileData.playerId)
			{
				TweenPlayerView(true,new Vector3(1.2f,1.2f,1.2f),new Vector3(1.0f,1.0f,1.0f));
			}
			if(move != MoveType.SIDESHOWCHAAL)
			{
				CheckPlayerState ();
			}
			if(move != MoveType.SHOW)
			{
				// The pot tween runs as the chip tween's finish callback, so the pot updates once
				// the chips arrive.
				ActivateBootAmt (move, bet,()=>{
					GamePlayScreen.Instance.PotAmountTween();
					});
			}
			else{
				GamePlayScreen.Instance.PotAmountTween();
			}
			// PACK has no case in ActivateBootAmt's switch, so no chip tween runs and its callback
			// never fires. This explicit pot tween updates the pot for a pack.
			if(move == MoveType.PACK) 
			{
				GamePlayScreen.Instance.PotAmountTween();
			}
			if (player.playerId == ProfileData.playerId) {
				GamePlayScreen.Instance.PlayerProfileBottomUI (true);
			} else if(move != MoveType.PACK){
				playerLastChaalUI.SetActive(true);
				playerLastChaalUI.transform.FindChild("PlayerAmount_Label").GetComponent<UILabel>().text =  player.amountOnTable.ToString();
				
			}
			// A pack slides the back cards to packTarget. CallbackTween then hides them and moves
			// them back to their saved position.
			if(move == MoveType.PACK && BackCardsUI.activeInHierarchy)
			{
				TweenPositionAnim (BackCardsUI, 1f, BackCardsUI.transform.localPosition, packTarget.transform.localPosition);
			}
		}
	}
	
	private void DeactivateAnim ()
	{
		this.bootAmountUI.SetActive (false);
		
		bootAmountUI.GetComponent<TweenAlpha> ().ResetToBeginning ();
		bootAmountUI.GetComponent<TweenPosition> ().ResetToBeginning ();
	}

	/// <summary>
	/// Highlights the seat whose turn it now is. If that player is the local user, the move buttons
	/// are turned on as well.
	/// </summary>
	public void ActivateNextTurn ()
	{
		if  (player != null && player.playerId == TeenPattiFactory.game.joinTable.gamedata.currentplayerId) {
			if (player.playerId == ProfileData.playerId) {
				GamePlayScreen.Instance.ActivateMoveBtns (true,true);
			}
			if (player != null && player.playerId != TeenPattiFactory.game.joinTable.gamedata.currentplayerId) {
				timer.SetActive (false);
			}
			if (player.playerId != ProfileData.playerId) {
				TweenPlayerView(true,new Vector3(1.0f,1.0f,1.0f),new Vector3(1.2f,1.2f,1.2f));
			}
		}
	}
	
	public void TweenPlayerView (bool value, Vector3 from = new Vector3 (), Vector3 to = new Vector3 ())
	{
	}
	
	/// <summary>
	/// Plays the chip animation for moves that put chips in. The chips move for 1.0 s and begin
	/// fading after 0.5 s. DeactivateAnim hides and rewinds them at 1.2 s, just after the tween
	/// finishes.
	/// </summary>
	public void ActivateBootAmt (MoveType move, decimal bet, EventDelegate.Callback callback =null)
	{
		switch (move) {
		case MoveType.CHAAL:
		case MoveType.BLIND:
		case MoveType.SHOW:
		case MoveType.BOOT:
		case MoveType.ALLIN:
			Audiomanager.Audio.PlaySfx(SFX.ChaalTravel_Sound);
			playerChipAmount.text = bet.ToString ();
			
			bootAmountUI.SetActive (true);
			bootAmountUI.GetComponent<TweenPosition>().duration=1.0f;
			bootAmountUI.GetComponent<TweenAlpha>().delay=0.5f;
			bootAmountUI.GetComponent<TweenAlpha>().PlayForward();
			// The chips fly to one of two fixed spots, chosen by whether potAmount's Length is
			// above 1.
			if(TeenPattiFactory.game.joinTable.gamedata.potAmount.Length > 1){
			
			bootAmountUI.GetComponent<TweenPosition>().to=new Vector3(-32.0f,9.0f,0);
			bootAmountUI.GetComponent<TweenPosition>().PlayForward();
			}
			else{
				bootAmountUI.GetComponent<TweenPosition>().to=new Vector3(9f,88f,0);		
				bootAmountUI.GetComponent<TweenPosition>().PlayForward();
			}
			
			// The callback given by the caller, such as the pot tween, runs when the chip move
			// ends.
			bootAmountUI.GetComponent<TweenPosition>().SetOnFinished(new EventDelegate(callback));
			bootAmountUI.GetComponentInChildren<UILabel> ().text = bet.ToString ();
			
			Invoke ("DeactivateAnim", 1.2f);
			break;
		case MoveType.WIN:
			break;
			
			
		}
		
		// A boot also lowers the table amount by the bet. For example 100 with a boot of 10 gives
		// 90. The local user's amount is changed on mySittedPlayer and shown in the bottom bar,
		// and an opponent's on this seat's player and its label.
		if (move == MoveType.BOOT) {
			
			if (player.playerId == ProfileData.playerId) {
				if (TeenPattiFactory.game.mySittedPlayer != null) {
					TeenPattiFactory.game.mySittedPlayer.amountOnTable -= bet;
					GamePlayScreen.Instance.PlayerProfileBottomUI (true);
				}
			} 
			else {
					player.amountOnTable -= bet;
					playerLastChaalUI.GetComponentInChildren<UILabel> ().text = player.amountOnTable.ToString ();
			}
		}
	}
	
	/// <summary>
	/// Resets the seat's win displays at the start of a round. If a player is seated it redraws the
	/// seat from the new game data and sets the dealer badge.
	/// </summary>
	public void OnGameStart ()
	{
		GamePlayScreen.Instance.userWinLable.SetActive (false);
		opponetWinLable.SetActive(false);
		// True when the seat has a player who is not at rotated position 3, or who is there while
		// the local user is not seated at all.
		if (player != null && (player.playerRotatedPos != 3 || TeenPattiFactory.game.mySittedPlayer == null)) {
			playerLastChaalUI.SetActive (true);
			playerLastChaalUI.transform.FindChild("PlayerAmount_Label").GetComponent<UILabel>().text =  player.amountOnTable.ToString();
		} else {
			playerLastChaalUI.SetActive (false);
		}	
		
		TweenPlayerView(true,new Vector3(1,1,1),new Vector3(1,1,1));
		playerContainer.transform.FindChild ("WinOther").gameObject.SetActive (false);
		playerContainer.transform.FindChild ("Win").gameObject.SetActive (false);
		showOpenCardsUI.SetActive (false);
		if (player != null) {
			CheckPlayerState ();
			
			DealerUI.SetActive(player.playerId == TeenPattiFactory.game.joinTable.gamedata.dealerToken);
		}
	}
	
	/// <summary>
	/// Shows a chat bubble on the sender's seat for 7 seconds. The pending hide is cancelled first,
	/// so a new message gets the full 7 seconds again.
	/// </summary>
	void ChatPopUpInGame (Chat chat)
	{
		if (player != null && player.playerId == chat.playerToken) {
			chatPopUP.SetActive (true);
			chatPopUP.transform.FindChild ("Text_Label").GetComponent<UILabel> ().text = chat.text;
			CancelInvoke ("DeactivateChatPopUp");
			Invoke ("DeactivateChatPopUp", 7.0f);
		}
	}
	
	void DeactivateChatPopUp ()
	{
		chatPopUP.SetActive (false);
	}
	
	void PlayerStateOnJoin (string playerId)
	{
		if (player != null && playerId == player.playerId) {
			CheckPlayerState ();
		}
	}
	
	/// <summary>
	/// Subscribes to the game events while the seat is enabled, and OnDisable unsubscribes each
	/// one. The timer feed is joined only if the current channel already has game data.
	/// </summary>
	void OnEnable ()
	{	
		TeenPattiEvents.OnLeave += OnLeave;
		TeenPattiEvents.OnStandUp += OnSpectate;
		TeenPattiEvents.OnTurn += OnTurn;
		TeenPattiEvents.CardSeenEvent += HandleCardSeenEvent;
		TeenPattiEvents.OnChat += ChatPopUpInGame;
		
		TeenPattiEvents.OnGameOver += OnGameOver;
		
		if (TeenPattiFactory.GameDataMap.ContainsKey (TeenPattiFactory.currentChannelID)) {
			TeenPattiFactory.game.timerObj.TimerEvent += OnTimerHandle;
		}
		
		TeenPattiEvents.profilePiChangeEvent += ProfilePicChanged;
		TeenPattiEvents.OnSideShowAccept += OnSideShowAccept;
		TeenPattiEvents.OnSideShowAmount += OnSideShowAmountHandler;
		TeenPattiEvents.OnSideShowStatus += OnSideShowStatusHandler;
		TeenPattiEvents.OnDealerTip += DeductAmountOnTable;

		TeenPattiEvents.OnInActivePlayers += HandleOnInActivePlayers;
		TeenPattiEvents.OnDisconnected += OnDisconnectedOtherPlayer;
		TeenPattiEvents.PlayerStateOnJoin += PlayerStateOnJoin;
		TeenPattiEvents.OnPlayerNameChanged += OnPlayerNameChanged;
		TeenPattiEvents.OnPlayerBuyIn += OnPlayerBuyInUpdate;
	}

	/// <summary>
	/// Updates the chip label after a buy-in, using the amount in the shared players table rather
	/// than this seat's own Player object.
	/// </summary>
	private void OnPlayerBuyInUpdate (string playerId)
	{
		if (player != null && player.playerId == playerId) {
			playerChipAmount.text = TeenPattiFactory.game.joinTable.players[playerId].amountOnTable.ToString();

		}
	}
	
	void OnDisable ()
	{
		
		TeenPattiEvents.OnLeave -= OnLeave;
		TeenPattiEvents.OnStandUp -= OnSpectate;
		TeenPattiEvents.OnTurn -= OnTurn;
		
		TeenPattiEvents.CardSeenEvent -= HandleCardSeenEvent;
		TeenPattiEvents.OnChat -= ChatPopUpInGame;
		
		TeenPattiEvents.OnGameOver -= OnGameOver;
		
		TeenPattiEvents.OnSideShowAccept -= OnSideShowAccept;
		TeenPattiEvents.OnSideShowAmount -= OnSideShowAmountHandler;
		TeenPattiEvents.OnSideShowStatus-=OnSideShowStatusHandler;
		
		TeenPattiEvents.profilePiChangeEvent -= ProfilePicChanged;
		
		TeenPattiEvents.OnDealerTip -= DeductAmountOnTable;
		TeenPattiEvents.OnInActivePlayers -= HandleOnInActivePlayers;

		TeenPattiEvents.OnDisconnected -= OnDisconnectedOtherPlayer;
		TeenPattiEvents.PlayerStateOnJoin -= PlayerStateOnJoin;
		TeenPattiEvents.OnPlayerNameChanged -= OnPlayerNameChanged;
		TeenPattiEvents.OnPlayerBuyIn -= OnPlayerBuyInUpdate;
		if (TeenPattiFactory.GameDataMap.ContainsKey (TeenPattiFactory.currentChannelID)) {
			TeenPattiFactory.game.timerObj.TimerEvent -= OnTimerHandle;
		}
	}

	private void OnDisconnectedOtherPlayer (string playerId)
	{
		if (player != null && player.playerId == playerId) {
			CheckPlayerState ();
		}
	}
	
	/// <summary>
	/// Handles side-show updates for the two players playerID1 and playerID2. With "animate" true
	/// both seats show the side-show animation. With "animate" false and "status" true the
	/// animation and timers stop, and the first player's seat moves the stored side-show amount
	/// into the pot.
	/// </summary>
	public void OnSideShowStatusHandler (string obj,string playerID1,string playerID2,JsonObject jsonObj)
	{
		sideShowAnim.SetActive (false);
		// Both fields are read by turning the JSON value into text and parsing it, so each must
		// read as true or false.
		bool status = bool.Parse (jsonObj.GetField ("status").ToString ());
		bool animate = bool.Parse (jsonObj.GetField ("animate").ToString ());
		if (animate) {
			if (player != null) {
				if (player.playerId == playerID1 || player.playerId == playerID2) {
					sideShowAnim.SetActive (true);
				}
			}
		} else {
			if (status) {
				sideShowAnim.SetActive (false);
				timer.SetActive (false);
				if (player != null && player.playerId == playerID1) {
					timer.SetActive (false);
					// Uses sideShowAmount, which the amount event must have set before this status
					// event arrives.
					ActivateBootAmt (MoveType.CHAAL, sideShowAmount, () => {
						GamePlayScreen.Instance.PotAmountTween ();
					});
				}
				if (player != null) {
					if (player.playerId == playerID1 || player.playerId == playerID2) {
						if (timer.activeInHierarchy) {
							timer.SetActive (false);
						}
					}
				}
			}
		}
	}
	
	private void OnSideShowAmountHandler (decimal obj, string playerId)
	{
		sideShowAmount = obj;
	}
	
	/// <summary>
	/// When a side-show is accepted, both the winner's seat and the loser's seat turn their cards
	/// face up.
	/// </summary>
	private void OnSideShowAccept (string winnerId, string looserId)
	{
		if (player != null && player.playerId == winnerId) {
			ShowCards ();
		}
		if (player != null && player.playerId == looserId) {
			ShowCards ();
		}
	}
	
	void ProfilePicChanged (string playerId, int avatarId)
	{
		if (player != null && player.playerId == playerId) {
			playerPic.spriteName = avatarId.ToString();
		}
	}
	
	/// <summary>
	/// Drives the turn timer ring. On TICK, e.totalTimeElapsed is used as the fill, and the colour
	/// moves from white at 1 to red at 0. Only the current player's seat shows the ring, and only
	/// while that player is CHAAL, BLIND or DISCONNECTED.
	/// </summary>
	void OnTimerHandle (object sender, Timer.TimerEventArgs e)
	{
		// Here I will control coundown localTimer UI
		switch (e.eventType) {
		case TimerEventType.ENDED:
			timer.SetActive(false);
			timerSitOutRequest = true;
			break;
			
		case TimerEventType.TICK:
			if (player != null && player.playerId == TeenPattiFactory.game.joinTable.gamedata.currentplayerId) {
				if (player.playerState == PlayerState.CHAAL || player.playerState == PlayerState.BLIND
				    || player.playerState == PlayerState.DISCONNECTED) {
					timer.SetActive(true);
					timer.GetComponent<UISprite>().color = Color.white;
					timer.GetComponent<UISprite>().fillAmount = e.totalTimeElapsed;
					timer.GetComponent<UISprite>().color = Color32.Lerp(Color.red,Color.white,e.totalTimeElapsed);
					
					// The warning sound plays once the value drops below 0.2, and only for the
					// local user's turn. The check on the clip name keeps the sound from being
					// started again while it is already loaded.
					if(e.totalTimeElapsed < 0.2f 
					   && Audiomanager.Audio._sfxAudioSource.clip.name != Audiomanager.Audio.audioClipDictionary[SFX.RoundEnd].name
					   && ProfileData.playerId == TeenPattiFactory.game.joinTable.gamedata.currentplayerId
					   )
					{
						Audiomanager.Audio.PlaySfx(SFX.RoundEnd);	
					}
					// To remove after some precision values like 0.96 -> 0.97 
					e.totalTimeElapsed = UnityEngine.Mathf.Round (e.totalTimeElapsed * 100) / 100;
					// After rounding, a tick of 0.047 becomes round(4.7)/100 = 0.05 and so
					// triggers the sit-out request. The flag stops it from being sent again on
					// later ticks.
					if (e.totalTimeElapsed <= 0.05f && TeenPattiFactory.game.joinTable.gamedata.currentplayerId == ProfileData.playerId && timerSitOutRequest) {
						GamePlayScreen.Instance.SitOut (true);
						timerSitOutRequest = false;
					}
				} else {
					timer.SetActive (false);
					timerSitOutRequest = true;
				}
			}
			else {
				timer.SetActive (false);
				timerSitOutRequest = true;
			}
		
			break;
		}
	}

	/// <summary>
	/// Clears the round UI on an occupied seat and starts the winner animation coroutine, which
	/// ends by setting the seat back to waiting.
	/// </summary>
	void OnGameOver (string[] winnerId,string[] reason,decimal[] amt,GameEndingType gameEndingType)
	{
		if (player != null) {
			seeButton.SetActive (false);
			showOpenCardsUI.SetActive (false);
			playStateUI.SetActive (false);
			DealerUI.SetActive (false);
			
			timer.SetActive (false);
			playerLastChaalUI.SetActive (false);
			StartCoroutine (Winner_LooserAnimation (winnerId, reason,gameEndingType));
		}
	}
	
	//Winner and Looser User
	IEnumerator Winner_LooserAnimation (string[] winnerId,string[] reason,GameEndingType gameEndingType)
	{
		// If everyone else packed while the local user was still blind, the local user's cards are
		// turned face up.
		if (player != null && gameEndingType == GameEndingType.EVERYBODY_PACKED && TeenPattiFactory.game.mySittedPlayer != null
		    && TeenPattiFactory.game.mySittedPlayer.playerId == player.playerId && TeenPattiFactory.game.mySittedPlayer.playerState == PlayerState.BLIND) {
			ShowCards();	
		}
		// At a full showdown, every player still in the hand shows their cards. Players who
		// folded, sat out or were waiting get their back cards hidden.
		if (player != null && gameEndingType == GameEndingType.GAME_COMPLETED && player.playerState != PlayerState.PACKED && player.playerState != PlayerState.NONE && player.playerState != PlayerState.WAITING && player.playerState != PlayerState.ONBREAK && player.playerState != PlayerState.OUTOFMONEY) {
			ShowCards();
		} else {
			DisableBackCards();
		}
		
		// Each winner id takes 2.5 s. StopWinAnim is scheduled at 2 s to hide the win labels
		// before the next winner is shown.
		for(int i =0;i<winnerId.Length;i++)
		{
			if (player != null && player.playerId == winnerId[i]) {
				
				if (TeenPattiFactory.game.joinTable.players.ContainsKey(winnerId[i])
				    && TeenPattiFactory.game.mySittedPlayer != null && winnerId[i] == TeenPattiFactory.game.mySittedPlayer.playerId)
				{
					playerContainer.transform.FindChild ("Win").gameObject.SetActive (true);
					
					GamePlayScreen.Instance.userWinLable.SetActive (true);
					TweenScaleAnim (GamePlayScreen.Instance.userWinLable.gameObject, 1f, new Vector3 (0, 0, 0), new Vector3 (1, 1, 1));
					// The reason text from the server is shown only at a showdown where this
					// player took part. Other endings show "Winner".
					if (gameEndingType == GameEndingType.GAME_COMPLETED && player.playerState != PlayerState.PACKED && player.playerState != PlayerState.NONE && player.playerState != PlayerState.WAITING && player.playerState != PlayerState.ONBREAK) {
						GamePlayScreen.Instance.userWinLable.GetComponentInChildren<UILabel> ().text = reason [i];
					} 
					else {
						GamePlayScreen.Instance.userWinLable.GetComponentInChildren<UILabel> ().text = "Winner";
					}
					Audiomanager.Audio.PlaySfx (SFX.Win);
					
				}
				
				else 
				{
					playerContainer.transform.FindChild ("WinOther").gameObject.SetActive (true);
					opponetWinLable.SetActive(true);
					TweenScaleAnim (opponetWinLable, 1f, new Vector3 (0, 0, 0), new Vector3 (1, 1, 1));
					if (gameEndingType == GameEndingType.GAME_COMPLETED && player.playerState != PlayerState.PACKED && player.playerState != PlayerState.NONE && player.playerState != PlayerState.WAITING && player.playerState != PlayerState.ONBREAK) {
						opponetWinLable.GetComponentInChildren<UILabel> ().text = reason [i];
					} 
					else
					{
						opponetWinLable.GetComponentInChildren<UILabel> ().text = "Winner";
					}
					Audiomanager.Audio.PlaySfx (SFX.Win);
				}
				TweenPlayerView(true,new Vector3(1,1,1),new Vector3(1.3f,1.3f,1.3f));
				
			}
			Audiomanager.Audio.PlaySfx (SFX.Win);
			Invoke ("StopWinAnim", 2);
			yield return new WaitForSeconds (2.5f);
		}
		if (player != null && player.playerState != PlayerState.ONBREAK) {
			
			
			// After the animation the seat goes back to WAITING for the next round, unless the
			// player is on break, and is redrawn.
			player.playerState = PlayerState.WAITING;
			CheckPlayerState ();
		}
	}
	
	/// <summary>
	/// Hides both win highlights and win labels. When only one player is left at the table, it also
	/// hides the local bottom profile bar.
	/// </summary>
	void StopWinAnim ()
	{
		if (playerContainer.transform.FindChild ("WinOther").gameObject.activeSelf)
			playerContainer.transform.FindChild ("WinOther").gameObject.SetActive (false);
		if (playerContainer.transform.FindChild ("Win").gameObject.activeSelf)
			playerContainer.transform.FindChild ("Win").gameObject.SetActive (false);
		
		opponetWinLable.SetActive(false);
		GamePlayScreen.Instance.userWinLable.SetActive (false);
		if (TeenPattiFactory.GameDataMap.Count > 0 && TeenPattiFactory.game.joinTable.players.Count == 1) {
			GamePlayScreen.Instance.PlayerProfileBottomUI (false);
		}
	}
	
	/// <summary>
	/// Moves the object from startPos to targetPos with ease-in-out and replays the back-card fade.
	/// The fade is always taken from BackCardsUI, whatever object is moved.
	/// </summary>
	void TweenPositionAnim (GameObject go, float time, Vector3 startPos, Vector3 targetPos)
	{
		go.transform.localPosition = startPos;
		TweenPosition pos = TweenPosition.Begin (go, time, targetPos);
		pos.method = UITweener.Method.EaseInOut;
		TweenAlpha tweenAlpha = BackCardsUI.GetComponent<TweenAlpha> ();
		if (tweenAlpha != null) {
			tweenAlpha.enabled = true;

			tweenAlpha.ResetToBeginning ();
			tweenAlpha.PlayForward ();
		}
		// Set replaces any earlier finish handlers, so a pack slide ends with CallbackTween only.
		EventDelegate.Set (pos.onFinished, CallbackTween);
	}

	/// <summary>
	/// Runs when the pack slide ends. It stops and rewinds the fade and the move tween, puts the
	/// back cards back at the saved position and hides them, ready for the next deal.
	/// </summary>
	private void CallbackTween ()
	{
		TweenAlpha tweenAlpha = BackCardsUI.GetComponent<TweenAlpha> ();
		if (tweenAlpha != null) {
			tweenAlpha.enabled = false;
			tweenAlpha.ResetToBeginning ();
		}
		TweenPosition pos = BackCardsUI.GetComponent<TweenPosition> ();
		if (pos != null) {
			pos.enabled = false;
			pos.RemoveOnFinished (new EventDelegate (CallbackTween));
		}
		BackCardsUI.transform.localPosition = backCardLocalPos;
		BackCardsUI.SetActive (false);
	}

	/// <summary>
	/// Starts a scale tween from startScale to targetScale, used for the pop-in of the win labels
	/// from zero size.
	/// </summary>
	void TweenScaleAnim (GameObject go, float time, Vector3 startScale, Vector3 targetScale)
	{
		go.transform.localScale = startScale;
		TweenScale pos = TweenScale.Begin (go, time, targetScale);
		pos.ResetToBeginning ();
	}

	public void TestCardAnim ()
	{
		opponetWinLable.SetActive (true);
		TweenScaleAnim (opponetWinLable, 1f, new Vector3 (0, 0, 0), new Vector3 (1, 1, 1));
	}
	
	/// <summary>
	/// Hides the back-card group and each of its children. Views that show cards again must turn
	/// the children back on one by one.
	/// </summary>
	void DisableBackCards ()
	{
		BackCardsUI.SetActive (false);
		for (int i = 0; i < BackCardsUI.transform.childCount; i++) {
			BackCardsUI.transform.GetChild(i).gameObject.SetActive (false);
		}
	}
	
	/// <summary>
	/// After a dealer tip, updates an opponent's last-chaal label from the shared players table.
	/// This happens only while the local user is seated and the tipper is someone else.
	/// </summary>
	private void DeductAmountOnTable (string playerId,string playerName, int tipAmount,string channelId)
	{
		if (player != null && player.playerId == playerId){
			if(TeenPattiFactory.game.mySittedPlayer != null && TeenPattiFactory.game.mySittedPlayer.playerId != playerId)
			{
				decimal amountTable = TeenPattiFactory.game.joinTable.players [playerId].amountOnTable;
				playerLastChaalUI.transform.FindChild("PlayerAmount_Label").GetComponent<UILabel>().text =  amountTable.ToString();
			}
		}
	}

	/// <summary>
	/// Redraws any occupied seat when players are marked inactive, since the event carries no id to
	/// match.
	/// </summary>
	void HandleOnInActivePlayers ()
	{
		if(player != null)
		{
			CheckPlayerState();
		}
	}
}
