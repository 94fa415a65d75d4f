/*
 * Keeps the local player's settings and login details in static fields mirrored to Unity
 * PlayerPrefs. The static constructor loads every value once. Each setter then writes the value's
 * stored form to its key, updates the field and calls PlayerPrefs.Save, while getters read only
 * the field. The password is kept as a salted PBKDF2 hash, which IsPlayerPassword checks by
 * re-deriving it with the stored salt.
 */
using UnityEngine;
using System;
using System.Security.Cryptography;

public static class PlayerLocalData{


	static bool soundtoggle;
	static bool vibratetoggle;
	static bool sfxtoggle;
	static bool chattoggle;
	static int avatarId;
	static string playerName;
	static string playerEmail;
	static string playerPassword;
	static string playerId ;
    static int dealerId;
	static string playerMobile;
	static bool autoLogin;
	static string playerToken;
	static int playerQuitCount;

	/// <summary>
	/// Runs once, before the first access to any member. Missing keys fall back as follows: sound,
	/// vibration and SFX on; chat off; avatar 1; strings empty; dealer id and quit count 0.
	/// </summary>
	static PlayerLocalData()
	{
		// Assigning through the properties makes each of these lines write the loaded value back
		// and save again. The lines below that assign fields directly skip that step.
		Soundtoggle	=	PlayerPrefs.GetInt("SOUND", 1) > 0 ? true :false;
		Vibratetoggle =	PlayerPrefs.GetInt("VIBRATION", 1) > 0 ? true :false;
		Sfxtoggle =	PlayerPrefs.GetInt("SFXs", 1) > 0 ? true :false;
		Chattoggle =	PlayerPrefs.GetInt("CHAT", 0) > 0 ? true :false;
		AvtarId=		PlayerPrefs.GetInt("AvatarId", 1);
		PlayerName =	PlayerPrefs.GetString("PlayerName", string.Empty);
		PlayerEmail =	PlayerPrefs.GetString("EMAIL", string.Empty);
		// This goes straight to the field because the PlayerPassword setter would hash the already
		// hashed stored text.
		playerPassword =	PlayerPrefs.GetString("PASSWORD", string.Empty);
		PlayerId =		PlayerPrefs.GetString("PlayerId", string.Empty);
        dealerId =      PlayerPrefs.GetInt("DEALERID");
		playerMobile =	PlayerPrefs.GetString("MOBILENUM");
		// The stored flag is inverted: 0 means logged in and any other value means not. A missing
		// key (default 1) therefore starts as not logged in. The IsAlreadyLogIn setter writes the
		// same inverted form.
		autoLogin =		PlayerPrefs.GetInt("AUTOLOGIN", 1) > 0? false :true;
		PlayerToken=	PlayerPrefs.GetString("PLAYERTOKEN", string.Empty);
		playerQuitCount = PlayerPrefs.GetInt("PLAYERQUITCOUNT");

	}

	public static int PlayerQuitCount {
		get {
			return playerQuitCount;
		}
		set {
			PlayerPrefs.SetInt("PLAYERQUITCOUNT", value);
			playerQuitCount = value;
			PlayerPrefs.Save ();
		}
	}

    public static int AvtarId
    {
        get
        {
            return avatarId;
        }
        set
        {
			PlayerPrefs.SetInt("AvatarId", value);
            avatarId = value;
			PlayerPrefs.Save();
        }        
    }
  
    public static bool Soundtoggle
    {
        get
        {
            return soundtoggle;
        }
        set
        {                  
            if (!value)
            {
                PlayerPrefs.SetInt("SOUND", 0);
            } else
            {
                PlayerPrefs.SetInt("SOUND", 1);
            }

            soundtoggle = value;
			PlayerPrefs.Save();     
        }
    }

    public static bool Vibratetoggle
    {
        get
        {
            return vibratetoggle;
        }
        set
        {
            if (!value)
            {
                PlayerPrefs.SetInt("VIBRATION", 0);
            } else
            {
                PlayerPrefs.SetInt("VIBRATION", 1);
            }
            vibratetoggle = value;
            PlayerPrefs.Save();
        }
    }
    public static bool Sfxtoggle
    {
        get
        {
            return sfxtoggle;
        }
        set
        {
            if (!value)
            {
                PlayerPrefs.SetInt("SFXs", 0);
            } else
            {
                PlayerPrefs.SetInt("SFXs", 1);
            }
			PlayerPrefs.Save();
			sfxtoggle = value;
        }
    }

