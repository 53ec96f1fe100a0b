// Stand-in for the game's HTTP server: not the real server, only what HexakisClient and
// AreYouSureYoureSure ask of it, on 127.0.0.1 only, with its state in memory. The winner rule is this
// stand-in's own: the higher total of ranks in hand wins, a tie goes to the player who queued first,
// and a player who left loses. A player leaves by forfeit or logout, or by silence: every request about
// a running game marks its player as heard from, and a player not heard from for Silence counts as left.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Web;

namespace HexakisServer
{
    public class Account
    {
        public string Username, Password, Session = string.Empty, Token = string.Empty;
        public int MMR = 1000;
        public Game Found;
    }

    public class Game
    {
        public string Id;
        public Account[] Players;
        public List<int[]> Deck;
        public List<int[]>[] Hands = { new List<int[]>(), new List<int[]>() };
        public int Round;
        public int[] EndedIn = { -1, -1 };
        public bool[] Discarded = new bool[2], LastDiscarded = new bool[2];
        public List<int[]> Community = new List<int[]>();
        public int Left = -1;
        public DateTime[] Heard = { DateTime.UtcNow, DateTime.UtcNow };
        public Account Winner;

        public int[] Draw()
        {
            int[] card = Deck[0];
            Deck.RemoveAt(0);
            return card;
        }
    }

    public class Server
    {
        readonly Dictionary<string, Account> accounts = new Dictionary<string, Account>();
        readonly Dictionary<string, Game> games = new Dictionary<string, Game>();
        readonly List<Account> queue = new List<Account>();
        readonly Random random = new Random();
        public static TimeSpan Silence = TimeSpan.FromSeconds(10);

        public static void Main(string[] args)
        {
            int port = args.Length > 1 && args[0] == "--port" ? int.Parse(args[1]) : 4200;
            Start(port);
            Console.WriteLine("Hexakis server stand-in on http://127.0.0.1:" + port);
            Thread.Sleep(Timeout.Infinite);
        }

