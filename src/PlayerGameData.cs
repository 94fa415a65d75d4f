/*
 * Holds one table's round state: pot amounts, boot and last bets, turn timing, limits and the id
 * of the player whose turn it is.
 */
using UnityEngine;

public class PlayerGameData
{
    public string myToken;
    public string dealerToken;
    public decimal[] potAmount;
    public decimal totalPotAmount;
    public string currentplayerId;
    public decimal minBetAllowed;
    /// <summary>
    /// While currentplayerId is non-empty, each read looks that player up in
    /// TeenPattiFactory.game.joinTable.players and stores the result in currentAmt: lastChaalAmt
    /// for CHAAL, lastBlindAmt for BLIND, and bootAmount otherwise. For example, a BLIND player
    /// with lastBlindAmt 20 reads 20. A value assigned through the setter lasts only while
    /// currentplayerId is empty. This property is separate from the minBetAllowed field.
    /// </summary>
    public decimal MinBetAllowed
    {
        get {
            if (!string.IsNullOrEmpty(currentplayerId))
            {
                Player _currentTurnPlayer = TeenPattiFactory.game.joinTable.players[currentplayerId];
                if(_currentTurnPlayer.playerState == PlayerState.CHAAL)
                {
                    currentAmt = lastChaalAmt;
                }
                else if(_currentTurnPlayer.playerState == PlayerState.BLIND)
                {
                    currentAmt = lastBlindAmt;
                }
                else
                {
                    currentAmt = bootAmount;
                }
            }
            return currentAmt;
        }
        set { currentAmt = value; }
    }

    private decimal currentAmt; 

    public string allowedTurns;
    public GameState gamestate;
    public decimal betAmount;
    public int time;
    public decimal bootAmount;
    public int timeForEachPlayer;
    public string tableName;
    public decimal lastChaalAmt;
    public decimal lastBlindAmt;
    public decimal buyInLimit;
}
