// A plain stand-in of the game's Rails and Pomelo servers: players, the gate's login check, the
// connector's lobby routes (enter, bonuses, profile, rooms and tables) and the route table.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServerStandIn
{
    /// <summary>A registered player. Coins count the chips on a table too.</summary>
    public class Account
    {
        public string Token;
        public string RefId;
        public string Name;
        public int AvatarId;
        public long Coins;
        public string Email = "";
        public string Password = "";
        public bool DailyCollected;
        public bool HourlyCollected;
        public DateTime HourlyCollectedAt;
        public long PendingRedeem;
        public Conn Conn;
        /// <summary>A newer connection waiting for allowLogin from the older one.</summary>
        public Conn Waiting;
        public readonly HashSet<Table> Watching = new HashSet<Table>();
    }

    public partial class Server
    {
        public const long StartCoins = 50000;
        public const long DailyBonus = 2000;
        public const long HourlyBonus = 100;
        public const int HourlyWindow = 21600;

        readonly Dictionary<string, Account> accounts = new Dictionary<string, Account>();
        readonly List<Table> tables = new List<Table>();
        int accountCount;

        /// <summary>Players by token, for tests.</summary>
        public IReadOnlyDictionary<string, Account> Accounts { get { return accounts; } }
        public IReadOnlyList<Table> Tables { get { return tables; } }

        Account NewAccount(string name, int avatar)
        {
            Account a = new Account();
            accountCount++;
            a.Token = Guid.NewGuid().ToString();
            a.RefId = "P" + (1000 + accountCount);
            a.Name = name;
            a.AvatarId = avatar;
            a.Coins = StartCoins;
            accounts[a.Token] = a;
            return a;
        }

        void CreateRooms()
        {
            string[] names = { "Bronze", "Silver", "Gold" };
            long[] boots = { 10, 100, 1000 };
            long[] mins = { 100, 1000, 100000 };
            string[][] bots = { new[] { "Aarav", "Priya" }, new[] { "Kabir", "Meera" }, new[] { "Rohan", "Isha" } };
            for (int i = 0; i < names.Length; i++)
            {
                Room r = new Room();
                r.Id = "room-" + names[i].ToLowerInvariant();
                r.Name = names[i];
                r.Boot = boots[i];
                r.MinBuyIn = mins[i];
                r.MaxBuyIn = boots[i] * 10000;
                r.ChaalLimit = boots[i] * 16;
                r.PotLimit = boots[i] * 64;
                r.BlindLimit = 4;
                Table t = new Table(r, "channel-" + names[i].ToLowerInvariant() + "-1", names[i] + "*Table 1");
                r.Tables.Add(t);
                rooms.Add(r);
                tables.Add(t);
                for (int b = 0; b < 2; b++)
                {
                    Seat s = new Seat();
                    s.Id = "bot-" + names[i].ToLowerInvariant() + "-" + (b + 1);
                    s.Name = bots[i][b];
                    s.AvatarId = 2 + i * 2 + b;
                    s.IsBot = true;
                    s.Chips = r.Boot * 500;
                    s.Index = b == 0 ? 1 : 4;
                    s.Sid = "bot";
                    t.Seats[s.Index] = s;
                }
            }
        }

        readonly List<Room> rooms = new List<Room>();

        /// <summary>The player a request is about: its playerId (a token), else the connection's.</summary>
        Account Who(Conn c, JsonObject m)
        {
            Account a;
            string token = S(m, "playerId") ?? S(m, "playerToken");
            if (token != null && accounts.TryGetValue(token, out a))
            {
                return a;
            }
            return c.Player;
        }

        JsonObject Handle(Conn c, string route, JsonObject m)
        {
            if (route == "database.dbHandler.verifyLoginDetail") return VerifyLogin(m);
            if (route == "database.dbHandler.gameState") return O("status", true, "state", GameState, "info", "Game state is " + GameState);
            if (c.IsGate)
            {
                return Fail("The gate only answers database.dbHandler.verifyLoginDetail; connect to the connector on port " + ConnectorPort);
            }
            string name = route.StartsWith("connector.entryHandler.") ? route.Substring(23) : route;
            if (route == "database.dbHandler.standup") name = "standup";
            Account a = Who(c, m);
            if (a == null)
            {
                JsonObject unknown = Fail("Player not found, please log in again");
                unknown["code"] = "404";
                return unknown;
            }
            switch (name)
            {
                case "enter": return Enter(c, a);
                case "allowLogin": return AllowLogin(c, a, B(m, "isAllowed"));
                case "reconnect": return Reconnect(c, a);
                case "getBonusDetails": return BonusDetails(a);
                case "updateCoins": return UpdateCoins(a, L(m, "totalCoins"));
                case "updateProfile": return UpdateProfile(a, Obj(m, "updateProfile"));
                case "changeName": return ChangeName(a, S(m, "newName"), S(m, "channelId"));
                case "changeAvtarId": return ChangeAvatar(a, (int)L(m, "playerAvatarId"), S(m, "channelId"));
                case "resetPassword": return ResetPassword(a, S(m, "oldPassword"), S(m, "newPassword"));
                case "redeemAmount": return Redeem(a, L(m, "redeemAmount"));
                case "getAllExistingTables": return AllRooms();
                case "getChannelsOfRoom": return Channels(S(m, "tableReference"));
                case "chat": return Chat(c, m);
            }
            Table t = FindTable(S(m, "channelId"));
            if (t == null)
            {
                JsonObject none = Fail("Error occurred while fetching details of channel");
                none["channelId"] = S(m, "channelId");
                return none;
            }
            switch (name)
            {
                case "joinChannel": return JoinChannel(a, t);
                case "waitForChannel": return WaitForChannel(a, t);
                case "watchGameOfThisChannel": return Watch(a, t);
                case "sitHere": return SitHere(c, a, t, (int)L(m, "playerSeatIndex"), L(m, "buyInAmount"), (int)L(m, "playerAvatarId"));
                case "buyInPurchased": return BuyIn(a, t, L(m, "buyInAmount"), false);
                case "addBuyIn": return BuyIn(a, t, L(m, "buyInAmount"), true);
                case "nextGameBuyInPurchased": return NextGameBuyIn(a, t, L(m, "buyInAmount"));
                case "seeCards": return SeeCards(a, t);
                case "playBlind": return HumanMove(a, t, Move.Blind, L(m, "amount"));
                case "playChaal": return HumanMove(a, t, Move.Chaal, L(m, "amount"));
                case "playAllIn": return HumanMove(a, t, Move.AllIn, L(m, "amount"));
                case "playerShow": return HumanMove(a, t, Move.Show, L(m, "amount"));
                case "playerPack": return HumanMove(a, t, Move.Pack, 0);
                case "sideShowRequest": return SideShowRequest(a, t, L(m, "amount"));
                case "sideShowResponse": return SideShowResponse(a, t, B(m, "isAccepted"));
                case "playSideShowChaal": return SideShowChaal(a, t);
                case "startTimeout": return StartTimeout(a, t);
                case "playerTimeout": return PlayerTimeout(a, t);
                case "takeAbreak": return TakeBreak(a, t);
                case "resumePlay": return ResumePlay(a, t);
                case "tipToDealer": return Tip(a, t, L(m, "tipAmount"));
                case "leaveChannel": return Leave(a, t, B(m, "isStandUp"), false);
                case "standup": return Leave(a, t, true, true);
                case "startGameOnChannel": return StartGameOnChannel(a, t);
            }
            return Fail("Route " + route + " is not handled by the server stand-in");
        }

        // ---- gate ----

        JsonObject VerifyLogin(JsonObject m)
        {
            Account a;
            string token = S(m, "playerToken") ?? S(m, "playerId") ?? "";
            if (!accounts.TryGetValue(token, out a))
            {
                return Fail("Player not registered on server, please register again");
            }
            JsonObject player = O("playerToken", a.Token, "playerName", a.Name, "playerAvatarId", a.AvatarId,
                "playerEmail", a.Email, "isHourlyBonusCollected", a.HourlyCollected, "isDailyBonusCollected", a.DailyCollected,
                "playerRefForAdmin", a.RefId, "coins", a.Coins);
            return O("status", true, "info", "Login verified", "host", Address, "port", ConnectorPort, "coins", a.Coins,
                "hourlyBonusRemainingTime", HourlyRemaining(a), "player", player,
                "dailyBonusValue", BonusValue(DailyBonus), "hourlyBonusValue", BonusValue(HourlyBonus));
        }

        static JsonObject BonusValue(long coins)
        {
            return O("status", true, "info", "Coins are " + coins + " and gaurantee 0%", "coins", coins, "guaranteeRate", 0);
        }

        int HourlyRemaining(Account a)
        {
            if (!a.HourlyCollected)
            {
                return 0;
            }
            int left = HourlyWindow - (int)(DateTime.UtcNow - a.HourlyCollectedAt).TotalSeconds;
            return left > 0 ? left : 0;
        }

        // ---- connector: login ----

        bool Live(Conn c)
        {
            return c != null && !c.Closed && conns.Contains(c);
        }

        JsonObject Enter(Conn c, Account a)
        {
            if (Live(a.Conn) && a.Conn != c)
            {
                a.Waiting = c;
                Push(a.Conn, "multipleLogin", O("code", "5002", "msg", "Someone tried to login into your account. Do you allow?", "playerId", a.Token));
                return O("status", true, "code", "5002", "info", "You are already logged in into other device!", "playerId", a.Token);
            }
            Bind(c, a);
            return O("status", true, "code", "200", "info", "Welcome " + a.Name, "playerId", a.Token, "coins", a.Coins);
        }

        void Bind(Conn c, Account a)
        {
            if (c.Player != null && c.Player != a && c.Player.Conn == c)
            {
                c.Player.Conn = null;
            }
            c.Player = a;
            a.Conn = c;
            if (a.Waiting == c)
            {
                a.Waiting = null;
            }
            foreach (Table t in tables)
            {
                Seat s = t.SeatOf(a.Token);
                if (s != null && s.Disconnected)
                {
                    s.Disconnected = false;
                    Broadcast(t, "playerState", O("channelId", t.Id, "playerId", a.Token, "playerState", s.StateText(), "remainingMoveTime", RemainingMoveTime(t)));
                    TryStartHand(t);
                }
            }
        }

        JsonObject AllowLogin(Conn c, Account a, bool allowed)
        {
            Conn waiting = a.Waiting;
            a.Waiting = null;
            if (!Live(waiting))
            {
                return O("status", true, "info", "No other device is waiting to log in", "playerId", a.Token, "isAllowed", allowed);
            }
            if (!allowed)
            {
                Say(a.Token + " refused the login of #" + waiting.Id);
                return O("status", true, "info", "The other device was not let in", "playerId", a.Token, "isAllowed", false);
            }
            if (c.Player == a)
            {
                c.Player = null;
            }
            Bind(waiting, a);
            Say(a.Token + " let #" + waiting.Id + " in");
            return O("status", true, "info", "The other device is logged in now", "playerId", a.Token, "isAllowed", true);
        }

        JsonObject Reconnect(Conn c, Account a)
        {
            Bind(c, a);
            Table seated = tables.FirstOrDefault(t => t.SeatOf(a.Token) != null);
            return O("status", true, "code", "200", "info", "Reconnected", "playerId", a.Token, "coins", a.Coins,
                "channelId", seated == null ? "" : seated.Id);
        }

        /// <summary>A player's connection closed: the seat stays, marked disconnected, for SeatGraceSeconds.</summary>
        void PlayerGone(Account a)
        {
            foreach (Table t in tables)
            {
                Seat s = t.SeatOf(a.Token);
                if (s != null)
                {
                    s.Disconnected = true;
                    s.GoneAt = DateTime.UtcNow;
                    Broadcast(t, "disconnected", O("channelId", t.Id, "playerId", a.Token, "playerName", a.Name));
                }
            }
        }

        // ---- connector: profile and coins ----

        JsonObject BonusDetails(Account a)
        {
            JsonObject result = O("hourlyBonusRemainingTime", HourlyRemaining(a), "isDailyBonusCollected", a.DailyCollected,
                "isHourlyBonusCollected", a.HourlyCollected, "dailyBonusReward", BonusValue(DailyBonus), "hourlyBonusReward", BonusValue(HourlyBonus));
            return O("status", true, "info", "Bonus details", "playerId", a.Token, "result", result);
        }

        JsonObject UpdateCoins(Account a, long amount)
        {
            if (amount <= 0)
            {
                return Fail("The amount to add must be above zero");
            }
            a.Coins += amount;
            return O("status", true, "info", amount + " coins added", "playerId", a.Token, "totalCoins", a.Coins, "addedCoins", amount);
        }

        JsonObject UpdateProfile(Account a, JsonObject changes)
        {
            if (changes == null)
            {
                return Fail("updateProfile is missing");
            }
            List<string> done = new List<string>();
            foreach (KeyValuePair<string, JsonNode> kv in changes)
            {
                string value = S(changes, kv.Key);
                switch (kv.Key)
                {
                    case "playerName":
                        if (string.IsNullOrWhiteSpace(value)) return Fail("The name is empty");
                        a.Name = value.Trim();
                        break;
                    case "playerEmail": a.Email = value ?? ""; break;
                    case "playerAvatarId": a.AvatarId = (int)L(changes, kv.Key); break;
                    case "isDailyBonusCollected": a.DailyCollected = B(changes, kv.Key); break;
                    case "isHourlyBonusCollected":
                        a.HourlyCollected = B(changes, kv.Key);
                        a.HourlyCollectedAt = DateTime.UtcNow;
                        break;
                    default:
                        return Fail("Unknown profile field " + kv.Key);
                }
                done.Add(kv.Key);
            }
            return O("status", true, "info", "Profile updated: " + string.Join(", ", done), "playerId", a.Token,
                "playerName", a.Name, "playerAvatarId", a.AvatarId, "isDailyBonusCollected", a.DailyCollected,
                "isHourlyBonusCollected", a.HourlyCollected, "hourlyBonusRemainingTime", HourlyRemaining(a));
        }

        JsonObject ChangeName(Account a, string name, string channelId)
        {
            if (string.IsNullOrWhiteSpace(name))
            {
                return Fail("The name is empty");
            }
            a.Name = name.Trim();
            foreach (Table t in tables)
            {
                Seat s = t.SeatOf(a.Token);
                if (s != null)
                {
                    s.Name = a.Name;
                    Broadcast(t, "changeName", O("status", true, "channelId", t.Id, "playerId", a.Token, "playerName", a.Name));
                }
            }
            return O("status", true, "info", "Name changed to " + a.Name, "playerId", a.Token, "playerName", a.Name, "channelId", channelId);
        }

        JsonObject ChangeAvatar(Account a, int avatar, string channelId)
        {
            if (avatar <= 0)
            {
                return Fail("No such avatar");
            }
            a.AvatarId = avatar;
            foreach (Table t in tables)
            {
                Seat s = t.SeatOf(a.Token);
                if (s != null)
                {
                    s.AvatarId = avatar;
                    Broadcast(t, "changedAvtar", O("status", true, "channelId", t.Id, "playerId", a.Token, "playerAvatarId", avatar));
                }
            }
            return O("status", true, "info", "Avatar changed", "playerId", a.Token, "playerAvatarId", avatar, "channelId", channelId);
        }

        JsonObject ResetPassword(Account a, string current, string password)
        {
            if (current != a.Password)
            {
                return O("status", false, "info", "Current Password is incorrect", "playerId", a.Token);
            }
            if (password == null || password.Length < 4)
            {
                return O("status", false, "info", "The password needs at least 4 characters", "playerId", a.Token);
            }
            a.Password = password;
            return O("status", true, "info", "Password changed, please log in again", "playerId", a.Token);
        }

        JsonObject Redeem(Account a, long amount)
        {
            if (a.PendingRedeem > 0)
            {
                return Fail("You already have withdrawal request !!");
            }
            long free = a.Coins - ChipsOnTables(a);
            if (amount <= 0 || amount > free)
            {
                return Fail("You can redeem between 1 and " + free + " coins");
            }
            a.Coins -= amount;
            a.PendingRedeem = amount;
            if (Live(a.Conn))
            {
                Push(a.Conn, "playerCoins", O("accountBal", a.Coins, "playerId", a.Token));
            }
            return O("status", true, "info", "Redeem request of " + amount + " coins sent", "playerId", a.Token, "redeemAmount", amount, "coins", a.Coins);
        }

        long ChipsOnTables(Account a)
        {
            long sum = 0;
            foreach (Table t in tables)
            {
                Seat s = t.SeatOf(a.Token);
                if (s != null) sum += s.Chips;
            }
            return sum;
        }

        // ---- connector: rooms and tables ----

        JsonObject AllRooms()
        {
            JsonArray list = new JsonArray();
            foreach (Room r in rooms)
            {
                list.Add(O("_id", r.Id, "roomName", r.Name, "bootAmount", r.Boot, "minAllowed", r.MinBuyIn, "maxAllowed", r.MaxBuyIn,
                    "maxPlayer", Table.MaxPlayers, "chaalLimit", r.ChaalLimit, "potLimit", r.PotLimit, "blindLimit", r.BlindLimit,
                    "tableInstance", r.Tables.Count, "playingPlayers", r.Tables.Sum(t => t.SeatedCount)));
            }
            return O("status", true, "info", "Successful get RoomDetails", "rooms", list);
        }

        JsonObject Channels(string roomId)
        {
            Room r = rooms.FirstOrDefault(x => x.Id == roomId);
            if (r == null)
            {
                return Fail("Error occurred while fetching details of table/channel");
            }
            JsonArray list = new JsonArray();
            foreach (Table t in r.Tables)
            {
                list.Add(O("_id", t.Id, "roomTypeRef", r.Id, "tableName", t.Name, "bootAmount", r.Boot, "minAllowed", r.MinBuyIn,
                    "maxAllowed", r.MaxBuyIn, "maxPlayer", Table.MaxPlayers, "chaalLimit", r.ChaalLimit, "potLimit", r.PotLimit,
                    "blindLimit", r.BlindLimit, "watchingPlayers", t.Watchers.Count, "playingPlayers", t.SeatedCount,
                    "isTableFull", t.SeatedCount >= Table.MaxPlayers, "tableStatus", t.StatusText(),
                    "numberOfRoundsPlayed", t.Rounds, "gapBWRounds", (int)Math.Ceiling(NextHandSeconds)));
            }
            return O("status", true, "info", "Channels of room " + r.Name, "roomId", r.Id, "channels", list);
        }

        Table FindTable(string id)
        {
            return id == null ? null : tables.FirstOrDefault(t => t.Id == id);
        }

        JsonObject Chat(Conn c, JsonObject m)
        {
            string from = S(m, "from");
            Account a = c.Player;
            Account named;
            if (from != null && accounts.TryGetValue(from, out named))
            {
                a = named;
            }
            else if (from != null)
            {
                a = accounts.Values.FirstOrDefault(x => x.Name == from) ?? a;
            }
            Table t = FindTable(S(m, "forChannel") ?? S(m, "channelId"));
            string text = S(m, "content") ?? "";
            if (t == null || a == null)
            {
                return Fail("Chat needs a known player and channel");
            }
            if (text.Trim().Length == 0)
            {
                return Fail("The message is empty");
            }
            Broadcast(t, "onChat", O("channelId", t.Id, "playerId", a.Token, "playerName", a.Name, "msg", text,
                "isPrivate", B(m, "isPrivate"), "target", S(m, "target") ?? ""));
            return O("status", true, "info", "Message sent", "channelId", t.Id, "playerId", a.Token);
        }
    }
}
