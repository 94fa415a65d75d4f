/*
 * Holds one poker room's stakes, buy-in range, seat count, table id and player list behind public
 * properties. The stakes are exposed under blind names.
 */
using System.Collections.Generic;
using SimpleJson;

namespace Game.PokerGame.Data
{
    public class GameRoomData
    {
        long minStake ;
        long maxStake;
        long minBuyInValue;
        long maxBuyInValue;
        int maxPlayersValue;
        string tableID;
        /// <summary>
        /// Starts null; ResetData walks it, so allPlayers must be assigned first.
        /// </summary>
        List<PlayerData> playingPlayersData ;
        public GameRoomData()
        {

        }




        public GameRoomData(string jsonString)
            : this()
        {
            JsonObject json = SimpleJson.SimpleJson.DeserializeObject<JsonObject>(jsonString);
        }
        /// <summary>
        /// Resets each player's data in place; the list itself and the room settings are left as
        /// they are.
        /// </summary>
        public void ResetData()
        {
            foreach (PlayerData player in playingPlayersData)
            {
                player.ResetData();
            }
        }
        /// <summary>
        /// The small blind is stored in the minStake field.
        /// </summary>
        public long smallBlind
        {
            get
            {
                return minStake;
            }
            set
            {
                minStake = value;
            }
        }
        /// <summary>
        /// The big blind is stored in the maxStake field.
        /// </summary>
        public long bigBlind
        {
            get
            {
                return maxStake;
            }
            set
            {
                maxStake = value;
            }
        }
        public string TableID
        {
            get { return tableID; }
            set { tableID = value; }
        }
        public long minBuyIn
        {
            get
            {
                return minBuyInValue;
            }
            set
            {
                minBuyInValue = value;
            }
        }

        public long maxBuyIn
        {
            get
            {
                return maxBuyInValue;
            }
            set
            {
                maxBuyInValue = value;
            }
        }
        public List<PlayerData> allPlayers
        {
            get
            {
                return playingPlayersData;
            }
            set
            {
                playingPlayersData = value;
            }
        }
        /// <summary>
        /// The seat limit; its setter does not check it against the number of players in
        /// allPlayers.
        /// </summary>
        public int maxPlayers
        {
            get
            {
                return maxPlayersValue;
            }
            set
            {
                maxPlayersValue = value;
            }
        }
    }
}
