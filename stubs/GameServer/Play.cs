// A plain stand-in of the game's Rails and Pomelo servers: the table routes and the hands (deal,
// turns, computer moves, side shows, shows and game over) with their broadcasts.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServerStandIn
{
    public partial class Server
    {
        // ---- broadcasts and table views ----

        void Broadcast(Table t, string route, JsonObject body, string except = null)
        {
            foreach (string token in t.Watchers.ToArray())
            {
                Account a;
                if (token != except && accounts.TryGetValue(token, out a) && Live(a.Conn))
                {
                    Push(a.Conn, route, body);
                }
            }
        }

        int RemainingMoveTime(Table t)
        {
            Seat s = t.TurnSeat;
            if (s == null || !t.InPlay || s.IsBot)
            {
                return TurnSeconds;
            }
            return Math.Max(0, (int)Math.Ceiling((t.TurnEndsAt - DateTime.UtcNow).TotalSeconds));
        }

        JsonObject SeatJson(Table t, Seat s, string viewer)
        {
            JsonArray cards = s.Id == viewer && s.Seen ? s.CardsJson() : new JsonArray();
            return O("playerId", s.Id, "playerName", s.Name, "playerAvatarId", s.AvatarId, "playerSeatIndex", s.Index,
                "buyInAmount", s.Chips, "playerState", s.StateText(), "roundStartBuyIn", s.RoundStartBuyIn, "channelId", t.Id,
                "cards", cards, "isBot", s.IsBot);
        }

        JsonObject TableReply(Table t, Account a, string info)
        {
            Seat turn = t.InPlay ? t.TurnSeat : null;
            Seat dealer = t.Dealer >= 0 ? t.Seats[t.Dealer] : null;
            JsonObject gameData = O("playerId", a.Token, "playerMoveId", turn == null ? "" : turn.Id,
                "dealerID", dealer == null ? "" : dealer.Id, "buyInLimit", t.Room.MaxBuyIn, "potAmount", t.PotJson(),
                "channelStatus", t.StatusText());
            int toStart = t.Phase == Phase.Countdown ? Math.Max(0, (int)Math.Ceiling((t.CountdownEndsAt - DateTime.UtcNow).TotalSeconds)) : (int)Math.Ceiling(StartSeconds);
            return O("status", true, "info", info, "channelId", t.Id, "roomId", t.Room.Id, "tableName", t.Name, "gameData", gameData,
                "timeToStart", toStart, "timeForEachPlayer", TurnSeconds, "bootAmount", t.Room.Boot,
                "lastChaalAmt", t.LastChaal, "lastBlindAmt", t.LastBlind, "tableBlindLimit", t.Room.BlindLimit,
                "remainingMoveTime", RemainingMoveTime(t), "sideshowEnable", turn != null && t.SideShowOpen(turn),
                "tablePositions", A(t.Seated.Select(s => (JsonNode)SeatJson(t, s, a.Token))),
                "minBuyInAmount", t.Room.MinBuyIn, "minAllowed", t.Room.MinBuyIn, "maxAllowed", t.Room.MaxBuyIn);
        }

        JsonObject TableFail(Table t, Seat s, string info)
        {
            return O("status", false, "info", info, "channelId", t.Id, "roomId", t.Room.Id, "buyInAmount", s == null ? 0 : s.Chips);
        }

        JsonObject TableOk(Table t, Seat s, string info)
        {
            return O("status", true, "info", info, "channelId", t.Id, "playerId", s.Id, "buyInAmount", s.Chips, "potAmount", t.PotJson());
        }

        Account AccountOf(Seat s)
        {
            Account a;
            return s != null && !s.IsBot && accounts.TryGetValue(s.Id, out a) ? a : null;
        }

        void PushCoins(Account a)
        {
            if (a != null && Live(a.Conn))
            {
                Push(a.Conn, "playerCoins", O("accountBal", a.Coins, "playerId", a.Token));
            }
        }

        // ---- joining, seats and chips ----

        JsonObject JoinChannel(Account a, Table t)
        {
            Table seated = tables.FirstOrDefault(x => x != t && x.SeatOf(a.Token) != null);
            if (seated != null && tables.Count(x => x != t && x.SeatOf(a.Token) != null) >= TablesPerPlayer)
            {
                return O("status", false, "info", "You are already playing on " + seated.Name + ". Rejoin that table?",
                    "channelId", seated.Id, "roomId", seated.Room.Id);
            }
            if (t.SeatOf(a.Token) == null && a.Coins < t.Room.MinBuyIn)
            {
                return O("status", false, "info", "You need at least " + t.Room.MinBuyIn + " coins to join " + t.Room.Name + " (you have " + a.Coins + ")",
                    "channelId", t.Id, "roomId", t.Room.Id);
            }
            t.Watchers.Add(a.Token);
            a.Watching.Add(t);
            return TableReply(t, a, "You joined the channel " + t.Name);
        }

        JsonObject WaitForChannel(Account a, Table t)
        {
            t.Watchers.Add(a.Token);
            a.Watching.Add(t);
            int free = Table.MaxPlayers - t.SeatedCount;
            return O("status", true, "info", free > 0 ? t.Name + " has " + free + " free seat(s)" : "You are on the waiting list of " + t.Name,
                "channelId", t.Id, "freeSeats", free);
        }

        JsonObject Watch(Account a, Table t)
        {
            t.Watchers.Add(a.Token);
            a.Watching.Add(t);
            return O("status", true, "info", "Player watching the channel !!", "channelId", t.Id, "watchingPlayers", t.Watchers.Count);
        }

        JsonObject SitHere(Conn c, Account a, Table t, int index, long buyIn, int avatar)
        {
            if (t.SeatOf(a.Token) != null)
            {
                return TableFail(t, t.SeatOf(a.Token), "You are already seated at this table");
            }
            if (tables.Count(x => x.SeatOf(a.Token) != null) >= TablesPerPlayer)
            {
                return TableFail(t, null, "You are already seated at another table");
            }
            if (index < 0 || index >= Table.MaxPlayers || t.Seats[index] != null)
            {
                return TableFail(t, null, "Seat " + index + " is not free");
            }
            long free = a.Coins - ChipsOnTables(a);
            long chips = Math.Min(buyIn, free);
            if (chips < t.Room.Boot * 3)
            {
                return TableFail(t, null, "Insufficient coins: sitting needs " + (t.Room.Boot * 3) + " coins");
            }
            Seat s = new Seat();
            s.Id = a.Token;
            s.Name = a.Name;
            s.AvatarId = avatar > 0 ? avatar : a.AvatarId;
            s.Index = index;
            s.Chips = chips;
            s.RoundStartBuyIn = chips;
            s.Sid = "sid-" + c.Id;
            t.Seats[index] = s;
            t.Watchers.Add(a.Token);
            a.Watching.Add(t);
            JsonObject seat = SeatJson(t, s, a.Token);
            Broadcast(t, "playerSeated", seat, a.Token);
            TryStartHand(t);
            seat["status"] = true;
            seat["info"] = a.Name + " sits on seat " + index + " with " + chips + " chips";
            seat["sidPlayer"] = s.Sid;
            return seat;
        }

        JsonObject BuyIn(Account a, Table t, long amount, bool purchased)
        {
            Seat s = t.SeatOf(a.Token);
            if (s == null)
            {
                return TableFail(t, null, "You are not seated at this table");
            }
            long free = a.Coins - ChipsOnTables(a);
            if (amount <= 0 || (!purchased && amount > free))
            {
                return TableFail(t, s, "You can buy in between 1 and " + free + " chips");
            }
            if (purchased)
            {
                a.Coins += amount;
            }
            s.Chips += amount;
            Broadcast(t, "buyInPurchased", O("channelId", t.Id, "playerId", s.Id, "buyInAmount", s.Chips), a.Token);
            return TableOk(t, s, amount + " chips added to the table");
        }

        JsonObject NextGameBuyIn(Account a, Table t, long amount)
        {
            Seat s = t.SeatOf(a.Token);
            if (s == null)
            {
                return TableFail(t, null, "You are not seated at this table");
            }
            if (amount <= s.Chips || amount > a.Coins)
            {
                return TableFail(t, s, "The next game's buy-in must be above " + s.Chips + " and at most " + a.Coins);
            }
            s.NextBuyIn = amount;
            JsonObject ok = TableOk(t, s, "From the next game you play with " + amount + " chips");
            ok["nextBuyInAmount"] = amount;
            return ok;
        }

        JsonObject Tip(Account a, Table t, long amount)
        {
            Seat s = t.SeatOf(a.Token);
            if (s == null || amount <= 0 || amount > s.Chips)
            {
                return TableFail(t, s, s == null ? "You are not seated at this table" : "A tip must be between 1 and " + s.Chips);
            }
            s.Chips -= amount;
            a.Coins -= amount;
            Broadcast(t, "tipToDealer", O("channelId", t.Id, "playerId", s.Id, "playerName", s.Name, "tipAmount", amount, "buyInAmount", s.Chips));
            JsonObject ok = TableOk(t, s, "Thank you for the tip of " + amount);
            ok["tipAmount"] = amount;
            return ok;
        }

        JsonObject TakeBreak(Account a, Table t)
        {
            Seat s = t.SeatOf(a.Token);
            if (s == null)
            {
                return TableFail(t, null, "You are not seated at this table");
            }
            s.OnBreak = true;
            Broadcast(t, "resumePlayer", O("status", true, "channelId", t.Id, "playerId", s.Id, "info", s.Name + " takes a break", "playerState", "ONBREAK"));
            if (s.Contending && t.InPlay)
            {
                PackAnyTime(t, s);
            }
            JsonObject ok = TableOk(t, s, "You are on a break");
            ok["playerState"] = "ONBREAK";
            return ok;
        }

        JsonObject ResumePlay(Account a, Table t)
        {
            Seat s = t.SeatOf(a.Token);
            if (s == null)
            {
                return TableFail(t, null, "You are not seated at this table");
            }
            s.OnBreak = false;
            Broadcast(t, "resumePlayer", O("status", true, "channelId", t.Id, "playerId", s.Id, "info", s.Name + " is back", "playerState", "WAITING"));
            TryStartHand(t);
            JsonObject ok = TableOk(t, s, "You play again from the next game");
            ok["playerState"] = "WAITING";
            return ok;
        }

        JsonObject Leave(Account a, Table t, bool isStandUp, bool standupRoute)
        {
            Seat s = t.SeatOf(a.Token);
            if (s != null)
            {
                Unseat(t, s, isStandUp, standupRoute);
            }
            if (!isStandUp)
            {
                t.Watchers.Remove(a.Token);
                a.Watching.Remove(t);
            }
            PushCoins(a);
            return O("status", true, "info", isStandUp ? "Stand up Successful" : "leave Successful", "playerId", a.Token);
        }

        void Unseat(Table t, Seat s, bool isStandUp, bool standupRoute)
        {
            bool wasTurn = t.InPlay && t.Turn == s.Index;
            if ((t.Phase == Phase.SideShow || t.Phase == Phase.Settling) && (t.SideRequester == s.Index || t.SideResponder == s.Index))
            {
                ClearSideShow(t);
            }
            if (s.Contending && t.InPlay)
            {
                s.Packed = true;
            }
            t.Seats[s.Index] = null;
            string next = "";
            bool ends = false;
            if (t.InPlay)
            {
                if (t.Seated.Count(x => x.Contending) <= 1)
                {
                    ends = true;
                }
                else if (wasTurn)
                {
                    t.Turn = t.Next(s.Index, x => x.Active);
                    next = t.Turn >= 0 ? t.Seats[t.Turn].Id : "";
                }
                else if (t.TurnSeat != null)
                {
                    next = t.TurnSeat.Id;
                }
            }
            if (standupRoute)
            {
                Broadcast(t, "onStandUp", O("channelId", t.Id, "playerId", s.Id, "playerName", s.Name));
            }
            else
            {
                Broadcast(t, "playerLeftRoom", O("channelId", t.Id, "playerId", s.Id,
                    "playerDetail", O("playerId", s.Id, "playerName", s.Name, "playerSeatIndex", s.Index, "buyInAmount", s.Chips),
                    "isStandUp", isStandUp, "sideShowEnable", t.SideShowOpen(t.TurnSeat), "nextPlayerMove", next,
                    "lastBlindAmt", t.LastBlind, "lastChaalAmt", t.LastChaal), s.Id);
            }
            if (ends)
            {
                EndAfterPause(t, "ONLY_ONE_PLAYER_LEFT", null);
            }
            else if (wasTurn && t.Phase == Phase.Playing)
            {
                if (t.Turn < 0) EndAfterPause(t, "GAME_COMPLETED", null);
                else ArmTurn(t, MoveSeconds);
            }
        }

        JsonObject StartGameOnChannel(Account a, Table t)
        {
            TryStartHand(t);
            bool soon = t.Phase != Phase.Waiting || t.Due != null;
            return O("status", true, "info", soon ? "Game starts shortly" : "Waiting for players", "channelId", t.Id,
                "playerId", a.Token, "channelStatus", t.StatusText());
        }

        // ---- moves of a seated player ----

        JsonObject SeeCards(Account a, Table t)
        {
            Seat s = t.SeatOf(a.Token);
            if (s == null || !s.InHand || s.Cards.Count == 0)
            {
                return TableFail(t, s, "You have no cards in this hand");
            }
            s.Seen = true;
            Broadcast(t, "cardSeen", O("channelId", t.Id, "playerId", s.Id, "sideShowEnable", t.SideShowOpen(t.TurnSeat)));
            JsonObject ok = TableOk(t, s, "Your cards: " + Hands.Name(s.Cards));
            ok["cards"] = s.CardsJson();
            ok["sideShowEnable"] = t.Turn == s.Index && t.SideShowOpen(s);
            return ok;
        }

        JsonObject HumanMove(Account a, Table t, Move move, long amount)
        {
            Seat s = t.SeatOf(a.Token);
            if (s == null)
            {
                return TableFail(t, null, "You are not seated at this table");
            }
            if (move == Move.Pack)
            {
                if (!s.Contending || !t.InPlay)
                {
                    return TableOk(t, s, "You are not in this hand");
                }
                PackAnyTime(t, s);
                return TableOk(t, s, "You packed");
            }
            if (t.Phase != Phase.Playing || t.Turn != s.Index || !s.Active)
            {
                return TableFail(t, s, "It is not your turn");
            }
            if (move == Move.Show && t.Seated.Count(x => x.Contending) != 2)
            {
                return TableFail(t, s, "A show needs exactly two players in the hand");
            }
            Apply(t, s, move, amount);
            return TableOk(t, s, "Move accepted");
        }

        /// <summary>A pack may come out of turn: from a side show's loser, a break or a leave.</summary>
        void PackAnyTime(Table t, Seat s)
        {
            if (t.Phase == Phase.Settling && t.SideLoser == s.Index)
            {
                Settle(t);
                return;
            }
            bool sideShow = (t.Phase == Phase.SideShow || t.Phase == Phase.Settling) && (t.SideRequester == s.Index || t.SideResponder == s.Index);
            if (sideShow)
            {
                ClearSideShow(t);
            }
            int turn = t.Turn;
            Apply(t, s, Move.Pack, 0);
            if (sideShow && t.Phase == Phase.Playing && t.Turn == turn && turn != s.Index)
            {
                ArmTurn(t, MoveSeconds);
            }
        }

        JsonObject StartTimeout(Account a, Table t)
        {
            Seat s = t.SeatOf(a.Token);
            if (s == null)
            {
                return TableFail(t, null, "You are not seated at this table");
            }
            if (t.Phase == Phase.Playing && t.Turn == s.Index)
            {
                ArmTurn(t, 0);
            }
            JsonObject ok = TableOk(t, s, "Timer started");
            ok["remainingMoveTime"] = RemainingMoveTime(t);
            return ok;
        }

        JsonObject PlayerTimeout(Account a, Table t)
        {
            Seat s = t.SeatOf(a.Token);
            if (s == null)
            {
                return TableFail(t, null, "You are not seated at this table");
            }
            if (t.Phase == Phase.Playing && t.Turn == s.Index)
            {
                Apply(t, s, Move.Pack, 0);
                return TableOk(t, s, "Your time ran out, you packed");
            }
            return TableOk(t, s, "It was not your turn");
        }

        // ---- side show ----

        JsonObject SideShowRequest(Account a, Table t, long amount)
        {
            Seat s = t.SeatOf(a.Token);
            if (s == null || t.Phase != Phase.Playing || t.Turn != s.Index || !t.SideShowOpen(s))
            {
                return TableFail(t, s, "A side show is not possible now");
            }
            AskSideShow(t, s, amount);
            return TableOk(t, s, "Side show asked of " + t.Seats[t.SideResponder].Name);
        }

        JsonObject SideShowResponse(Account a, Table t, bool accepted)
        {
            Seat s = t.SeatOf(a.Token);
            if (s == null || t.Phase != Phase.SideShow)
            {
                return TableFail(t, s, "No side show is waiting for an answer");
            }
            if (t.SideResponder == s.Index || (t.SideRequester == s.Index && !accepted))
            {
                AnswerSideShow(t, accepted);
                return TableOk(t, s, accepted ? "Side show accepted" : "Side show denied");
            }
            return TableFail(t, s, "The side show is not yours to answer");
        }

        JsonObject SideShowChaal(Account a, Table t)
        {
            Seat s = t.SeatOf(a.Token);
            if (s == null)
            {
                return TableFail(t, null, "You are not seated at this table");
            }
            if (t.Phase == Phase.Settling && t.SideRequester == s.Index)
            {
                Settle(t);
                return TableOk(t, s, "Side show settled");
            }
            return TableOk(t, s, "The side show is already settled");
        }

        JsonObject SideShowParams(Table t)
        {
            Seat req = t.Seats[t.SideRequester];
            Seat resp = t.Seats[t.SideResponder];
            return O("sideShowRequesterId", req.Id, "sideShowRequesterName", req.Name, "sideShowRequesterSeatIndex", req.Index,
                "sideShowResponsedId", resp.Id, "sideShowResponsedSeatIndex", resp.Index, "amount", t.SideAmount);
        }

        JsonObject SideShowStatus(Table t, string message, bool animate, bool status)
        {
            return O("channelId", t.Id, "message", message, "requesterId", t.Seats[t.SideRequester].Id,
                "responderId", t.Seats[t.SideResponder].Id, "animate", animate, "status", status,
                "updatedPotAmount", t.PotJson(), "params", SideShowParams(t));
        }

        void AskSideShow(Table t, Seat s, long amount)
        {
            Seat resp = t.Seats[t.Previous(s.Index, x => x.Active)];
            s.TriedSideShow = true;
            t.Phase = Phase.SideShow;
            t.SideRequester = s.Index;
            t.SideResponder = resp.Index;
            t.SideAmount = Math.Max(amount, t.LastChaal);
            Broadcast(t, "sideShowAmount", O("channelId", t.Id, "playerId", s.Id, "amount", t.SideAmount));
            Broadcast(t, "sideShowStatus", SideShowStatus(t, s.Name + " asked " + resp.Name + " for a side show", true, false));
            Account ra = AccountOf(resp);
            if (resp.IsBot || ra == null || !Live(ra.Conn))
            {
                bool accept = !resp.IsBot || (Hands.Score(resp.Cards) >> 12) >= 2 || Rng.NextDouble() < 0.5;
                t.Schedule(MoveSeconds, () => AnswerSideShow(t, accept && resp.IsBot));
            }
            else
            {
                JsonObject ask = SideShowParams(t);
                ask["channelId"] = t.Id;
                Push(ra.Conn, "sideShowRequest", ask);
                t.Schedule(12, () => AnswerSideShow(t, false));
            }
        }

        void AnswerSideShow(Table t, bool accepted)
        {
            if (t.Phase != Phase.SideShow)
            {
                return;
            }
            Seat req = t.Seats[t.SideRequester];
            Seat resp = t.Seats[t.SideResponder];
            if (!accepted)
            {
                Broadcast(t, "sideShowStatus", SideShowStatus(t, resp.Name + " denied the side show", false, false));
                ClearSideShow(t);
                ArmTurn(t, MoveSeconds);
                return;
            }
            bool requesterWins = Hands.Score(req.Cards) > Hands.Score(resp.Cards);
            Seat winner = requesterWins ? req : resp;
            Seat loser = requesterWins ? resp : req;
            t.Phase = Phase.Settling;
            t.SideWinner = winner.Index;
            t.SideLoser = loser.Index;
            Broadcast(t, "sideShowStatus", SideShowStatus(t, resp.Name + " accepted the side show", false, true));
            // The cards of a side show are for its two players only.
            JsonObject result = O("status", true, "channelId", t.Id, "winnerPlayerId", winner.Id, "packPlayerId", loser.Id,
                "winnerPlayerCards", winner.CardsJson(), "packPlayerCards", loser.CardsJson(),
                "info", winner.Name + " wins the side show with " + Hands.Name(winner.Cards));
            foreach (Seat s in new[] { req, resp })
            {
                Account a = AccountOf(s);
                if (a != null && Live(a.Conn))
                {
                    Push(a.Conn, "sideShowResponse", result);
                }
            }
            t.Schedule(2.5, () => Settle(t));
        }

        void ClearSideShow(Table t)
        {
            t.Phase = Phase.Playing;
            t.SideRequester = t.SideResponder = t.SideWinner = t.SideLoser = -1;
            t.SideAmount = 0;
        }

        /// <summary>The loser of a side show packs; the requester pays the side show's stake.</summary>
        void Settle(Table t)
        {
            if (t.Phase != Phase.Settling)
            {
                return;
            }
            Seat req = t.Seats[t.SideRequester];
            Seat loser = t.Seats[t.SideLoser];
            long amount = t.SideAmount;
            ClearSideShow(t);
            t.Due = null;
            if (loser == req)
            {
                Charge(t, req, Math.Min(amount, req.Chips));
                Apply(t, req, Move.Pack, 0);
            }
            else
            {
                Apply(t, loser, Move.Pack, 0);
                if (t.Phase == Phase.Playing && t.Turn == req.Index)
                {
                    Apply(t, req, Move.Chaal, amount);
                }
            }
        }

        // ---- hands ----

        List<Seat> Players(Table t)
        {
            return t.Seated.Where(s => !s.OnBreak && !s.Disconnected && s.Chips >= t.Room.Boot).ToList();
        }

        bool CanStart(Table t)
        {
            List<Seat> ps = Players(t);
            return ps.Count >= 2 && ps.Any(s => !s.IsBot);
        }

        void TryStartHand(Table t)
        {
            if (t.Phase == Phase.Waiting && t.Due == null && CanStart(t))
            {
                t.Schedule(1, () => Deal(t));
            }
        }

        /// <summary>distributeCard: the countdown before the boots are collected.</summary>
        void Deal(Table t)
        {
            t.Phase = Phase.Waiting;
            List<string> reset = new List<string>();
            foreach (Seat s in t.Seated)
            {
                s.InHand = false;
                s.Cards.Clear();
                if (s.IsBot && s.Chips < t.Room.Boot * 3)
                {
                    s.Chips = t.Room.Boot * 500;
                    Broadcast(t, "buyInPurchased", O("channelId", t.Id, "playerId", s.Id, "buyInAmount", s.Chips));
                }
                Account a = AccountOf(s);
                if (a != null && s.NextBuyIn > s.Chips && s.NextBuyIn - s.Chips <= a.Coins - ChipsOnTables(a))
                {
                    s.Chips = s.NextBuyIn;
                    reset.Add(s.Id);
                }
                s.NextBuyIn = 0;
                s.RoundStartBuyIn = s.Chips;
            }
            Broadcast(t, "gamePlayers", O("channelId", t.Id,
                "inactivePlayers", A(t.Seated.Where(s => !s.IsBot && s.Chips < t.Room.Boot).Select(s => (JsonNode)JsonValue.Create(s.Id))),
                "sitoutPlayers", A(t.Seated.Where(s => s.OnBreak).Select(s => (JsonNode)JsonValue.Create(s.Id)))));
            if (!CanStart(t))
            {
                return;
            }
            t.Phase = Phase.Countdown;
            t.CountdownEndsAt = DateTime.UtcNow.AddSeconds(StartSeconds);
            Broadcast(t, "distributeCard", O("channelId", t.Id, "startTime", (int)Math.Ceiling(StartSeconds), "minBuyInAmount", t.Room.MinBuyIn,
                "players", A(t.Seated.Select(s => (JsonNode)O("playerId", s.Id, "buyInAmount", s.Chips, "roundStartBuyIn", s.RoundStartBuyIn,
                    "nextGameBuyInReset", reset.Contains(s.Id))))));
            t.Schedule(StartSeconds, () => Begin(t));
        }

        /// <summary>Boots, three cards each and gameStarted.</summary>
        void Begin(Table t)
        {
            List<Seat> ps = Players(t);
            if (ps.Count < 2)
            {
                t.Phase = Phase.Waiting;
                Broadcast(t, "gameOver", O("channelId", t.Id, "gameEndingType", "NONE", "winnerPlayers", new JsonArray(), "info", "Not enough players"));
                TryStartHand(t);
                return;
            }
            List<Card> deck = Hands.Deck(Rng);
            t.Pot = 0;
            foreach (Seat s in ps)
            {
                s.InHand = true;
                s.Packed = s.AllIn = s.Seen = s.TriedSideShow = false;
                s.Moves = s.Blinds = 0;
                s.Cards = deck.Take(3).ToList();
                deck.RemoveRange(0, 3);
                Charge(t, s, t.Room.Boot);
                s.AllIn = s.Chips == 0;
            }
            t.Dealer = t.Next(t.Dealer < 0 ? Table.MaxPlayers - 1 : t.Dealer, s => s.InHand);
            t.Turn = t.Next(t.Dealer, s => s.Active);
            t.LastBlind = t.Room.Boot;
            t.LastChaal = t.Room.Boot * 2;
            t.Rounds++;
            t.Phase = Phase.Playing;
            Say("table " + t.Id + " hand " + t.Rounds + ": " + string.Join(", ", ps.Select(s => s.Name + " " + string.Join(" ", s.Cards))));
            Broadcast(t, "gameStarted", O("channelId", t.Id, "playerMoveId", t.Turn >= 0 ? t.Seats[t.Turn].Id : "",
                "dealerID", t.Seats[t.Dealer].Id, "potAmount", t.PotJson(), "bootAmount", t.Room.Boot,
                "playerPosition", A(ps.Select(s => (JsonNode)JsonValue.Create(s.Id))), "lastBlindAmt", t.LastBlind,
                "lastChaalAmt", t.LastChaal, "timeForEachPlayer", TurnSeconds, "info", "New game starts.."));
            if (t.Turn < 0)
            {
                EndAfterPause(t, "GAME_COMPLETED", null);
                return;
            }
            ArmTurn(t, DealSeconds);
        }

        long Charge(Table t, Seat s, long amount)
        {
            amount = Math.Max(0, Math.Min(amount, s.Chips));
            s.Chips -= amount;
            t.Pot += amount;
            Account a = AccountOf(s);
            if (a != null)
            {
                a.Coins -= amount;
            }
            return amount;
        }

        /// <summary>Waits for the turn's player: a computer moves after a pause, a person has the turn's time.</summary>
        void ArmTurn(Table t, double delay)
        {
            Seat s = t.TurnSeat;
            if (s == null || t.Phase != Phase.Playing)
            {
                return;
            }
            t.TurnEndsAt = DateTime.UtcNow.AddSeconds(delay + TurnSeconds);
            if (s.IsBot)
            {
                t.Schedule(delay + MoveSeconds, () => BotMove(t));
            }
            else
            {
                t.Schedule(delay + TurnSeconds + 2, () => TurnTimedOut(t, s));
            }
        }

        void TurnTimedOut(Table t, Seat s)
        {
            if (t.Phase != Phase.Playing || t.TurnSeat != s)
            {
                return;
            }
            s.OnBreak = true;
            Broadcast(t, "resumePlayer", O("status", true, "channelId", t.Id, "playerId", s.Id, "info", s.Name + " ran out of time", "playerState", "ONBREAK"));
            Apply(t, s, Move.Pack, 0);
        }

        /// <summary>Applies a move, broadcasts playerTurn and passes the turn or ends the hand.</summary>
        void Apply(Table t, Seat s, Move move, long amount)
        {
            string type;
            long paid = 0;
            bool show = move == Move.Show;
            bool mover = t.Turn == s.Index;
            if (move == Move.Pack)
            {
                s.Packed = true;
                type = "PACK";
            }
            else
            {
                long bet = move == Move.AllIn ? s.Chips : Math.Max(amount, s.Seen ? t.LastChaal : t.LastBlind);
                if (bet >= s.Chips)
                {
                    paid = Charge(t, s, s.Chips);
                    s.AllIn = true;
                    type = "ALLIN";
                }
                else
                {
                    paid = Charge(t, s, bet);
                    if (s.Seen)
                    {
                        t.LastChaal = bet;
                        t.LastBlind = Math.Max(t.Room.Boot, bet / 2);
                        type = "CHAAL";
                    }
                    else
                    {
                        t.LastBlind = bet;
                        t.LastChaal = bet * 2;
                        s.Blinds++;
                        type = "BLIND";
                    }
                    if (show)
                    {
                        type = "SHOW";
                    }
                }
            }
            s.Moves++;
            int contenders = t.Seated.Count(x => x.Contending);
            string ending = null;
            if (contenders <= 1) ending = "EVERYBODY_PACKED";
            else if (show || t.Pot >= t.Room.PotLimit) ending = "GAME_COMPLETED";
            else if (mover)
            {
                int next = t.Next(s.Index, x => x.Active);
                if (next < 0 || next == s.Index) ending = "GAME_COMPLETED";
                else t.Turn = next;
            }
            if (ending != null)
            {
                t.Turn = -1;
            }
            Seat nextSeat = t.TurnSeat;
            bool showCard = !s.IsBot && type == "BLIND" && s.Blinds >= t.Room.BlindLimit;
            Broadcast(t, "playerTurn", O("channelId", t.Id, "playerId", s.Id, "playerName", s.Name, "buyInAmount", s.Chips,
                "showCard", showCard, "nextPlayerMove", nextSeat == null ? "" : nextSeat.Id, "ofAmount", paid, "moveType", type,
                "updatedPotAmount", t.PotJson(), "lastBlindAmt", t.LastBlind, "lastChaalAmt", t.LastChaal,
                "sideShowEnable", nextSeat != null && t.SideShowOpen(nextSeat)));
            if (ending != null)
            {
                EndAfterPause(t, ending, show ? s : null);
            }
            else if (mover || t.Due == null)
            {
                ArmTurn(t, 0);
            }
        }

        void EndAfterPause(Table t, string ending, Seat caller)
        {
            t.Phase = Phase.Over;
            t.Turn = -1;
            t.Schedule(Math.Min(1, MoveSeconds), () => EndHand(t, ending, caller));
        }

        /// <summary>gameOver: the best hand (or the one left) takes the pot; the next hand follows.</summary>
        void EndHand(Table t, string ending, Seat caller)
        {
            List<Seat> left = t.Seated.Where(s => s.Contending).ToList();
            if (left.Count == 1 && ending == "GAME_COMPLETED")
            {
                ending = "EVERYBODY_PACKED";
            }
            JsonArray winners = new JsonArray();
            if (left.Count > 0)
            {
                int best = left.Max(s => Hands.Score(s.Cards));
                List<Seat> top = left.Where(s => Hands.Score(s.Cards) == best).ToList();
                Seat winner = top.Count > 1 && caller != null && top.Contains(caller) ? top.First(s => s != caller) : top[0];
                bool shown = left.Count > 1;
                long won = t.Pot;
                winner.Chips += won;
                Account wa = AccountOf(winner);
                if (wa != null)
                {
                    wa.Coins += won;
                }
                string reason = shown ? Hands.Name(winner.Cards) : ending == "ONLY_ONE_PLAYER_LEFT" ? "All other players left" : "All other players packed";
                JsonArray sets = shown ? A(left.Select(s => (JsonNode)O("id", s.Id, "set", s.CardsJson()))) : new JsonArray();
                winners.Add(O("playerId", winner.Id, "playerName", winner.Name, "amount", won, "reason", reason,
                    "deductAmount", 0, "refund", false, "buyInAmount", winner.Chips, "cardSets", sets));
                Say("table " + t.Id + " hand " + t.Rounds + " won by " + winner.Name + " (" + reason + ", " + won + ")");
            }
            t.Pot = 0;
            t.Phase = Phase.Over;
            t.Turn = -1;
            Broadcast(t, "gameOver", O("channelId", t.Id, "gameEndingType", ending, "winnerPlayers", winners));
            foreach (Seat s in t.Seated)
            {
                s.InHand = false;
                PushCoins(AccountOf(s));
            }
            t.Schedule(NextHandSeconds, () =>
            {
                t.Phase = Phase.Waiting;
                TryStartHand(t);
            });
        }

        /// <summary>A computer's plain rule: see after the first move, pack a high card sometimes (always
        /// after four moves), ask a side show with a pair or better sometimes, show after three moves
        /// when two are left, else play the stake. The pot limit ends a hand that goes on.</summary>
        void BotMove(Table t)
        {
            Seat s = t.TurnSeat;
            if (s == null || !s.IsBot || t.Phase != Phase.Playing)
            {
                return;
            }
            if (!s.Seen && (s.Moves >= 1 || s.Blinds >= t.Room.BlindLimit))
            {
                s.Seen = true;
                Broadcast(t, "cardSeen", O("channelId", t.Id, "playerId", s.Id, "sideShowEnable", t.SideShowOpen(s)));
            }
            int score = Hands.Score(s.Cards);
            int kind = score >> 12;
            int contenders = t.Seated.Count(x => x.Contending);
            if (contenders == 2 && s.Moves >= 3)
            {
                Apply(t, s, Move.Show, 0);
            }
            else if (s.Seen && kind == 1 && (s.Moves >= 4 || ((score >> 8) & 15) < 12 && Rng.NextDouble() < 0.5))
            {
                Apply(t, s, Move.Pack, 0);
            }
            else if (s.Seen && !s.TriedSideShow && kind >= 2 && t.SideShowOpen(s) && Rng.NextDouble() < 0.5)
            {
                AskSideShow(t, s, t.LastChaal);
            }
            else
            {
                Apply(t, s, s.Seen ? Move.Chaal : Move.Blind, 0);
            }
        }
    }
}
