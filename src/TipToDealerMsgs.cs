/*
 * Holds eight fixed message strings, such as thanks for a tip, in a public static array.
 */
using UnityEngine;

public class TipToDealerMsgs
{

	public static string[] Messages = { "My luck is with you", "I hope you win", "I wont help you cheat", "Thanks for the tip", "Now I can buy myself something nice", "I wish you dont loose", "This is getting interesting", "Let's see what I can do" };
}
