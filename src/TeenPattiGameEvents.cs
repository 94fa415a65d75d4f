/*
 * Holds three global callbacks, named for card distribution, turn broadcast and chat pop-up, and
 * each OnTrigger method calls its callback only when it is set. They are public fields rather than
 * events, so any code can invoke them or replace every handler with =.
 */
using UnityEngine;
using System;
/// <summary>
/// Teen patti game events.
/// </summary>
public static class TeenPattiGameEvents 
{
    public static EventHandler CardDistribution;
    public static EventHandler TurnBroadcast;
    public static EventHandler playerChatPopUp;

    #region event triggers
    public static void OnTriggerCardDistribution()
    {
        if (CardDistribution != null)
        {
            CardDistribution();
        }
    }
    public static void OnTriggerTurnBroadcast()
    {
        if (TurnBroadcast != null)
        {
            TurnBroadcast();
        }
    }
    public static void OnTriggerPlayerChatPopUp()
    {
        if (playerChatPopUp != null)
        {
            playerChatPopUp();
        }
    }

    #endregion
}
/// <summary>
/// Message payload delivered to subscribers of TeenPattiEvents.OnChat.
/// </summary>
public class Chat
{
    public string playerName;
    public string playerToken;
    public string text;
}