	public static bool Chattoggle
	{
		get
		{
			return chattoggle;
		}
		set
		{
			if (!value)
			{
				PlayerPrefs.SetInt("CHAT", 0);
			} else
			{
				PlayerPrefs.SetInt("CHAT", 1);
			}
			chattoggle = value;
			PlayerPrefs.Save();
		}
	}
	public static string PlayerId 
	{
		get {
			return playerId;
		}
		set {
			PlayerPrefs.SetString ("PlayerId",value);
			PlayerPrefs.Save ();
			playerId = value;
		}
	}

    public static string PlayerName
    {
        get
        {
            return playerName;
        }
        set
        {
			// value.ToString() makes a null name throw NullReferenceException before anything is
			// written. The same holds for the email, mobile, token and password setters.
			PlayerPrefs.SetString("PlayerName", value.ToString());
            playerName = value;
			PlayerPrefs.Save();
        }
    }
	public static string PlayerEmail
	{
		get
		{
			return playerEmail;
		}
		set
		{
            PlayerPrefs.SetString("EMAIL", value.ToString());
			playerEmail = value;
			PlayerPrefs.Save();
		}
	}

    public static string PlayerMobileNum {
      get
      {
         return playerMobile;
      }
      set
      {
         PlayerPrefs.SetString("MOBILENUM", value.ToString());
         playerMobile = value;
         PlayerPrefs.Save();
      }
   }

	/// <summary>
	/// Set with the password; only a salted hash of it is stored and read back, empty for none.
	/// </summary>
	public static string PlayerPassword
	{
		get
		{
			return playerPassword;
		}
		set
		{
			// A new 16-byte salt is drawn on every set, so setting the same password twice stores
			// different text. Checks must therefore go through IsPlayerPassword rather than
			// comparing stored strings.
			byte[] salt = new byte[16];
			using (RandomNumberGenerator random = RandomNumberGenerator.Create())
			{
				random.GetBytes(salt);
			}
			string hash = HashPassword(value.ToString(), salt);
			PlayerPrefs.SetString("PASSWORD", hash);
			playerPassword = hash;
			PlayerPrefs.Save();
		}
	}

	/// <summary>
	/// Whether the password is the stored one; a stored value without a salt (none yet) is
	/// compared as it is.
	/// </summary>
	public static bool IsPlayerPassword(string password)
	{
		if (playerPassword.IndexOf(':') < 0)
		{
			return password == playerPassword;
		}
		// Base64 output never contains ':', so the first split part is exactly the salt.
		// Re-deriving with that salt reproduces the stored text only for the same password.
		return HashPassword(password, Convert.FromBase64String(playerPassword.Split(':')[0])) == playerPassword;
	}

	static string HashPassword(string password, byte[] salt)
	{
		// An empty password is stored as an empty string. IsPlayerPassword then matches it by
		// plain equality, since it contains no ':'.
		if (password.Length == 0)
		{
			return string.Empty;
		}
		using (Rfc2898DeriveBytes pbkdf2 = new Rfc2898DeriveBytes(password, salt, 100000, HashAlgorithmName.SHA256))
		{
			// The stored format is base64(salt) + ':' + base64(key). A 16-byte salt gives 24
			// characters and the 32-byte key gives 44, so a stored hash is 69 characters long.
			return Convert.ToBase64String(salt) + ":" + Convert.ToBase64String(pbkdf2.GetBytes(32));
		}
	}

	public static int DealerId
	{
		get
		{
			return dealerId;
		}
		set
		{
			PlayerPrefs.SetInt("DEALERID", value);
			dealerId = value;
			PlayerPrefs.Save();
		}
	}
	
	public static bool IsAlreadyLogIn {
		get {
			return autoLogin;
		}
		set {
				if (!value)
				{
					PlayerPrefs.SetInt("AUTOLOGIN", 1);
				} else
				{
					PlayerPrefs.SetInt("AUTOLOGIN", 0);
				}
			autoLogin = value;
			PlayerPrefs.Save();
		}
	}

	public static string PlayerToken
    {
        get
        {
            return playerToken;
        }
        set
        {
			PlayerPrefs.SetString("PLAYERTOKEN", value.ToString());
            playerToken = value;
			PlayerPrefs.Save();
        }
    }
    
}
