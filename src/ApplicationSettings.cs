/*
 * Shared definitions for the game client, with no logic of their own. These cover the names of
 * stored settings, the popup, screen, sound, player, game and card enums, and parameterless
 * delegate types. The interfaces split screen and popup input handling from a route-based server
 * client. That client sends requests with JSON callbacks, registers and removes broadcast handlers
 * by route, and posts forms with string callbacks.
 */
using UnityEngine;

/// <summary>
/// Pairs a JSON handler with the object to hand it, so the call can later be made as action(data).
/// </summary>
public struct CallBackData
{
    public System.Action<SimpleJson.JsonObject> action;
    public SimpleJson.JsonObject data;
}


/// <summary>
/// These strings are the storage keys themselves, so changing one means values saved under the old
/// string are no longer found.
/// </summary>
public static class PlayerPrefKeys
{
	public const string AVATARID = "AvatarId";
	public const string PLAYERID = "PlayerId";
	public const string PLAYERNAME = "PlayerName";
	public const string EMAIL = "EMAIL";
	public const string PASSWORD = "PASSWORD";
	public const string SOUND = "SOUND";
	public const string VIBRATION = "VIBRATION";
	/// <summary>
	/// The stored key is "SFXs", not the constant's name.
	/// </summary>
	public const string SFX = "SFXs";
    public const string CHAT = "CHAT";
    public const string DEALERID = "DEALERID";
    public const string MOBILENUM = "MOBILENUM";
    public const string AUTOLOGIN = "AUTOLOGIN";
    public const string PLAYERTOKEN = "PLAYERTOKEN";
    public const string PLAYERQUITCOUNT = "PLAYERQUITCOUNT";
  }

/// <summary>
/// Unity serializes enums by their integer value, so inserting an entry above others shifts the
/// value of every later entry in saved scenes and prefabs.
/// </summary>
[System.Serializable]
public enum PopUpType
{
	None,
	AvatarDialog,
	BackOptionsDialog,
	ChatDialog,
	GameInfoDialog,
	HelpDialog,
	ProfileDialog,
	QuitMenuDialog,
	QuitTableDialog,
	RoomSettings_OptionsDialog,
	SideShowDialog,
	SomethingWentWrongDialog,
	BuyInGameDialogue,  
	GameplaySettings_OptionsDialog,
	DealerAvatarDialog,
	WrongFormatDialog,
	MultipleLogin,
	TopUpMsgDialogue,
	TipToDealer,
    InGameTopUpDialog,
    ResetPasswordDialog,
    AntiBankingBuyUpDialog,
    MultiPleTableDialog,
    RedeemDialog,
    LoginDialog,
	IAPDialog,
	DailyBonusDialog,
	RateUsDialog,
	LobbySettingDialog,
	IAPInGamePlay,
	PlayerWinLoseDialog,
	NOInternetSplashScreenDialog,
InsufficientCoinsDialog,
	CLEAR_ALL
}
/// <summary>
/// Links a screen's enum value to the screen and animation objects serialized with it.
/// </summary>
[System.Serializable]
public struct ScreenData
{
	public ScreenEnum 		screenEnum;
	public AbstractScreen 	ascreen;
	public AbstractAnim		anim;

}


public enum SFX
{
  Button_Click,
  Chat_Sound,
  CardSeen,
  GameStart,
  RoundEnd,
  PlayerTurn,
  PlayerTurnAlert,
  Win,
  ChaalTravel_Sound,
  CardDistribution,
  Packed,
  NONE
}
public enum Music
{
  SplashScreen_Music,
  NONE
}

public enum GameEndingType
{
    NONE,
    GAME_COMPLETED,
    EVERYBODY_PACKED,
    ONLY_ONE_PLAYER_LEFT
};

