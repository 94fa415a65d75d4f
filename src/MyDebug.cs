/*
 * Gates logging on flags held by the MyDebug most recently set up in Awake and exposed through
 * static properties. OnEnable registers HandleLogEntry as Unity's log callback only when test mode
 * is on, and OnDisable clears it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MyDebug : MonoBehaviour
{
	static bool mStoreLog;
	public static MyDebug instance;
	public static bool IsNGUIDebug 
	{
		// Any failure reading the instance, such as no MyDebug having woken yet, makes the getter
		// report true; the setter needs an instance.
		get { try{return instance.isNGUIDebug;}catch{} return true;}
		set 
		{ 
			instance.isNGUIDebug = value;
		}
	}
	public static bool IsMailBug
	{
		get { try{return instance.isMailBug;}catch{} return true;}
		set 
		{ 
			instance.isMailBug = value;
		}
	}
	
		
	public static bool IsLocal 
	{
		get { try{return instance.isLocal;}catch{} return true;}
		set 
		{ 
			instance.isLocal = value;
		}
	}
	
	bool mToggle			= true;
	public 	bool isCheat			= true;
	public	bool isTestMode			= true;
	public	bool isMailBug			= true;
	public	bool isNGUIDebug		= true;
	public	bool isLocal			= true;

	public	List<string> logList = new List<string>();
	
	public static bool IsTestMode
	{ 
		get {try{return instance.isTestMode;}catch{}return true;} 
		set { instance.isTestMode = value; }
	}
	
	
	public static bool IsCheat
	{ 
		get {try{return instance.isCheat;}catch{}return true;} 
		set { instance.isCheat = value; }
	}
	
	static bool isDialog = true;

	void Awake()
	{ 
		instance = this; 
		mStoreLog = true;
	}
	
	void OnEnable () 
  	{ 
		// IsTestMode is true by default and also when the instance cannot be read.
		if(IsTestMode)
			Application.RegisterLogCallback(HandleLogEntry);
	 } 
	
	void HandleLogEntry( string logEntry, string stackTrace, LogType logType ) 
	{ 
		switch( logType ) 
		{
			case LogType.Warning:
				break;
			case LogType.Error:
				break;
			case LogType.Exception:
				break;
			case LogType.Assert:
				break;
			case LogType.Log:
				break;
		}
	}

	
	IEnumerator OpenException()
	{
		yield return new WaitForSeconds(5);
		
	}
	

	void OnDisable() 
	{
		Application.RegisterLogCallback(null);
	} 
	
	public static bool isReport = false;
	public static void  Log( object _obj)
	{
	}
	
	public static void  LogError(object _obj)
	{
		// Only in test mode, this marks isReport and forwards the object to Debug.Log at normal
		// log level.
		if(IsTestMode)
		{
			isReport = true;
			Debug.Log(_obj);
		}
	}
	
	public static void  LogWarning(object _obj)
	{
		// Outside test mode, warnings are dropped.
		if(IsTestMode)
			Debug.LogWarning(_obj);
	}
	
	
	
}
