// A plain stand-in of the game's Rails and Pomelo servers: rooms, tables, seats, cards and the
// plain comparison of Teen Patti hands.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServerStandIn
{
    public enum Move { Blind, Chaal, AllIn, Show, Pack }

    public enum Phase { Waiting, Countdown, Playing, SideShow, Settling, Over }

    public class Room
    {
        public string Id;
        public string Name;
        public long Boot;
        public long MinBuyIn;
        public long MaxBuyIn;
        public long ChaalLimit;
        public long PotLimit;
        public int BlindLimit;
        public readonly List<Table> Tables = new List<Table>();
    }

    /// <summary>One card: rank 2..14 (ace high) and suit H, S, C or D.</summary>
    public class Card
    {
        public int Rank;
        public char Suit;

        /// <summary>As Player.CardParsing reads it: one rank character (T for ten) and the suit.</summary>
        public JsonObject ToJson()
        {
            return Server.O("hands", "23456789TJQKA"[Rank - 2].ToString(), "type", Suit.ToString());
        }

        public override string ToString()
        {
            return "23456789TJQKA"[Rank - 2].ToString() + Suit;
        }
    }

    public class Seat
    {
        public string Id;
        public string Name;
        public int AvatarId;
        public int Index;
        public bool IsBot;
        public string Sid;
        public long Chips;
        public long RoundStartBuyIn;
        public long NextBuyIn;
        public bool InHand;
        public bool Packed;
        public bool AllIn;
        public bool Seen;
        public int Moves;
        public int Blinds;
        public bool OnBreak;
        public bool Disconnected;
        public DateTime GoneAt;
        public bool TriedSideShow;
        public List<Card> Cards = new List<Card>();

        public string StateText()
        {
            if (InHand)
            {
                if (Packed) return OnBreak ? "ONBREAK" : "PACKED";
                if (AllIn) return "ALLIN";
                return Seen ? "CHAAL" : "BLIND";
            }
            return OnBreak ? "ONBREAK" : "NONE";
        }

        /// <summary>Still to move in this hand.</summary>
        public bool Active { get { return InHand && !Packed && !AllIn; } }

        /// <summary>Still in this hand, all-in or not.</summary>
        public bool Contending { get { return InHand && !Packed; } }

        public JsonArray CardsJson()
        {
            return Server.A(Cards.Select(c => (JsonNode)c.ToJson()));
        }
    }

    public class Table
    {
        public const int MaxPlayers = 5;
        public readonly string Id;
        public readonly string Name;
        public readonly Room Room;
        public readonly Seat[] Seats = new Seat[MaxPlayers];
        /// <summary>Players who joined the channel (seated or watching) by token.</summary>
        public readonly HashSet<string> Watchers = new HashSet<string>();
        public Phase Phase = Phase.Waiting;
        public long Pot;
        public long LastBlind;
        public long LastChaal;
        public int Turn = -1;
        public int Dealer = -1;
        public int Rounds;
        public DateTime TurnEndsAt;
        public DateTime CountdownEndsAt;
        public Action Due;
        public DateTime DueAt;
        public int SideRequester = -1;
        public int SideResponder = -1;
        public long SideAmount;
        public int SideWinner = -1;
        public int SideLoser = -1;

        public Table(Room room, string id, string name)
        {
            Room = room;
            Id = id;
            Name = name;
            LastBlind = room.Boot;
            LastChaal = room.Boot * 2;
        }

        public void Schedule(double seconds, Action step)
        {
            DueAt = DateTime.UtcNow.AddSeconds(seconds);
            Due = step;
        }

        public IEnumerable<Seat> Seated { get { return Seats.Where(s => s != null); } }

        public int SeatedCount { get { return Seated.Count(); } }

        public Seat SeatOf(string id)
        {
            return Seated.FirstOrDefault(s => s.Id == id);
        }

        public Seat TurnSeat { get { return Turn >= 0 ? Seats[Turn] : null; } }

        public string StatusText()
        {
            if (Phase == Phase.Countdown) return "CARDTOBEDISTRIB";
            if (Phase == Phase.Playing || Phase == Phase.SideShow || Phase == Phase.Settling) return "GAMEISON";
            return "WAITING";
        }

        public bool InPlay { get { return Phase == Phase.Playing || Phase == Phase.SideShow || Phase == Phase.Settling; } }

        /// <summary>The next seat after index (going round) that passes the test; -1 when none.</summary>
        public int Next(int index, Func<Seat, bool> test)
        {
            for (int step = 1; step <= MaxPlayers; step++)
            {
                Seat s = Seats[(index + step) % MaxPlayers];
                if (s != null && test(s)) return s.Index;
            }
            return -1;
        }

        public int Previous(int index, Func<Seat, bool> test)
        {
            for (int step = 1; step < MaxPlayers; step++)
            {
                Seat s = Seats[(index - step + MaxPlayers) % MaxPlayers];
                if (s != null && test(s)) return s.Index;
            }
            return -1;
        }

        /// <summary>A side show is open to the seat when it has seen, three or more are still in the
        /// hand and the active player before it has seen too.</summary>
        public bool SideShowOpen(Seat s)
        {
            if (s == null || !s.Active || !s.Seen || Seated.Count(x => x.Contending) < 3)
            {
                return false;
            }
            int prev = Previous(s.Index, x => x.Active);
            return prev >= 0 && prev != s.Index && Seats[prev].Seen;
        }

        public JsonArray PotJson()
        {
            return new JsonArray(JsonValue.Create(Pot));
        }
    }

    /// <summary>Trail > pure sequence > sequence > colour > pair > high card, then the card values.</summary>
    public static class Hands
    {
        static readonly string[] Names = { "", "High Card", "Pair", "Colour", "Sequence", "Pure Sequence", "Trail" };

        public static int Score(List<Card> cards)
        {
            int[] v = cards.Select(c => c.Rank).OrderByDescending(r => r).ToArray();
            bool flush = cards.All(c => c.Suit == cards[0].Suit);
            if (v[0] == 14 && v[1] == 3 && v[2] == 2)
            {
                v = new[] { 3, 2, 1 };
            }
            bool run = v[0] == v[1] + 1 && v[1] == v[2] + 1;
            int kind;
            if (v[0] == v[2]) kind = 6;
            else if (run && flush) kind = 5;
            else if (run) kind = 4;
            else if (flush) kind = 3;
            else if (v[0] == v[1] || v[1] == v[2]) kind = 2;
            else kind = 1;
            if (kind == 2 && v[1] == v[2])
            {
                v = new[] { v[1], v[2], v[0] };
            }
            return (kind << 12) | (v[0] << 8) | (v[1] << 4) | v[2];
        }

        public static string Name(List<Card> cards)
        {
            return Names[Score(cards) >> 12];
        }

        public static List<Card> Deck(Random rng)
        {
            List<Card> deck = new List<Card>();
            foreach (char suit in "HSCD")
            {
                for (int rank = 2; rank <= 14; rank++)
                {
                    deck.Add(new Card { Rank = rank, Suit = suit });
                }
            }
            for (int i = deck.Count - 1; i > 0; i--)
            {
                int j = rng.Next(i + 1);
                Card tmp = deck[i];
                deck[i] = deck[j];
                deck[j] = tmp;
            }
            return deck;
        }
    }
}
