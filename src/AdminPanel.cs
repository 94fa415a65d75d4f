/*
 * Builds a form of player profile fields for a POST Request, and turns a Request's response text
 * into a UserProfile when Converter.ConverterDecode reports success through its out flag.
 */
using System;
using HTTP;
using UnityEngine;

public class AdminPanel
{
    public AdminPanel()
    {
    }

    public void sendUserProfile(string playername, string email, string playermobile, string password, string playeravatarid, Action<UserProfile> profile)
    {
        WWWForm wWWForm = new WWWForm();
        wWWForm.AddField("playerName", playername);
        wWWForm.AddField("playerEmail", email);
        wWWForm.AddField("playerMobile", playermobile);
        wWWForm.AddField("playerPassword", password);
        wWWForm.AddField("playerAvatarId", playeravatarid);
        Request req = new Request("post", "some", wWWForm);
    }

    public void UserProfileResponse(Request request)
    {
        bool flag = false;
        // A missing request or response is logged as an error and ends the method before any text
        // is read.
        if (request == null || request.response == null)
        {
            MyDebug.LogError("Request is NULL");
            return;
        }
        Converter.ConverterDecode(request.response.Text, out flag);
        // A false flag only logs a warning.
        if (flag)
        {
            UserProfile userProfile = new UserProfile(request.response.Text);
        }
        else
        {
            MyDebug.LogWarning("Could not parse 'ServerStatus' JSON response!");
            return;
        }
    }

}
