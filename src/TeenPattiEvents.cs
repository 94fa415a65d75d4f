/*
 * Acts as a static hub for table, account and bonus notifications: components subscribe to the
 * events, and code that sees a change calls the matching Trigger method. These are declared as
 * events, so code outside the class can only add or remove handlers, and raising one must go
 * through its method here. Each method first checks for null, because an event with no subscribers
 * is null and calling it would throw. It then invokes the handlers synchronously, in subscription
 * order, on the caller's thread. A handler that throws stops the rest, and the exception reaches
 * the caller.
 */
using System;
using UnityEngine;
using SimpleJson;
using Game.PokerGame.Data;

public static class TeenPattiEvents
{
    #region Events         
    public static event Action PlayerWinLoseStandUp;
    public static event Action UpdatePlayerName;
    public static event Action<string> OnCalledDailyHourlyBonus;
    public static event Action BonusTimerActivated;
    public static event Action<string, int> profilePiChangeEvent;
    public static event Action<string, string> OnPlayerNameChanged;
    /// <summary>
    /// Amounts here are decimal, while OnInGameChipsUpdate carries a long balance. Handlers that
    /// work with both must convert between the two types.
    /// </summary>
    public static event Action<string, decimal> OnRedeemRejected;
    public static event Action<string> OnDisconnected;
    public static event Action<string> PlayerStateOnJoin;
    public static event Action<decimal, decimal, string> OnTopUp;
	public static event Action OnCasinoClosed;
    public static event Action<JsonObject> OnshowCardsAfter;
    public static event Action<decimal> OnMoneyUpdated;
    public static event Action<string, string> OnMultipleLogin;
    public static event Action<decimal, string> OnSideShowAmount;
    public static event Action<string, string, string, JsonObject> OnSideShowStatus; 
	public static event Action<string, string> OnSideShowAccept;
    public static event Action<string, long> OnInGameChipsUpdate;
    public static event Action<string, bool, string> OnSitOut;
    /// <summary>
    /// Raised through TriggerOnGameOver with arrays of winner ids, reasons and amounts, plus how
    /// the game ended.
    /// </summary>
    public static event Action<string[], string[], decimal[], GameEndingType> OnGameOver;
    public static event Action<string, string, int, string> OnDealerTip;
    public static event Action OnGameStart;
    /// <summary>
    /// Subscribers receive the whole Player object rather than an id, unlike OnStandUp and OnLeave.
    /// </summary>
    public static event Action<Player> OnSit_Broadcast;
    public static event Action<string, bool> OnLeave;
    public static event Action OnInActivePlayers;
    public static event Action<string> OnStandUp;
    public static event Action OnStandUpMode;
    public static event Action<Player, MoveType, decimal, bool> OnTurn;
    public static event Action<string> OnSideShow;
    public static event Action OnSideShowRequest; // event to Opponent with whom sideshow is requested
    public static event Action<Chat> OnChat;
    public static event Action<string, bool> CardSeenEvent;
    public static event Action<string, bool> PlayerTurnNotifyEvent;//notify the player with whom turn is coming next
    public static event Action<float> GameStartsIn;
    public static event Action<string> OnMaintenanceToStart;
	public static event Action OnKickPlayer;
	public static event Action<string> OnPlayerBuyIn;
    public static event Action OnCoinsUpdate;
    

    #endregion
    #region EventTriggers

