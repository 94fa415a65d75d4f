/*
 * Parses the login reply. On success it writes connection details to the instance and profile
 * values into the static ProfileData and PlayerLocalData stores, then raises the player-name
 * update event. On failure only the info message is kept. The table and seat parsers compare
 * against ProfileData.playerId, so they need this reply parsed first.
 */
using UnityEngine;


public class LoginData
{

	public bool status;
	public string host;
	public string port;
	public string info;
	public string players;

	public LoginData(string response)
	{

		SimpleJson.JsonObject objj = SimpleJson.SimpleJson.Parse (response);
		// A second parse of the same reply keeps the top-level object, because objj is later
		// replaced by the nested player object while the bonus values still sit at top level.
		SimpleJson.JsonObject objj1 = SimpleJson.SimpleJson.Parse (response);


		Debug.Log (response.ToString ());
		 this.status =bool.Parse (objj.GetField ("status").ToString ());
		if (status) {
			
			this.host = objj.GetField ("host").ToString ();
			// The port goes through int.Parse and back to text, so a non-integer port throws
			// FormatException before any profile value is written.
			this.port = int.Parse(objj.GetField ("port").ToString ())+"";

			ProfileData.playerChips = decimal.Parse (objj.GetField ("coins").ToString ());

			ProfileData.hourlyBonusRemainingTime= float.Parse (objj.GetField ("hourlyBonusRemainingTime").ToString ());


			// From here objj points at the nested player object, and the name, avatar, token and
			// bonus-flag reads that follow come from it.
			objj = SimpleJson.SimpleJson.Parse (objj.GetField ("player").ToString());
		



			Debug.Log (objj.GetField ("playerName").ToString ());
			ProfileData.playerName=objj.GetField ("playerName").ToString ();
			string s= objj.GetField ("playerAvatarId").ToString ();
			ProfileData.avatarID= int.Parse(s);
			PlayerLocalData.AvtarId = ProfileData.avatarID;
			ProfileData.playerId = objj.GetField ("playerToken").ToString ();
			ProfileData.hourlyBonusCollected = bool.Parse (objj.GetField ("isHourlyBonusCollected").ToString ()); 
			ProfileData.dailyBonusCollected = bool.Parse (objj.GetField ("isDailyBonusCollected").ToString ()); 
		
			//dailyBonusValue - {"status":true,"info":"Coins are 2000 and gaurantee 0%","coins":2000,"guaranteeRate":0}

			SimpleJson.JsonObject objjdailyBonus1 = SimpleJson.SimpleJson.Parse (objj1.GetField ("dailyBonusValue").ToString ());
			ProfileData.dailyBonusAmount =  decimal.Parse (objjdailyBonus1.GetField ("coins").ToString ());
			Debug.Log(ProfileData.dailyBonusAmount);

			// hourlyBonusValue - {"status":true,"info":"Coins are 100 and gaurantee 0%","coins":100,"guaranteeRate":0} 
			SimpleJson.JsonObject objjHrBonus = SimpleJson.SimpleJson.Parse (objj1.GetField ("hourlyBonusValue").ToString ());
			ProfileData.HourlyBonusAmount = decimal.Parse (objjHrBonus.GetField ("coins").ToString ());
		
			// The event fires after the name, avatar and bonus amounts are stored, but before
			// playerRefId is set.
			TeenPattiEvents.TriggerOnUpdatePlayerName();

			ProfileData.playerRefId = objj.GetField ("playerRefForAdmin").ToString ();



		}
		else 
		{
			this.info = objj.GetField ("info").ToString ();
		}
	}

}