#region DELEGATES
/// <summary>
/// Each delegate below takes no arguments and returns nothing.
/// </summary>
public delegate void EventHandler();
public delegate void ThreadedFunc();
public delegate void TurnEvent();
public delegate void ShowGamePlayScreen();
public delegate void FacebookMyData();
#endregion DELEGATES
public enum ScreenState { SHOWN, HIDDEN };

public enum OnlineState
{
	LOGGED_IN,
	JOINED,
	STAND,
	LEFT,
	LOGGED_OUT,


}

public enum TimerEventType {
	TICK,
	ENDED,
	FIRED
}

public enum RequestType
{
	REQUEST,
	BROADCAST
}
/// <summary>
/// None is 0, so an unassigned ScreenEnum field reads as None.
/// </summary>
[System.Serializable]
public enum ScreenEnum:int { 
	None, 
	SplashScreen,
	LoginScreen, 
	RoomScreen, 
	TableScreen,
	GamePlayScreen 


};

public enum MoveType{
	NONE,
	CHAAL,
	PACK,
	BLIND,
	SHOW,
	BOOT,
	LEAVE,
	WIN,
	SIDE_SHOW,
	SIDESHOWCHAAL,
	ALLIN 


}

/// <summary>
/// Explicit numbers fix each state's value even if entries are reordered.
/// </summary>
public enum PlayerState{

	NONE=0,
	BLIND=1,
	PACKED=2,
	CHAAL=3,
	WAITING=4,
	OUTOFMONEY=5,
	ALLIN=6,
	ONBREAK=7,
	DISCONNECTED=8	
}

/// <summary>
/// Only MUFLISH is set; FOUR, TWO and NORMAL follow as 1, 2 and 3.
/// </summary>
public enum GameType
{
	MUFLISH=0,
	FOUR,
	TWO,
	NORMAL
}

public enum GameState{
	
	NONE=0,
	WAITING,
	GAMEISON,
	CARDTOBEDISTRIB

}
public enum SitOutState{
	NORMAL=0,
	SITOUT
}
/// <summary>
/// Starting at 1 means default(Suite), which is 0, matches no named suit.
/// </summary>
public enum Suite{
	Heart=1,
	Spade,
	Club,
	Diamond
}
/// <summary>
/// Card ranks 1 to 13, numbered like Suite.
/// </summary>
public enum Rank{
	/// <summary>
	/// Ace=1 makes each number a rank's face value, through King at 13.
	/// </summary>
	Ace=1,
	Two,
	Three,
	Four,
	Five,
	Six,
	Seven,
	Eight,
	Nine,
	Ten,
	Jack,
	Queen,
	King
}
public enum TurnType{
	BLIND,
	CHAAL,
	PACK,
	SHOW,
	SIDE_SHOW
}
public enum ButtonType
{
	OK,
	CANCEL,
	CLOSE
}


public enum MOTION
{
	CURVE,
	LERP,
	MOVETOWARDS
}

public interface IModelEventHandler
{
	void OnShow();
	void OnHide();
}

public interface IViewEventHandler
{
	void OnButtonClick (GameObject button);
	void OnButtonClick (string button);
}

public interface IPopUpHandler
{
	void OnClick(string _ButtonName);
}


    /// <summary>
    /// BroadcastRegistration and DeRegisterBroadcast each take a route and a callback, which is
    /// presumably how a handler is later found again for removal. Request and RailsRequest show an
    /// error popup unless showErrorPopup is passed as false.
    /// </summary>
    public interface IPomeloAPIs
    {
        void Request(string route, System.Action<SimpleJson.JsonObject> callBack,
                    SimpleJson.JsonObject jObj, bool showErrorPopup = true);
        void BroadcastRegistration(string route, System.Action<SimpleJson.JsonObject> callBack);
        void DeRegisterBroadcast(string route, System.Action<SimpleJson.JsonObject> callBack);
        void Disconnect();
        void InitializePomelo(string host, string port, System.Action call = null);
        void RailsRequest(WWWForm formData, string ReqType, string Link, System.Action<string> callback = null, bool showErrorPopup = true);
    }
