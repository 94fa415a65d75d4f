/*
 * Compile-time string constants shared across the game: in-app purchase product identifiers, store
 * and social links, a device type and settings for sharing. Because they are const, their values
 * are compiled into each place that uses them, so changing one means rebuilding that code.
 */
using UnityEngine;

public static class GameConstants 
{
	/// <summary>
	/// Product identifiers for the five coin packs, A through E.
	/// </summary>
	public const string IAP_PACKOFCOINS_A = "com.coins.packone";
	public const string IAP_PACKOFCOINS_B = "com.coins.packtwo";
	public const string IAP_PACKOFCOINS_C = "com.coins.packthree";
	public const string IAP_PACKOFCOINS_D = "com.coins.packfour";
	public const string IAP_PACKOFCOINS_E = "com.coins.packfive";

	public const string More_APP_Link="market://search?q=pub:test";
	public const string Rate_APP_Link="market://details?id=YOUR_APP_ID";
	public const string FB_Like_Link="https://www.facebook.com/ExampleCardGamePage/?skip_nax_wizard=true";

	public const string FB_SHARE_TEXT="Teen Patti Diamond";

	/// <summary>
	/// Always reports the same fixed device type, whatever platform is actually running.
	/// </summary>
	public const string devicetype = "Android";
	public const string shareLink = "https://developers.facebook.com/";
	public const string shareTitle = "Link Title";
	public const string shareDescription = "Link Description";
	public const string shareImage = "http://i.imgur.com/j4M7vCO.jpg";
	
	public const string feedTo = "";
	public const string feedLink = "";
	public const string feedTitle = "";
	public const string feedCaption = "";
	public const string feedDescription = "";
	public const string feedImage = "";
	public const string feedMediaSource = "";
}