        public static Server Start(int port)
        {
            var server = new Server();
            var listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            new Thread(() =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext context = listener.GetContext();
                    string answer;
                    // The parameters come in a form body, as the game sends them, or in the query.
                    NameValueCollection q = HttpUtility.ParseQueryString(new StreamReader(context.Request.InputStream).ReadToEnd());
                    q.Add(context.Request.QueryString);
                    lock (server)
                    {
                        answer = JsonSerializer.Serialize(server.Handle(context.Request.Url.AbsolutePath, q.AllKeys.Where(k => k != null).ToDictionary(k => k, k => q[k])));
                    }
                    Console.WriteLine(context.Request.Url.PathAndQuery + " -> " + answer);
                    byte[] body = Encoding.UTF8.GetBytes(answer);
                    context.Response.ContentType = "application/json";
                    context.Response.OutputStream.Write(body, 0, body.Length);
                    context.Response.Close();
                }
            }) { IsBackground = true }.Start();
            return server;
        }

        static object Fail(string reason) { return new Dictionary<string, object> { ["Status"] = "failure", ["Reason"] = reason }; }
        static Dictionary<string, object> Ok(object data = null) { return new Dictionary<string, object> { ["Status"] = "success", ["Data"] = data }; }
        static object Cards(IEnumerable<int[]> cards) { return cards.Select(c => new { faction = c[0], rank = c[1] }).ToList(); }

        public object Handle(string path, Dictionary<string, string> q)
        {
            string Arg(string key) { return q.TryGetValue(key, out string v) ? v : string.Empty; }
            path = path.Replace("/WizPok/", "/").Replace("/app/", "/");
            if (path == "/account/create")
            {
                if (accounts.ContainsKey(Arg("Username"))) return Fail("duplicate");
                accounts[Arg("Username")] = new Account { Username = Arg("Username"), Password = Arg("Password") };
                return Ok();
            }
            if (path == "/account/login")
            {
                if (!accounts.TryGetValue(Arg("Username"), out Account a) || a.Password != Arg("Password")) return Fail("mismatch");
                a.Session = Guid.NewGuid().ToString("N");
                a.Token = Guid.NewGuid().ToString("N");
                return Ok(new { a.Token, a.Session, a.MMR, a.Username });
            }
            Account me = accounts.Values.FirstOrDefault(a => a.Session != string.Empty && a.Session == Arg("Session") && a.Token == Arg("Token"));
            if (me == null) return Fail("session");
            switch (path)
            {
                case "/account/info":
                    return Ok(new { me.Username, me.MMR });
                case "/account/logout":
                    me.Session = me.Token = string.Empty;
                    queue.Remove(me);
                    foreach (Game left in games.Values.Where(g => g.Winner == null && g.Players.Contains(me))) left.Left = Array.IndexOf(left.Players, me);
                    return Ok();
                case "/match/queue":
                    me.Found = null;
                    if (!queue.Contains(me)) queue.Add(me);
                    return Ok();
                case "/match/cancel":
                    queue.Remove(me);
                    return Ok();
                case "/match/search":
                    Account other = queue.FirstOrDefault(a => a != me);
                    if (me.Found == null && queue.Contains(me) && other != null)
                    {
                        Account[] players = queue.IndexOf(me) < queue.IndexOf(other) ? new[] { me, other } : new[] { other, me };
                        var created = new Game { Id = Guid.NewGuid().ToString("N"), Players = players };
                        created.Deck = Enumerable.Range(1, 5).SelectMany(f => Enumerable.Range(1, 10).Select(r => new[] { f, r })).OrderBy(c => random.Next()).ToList();
                        for (int i = 0; i < 6; i++) created.Hands[i % 2].Add(created.Draw());
                        games[created.Id] = created;
                        queue.Remove(me);
                        queue.Remove(other);
                        me.Found = other.Found = created;
                    }
                    Dictionary<string, object> search = Ok();
                    search["Found"] = me.Found != null;
                    if (me.Found != null) search["GameID"] = me.Found.Id;
                    return search;
            }
            if (!games.TryGetValue(Arg("GameId"), out Game game) || !game.Players.Contains(me)) return Fail("game");
            int p = Array.IndexOf(game.Players, me), o = 1 - p;
            if (game.Winner == null)
            {
                game.Heard[p] = DateTime.UtcNow;
                if (game.Left < 0 && game.Heard[p] - game.Heard[o] > Silence) game.Left = o;
            }
            Account opponent = game.Players[o];
            switch (path)
            {
                case "/game/gethand":
                    return Ok(new { Username = opponent.Username, OpponentMMR = opponent.MMR, Hand = Cards(game.Hands[p]) });
                case "/game/endturn":
                    if (game.Winner != null) return Fail("over");
                    if (game.EndedIn[p] == game.Round) return Fail("turn");
                    object newCard = null;
                    if (q.ContainsKey("DiscardFaction"))
                    {
                        int[] card = game.Hands[p].FirstOrDefault(c => c[0].ToString() == Arg("DiscardFaction") && c[1].ToString() == Arg("DiscardRank"));
                        if (card == null) return Fail("card");
                        game.Hands[p].Remove(card);
                        int[] drawn = game.Draw();
                        game.Hands[p].Add(drawn);
                        newCard = new { faction = drawn[0], rank = drawn[1] };
                        game.Discarded[p] = true;
                    }
                    game.EndedIn[p] = game.Round;
                    if (game.EndedIn[o] == game.Round)
                    {
                        game.Round++;
                        game.Community = new List<int[]>();
                        if (game.Round <= 3) for (int i = 0; i < 3; i++) game.Community.Add(game.Draw());
                        game.LastDiscarded = game.Discarded;
                        game.Discarded = new bool[2];
                    }
                    return Ok(Turn(game, p, newCard));
                case "/game/update":
                    return Ok(Turn(game, p, null));
                case "/game/ping":
                    Dictionary<string, object> ping = Ok();
                    ping["Disconnected"] = game.Left == o;
                    return ping;
                case "/game/endgame":
                    if (game.Round < 4 && game.Left < 0) return Fail("running");
                    Finish(game);
                    return Ok(new { Winner = game.Winner.Username, OpponentCards = Cards(game.Hands[o]) });
                case "/game/forfeit":
                    if (game.Left < 0) game.Left = p;
                    Finish(game);
                    return Ok(new { OpponentCards = Cards(game.Hands[o]) });
            }
            return Fail("unknown");
        }

        // The round the player ended is over once the round number has passed it.
        static object Turn(Game game, int p, object newCard)
        {
            bool done = game.EndedIn[p] >= 0 && game.Round > game.EndedIn[p];
            return new { NewCard = newCard, OpponentDone = done, OpponentDiscarded = done && game.LastDiscarded[1 - p], Round = game.Round, CommunityCards = Cards(game.Community) };
        }

        // Decides the game once: a player who left loses, else the higher total of ranks in hand wins.
        static void Finish(Game game)
        {
            if (game.Winner != null) return;
            int[] totals = game.Hands.Select(h => h.Sum(c => c[1])).ToArray();
            int winner = game.Left >= 0 ? 1 - game.Left : totals[1] > totals[0] ? 1 : 0;
            game.Winner = game.Players[winner];
            game.Winner.MMR += 20;
            game.Players[1 - winner].MMR -= 10;
        }
    }
}
