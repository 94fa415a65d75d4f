using UnityEngine;

public class MultipleLoginData
{

	/*{
  "status": false,
  "info": "Your account is already being played on some different device. Please check.",
  "code": "ALREADYLOGGIN"
}*/

	public string code;
	public string info;
	public bool status;

	/// <summary>
	/// The "code" field is read unconditionally, so a reply that lacks it throws.
	/// </summary>
	public MultipleLoginData(string response)
	{
		SimpleJson.JsonObject objj = SimpleJson.SimpleJson.Parse (response);
		this.status =bool.Parse (objj.GetField ("status").ToString ());

		this.code = objj.GetField ("code").ToString ();
		this.info = objj.GetField ("info").ToString ();
	}
}
