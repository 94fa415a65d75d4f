/*
 * Holds one seated player's table state in memory: identity, chip counts, seat, level, current
 * turn, cards, and a UI texture that a coroutine can fill from the image URL. Most members are
 * plain get/set wrappers over private fields. ResetData clears the per-round values between hands
 * but keeps identity, seat and chips. The public stateEnum field and the state property share one
 * value, so writing either changes both.
 */
using System.Collections;
using SimpleJson;
using UnityEngine;
using System.Collections.Generic;


namespace Game.PokerGame.Data
{
    public class PlayerData
    {

        private string nameValue;
        private string id;
        private long chipsAmount;
        private int seatValue;
        private string avtarID;
        private string imageUrl;
        private int xp;
        private int levelPercent;
        private int level;
        private TurnData turnData;
        private int rank;
		private UITexture tex;
        private List<string> cardList;

        public PlayerState stateEnum;
        public long winningChipsAmount;
        public long initialChipsAmount;//used in updating Ingame chips in StandUpMode..
        public bool hasMadeHisMove;
        public long betPlacedInTheRound;

        private Texture fbPic;
		public PlayerData()
		{                        
		}

        public PlayerData(string jsonString)
        {            
            JsonObject data = SimpleJson.SimpleJson.DeserializeObject<JsonObject>(jsonString);                     

        }
        /// <summary>
        /// Call this between rounds. It copies the current ChipsAmount into initialChipsAmount as
        /// the round's starting balance. It then returns the player to WAITING with no turn, move,
        /// bet or rank. Identity, seat, level, cards and texture are left as they are.
        /// </summary>
        public void ResetData()
        {
            turnData = null;            
            stateEnum = PlayerState.WAITING;
            winningChipsAmount = 0;
            initialChipsAmount = chipsAmount;
            hasMadeHisMove = false;
            betPlacedInTheRound = 0;
            Rank = 0;
        }

		public UITexture Tex {
			get {
				return tex;
			}
			set {
				tex = value;
			}
		}
        public string ImageUrl {
            get {
                return imageUrl;
            }
            set {
                imageUrl = value;
                if (ImageUrl != null && ImageUrl.Length > 0)
				{
                }
            }
        }
        public int Rank {
            get {
                return rank;
            }
            set {
                rank = value;
            }
        }
        public int LevelPercent {
            get {
                return levelPercent;
            }
            set {
                levelPercent = value;
            }
        }
        public TurnData TurnData {
            get {
                return turnData;
            }
            set {
                turnData = value;
            }
        }

        public int Xp {
            get {
                return xp;
            }
            set {
                xp = value;
            }
        }

        public int Level {
            get {
                return level;
            }
            set {
                level = value;
            }
        }
        public string AvtarID
        {
            get
            {
                return avtarID;
            }
            set 
            {
                avtarID = value;
            }
        }        
        public int seatIndex
        {
            get
            {
                return seatValue;
            }
            set
            {
                seatValue = value;
            }
        }

        public PlayerState state
        {
            get
            {
                return stateEnum;
            }
            set
            {
                stateEnum = value;
            }
        }
		
		public List<string> cards{
            get
            {
				return cardList;
            }
            set
            {
                cardList = value;
            }
		}


		public long ChipsAmount
        {
            get
            {
                return chipsAmount;
            }

            set
            {
                chipsAmount = value;
            }
        }
       
        public string name
        {
            get
            {
                return nameValue;
            }
            set
            {
                // A null name is replaced by the fixed placeholder. The getter can therefore
                // return null only before the first set.
                if (value == null)
                {
                    nameValue = "DummyName";
                }
                else
                {
                    nameValue = value;
                }
            }
        }
        
        public string Id
        {
            get
            {
                return id;
            }
            set
            {
                id = value;
            }
        }

        /// <summary>
        /// There is no setter. Within this class fbPic is assigned only by WaitAndLoadImage after a
        /// successful download with Tex present, so it is null until then.
        /// </summary>
        public Texture FBPic
        {
            get
			{
                return fbPic;
            }
        }

		/// <summary>
		/// This is a coroutine: yielding the WWW request suspends it until the download ends. On
		/// error nothing changes. On success the texture is applied only when Tex is set, and FBPic
		/// is updated in that same case; with no Tex the downloaded image is dropped.
		/// </summary>
		IEnumerator WaitAndLoadImage()
        {
            WWW www = new WWW(ImageUrl);
            yield return www;
            if (www.error != null)
            {
            }
            else
            {
                if (Tex != null)
                {
                    Tex.mainTexture = www.texture;
                    fbPic = www.texture;
                }
            }
        }
    }
}
