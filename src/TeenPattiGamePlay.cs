/*
 * Keeps one table's seats, pots, turn and side-show data in step with server broadcasts, and sends
 * the local player's table requests. The constructor registers a handler for each broadcast name.
 * Most handlers first match the message's channel to this table, then update joinTable and its
 * players, and raise a TeenPattiEvents event for the UI only if the table is the one shown.
 * Requests go through TeenPattiFactory.api with a route name and a JsonFactory payload, and their
 * callbacks apply the reply in the same way. The turn timer is driven through StartTimer and
 * FireEmergencyEvent, DeRegisterBroadCasts undoes the registrations once the table is left, and
 * static members handle chips, bonuses and notices not tied to a table.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using SimpleJson;
using UnityEngine;

/// <summary>
/// Client-side state for one joined table. Each server broadcast is checked against this table's
/// channel before it changes players, pots or the turn. UI events fire only while the gameplay
/// screen shows this table, so a table kept in the background still stays in step.
/// </summary>
public class TeenPattiGamePlay
{
	/// <summary>
	/// Recent chat lines for this table, oldest first; OnChatHandler drops the oldest entry once
	/// the list grows past 25.
	/// </summary>
	public List<Chat> playerChats = new List<Chat>();

	/// <summary>
	/// Last move passed to MoveRequest, recorded before any route is chosen.
	/// </summary>
	private MoveType currentMove;

	public JoinTable joinTable;

	/// <summary>
	/// The local player's entry in joinTable.players, or null when not seated; set by SetMyPlayer
	/// and AddNewPlayer, and cleared on leave or stand-up of the local player.
	/// </summary>
	public Player mySittedPlayer;

	/// <summary>
	/// Server-issued value from the sit reply, sent back with side-show, timeout and leave
	/// requests.
	/// </summary>
	public string sidPlayer;

	public Room roomObj;

	public Table tableObj;

	/// <summary>
	/// Player ids from the latest gamePlayers broadcast for this table, rebuilt on each such
	/// message.
	/// </summary>
	public List<string> inActivePlayerList = new List<string>();

	public List<string> sitOutPlayerList = new List<string>();

	/// <summary>
	/// Turn timer created for this table; StartTimer goes through the factory's current game timer
	/// instead, so the two are the same object only for the current game.
	/// </summary>
	public Timer timerObj;

	/// <summary>
	/// Side-show details that RequestAcceptDenial sends back, filled from a sideShowRequest
	/// broadcast and replaced by the params of a sideShowStatus broadcast.
	/// </summary>
	public JsonObject sideShowJsonObj;

	/// <summary>
	/// The showCard flag from the last turn broadcast for this table.
	/// </summary>
	public bool isShowCards;

	/// <summary>
	/// Side-show availability from the last turn or leave broadcast, mirrored into
	/// joinTable.sideshowEnableNormal.
	/// </summary>
	public bool isSideShowEnable;

	/// <summary>
	/// Builds the table state from the join reply, finds the local player's seat and registers
	/// every table broadcast handler, so messages start arriving as soon as construction ends.
	/// </summary>
	public TeenPattiGamePlay(JoinTable joinTableData, Room selectedRoom, Table selectedTable)
	{
		// The timer is created with the full per-turn time from the join data before any other
		// state is set.
		timerObj = Timer.InstantiateTimer(joinTableData.gamedata.timeForEachPlayer);
		joinTable = joinTableData;
		roomObj = selectedRoom;
		tableObj = selectedTable;
		// A positive remainingExtraTime means a turn was already running when the table was
		// joined, so the timer starts from what is left; for example 12 gives a remaining time of
		// 12.
		if (joinTable.remainingExtraTime > 0)
		{
			timerObj.RemainingTime = float.Parse(joinTable.remainingExtraTime.ToString());
		}
		// Must run after joinTable is assigned, since it scans joinTable.players for the local
		// player.
		SetMyPlayer();
		TeenPattiFactory.api.BroadcastRegistration("playerSeated", OnSitHandler);
		TeenPattiFactory.api.BroadcastRegistration("playerLeftRoom", OnLeaveHandler);
		TeenPattiFactory.api.BroadcastRegistration("onStandUp", OnStandUpHandler);
		TeenPattiFactory.api.BroadcastRegistration("gameStarted", OnGameStartHandler);
		TeenPattiFactory.api.BroadcastRegistration("gameOver", OnGameOverHandler);
		TeenPattiFactory.api.BroadcastRegistration("playerTurn", OnTurnHandler);
		TeenPattiFactory.api.BroadcastRegistration("onChat", OnChatHandler);
		TeenPattiFactory.api.BroadcastRegistration("sideShowRequest", OnSideShowHandler);
		TeenPattiFactory.api.BroadcastRegistration("sideShowResponse", OnSideShowAccept);
		TeenPattiFactory.api.BroadcastRegistration("cardSeen", OnCardSeen);
		TeenPattiFactory.api.BroadcastRegistration("tipToDealer", OnTipToDealer);
		TeenPattiFactory.api.BroadcastRegistration("distributeCard", OnDistributeCard);
		TeenPattiFactory.api.BroadcastRegistration("gamePlayers", OnInactiveGamePlayers);
		TeenPattiFactory.api.BroadcastRegistration("sideShowStatus", OnSideShowStatus);
		TeenPattiFactory.api.BroadcastRegistration("sideShowAmount", OnSideShowAmount);
		TeenPattiFactory.api.BroadcastRegistration("resumePlayer", OnSitOut);
		TeenPattiFactory.api.BroadcastRegistration("buyInPurchased", OnBuyInPurchased);
		TeenPattiFactory.api.BroadcastRegistration("disconnected", OnDisconnectedOtherPlayer);
		TeenPattiFactory.api.BroadcastRegistration("changedAvtar", OnChangedAvatar);
		TeenPattiFactory.api.BroadcastRegistration("playerState", PlayerStateOnJoin);
		TeenPattiFactory.api.BroadcastRegistration("changeName", OnPlayerNameChanged);
		TeenPattiFactory.api.BroadcastRegistration("hourlyBonusReset", OnHourlyBonus);
		TeenPattiFactory.api.BroadcastRegistration("dailyBonusReset", OnDailyBonus);
	}

	/// <summary>
	/// Renames a seated player in the model for any broadcast on this channel; the UI hears of it
	/// only while the table is shown.
	/// </summary>
	private void OnPlayerNameChanged(JsonObject obj)
	{
		try
		{
			if (VerifyChannel(obj))
			{
				bool.Parse(obj.GetField("status").ToString());
				string playerId = obj.GetField("playerId").ToString();
				string playerName = obj.GetField("playerName").ToString();
				// An id that is not seated throws here, and the empty catch drops the message.
				joinTable.players[playerId].playername = playerName;
				if (VerifyCurrentChannel(obj))
				{
					TeenPattiEvents.TriggerOnPlayerNameChanged(playerId, playerName);
				}
			}
		}
		catch (Exception)
		{
		}
	}

	/// <summary>
	/// Marks a seated player as disconnected; on the shown table the shared timer is restarted as
	/// well.
	/// </summary>
	private void OnDisconnectedOtherPlayer(JsonObject obj)
	{
		try
		{
			Debug.Log("Disconnected" + obj);
			if (VerifyChannel(obj))
			{
				string playerId = obj.GetField("playerId").ToString();
				joinTable.players[playerId].playerState = PlayerState.DISCONNECTED;
				if (VerifyCurrentChannel(obj))
				{
					StartTimer();
					TeenPattiEvents.TriggerOnDisconnected(playerId);
				}
			}
		}
		catch (Exception)
		{
		}
	}

	/// <summary>
	/// Applies a player's state when someone joins mid-hand, and resumes the turn timer from the
	/// server's remaining move time if that player holds the turn.
	/// </summary>
	private void PlayerStateOnJoin(JsonObject obj)
	{
		try
		{
			if (!VerifyChannel(obj))
			{
				return;
			}
			string playerId = obj.GetField("playerId").ToString();
			// The state text must match a PlayerState member name, or Enum.Parse throws and the
			// message is dropped.
			PlayerState playerState = (PlayerState)Enum.Parse(typeof(PlayerState), obj.GetField("playerState").ToString());
			// Unlike most handlers, the model is left untouched unless the table is shown and the
			// player is seated.
			if (!VerifyCurrentChannel(obj) || !joinTable.players.ContainsKey(playerId))
			{
				return;
			}
			joinTable.players[playerId].playerState = playerState;
			if (playerId == joinTable.gamedata.currentplayerId)
			{
				// For example, remainingMoveTime 8 sets both remainingExtraTime and the timer's
				// remaining time to 8 before the timer starts.
				joinTable.remainingExtraTime = int.Parse(obj.GetField("remainingMoveTime").ToString());
				timerObj.RemainingTime = joinTable.remainingExtraTime;
				StartTimer();
			}
			TeenPattiEvents.TriggerPlayerStateOnJoin(playerId);
		}
		catch (Exception)
		{
		}
	}

	/// <summary>
	/// Takes a player's new buy-in amount; the amount is parsed for any message on this channel but
	/// stored only while the table is shown.
	/// </summary>
	private void OnBuyInPurchased(JsonObject obj)
	{
		try
		{
			if (!VerifyChannel(obj))
			{
				return;
			}
			string playerId = obj.GetField("playerId").ToString();
			decimal amountOnTable = decimal.Parse(obj.GetField("buyInAmount").ToString());
			if (VerifyCurrentChannel(obj))
			{
				joinTable.players[playerId].amountOnTable = amountOnTable;
				TeenPattiEvents.TriggerOnPlayerBuyIn(playerId);
			}
		}
		catch (Exception)
		{
		}
	}

	/// <summary>
	/// Handles a player coming back from a break. A false status ends handling before any field is
	/// read.
	/// </summary>
	private void OnSitOut(JsonObject obj)
	{
		try
		{
			if (!VerifyChannel(obj))
			{
				return;
			}
			bool status = bool.Parse(obj.GetField("status").ToString());
			if (!status)
			{
				return;
			}
			string playerid = obj.GetField("playerId").ToString();
			string info = obj.GetField("info").ToString();
			PlayerState playerState = (PlayerState)Enum.Parse(typeof(PlayerState), obj.GetField("playerState").ToString());
			// WAITING is stored as NONE; for example a player resuming mid-hand with state WAITING
			// gets NONE.
			if (playerState == PlayerState.WAITING)
			{
				playerState = PlayerState.NONE;
			}
			if (joinTable.players.ContainsKey(playerid))
			{
				joinTable.players[playerid].playerState = playerState;
			}
			if (VerifyCurrentChannel(obj))
			{
				TeenPattiEvents.TriggerOnSitOut(playerid, status, info);
			}
		}
		catch (Exception)
		{
		}
	}

	/// <summary>
	/// Asks the server to put the local player on a break, sending the player's seat index from
	/// joinTable.players, so it expects the player to be seated here.
	/// </summary>
	public void SitOutRequest(Action<bool> SitOutCallBack = null)
	{
		TeenPattiFactory.api.Request("connector.entryHandler.takeAbreak", delegate(JsonObject callback)
		{
			if (VerifyChannel(callback) && bool.Parse(callback["status"].ToString()))
			{
				// The sit-out state is written to the factory's current game player, not
				// necessarily this table's.
				TeenPattiFactory.game.mySittedPlayer.sitOutState = SitOutState.SITOUT;
				if (SitOutCallBack != null)
				{
					SitOutCallBack(obj: true);
				}
			}
		}, JsonFactory.SitOut(ProfileData.playerId, joinTable.channelid, joinTable.players[ProfileData.playerId].playerSeatIdx));
	}

	/// <summary>
	/// Asks the server to resume play after a break, with the same payload as SitOutRequest; on a
	/// true status the current game player goes back to NORMAL.
	/// </summary>
	public void ResumeGameRequest(Action<bool> ResumeCallBack = null)
	{
		TeenPattiFactory.api.Request("connector.entryHandler.resumePlay", delegate(JsonObject callback)
		{
			if (VerifyChannel(callback))
			{
				if (bool.Parse(callback["status"].ToString()))
				{
					TeenPattiFactory.game.mySittedPlayer.sitOutState = SitOutState.NORMAL;
					if (ResumeCallBack != null)
					{
						ResumeCallBack(obj: true);
					}
				}
			}
		}, JsonFactory.SitOut(ProfileData.playerId, joinTable.channelid, joinTable.players[ProfileData.playerId].playerSeatIdx));
	}

	/// <summary>
	/// Account-wide notice with no channel check; passes the info text straight to the UI.
	/// </summary>
	public static void OnMaintenanceToStart(JsonObject obj)
	{
		string info = obj.GetField("info").ToString();
		TeenPattiEvents.TriggerOnMaintenanceToStart(info);
	}

	public static void OnKickOutPlayers(JsonObject obj)
	{
		TeenPattiEvents.TriggerOnKickPlayer();
	}

	public static void OnCasinoClosed(JsonObject obj = null)
	{
		TeenPattiEvents.TriggerOnCasinoClosed();
	}

	/// <summary>
	/// Passes a side-show amount for a player to the UI, only while this table is shown; nothing is
	/// stored in the model.
	/// </summary>
	private void OnSideShowAmount(JsonObject obj)
	{
		try
		{
			if (VerifyChannel(obj))
			{
				decimal amount = decimal.Parse(obj.GetField("amount").ToString());
				string playerId = obj.GetField("playerId").ToString();
				if (VerifyCurrentChannel(obj))
				{
					TeenPattiEvents.TriggerOnSideShowAmount(amount, playerId);
				}
			}
		}
		catch (Exception)
		{
		}
	}

	/// <summary>
	/// Applies the side-show outcome: rebuilds the pots, keeps the server's params for the reply,
	/// and builds a small status object for the UI.
	/// </summary>
	private void OnSideShowStatus(JsonObject obj)
	{
		try
		{
			if (!VerifyChannel(obj))
			{
				return;
			}
			string message = obj.GetField("message").ToString();
			string requesterId = obj.GetField("requesterId").ToString();
			string responderId = obj.GetField("responderId").ToString();
			bool animate = bool.Parse(obj.GetField("animate").ToString());
			JsonArray potArray = SimpleJson.SimpleJson.ParseArray(obj.GetField("updatedPotAmount").ToString());
			List<decimal> potList = new List<decimal>();
			// Zero entries are dropped; for example [500, 0, 200] gives potAmount [500, 200] and
			// totalPotAmount 700. Each entry is read with int.Parse first, so it must be
			// whole-number text or the message is dropped.
			for (int i = 0; i < potArray.Count; i++)
			{
				if (int.Parse(potArray[i].ToString()) != 0)
				{
					potList.Add(decimal.Parse(potArray[i].ToString()));
				}
			}
			joinTable.gamedata.potAmount = new decimal[potList.Count];
			joinTable.gamedata.totalPotAmount = 0m;
			for (int j = 0; j < potList.Count; j++)
			{
				joinTable.gamedata.potAmount[j] = potList[j];
				joinTable.gamedata.totalPotAmount += joinTable.gamedata.potAmount[j];
			}
			JsonObject statusJson = new JsonObject();
			statusJson.Add("animate", animate);
			// When the outcome is animated the UI status is always false; otherwise the server's
			// status field is used, so that field must be present.
			if (!animate)
			{
				bool status = bool.Parse(obj.GetField("status").ToString());
				statusJson.Add("status", status);
			}
			else
			{
				statusJson.Add("status", false);
			}
			// Replaces the side-show data built by OnSideShowHandler with the server's params for
			// use in RequestAcceptDenial.
			sideShowJsonObj = (JsonObject)obj.GetField("params");
			if (VerifyCurrentChannel(obj))
			{
				TeenPattiEvents.TriggerOnSideShowStatus(message, requesterId, responderId, statusJson);
			}
		}
		catch (Exception)
		{
		}
	}

	/// <summary>
	/// Handles the answer to a side show. A reply naming a winner stores both players' revealed
	/// cards; a reply without one makes this client send a side-show chaal at the last chaal
	/// amount.
	/// </summary>
	private void OnSideShowAccept(JsonObject obj)
	{
		try
		{
			string playerid = string.Empty;
			string pack_playerId = string.Empty;
			// Status is parsed before the channel check, so a message for any table without a
			// status field throws and is dropped.
			bool status = bool.Parse(obj.GetField("status").ToString());
			if (status && VerifyChannel(obj))
			{
				if (obj.ContainsKey("winnerPlayerId"))
				{
					playerid = obj.GetField("winnerPlayerId").ToString();
					pack_playerId = obj.GetField("packPlayerId").ToString();
					joinTable.players[playerid].cards = obj.GetField("winnerPlayerCards").ToString();
					joinTable.players[pack_playerId].cards = obj.GetField("packPlayerCards").ToString();
				}
				else
				{
					// In this branch both ids stay empty, so the UI event receives empty strings.
					MoveRequest(MoveType.SIDESHOWCHAAL, joinTable.gamedata.lastChaalAmt);
				}
				if (VerifyCurrentChannel(obj))
				{
					TeenPattiEvents.TriggerOnSideShowAccept(playerid, pack_playerId);
				}
			}
		}
		catch (Exception)
		{
		}
	}

	/// <summary>
	/// Sends the local player's accept or deny of a pending side show, built from the current
	/// game's stored side-show data, seat and sid.
	/// </summary>
	public void RequestAcceptDenial(bool isAccepted, string responderID, Action<bool> callback = null)
	{
		TeenPattiFactory.api.Request("connector.entryHandler.sideShowResponse", delegate(JsonObject response)
		{
			if (VerifyChannel(response) && callback != null)
			{
				callback(obj: true);
			}
		}, JsonFactory.MakeSideShowResponse(TeenPattiFactory.game.sideShowJsonObj, TeenPattiFactory.game.joinTable.channelid, ProfileData.playerId, TeenPattiFactory.game.mySittedPlayer.playerSeatIdx, TeenPattiFactory.game.sidPlayer, ProfileData.playerName, isAccepted));
	}

	/// <summary>
	/// Rebuilds the inactive and sit-out lists from the gamePlayers broadcast and marks seated
	/// sit-out players as on break.
	/// </summary>
	private void OnInactiveGamePlayers(JsonObject jsonObj)
	{
		try
		{
			if (!VerifyChannel(jsonObj))
			{
				return;
			}
			// Both lists are cleared for each of this table's messages, so they describe only the
			// latest one.
			inActivePlayerList.Clear();
			sitOutPlayerList.Clear();
			Debug.Log(jsonObj.ToString());
			// Both arrays must be present; a missing one throws after the lists were already
			// cleared.
			JsonArray inactiveArray = SimpleJson.SimpleJson.ParseArray(jsonObj.GetField("inactivePlayers").ToString());
			JsonArray sitOutArray = SimpleJson.SimpleJson.ParseArray(jsonObj.GetField("sitoutPlayers").ToString());
			for (int i = 0; i < inactiveArray.Count; i++)
			{
				string inactivePlayerId = inactiveArray[i].ToString();
				inActivePlayerList.Add(inactivePlayerId);
			}
			for (int j = 0; j < sitOutArray.Count; j++)
			{
				string playerId = sitOutArray[j].ToString();
				// Sit-out ids that are not seated here get no state.
				if (joinTable.players.ContainsKey(playerId))
				{
					joinTable.players[playerId].playerState = PlayerState.ONBREAK;
				}
				// When the local player is among the sit-out ids, the current game player's
				// sit-out state is set, matching what SitOutRequest does on success.
				if (playerId == ProfileData.playerId && joinTable.players.ContainsKey(playerId))
				{
					TeenPattiFactory.game.mySittedPlayer.sitOutState = SitOutState.SITOUT;
				}
				sitOutPlayerList.Add(playerId);
			}
			if (!VerifyCurrentChannel(jsonObj))
			{
				return;
			}
			// The UI is told only when at least one list has an entry.
			if (inActivePlayerList.Count <= 0 && sitOutPlayerList.Count <= 0)
			{
				return;
			}
			TeenPattiEvents.TriggerOnInActivePlayers();
		}
		catch (Exception)
		{
		}
	}

	/// <summary>
	/// Finds the local player by each entry's playerId field rather than by the dictionary key;
	/// mySittedPlayer is left as it was when none matches.
	/// </summary>
	private void SetMyPlayer()
	{
		foreach (string key in joinTable.players.Keys)
		{
			if (ProfileData.playerId == joinTable.players[key].playerId)
			{
				mySittedPlayer = joinTable.players[key];
				break;
			}
		}
	}

	/// <summary>
	/// Every newly seated player starts in state NONE, and the local player also becomes
	/// mySittedPlayer before the entry is added under its playerId.
	/// </summary>
	private void AddNewPlayer(Player player)
	{
		player.playerState = PlayerState.NONE;
		if (ProfileData.playerId == player.playerId)
		{
			mySittedPlayer = player;
		}
		joinTable.players.Add(player.playerId, player);
	}

	/// <summary>
	/// Compares channel ids as text; every table handler uses this to ignore broadcasts meant for
	/// another joined table.
	/// </summary>
	private bool VerifyChannel(JsonObject data)
	{
		return data["channelId"].ToString() == joinTable.channelid.ToString();
	}

	/// <summary>
	/// Whether this table is the factory's current game, the one shown and the one whose turn timer
	/// every joined table shares.
	/// </summary>
	private bool IsCurrentGame
	{
		get { return TeenPattiFactory.currentChannelID == joinTable.channelid; }
	}

	/// <summary>
	/// Passes only when the message is for this table, this table is the factory's current game and
	/// the gameplay screen is showing. Handlers update model state after VerifyChannel alone, but
	/// raise UI events only after this check.
	/// </summary>
	private bool VerifyCurrentChannel(JsonObject jsonObj)
	{
		return GamePlayScreen.Instance.gameObject.activeSelf && IsCurrentGame && joinTable.channelid == jsonObj["channelId"].ToString();
	}

	/// <summary>
	/// Seats another player announced by broadcast. The local player's own seat is skipped here
	/// because SitRequest adds it from its reply.
	/// </summary>
	private void OnSitHandler(JsonObject jsonObj)
	{
		try
		{
			string playerId = jsonObj["playerId"].ToString();
			// The buy-in is parsed before the channel check, so a malformed message for any table
			// is dropped.
			decimal amountOnTable = decimal.Parse(jsonObj["buyInAmount"].ToString());
			if (!(playerId == ProfileData.playerId) && VerifyChannel(jsonObj))
			{
				Player player = new Player(jsonObj.ToString());
				player.amountOnTable = amountOnTable;
				AddNewPlayer(player);
				if (VerifyCurrentChannel(jsonObj))
				{
					TeenPattiEvents.TriggerOnSit(player);
				}
			}
		}
		catch (Exception)
		{
		}
	}

	/// <summary>
	/// Sends a redeem request; the reply's status is parsed but not used.
	/// </summary>
	public static void RedeemRequest(decimal amount)
	{
		TeenPattiFactory.api.Request("connector.entryHandler.redeemAmount", delegate(JsonObject callback)
		{
			bool.Parse(callback.GetField("status").ToString());
		}, JsonFactory.RedeemAmount(amount));
	}

	/// <summary>
	/// Asks to sit at a seat with a chosen buy-in. On success the reply becomes the local Player,
	/// and its sid is kept for later requests.
	/// </summary>
	public void SitRequest(Action<bool> callBack, int seatId, decimal final_value)
	{
		TeenPattiFactory.api.Request("connector.entryHandler.sitHere", delegate(JsonObject response)
		{
			bool status = bool.Parse(response["status"].ToString());
			if (status && VerifyChannel(response))
			{
				sidPlayer = response["sidPlayer"].ToString();
				Player player = new Player(response.ToString());
				player.amountOnTable = decimal.Parse(response["buyInAmount"].ToString());
				// Records the buy-in at sitting in the profile, alongside the
				// whenPlayerLeaveAmount set by LeaveRequest.
				ProfileData.whenPlayerSitAmount = player.amountOnTable;
				AddNewPlayer(player);
				if (VerifyCurrentChannel(response))
				{
					TeenPattiEvents.TriggerOnSit(player);
				}
			}
			// The caller always receives the status, even when the reply is for another channel,
			// so callBack must not be null.
			callBack(status);
		}, JsonFactory.PlayerSeated(joinTable.channelid, seatId, ProfileData.playerId, final_value, ProfileData.playerName));
	}

	/// <summary>
	/// Account-wide top-up with no channel check: the new total becomes the player's chips and is
	/// passed on with the top-up amount and message.
	/// </summary>
	public static void OnTopUp(JsonObject obj)
	{
		decimal amount = decimal.Parse(obj.GetField("amount").ToString());
		decimal amountUpdated = decimal.Parse(obj.GetField("topUp").ToString());
		string message = obj.GetField("info").ToString();
		ProfileData.playerChips = amount;
		TeenPattiEvents.TriggerOnTopUp(amount, amountUpdated, message);
	}

	/// <summary>
	/// Replaces the player's chip balance with accountBal and reports it to the UI.
	/// </summary>
	public static void OnMoneyHandler(JsonObject obj)
	{
		decimal playerChips = decimal.Parse(obj["accountBal"].ToString());
		ProfileData.playerChips = playerChips;
		TeenPattiEvents.TriggerOnMoneyUpdated(ProfileData.playerChips);
	}

	/// <summary>
	/// Passes the server's code and message to the UI; no state is changed here.
	/// </summary>
	public static void OnMultipleLogin(JsonObject obj)
	{
		string code = obj["code"].ToString();
		string msg = obj["msg"].ToString();
		TeenPattiEvents.TriggerOnMultipleLogin(code, msg);
	}

	/// <summary>
	/// Sends a dealer tip only when the current game has a seated local player; the reply's
	/// buyInAmount becomes that player's table amount before the callback runs.
	/// </summary>
	public void TipRequest(decimal tipAmount, Action callback)
	{
		if (TeenPattiFactory.game.mySittedPlayer != null)
		{
			TeenPattiFactory.api.Request("connector.entryHandler.tipToDealer", delegate(JsonObject response)
			{
				TeenPattiFactory.game.mySittedPlayer.amountOnTable = decimal.Parse(response["buyInAmount"].ToString());
				callback();
			}, JsonFactory.TipToDealer(ProfileData.playerId, ProfileData.playerName, TeenPattiFactory.game.joinTable.channelid, tipAmount));
		}
	}

	/// <summary>
	/// Handles a tip announced for any player; the amount on table and the UI are updated only
	/// while this table is shown.
	/// </summary>
	private void OnTipToDealer(JsonObject obj)
	{
		try
		{
			string playerId = obj["playerId"].ToString();
			string channelId = obj["channelId"].ToString();
			// The tip amount is read with int.Parse, so it must be whole-number text or the
			// message is dropped.
			int tipUpdatedAmount = int.Parse(obj["tipAmount"].ToString());
			string playerName = obj["playerName"].ToString();
			if (VerifyChannel(obj) && VerifyCurrentChannel(obj))
			{
				joinTable.players[playerId].amountOnTable = decimal.Parse(obj["buyInAmount"].ToString());
				TeenPattiEvents.TriggerOnTip(playerId, playerName, tipUpdatedAmount, channelId);
			}
		}
		catch (Exception)
		{
		}
	}

	/// <summary>
	/// When a player looks at their cards, a BLIND player becomes CHAAL; other states are kept.
	/// </summary>
	private void OnCardSeen(JsonObject jsonObj)
	{
		try
		{
			if (VerifyChannel(jsonObj))
			{
				string playerId = jsonObj["playerId"].ToString();
				string channelId = jsonObj["channelId"].ToString();
				bool isSideShow = bool.Parse(jsonObj["sideShowEnable"].ToString());
				if (joinTable.players[playerId].playerState == PlayerState.BLIND)
				{
					joinTable.players[playerId].playerState = PlayerState.CHAAL;
				}
				if (VerifyCurrentChannel(jsonObj))
				{
					TeenPattiEvents.TriggerCardSeenEvent(playerId, isSideShow);
				}
			}
		}
		catch (Exception)
		{
		}
	}

	/// <summary>
	/// Stores the details of an incoming side-show request so the answer can be built later, and
	/// shows the requester's name on the shown table.
	/// </summary>
	private void OnSideShowHandler(JsonObject jsonObj)
	{
		try
		{
			if (VerifyChannel(jsonObj))
			{
				string requesterId = jsonObj.GetField("sideShowRequesterId").ToString();
				string requesterName = jsonObj.GetField("sideShowRequesterName").ToString();
				int seatIdx = int.Parse(jsonObj.GetField("sideShowRequesterSeatIndex").ToString());
				string responderId = jsonObj.GetField("sideShowResponsedId").ToString();
				int responderSeatIdx = int.Parse(jsonObj.GetField("sideShowResponsedSeatIndex").ToString());
				decimal potAmt = decimal.Parse(jsonObj.GetField("amount").ToString());
				JsonObject sideShowData = new JsonObject();
				sideShowData.Add("sideShowRequesterId", requesterId);
				sideShowData.Add("sideShowRequesterName", requesterName);
				sideShowData.Add("sideShowRequesterSeatIndex", seatIdx);
				sideShowData.Add("sideShowResponsedId", responderId);
				sideShowData.Add("sideShowResponsedSeatIndex", responderSeatIdx);
				sideShowData.Add("amount", potAmt);
				sideShowJsonObj = sideShowData;
				if (VerifyCurrentChannel(jsonObj))
				{
					TeenPattiEvents.TriggerOnSideShow(requesterName);
				}
			}
		}
		catch (Exception)
		{
		}
	}

	/// <summary>
	/// Starts a card distribution round once: the state check makes repeated distributeCard
	/// messages for the same round do nothing.
	/// </summary>
	private void OnDistributeCard(JsonObject jsonObj)
	{
		try
		{
			if (VerifyChannel(jsonObj) && joinTable.gamedata.gamestate != GameState.CARDTOBEDISTRIB)
			{
				// Always true; the start countdown event depends only on whether the table is
				// shown.
				bool notifyStart = true;
				float remainingTime = float.Parse(jsonObj["startTime"].ToString());
				decimal minBuyIn = decimal.Parse(jsonObj["minBuyInAmount"].ToString());
				joinTable.gamedata.gamestate = GameState.CARDTOBEDISTRIB;
				// Amounts are refreshed only while the local player is seated; each listed
				// player's buyInAmount is written over the table amount.
				if (TeenPattiFactory.game.mySittedPlayer != null)
				{
					JsonArray playersArray = SimpleJson.SimpleJson.ParseArray(jsonObj.GetField("players").ToString());
					for (int i = 0; i < playersArray.Count; i++)
					{
						JsonObject playerJson = SimpleJson.SimpleJson.Parse(playersArray[i].ToString());
						bool buyInReset = bool.Parse(playerJson.GetField("nextGameBuyInReset").ToString());
						string playerId = playerJson.GetField("playerId").ToString();
						joinTable.players[playerId].amountOnTable = decimal.Parse(playerJson.GetField("buyInAmount").ToString());
						if (!(TeenPattiFactory.game.mySittedPlayer.playerId == playerId))
						{
							continue;
						}
						// The local player's round-start buy-in is kept if it is above the
						// minimum, otherwise the minimum is used; for example 300 against 200
						// keeps 300, while 150 or 200 gives 200.
						if (decimal.Parse(playerJson.GetField("roundStartBuyIn").ToString()) > minBuyIn)
						{
							TeenPattiFactory.game.mySittedPlayer.initBuyInAmount = decimal.Parse(playerJson.GetField("roundStartBuyIn").ToString());
							continue;
						}
						TeenPattiFactory.game.mySittedPlayer.initBuyInAmount = minBuyIn;
					}
				}
				if (VerifyCurrentChannel(jsonObj) && notifyStart)
				{
					TeenPattiEvents.TriggerGameStartsIn(remainingTime);
				}
			}
		}
		catch (Exception)
		{
		}
	}

	/// <summary>
	/// Removes a player who left and moves the turn on. The side-show flag is stored before the
	/// seat check, so it is kept even for an unknown player.
	/// </summary>
	private void OnLeaveHandler(JsonObject jsonObj)
	{
		try
		{
			if (!VerifyChannel(jsonObj))
			{
				return;
			}
			JsonObject playerDetail = (JsonObject)SimpleJson.SimpleJson.DeserializeObject(jsonObj["playerDetail"].ToString());
			string playerId = playerDetail["playerId"].ToString();
			bool isStandUp = bool.Parse(jsonObj["isStandUp"].ToString());
			isSideShowEnable = bool.Parse(jsonObj["sideShowEnable"].ToString());
			joinTable.sideshowEnableNormal = isSideShowEnable;
			if (!joinTable.players.ContainsKey(playerId))
			{
				return;
			}
			// If the leaving player held the turn, their running turn timer is stopped before the
			// turn moves on. The timer is the shown table's, so only the current game stops it.
			if (playerId == joinTable.gamedata.currentplayerId && IsCurrentGame)
			{
				timerObj.FireEmergencyEvent();
			}
			JsonObject leaveData = SimpleJson.SimpleJson.Parse(jsonObj.ToString());
			Player player = joinTable.players[playerId];
			// If the local player is the one leaving, the seat reference is cleared before the
			// entry is removed.
			if (player.playerId == ProfileData.playerId)
			{
				mySittedPlayer = null;
			}
			joinTable.players.Remove(playerId);
			string nextPlayerId = leaveData.GetField("nextPlayerMove").ToString();
			joinTable.gamedata.lastBlindAmt = decimal.Parse(leaveData.GetField("lastBlindAmt").ToString());
			joinTable.gamedata.lastChaalAmt = decimal.Parse(leaveData.GetField("lastChaalAmt").ToString());
			// A non-empty next player that differs from the turn holder takes the turn, the UI
			// gets a LEAVE move for the removed player, and the timer restarts; an empty value
			// clears the turn holder.
			if (!string.IsNullOrEmpty(nextPlayerId))
			{
				if (nextPlayerId != joinTable.gamedata.currentplayerId)
				{
					joinTable.gamedata.currentplayerId = nextPlayerId;
					if (VerifyCurrentChannel(jsonObj))
					{
						TeenPattiEvents.TriggerOnTurn(player, MoveType.LEAVE, 0m, isSideShowEnable);
					}
					StartTimer();
				}
			}
			else
			{
				joinTable.gamedata.currentplayerId = nextPlayerId;
			}
			if (VerifyCurrentChannel(jsonObj))
			{
				TeenPattiEvents.TriggerOnLeave(playerId, isStandUp);
			}
		}
		catch (Exception)
		{
		}
	}

	/// <summary>
	/// Removes a player who stood up. For the local player the table is also dropped from the
	/// factory map and its broadcasts are deregistered before the player entry is removed.
	/// </summary>
	private void OnStandUpHandler(JsonObject jsonObj)
	{
		try
		{
			if (VerifyChannel(jsonObj))
			{
				string playerId = jsonObj["playerId"].ToString();
				if (playerId == joinTable.gamedata.currentplayerId && IsCurrentGame)
				{
					timerObj.FireEmergencyEvent();
				}
				if (playerId == ProfileData.playerId)
				{
					mySittedPlayer = null;
					bool leaveTable = true;
					// Fires before deregistering, with the stand-up reported as true.
					TeenPattiEvents.TriggerOnLeave(ProfileData.playerId, leaveTable);
					if (leaveTable)
					{
						TeenPattiFactory.GameDataMap.Remove(joinTable.channelid);
						DeRegisterBroadCasts();
					}
					else
					{
						TeenPattiEvents.TriggerOnStandUpMode();
					}
				}
				if (VerifyCurrentChannel(jsonObj))
				{
					TeenPattiEvents.TriggerOnStandUp(playerId);
				}
				// Removal comes last so the UI stand-up event fires while the player is still in
				// the model.
				joinTable.players.Remove(playerId);
			}
		}
		catch (Exception)
		{
		}
	}

	/// <summary>
	/// Starts a hand once: a gameStarted message while the state is already GAMEISON is ignored.
	/// Pots, boot amount and the turn holder are read from the message.
	/// </summary>
	private void OnGameStartHandler(JsonObject jsonObj)
	{
		try
		{
			if (!VerifyChannel(jsonObj) || joinTable.gamedata.gamestate == GameState.GAMEISON)
			{
				return;
			}
			JsonObject gameData = SimpleJson.SimpleJson.Parse(jsonObj.ToString());
			joinTable.channelid = gameData.GetField("channelId").ToString();
			joinTable.gamedata.currentplayerId = gameData.GetField("playerMoveId").ToString();
			joinTable.gamedata.dealerToken = gameData.GetField("dealerID").ToString();
			JsonArray potArray = SimpleJson.SimpleJson.ParseArray(gameData.GetField("potAmount").ToString());
			joinTable.gamedata.potAmount = new decimal[potArray.Count];
			joinTable.gamedata.totalPotAmount = 0m;
			// The pot total is the sum of all entries, with zeros kept; for example [100, 100]
			// gives totalPotAmount 200.
			for (int i = 0; i < potArray.Count; i++)
			{
				joinTable.gamedata.potAmount[i] = decimal.Parse(potArray[i].ToString());
				joinTable.gamedata.totalPotAmount += joinTable.gamedata.potAmount[i];
			}
			// The boot amount is read with int.Parse and becomes both the last chaal and last
			// blind amount; for example a boot of 50 sets both to 50.
			joinTable.gamedata.bootAmount = int.Parse(gameData.GetField("bootAmount").ToString());
			joinTable.gamedata.lastChaalAmt = joinTable.gamedata.bootAmount;
			joinTable.gamedata.lastBlindAmt = joinTable.gamedata.bootAmount;
			JsonArray positionArray = SimpleJson.SimpleJson.ParseArray(gameData.GetField("playerPosition").ToString());
			for (int j = 0; j < positionArray.Count; j++)
			{
				// When the table is not shown, each listed position is set to BLIND and a timeout
				// request is sent; when it is shown, seated players not on break are set to
				// WAITING.
				if (!VerifyCurrentChannel(jsonObj))
				{
					joinTable.players[positionArray[j].ToString()].playerState = PlayerState.BLIND;
					StartTimeOut();
				}
				else if (joinTable.players.ContainsKey(positionArray[j].ToString()) && joinTable.players[positionArray[j].ToString()].playerState != PlayerState.ONBREAK)
				{
					joinTable.players[positionArray[j].ToString()].playerState = PlayerState.WAITING;
				}
			}
			joinTable.gamedata.gamestate = GameState.GAMEISON;
			// A table that is not shown reports instead, through the turn notify event, whether
			// the local player now holds the turn.
			if (VerifyCurrentChannel(jsonObj))
			{
				TeenPattiEvents.TriggerOnGameStart();
			}
			else if (joinTable.gamedata.currentplayerId == ProfileData.playerId)
			{
				TeenPattiEvents.TriggerPlayerTurnNotifyEvent(joinTable.channelid, true);
			}
			else
			{
				TeenPattiEvents.TriggerPlayerTurnNotifyEvent(joinTable.channelid, false);
			}
		}
		catch (Exception)
		{
		}
	}

	/// <summary>
	/// Ends a running or dealing hand: the state goes back to WAITING before the winners are
	/// applied, so a repeated gameOver message does nothing.
	/// </summary>
	private void OnGameOverHandler(JsonObject jsonObj)
	{
		try
		{
			if (VerifyChannel(jsonObj))
			{
				// The ending type must name a GameEndingType member; it is parsed before the state
				// check.
				GameEndingType gameEndingType = (GameEndingType)Enum.Parse(typeof(GameEndingType), jsonObj.GetField("gameEndingType").ToString());
				if (joinTable.gamedata.gamestate == GameState.GAMEISON || joinTable.gamedata.gamestate == GameState.CARDTOBEDISTRIB)
				{
					if (IsCurrentGame)
					{
						timerObj.FireEmergencyEvent();
					}
					joinTable.gamedata.gamestate = GameState.WAITING;
					JsonArray winnerArray = SimpleJson.SimpleJson.ParseArray(jsonObj["winnerPlayers"].ToString());
					Winner_LooserCards(winnerArray, jsonObj, gameEndingType);
				}
			}
		}
		catch (Exception)
		{
		}
	}

	/// <summary>
	/// Applies the gameOver winners. Each array index is one winner entry, and the revealed card
	/// sets of every seated owner are stored along the way.
	/// </summary>
	private void Winner_LooserCards(JsonArray winnerArr, JsonObject jsonObj, GameEndingType gameEndingType)
	{
		string[] reasons = new string[winnerArr.Count];
		string[] winnerIds;
		decimal[] winAmounts = new decimal[winnerArr.Count];
		List<decimal> deductAmount = new List<decimal>();
		joinTable.deductAmount.Clear();
		winnerIds = new string[winnerArr.Count];
		for (int i = 0; i < winnerArr.Count; i++)
		{
			JsonObject winnerJson = SimpleJson.SimpleJson.Parse(winnerArr[i].ToString());
			JsonArray cardSets = SimpleJson.SimpleJson.ParseArray(winnerJson["cardSets"].ToString());
			bool refund = bool.Parse(winnerJson["refund"].ToString());
			string[] cardOwnerIds = new string[cardSets.Count];
			for (int j = 0; j < cardSets.Count; j++)
			{
				JsonObject cardSet = SimpleJson.SimpleJson.Parse(cardSets[j].ToString());
				cardOwnerIds[j] = cardSet.GetField("id").ToString();
				if (joinTable.players.ContainsKey(cardOwnerIds[j]))
				{
					joinTable.players[cardOwnerIds[j]].cards = cardSet.GetField("set").ToString();
				}
			}
			winnerIds[i] = winnerJson["playerId"].ToString();
			winAmounts[i] = decimal.Parse(winnerJson["amount"].ToString());
			reasons[i] = winnerJson["reason"].ToString();
			// One deduct amount per winner is collected into a new list, which replaces
			// joinTable.deductAmount.
			deductAmount.Add(decimal.Parse(winnerJson["deductAmount"].ToString()));
			joinTable.deductAmount = deductAmount;
			// Winnings are added to the table amount; for example 100 on table plus 900 won gives
			// 1000. Winners no longer seated are skipped.
			if (joinTable.players.ContainsKey(winnerIds[i]))
			{
				joinTable.players[winnerIds[i]].amountOnTable += winAmounts[i];
			}
		}
		if (VerifyCurrentChannel(jsonObj))
		{
			TeenPattiEvents.TriggerOnGameOver(winnerIds, reasons, winAmounts, gameEndingType);
		}
	}

	/// <summary>
	/// Applies a reported move: the turn moves on, the mover's table amount and state are updated,
	/// the pots are rebuilt, and the UI or a turn notify event is told.
	/// </summary>
	private void OnTurnHandler(JsonObject jsonObj)
	{
		try
		{
			JsonObject turnData = SimpleJson.SimpleJson.Parse(jsonObj.ToString());
			string channelId = turnData.GetField("channelId").ToString();
			// Channel and buy-in are parsed before the channel check, so a malformed message for
			// any table is dropped.
			decimal buyInAmount = decimal.Parse(jsonObj["buyInAmount"].ToString());
			if (!VerifyChannel(jsonObj))
			{
				return;
			}
			isShowCards = bool.Parse(jsonObj["showCard"].ToString());
			// This compares against the turn holder stored before this message updates
			// currentplayerId, so it reacts to the player whose move was just reported.
			if (joinTable.gamedata.currentplayerId == ProfileData.playerId && isShowCards)
			{
				CardSeenRequest(null);
			}
			Debug.Log("OnTurnHandler = " + jsonObj);
			string nextPlayerId = turnData.GetField("nextPlayerMove").ToString();
			// A new, different next player restarts the timer, the same player leaves it running,
			// and an empty value clears the turn holder and fires the timer's emergency event on
			// the current game.
			if (!string.IsNullOrEmpty(nextPlayerId))
			{
				if (nextPlayerId != joinTable.gamedata.currentplayerId)
				{
					joinTable.gamedata.currentplayerId = nextPlayerId;
					StartTimer();
				}
			}
			else
			{
				joinTable.gamedata.currentplayerId = nextPlayerId;
				if (IsCurrentGame)
				{
					timerObj.FireEmergencyEvent();
				}
			}
			string playerId = turnData.GetField("playerId").ToString();
			joinTable.players[playerId].amountOnTable = buyInAmount;
			decimal valueOf = decimal.Parse(turnData.GetField("ofAmount").ToString());
			isSideShowEnable = bool.Parse(jsonObj["sideShowEnable"].ToString());
			joinTable.sideshowEnableNormal = isSideShowEnable;
			MoveType moveType = (MoveType)Enum.Parse(typeof(MoveType), turnData.GetField("moveType").ToString());
			JsonArray potArray = SimpleJson.SimpleJson.ParseArray(turnData.GetField("updatedPotAmount").ToString());
			List<decimal> potList = new List<decimal>();
			// Pots are rebuilt as in OnSideShowStatus: zero entries are dropped and the rest are
			// summed.
			for (int i = 0; i < potArray.Count; i++)
			{
				if (int.Parse(potArray[i].ToString()) != 0)
				{
					potList.Add(decimal.Parse(potArray[i].ToString()));
				}
			}
			joinTable.gamedata.potAmount = new decimal[potList.Count];
			joinTable.gamedata.totalPotAmount = 0m;
			for (int j = 0; j < potList.Count; j++)
			{
				joinTable.gamedata.potAmount[j] = potList[j];
				joinTable.gamedata.totalPotAmount += joinTable.gamedata.potAmount[j];
			}
			// The last blind and chaal amounts change only when both fields are present.
			if (turnData.HasField("lastBlindAmt") && turnData.HasField("lastChaalAmt"))
			{
				joinTable.gamedata.lastBlindAmt = decimal.Parse(turnData.GetField("lastBlindAmt").ToString());
				joinTable.gamedata.lastChaalAmt = decimal.Parse(turnData.GetField("lastChaalAmt").ToString());
			}
			switch (moveType)
			{
			case MoveType.BLIND:
				joinTable.players[playerId].playerState = PlayerState.BLIND;
				break;
			case MoveType.CHAAL:
				joinTable.players[playerId].playerState = PlayerState.CHAAL;
				break;
			case MoveType.PACK:
				// A packing player who is on break keeps ONBREAK; moves not listed here leave the
				// state unchanged.
				if (joinTable.players[playerId].playerState != PlayerState.ONBREAK)
				{
					joinTable.players[playerId].playerState = PlayerState.PACKED;
				}
				break;
			case MoveType.ALLIN:
				joinTable.players[playerId].playerState = PlayerState.ALLIN;
				break;
			}
			// On the shown table the UI gets the move, plus a not-your-turn notice when someone
			// else holds the turn; a background table only gets the notice, flagged true when the
			// local player is next.
			if (VerifyCurrentChannel(jsonObj))
			{
				TeenPattiEvents.TriggerOnTurn(joinTable.players[playerId], moveType, valueOf, isSideShowEnable);
				if (joinTable.gamedata.currentplayerId != ProfileData.playerId)
				{
					TeenPattiEvents.TriggerPlayerTurnNotifyEvent(channelId, false);
				}
			}
			else if (joinTable.gamedata.currentplayerId == ProfileData.playerId)
			{
				TeenPattiEvents.TriggerPlayerTurnNotifyEvent(channelId, true);
			}
			else
			{
				TeenPattiEvents.TriggerPlayerTurnNotifyEvent(channelId, false);
			}
		}
		catch (Exception)
		{
		}
	}

	/// <summary>
	/// Asks the server to start the move timeout for the local player, and starts the timer only on
	/// a true status. Needs the local player's seat in joinTable.players.
	/// </summary>
	public void StartTimeOut()
	{
		if (mySittedPlayer != null)
		{
			TeenPattiFactory.api.Request("connector.entryHandler.startTimeout", delegate(JsonObject callback)
			{
				if (bool.Parse(callback["status"].ToString()))
				{
					StartTimer();
				}
			}, JsonFactory.GetStartTimeOut(joinTable.channelid, ProfileData.playerId, joinTable.players[ProfileData.playerId].playerSeatIdx, sidPlayer));
		}
	}

	/// <summary>
	/// Goes through the factory's current game timer and resets it to a full turn before starting.
	/// That timer is the shown table's, so a table that is not the current game leaves it alone.
	/// </summary>
	public void StartTimer()
	{
		if (!IsCurrentGame)
		{
			return;
		}
		TeenPattiFactory.game.timerObj.Reset();
		TeenPattiFactory.game.timerObj.TimerRunning = true;
		TeenPattiFactory.game.timerObj.TimerTicking = true;
	}

	/// <summary>
	/// Sends one of the local player's moves. A side-show chaal has its own route and returns
	/// early; a side show is sent only with more than two players; every other move fires the
	/// timer's emergency event first.
	/// </summary>
	public void MoveRequest(MoveType move, [Optional] decimal bet, Action<bool> action = null)
	{
		currentMove = move;
		if (move == MoveType.SIDESHOWCHAAL)
		{
			TeenPattiFactory.api.Request("connector.entryHandler.playSideShowChaal", delegate
			{
			}, JsonFactory.MakeMove(bet, joinTable.channelid, ProfileData.playerId, mySittedPlayer.playerSeatIdx));
			return;
		}
		if (move != MoveType.SIDE_SHOW)
		{
			timerObj.FireEmergencyEvent();
			// Moves whose route is the side-show request route are not sent here.
			if (API_ROUTES.GetMoveRoute(move) != "connector.entryHandler.sideShowRequest")
			{
				MakeMoveRequestChaalBlind(move, bet, action);
			}
		}
		else if (joinTable.players.Count > 2)
		{
			TeenPattiFactory.api.Request(API_ROUTES.GetMoveRoute(move), delegate(JsonObject response)
			{
			}, JsonFactory.MakeSideMove(bet, TeenPattiFactory.game.joinTable.channelid, ProfileData.playerId, TeenPattiFactory.game.mySittedPlayer.playerSeatIdx, TeenPattiFactory.game.sidPlayer));
		}
	}

	/// <summary>
	/// Sends a chaal, blind or similar move and applies the reply's buy-in amount to the current
	/// game player.
	/// </summary>
	private void MakeMoveRequestChaalBlind(MoveType move, [Optional] decimal bet, Action<bool> action = null)
	{
		// A bet equal to the whole table amount turns the move into ALLIN, unless it is a pack;
		// for example 100 on table with a bet of 100.
		if (TeenPattiFactory.game.mySittedPlayer.amountOnTable - bet == 0m && move != MoveType.PACK)
		{
			move = MoveType.ALLIN;
		}
		TeenPattiFactory.api.Request(API_ROUTES.GetMoveRoute(move), delegate(JsonObject response)
		{
			// Show and pack replies do not update the table amount.
			if (TeenPattiFactory.game.mySittedPlayer != null && move != MoveType.SHOW && move != MoveType.PACK)
			{
				TeenPattiFactory.game.mySittedPlayer.amountOnTable = decimal.Parse(response["buyInAmount"].ToString());
			}
			if (action != null)
			{
				action(bool.Parse(response["status"].ToString()));
			}
		}, JsonFactory.MakeMove(bet, joinTable.channelid, ProfileData.playerId, mySittedPlayer.playerSeatIdx));
	}

	/// <summary>
	/// Asks to see the local player's cards; the reply's cards are stored and a BLIND player
	/// becomes CHAAL. The callback runs only while this table is shown.
	/// </summary>
	public void CardSeenRequest(Action<JsonObject> callBack)
	{
		TeenPattiFactory.api.Request("connector.entryHandler.seeCards", delegate(JsonObject callBackData)
		{
			if (VerifyChannel(callBackData))
			{
				if (TeenPattiFactory.game.mySittedPlayer.playerState == PlayerState.BLIND)
				{
					TeenPattiFactory.game.mySittedPlayer.playerState = PlayerState.CHAAL;
				}
				TeenPattiFactory.game.mySittedPlayer.cards = callBackData["cards"].ToString();
				if (VerifyCurrentChannel(callBackData) && callBack != null)
				{
					callBack(callBackData);
				}
			}
		}, JsonFactory.CardSeen(joinTable.channelid, ProfileData.playerId));
	}

	/// <summary>
	/// Leaves the table, or only stands up when isStandUp is true. A player who is not seated sends
	/// seat -1 and sid "-1".
	/// </summary>
	public void LeaveRequest(bool isStandUp = false, Action<bool> callbackLeave = null)
	{
		int seatIdx = -1;
		string sid = "-1";
		if (joinTable.players.ContainsKey(ProfileData.playerId))
		{
			seatIdx = joinTable.players[ProfileData.playerId].playerSeatIdx;
			if (TeenPattiFactory.game.sidPlayer != null)
			{
				sid = TeenPattiFactory.game.sidPlayer;
			}
		}
		// The callback ignores the reply's contents and always clears the local seat.
		TeenPattiFactory.api.Request("connector.entryHandler.leaveChannel", delegate
		{
			mySittedPlayer = null;
			if (!isStandUp)
			{
				// A full leave drops this table from the factory map before deregistering, so
				// DeRegisterBroadCasts sees the map without it when deciding about the timer.
				TeenPattiFactory.GameDataMap.Remove(joinTable.channelid);
				DeRegisterBroadCasts();
				ProfileData.whenPlayerLeaveAmount = ProfileData.playerChips;
			}
			else
			{
				TeenPattiEvents.TriggerOnStandUpMode();
				ProfileData.whenPlayerLeaveAmount = ProfileData.playerChips;
				TeenPattiEvents.TriggerOnPlayerWinLoseStandUp();
			}
			joinTable.players.Remove(ProfileData.playerId);
			TeenPattiEvents.TriggerOnLeave(ProfileData.playerId, isStandUp);
			// The turn notice is cleared for this channel after either kind of leave.
			TeenPattiEvents.TriggerPlayerTurnNotifyEvent(joinTable.channelid, false);
		}, JsonFactory.PlayerLeaveTable(joinTable.channelid, ProfileData.playerId, seatIdx, sid.ToString(), isStandUp));
	}

	/// <summary>
	/// Buys in again; the reply's amount is stored for any reply on this channel with a true
	/// status, but the callback runs only while the table is shown.
	/// </summary>
	public void PurchaseRequest(decimal buyInAmt, Action<bool> callBack)
	{
		TeenPattiFactory.api.Request("connector.entryHandler.buyInPurchased", delegate(JsonObject callBackData)
		{
			if (VerifyChannel(callBackData))
			{
				bool status = bool.Parse(callBackData["status"].ToString());
				if (status)
				{
					mySittedPlayer.amountOnTable = decimal.Parse(callBackData["buyInAmount"].ToString());
				}
				if (VerifyCurrentChannel(callBackData))
				{
					callBack(status);
				}
			}
		}, JsonFactory.BuyInJson(joinTable.channelid, ProfileData.playerId, buyInAmt));
	}

	/// <summary>
	/// Requests a buy-in for the next game; only the status is reported back, and no amount is
	/// stored here.
	/// </summary>
	public void InGameTopUpRequest(decimal buyInAmt, Action<bool> callBack)
	{
		TeenPattiFactory.api.Request("connector.entryHandler.nextGameBuyInPurchased", delegate(JsonObject callBackData)
		{
			if (VerifyChannel(callBackData))
			{
				bool status = bool.Parse(callBackData["status"].ToString());
				if (VerifyCurrentChannel(callBackData))
				{
					callBack(status);
				}
			}
		}, JsonFactory.BuyInJson(joinTable.channelid, ProfileData.playerId, buyInAmt));
	}

	/// <summary>
	/// Stores a chat line under the sender's current name and shows it while the table is shown.
	/// </summary>
	private void OnChatHandler(JsonObject obj)
	{
		try
		{
			if (VerifyChannel(obj))
			{
				Chat chat = new Chat();
				// The sender must be seated here, or the lookup throws and the line is dropped.
				chat.playerName = joinTable.players[obj["playerId"].ToString()].playername;
				chat.playerToken = obj["playerId"].ToString();
				chat.text = obj["msg"].ToString();
				playerChats.Add(chat);
				// Keeps at most 25 lines; the 26th line added removes the oldest.
				if (playerChats.Count > 25)
				{
					playerChats.RemoveAt(0);
				}
				if (VerifyCurrentChannel(obj))
				{
					TeenPattiEvents.TriggerOnChat(chat);
				}
			}
		}
		catch (Exception)
		{
		}
	}

	/// <summary>
	/// Sends a side-show request with the leave payload and isStandUp false, using the local
	/// player's seat and sid.
	/// </summary>
	private void RequestSideShow()
	{
		bool isStandUp = false;
		TeenPattiFactory.api.Request("connector.entryHandler.sideShowRequest", delegate
		{
		}, JsonFactory.PlayerLeaveTable(joinTable.channelid, ProfileData.playerId, joinTable.players[ProfileData.playerId].playerSeatIdx, sidPlayer, isStandUp));
	}

	/// <summary>
	/// Applies a player's new avatar; for the local player it also updates the profile and local
	/// data.
	/// </summary>
	private void OnChangedAvatar(JsonObject obj)
	{
		try
		{
			if (VerifyChannel(obj))
			{
				bool.Parse(obj.GetField("status").ToString());
				int avatarId = int.Parse(obj.GetField("playerAvatarId").ToString());
				obj.GetField("channelId").ToString();
				string playerId = obj.GetField("playerId").ToString();
				if (joinTable.players.ContainsKey(playerId))
				{
					joinTable.players[playerId].avatarId = avatarId;
					if (playerId == ProfileData.playerId)
					{
						ProfileData.avatarID = avatarId;
						PlayerLocalData.AvtarId = avatarId;
					}
					TeenPattiEvents.TriggerOnProfilePiChanged(playerId, avatarId);
				}
			}
		}
		catch (Exception)
		{
		}
	}

	/// <summary>
	/// Account-wide: replaces the chip balance with the amount returned after a rejected redeem and
	/// reports both to the UI.
	/// </summary>
	public static void OnRedeemRejected(JsonObject obj)
	{
		string message = obj.GetField("message").ToString();
		ProfileData.playerChips = decimal.Parse(obj.GetField("amount").ToString());
		TeenPattiEvents.TriggerOnRedeemRejected(message, ProfileData.playerChips);
	}

	/// <summary>
	/// For the local player on the shown table, stores the broadcast buy-in amount as the current
	/// game's buy-in limit.
	/// </summary>
	private void OnPlayerBuyIn(JsonObject obj)
	{
		if (VerifyChannel(obj))
		{
			obj.GetField("channelId").ToString();
			string playerId = obj.GetField("playerId").ToString();
			if (VerifyCurrentChannel(obj) && playerId == ProfileData.playerId)
			{
				TeenPattiFactory.game.joinTable.gamedata.buyInLimit = decimal.Parse(obj.GetField("buyInAmount").ToString());
			}
		}
	}

	/// <summary>
	/// Adds or sets coins on the server. On success, any type other than "IAP" is also marked as a
	/// collected bonus, and the chip balance becomes totalCoins.
	/// </summary>
	public static void UpdateCoinRequest(string type, decimal playerChipsValue, string channelid = null)
	{
		TeenPattiFactory.api.Request("connector.entryHandler.updateCoins", delegate(JsonObject CallBackData)
		{
			// The status is compared as lower-case text, so true in any letter case passes.
			if (CallBackData["status"].ToString().ToLower() == "true")
			{
				if (type != "IAP")
				{
					UpdateBonusCollectedRequest(type);
				}
				ProfileData.playerChips = decimal.Parse(CallBackData.GetField("totalCoins").ToString());
				TeenPattiEvents.TriggerOnCoinsUpdate();
			}
		}, JsonFactory.UpdateCoin(PlayerLocalData.PlayerToken, playerChipsValue, channelid));
	}

	/// <summary>
	/// Sends a profile update with the given type as a field set to true. Only the types
	/// isDailyBonusCollected and isHourlyBonusCollected change local flags, but the event fires for
	/// any successful update.
	/// </summary>
	public static void UpdateBonusCollectedRequest(string type)
	{
		JsonObject profileUpdate = new JsonObject();
		profileUpdate.Add(type, true);
		TeenPattiFactory.api.Request("connector.entryHandler.updateProfile", delegate(JsonObject CallBackData)
		{
			Debug.Log("Update Profile = " + CallBackData);
			if (CallBackData["status"].ToString().ToLower() == "true")
			{
				if (type == "isDailyBonusCollected")
				{
					ProfileData.dailyBonusCollected = true;
				}
				if (type == "isHourlyBonusCollected")
				{
					ProfileData.hourlyBonusCollected = true;
				}
				TeenPattiEvents.TriggerOnBonusActivate();
			}
		}, JsonFactory.UpdateProfileName(PlayerLocalData.PlayerToken, profileUpdate));
	}

	/// <summary>
	/// Takes the coin balance from an hourly bonus reset; it has no channel check, so it does not
	/// depend on which table is shown.
	/// </summary>
	private void OnHourlyBonus(JsonObject obj)
	{
		try
		{
			decimal playerChips = decimal.Parse(obj.GetField("coins").ToString());
			ProfileData.playerChips = playerChips;
			TeenPattiEvents.TriggerOnCalledDailyHourlyBonus("Hourly");
		}
		catch (Exception)
		{
		}
	}

	/// <summary>
	/// Same as OnHourlyBonus for the daily reset, reported as "Daily".
	/// </summary>
	private void OnDailyBonus(JsonObject obj)
	{
		try
		{
			decimal playerChips = decimal.Parse(obj.GetField("coins").ToString());
			ProfileData.playerChips = playerChips;
			TeenPattiEvents.TriggerOnCalledDailyHourlyBonus("Daily");
		}
		catch (Exception)
		{
		}
	}

	/// <summary>
	/// Loads the bonus state: remaining hourly time, both collected flags and both reward amounts,
	/// each nested reward holding a coins field.
	/// </summary>
	public static void GetBonusDetailRequest()
	{
		TeenPattiFactory.api.Request("connector.entryHandler.getBonusDetails", delegate(JsonObject response)
		{
			Debug.Log("GetBonusDetailRequest = " + response);
			if (response["status"].ToString().ToLower() == "true")
			{
				JSONObject result = new JSONObject(response["result"].ToString());
				ProfileData.hourlyBonusRemainingTime = float.Parse(result.GetField("hourlyBonusRemainingTime").ToString());
				ProfileData.dailyBonusCollected = bool.Parse(result.GetField("isDailyBonusCollected").ToString());
				ProfileData.hourlyBonusCollected = bool.Parse(result.GetField("isHourlyBonusCollected").ToString());
				JsonObject dailyReward = SimpleJson.SimpleJson.Parse(result.GetField("dailyBonusReward").ToString());
				ProfileData.dailyBonusAmount = decimal.Parse(dailyReward.GetField("coins").ToString());
				JsonObject hourlyReward = SimpleJson.SimpleJson.Parse(result.GetField("hourlyBonusReward").ToString());
				ProfileData.HourlyBonusAmount = decimal.Parse(hourlyReward.GetField("coins").ToString());
				TeenPattiEvents.TriggerOnBonusActivate();
			}
		}, JsonFactory.GetBonusDetail(PlayerLocalData.PlayerToken));
	}

	/// <summary>
	/// Adds a buy-in bought in the game for the current game's table; the reply's amount is applied
	/// only when the local player is seated there.
	/// </summary>
	public static void InGameIAPRequest(decimal buyINAmount)
	{
		TeenPattiFactory.api.Request("connector.entryHandler.addBuyIn", delegate(JsonObject response)
		{
			Debug.Log("In Game IAP = " + response);
			if (response["status"].ToString().ToLower() == "true" && TeenPattiFactory.game.mySittedPlayer != null)
			{
				response.GetField("channelId").ToString();
				TeenPattiFactory.game.mySittedPlayer.amountOnTable = decimal.Parse(response["buyInAmount"].ToString());
			}
		}, JsonFactory.GetInGameIAPDetails(TeenPattiFactory.game.joinTable.channelid, buyINAmount, PlayerLocalData.PlayerToken));
	}

	/// <summary>
	/// Clears this table's chat and inactive list and removes its broadcast handlers; callers
	/// remove the table from the factory map first.
	/// </summary>
	public void DeRegisterBroadCasts()
	{
		playerChats.Clear();
		inActivePlayerList.Clear();
		TeenPattiFactory.api.DeRegisterBroadcast("playerSeated", OnSitHandler);
		TeenPattiFactory.api.DeRegisterBroadcast("playerLeftRoom", OnLeaveHandler);
		TeenPattiFactory.api.DeRegisterBroadcast("onStandUp", OnStandUpHandler);
		TeenPattiFactory.api.DeRegisterBroadcast("gameStarted", OnGameStartHandler);
		TeenPattiFactory.api.DeRegisterBroadcast("gameOver", OnGameOverHandler);
		TeenPattiFactory.api.DeRegisterBroadcast("playerTurn", OnTurnHandler);
		TeenPattiFactory.api.DeRegisterBroadcast("onChat", OnChatHandler);
		TeenPattiFactory.api.DeRegisterBroadcast("sideShowRequest", OnSideShowHandler);
		TeenPattiFactory.api.DeRegisterBroadcast("cardSeen", OnCardSeen);
		TeenPattiFactory.api.DeRegisterBroadcast("tipToDealer", OnTipToDealer);
		TeenPattiFactory.api.DeRegisterBroadcast("distributeCard", OnDistributeCard);
		TeenPattiFactory.api.DeRegisterBroadcast("gamePlayers", OnInactiveGamePlayers);
		TeenPattiFactory.api.DeRegisterBroadcast("sideShowResponse", OnSideShowAccept);
		TeenPattiFactory.api.DeRegisterBroadcast("sideShowStatus", OnSideShowStatus);
		TeenPattiFactory.api.DeRegisterBroadcast("sideShowAmount", OnSideShowAmount);
		TeenPattiFactory.api.DeRegisterBroadcast("resumePlayer", OnSitOut);
		TeenPattiFactory.api.DeRegisterBroadcast("buyInPurchased", OnBuyInPurchased);
		TeenPattiFactory.api.DeRegisterBroadcast("disconnected", OnDisconnectedOtherPlayer);
		TeenPattiFactory.api.DeRegisterBroadcast("changedAvtar", OnChangedAvatar);
		TeenPattiFactory.api.DeRegisterBroadcast("redeemRejected", OnRedeemRejected);
		TeenPattiFactory.api.DeRegisterBroadcast("playerState", PlayerStateOnJoin);
		TeenPattiFactory.api.DeRegisterBroadcast("changeName", OnPlayerNameChanged);
		TeenPattiFactory.api.DeRegisterBroadcast("playerBuyIn", OnPlayerBuyIn);
		TeenPattiFactory.api.DeRegisterBroadcast("hourlyBonusReset", OnHourlyBonus);
		TeenPattiFactory.api.DeRegisterBroadcast("dailyBonusReset", OnDailyBonus);
		// Every joined table shares the timer, so it is destroyed with the last table that leaves, or
		// once when all go together; this instance must not start a timer afterwards.
		if (timerObj && (TeenPattiFactory.GameDataMap.Count == 0 || TeenPattiFactory.GameDataMap.ContainsKey(joinTable.channelid)))
		{
			UnityEngine.Object.DestroyImmediate(timerObj.gameObject);
		}
	}
}