    /// <summary>
    /// Raises PlayerWinLoseStandUp. The methods below follow the same check-then-invoke pattern.
    /// </summary>
    public static void TriggerOnPlayerWinLoseStandUp()
    {
        if (PlayerWinLoseStandUp != null)
        {
            PlayerWinLoseStandUp();               
        }
    }
    /// <summary>
    /// Raises UpdatePlayerName with no arguments, unlike OnPlayerNameChanged, which carries the
    /// player id and the new name.
    /// </summary>
    public static void TriggerOnUpdatePlayerName()
    {
        if (UpdatePlayerName != null)
        {
            UpdatePlayerName();
        }
    }
    public static void TriggerOnCalledDailyHourlyBonus(string type)
    {
        if (OnCalledDailyHourlyBonus != null)
        {
            OnCalledDailyHourlyBonus(type);
        }
    }
    /// <summary>
    /// Raises BonusTimerActivated; the method name differs from the event's name.
    /// </summary>
    public static void TriggerOnBonusActivate()
    {
        if (BonusTimerActivated != null)
        {
            BonusTimerActivated();
        }
    }
    /// <summary>
    /// Raises profilePiChangeEvent with the player id and avatar number exactly as given.
    /// </summary>
    public static void TriggerOnProfilePiChanged(string playerId, int avatarId)
    {
        if (profilePiChangeEvent != null)
        {
            profilePiChangeEvent(playerId, avatarId);
        }
    }
    public static void TriggerOnPlayerNameChanged(string playerId, string playerName)
    {
        if (OnPlayerNameChanged != null)
        {
            OnPlayerNameChanged(playerId, playerName);
        }
    }
    public static void TriggerOnRedeemRejected(string msg, decimal playerChips)
    {
        if (OnRedeemRejected != null)
        {
            OnRedeemRejected(msg, playerChips);
        }
    }
    public static void TriggerOnDisconnected(string playerId)
    {
        if (OnDisconnected != null)
        {
            OnDisconnected(playerId);
        }
    }
    public static void TriggerPlayerStateOnJoin(string playerId)
    {
        if (PlayerStateOnJoin != null)
        {
            PlayerStateOnJoin(playerId);
        }
    }
    public static void TriggerOnTopUp(decimal amount, decimal topUp, string info)
    {
        if (OnTopUp != null)
        {
            OnTopUp(amount, topUp, info);
        }
    }
    public static void TriggerOnCasinoClosed()
    {
        if (OnCasinoClosed != null)
        {
            OnCasinoClosed();
        }
    }
    /// <summary>
    /// Raises OnshowCardsAfter with the JSON object passed in. Unlike the other methods, this one
    /// is named OnTrigger… rather than Trigger….
    /// </summary>
    public static void OnTriggerAfterFinishBlindLimit(JsonObject cards)
    {
        if (OnshowCardsAfter != null)
        {
            OnshowCardsAfter(cards);
        }
    }
    public static void TriggerOnMoneyUpdated(decimal amount)
    {
        if (OnMoneyUpdated != null)
        {
            OnMoneyUpdated(amount);
        }
    }
    public static void TriggerOnMultipleLogin(string code, string msg)
    {
        if (OnMultipleLogin != null)
        {
            OnMultipleLogin(code, msg);
        }
    }
    public static void TriggerOnSideShowAmount(decimal amount, string playerId)
    {
        if (OnSideShowAmount != null)
        {
            OnSideShowAmount(amount, playerId);
        }
    }
    /// <summary>
    /// Forwards the message, both player ids and the raw JSON object unchanged to OnSideShowStatus.
    /// </summary>
    public static void TriggerOnSideShowStatus(string message, string playerID1, string playerID2, JsonObject jsonObj)
    {
        if (OnSideShowStatus != null)
        {
            OnSideShowStatus(message, playerID1, playerID2, jsonObj); 
        }
    }
    public static void TriggerOnSideShowAccept(string winnerId,string looserId)
    {
        if (OnSideShowAccept != null)
        {
            OnSideShowAccept(winnerId, looserId);
        }
    }
    /// <summary>
    /// Raises OnInGameChipsUpdate, passing the channel id first and then the balance.
    /// </summary>
    public static void TriggerOnUpdateInGameChips(string channelId, long currentAccountBal)
    {
        if (OnInGameChipsUpdate != null)
        {
            OnInGameChipsUpdate(channelId, currentAccountBal);
        }
    }
    public static void TriggerOnSitOut(string playerId, bool status, string info)
    {
        if (OnSitOut != null)
        {
            OnSitOut(playerId, status, info);
        }
    }
    /// <summary>
    /// Passes the three arrays through untouched, with no length or null check. Subscribers get
    /// them exactly as the caller built them.
    /// </summary>
    public static void TriggerOnGameOver(string[] winnerId, string[] reason, decimal[] winAmt, GameEndingType gameEndingType)
    {
        if (OnGameOver != null)
        {
            OnGameOver(winnerId, reason, winAmt, gameEndingType);
        }
    }
    /// <summary>
    /// Raises OnDealerTip. The tip is an int, unlike the decimal amounts carried by other events.
    /// </summary>
    public static void TriggerOnTip(string playerId, string playerName, int tipAmount, string channelId)
    {
        if (OnDealerTip != null)
        {
            OnDealerTip(playerId, playerName, tipAmount, channelId);
        }
    }
    public static void TriggerOnGameStart()
    {
        if (OnGameStart != null)
        {
            OnGameStart();
        }
    }
    /// <summary>
    /// Raises OnSit_Broadcast with the seated Player.
    /// </summary>
    public static void TriggerOnSit(Player player)
    {
        if (OnSit_Broadcast != null)
        {
            OnSit_Broadcast(player);
        }
    }
    /// <summary>
    /// Raises OnLeave; the bool is forwarded unchanged as the event's second argument.
    /// </summary>
    public static void TriggerOnLeave(string playerId, bool isStandUp)
    {
        if (OnLeave != null)
        {
            OnLeave(playerId, isStandUp);
        }
    }
    public static void TriggerOnInActivePlayers()
    {
        if (OnInActivePlayers != null)
        {
            OnInActivePlayers();
        }
    }
    public static void TriggerOnStandUp(string playerId)
    {
        if (OnStandUp != null)
        {
            OnStandUp(playerId);
        }
    }
    public static void TriggerOnStandUpMode()
    {
        if (OnStandUpMode != null)
        {
            OnStandUpMode();
        }
    }
    /// <summary>
    /// Raises OnTurn with the player, move type, bet and side-show flag, in the event's declared
    /// order.
    /// </summary>
    public static void TriggerOnTurn(Player player, MoveType move, decimal bet, bool isSideShowEnable)
    {
        if (OnTurn != null)
        {
            OnTurn(player, move, bet, isSideShowEnable);
        }
    }
    public static void TriggerOnSideShow(string playerName)
    {
        if (OnSideShow != null)
        {
            OnSideShow(playerName);
        }
    }
    public static void TriggerOnSideShowRequest()
    {
        if (OnSideShowRequest != null)
        {
            OnSideShowRequest();
        }
    }
    public static void TriggerOnChat(Chat chat)
    {
        if (OnChat != null)
        {
            OnChat(chat);
        }
    }
    public static void TriggerCardSeenEvent(string playerId, bool sideShowEnable)
    {
        if (CardSeenEvent != null)
        {
            CardSeenEvent(playerId, sideShowEnable);
        }
    }
    /// <summary>
    /// Forwards channelId and status unchanged to PlayerTurnNotifyEvent.
    /// </summary>
    public static void TriggerPlayerTurnNotifyEvent(string channelId, bool status)
    {
        if (PlayerTurnNotifyEvent != null)
        {
            PlayerTurnNotifyEvent(channelId, status);
        }
    }
    /// <summary>
    /// Raises GameStartsIn with the time value as given; no unit conversion happens here.
    /// </summary>
    public static void TriggerGameStartsIn(float time)
    {
        if (GameStartsIn != null)
        {
            GameStartsIn(time);
        }
    }
    public static void TriggerOnMaintenanceToStart(string info)
    {
        if (OnMaintenanceToStart != null)
        {
            OnMaintenanceToStart(info);
        }
    }
    /// <summary>
    /// Raises OnKickPlayer, which carries no player id.
    /// </summary>
    public static void TriggerOnKickPlayer()
    {
        if (OnKickPlayer != null)
        {
			OnKickPlayer();
        }
    }
	/// <summary>
	/// Raises OnPlayerBuyIn with the player id.
	/// </summary>
	public static void TriggerOnPlayerBuyIn(string playerId)
	{
		if (OnPlayerBuyIn != null)
		{
			OnPlayerBuyIn(playerId);
		}
	}

    /// <summary>
    /// Raises OnCoinsUpdate, which takes no arguments, so handlers must read the new coin values
    /// from elsewhere.
    /// </summary>
    public static void TriggerOnCoinsUpdate()
    {
        if (OnCoinsUpdate != null)
        {
            OnCoinsUpdate();
        }
    }
    #endregion
}
