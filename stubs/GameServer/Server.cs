// Stands in for the game's HTTP server: answers each BaseNetWork action (POST /<action>, form fields) with
// {"status":1|0,"errno":n,"result":...} from stored state, serves offered resource zips under /res/, and takes
// test/admin hooks as public methods or under /admin/<hook>.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Web;
using LitJson;

namespace GameServer
{
    public class Server
    {
        public const int ErrBadRequest = 1, ErrNotFriend = 2, ErrAlready = 3, ErrBadCode = 4, ErrTooFew = 5, ErrNoPlayer = 179008;
        public const int ErrRequestExpired = 16, ErrProtected = 17, ErrSelf = 18, ErrChallengeSent = 19, ErrChallengeExpired = 20, ErrDistance = 21;
        /// <summary>ERRORNO.Token验证失败: a stale token (the account logged in again elsewhere).</summary>
        public const int ErrToken = 1001;

        /// <summary>A refused request: answered with status 0 and this errno.</summary>
        public class Refusal : Exception
        {
            public int Errno;
            public Refusal(int errno) : base("errno " + errno) { Errno = errno; }
        }

        public int Port { get; private set; }
        /// <summary>checkVersion answers upgrade 1 (forced) while set.</summary>
        public bool ForceUpgrade;
        public bool ContestStarted { get; private set; }
        /// <summary>Reward id (sts_config_reward; 501 = 兑换码礼包) for a won challenge.</summary>
        public int RewardId = 501;
        /// <summary>How long a plundered player is protected (errno 17); 0 = never.</summary>
        public int ProtectSeconds;
        /// <summary>Best single-run distance a player needs to challenge (errno 21).</summary>
        public int MinChallengeDistance;
        /// <summary>Age after which friend requests (errno 16) and challenges (errno 20) expire.</summary>
        public int ExpireSeconds = 3 * 86400;
        public readonly List<string> Marquee = new List<string>();

        private readonly Store store = new Store();
        private readonly Dictionary<string, int> codes = new Dictionary<string, int>();
        private readonly SortedDictionary<int, string[]> offers = new SortedDictionary<int, string[]>();
        private HttpListener listener;

        /// <summary>Port 0 picks a free port.</summary>
        public Server(int port)
        {
            if (port == 0)
            {
                TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            Port = port;
        }

        public void Start()
        {
            listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + Port + "/");
            listener.Start();
            new Thread(Loop) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            if (listener != null) listener.Close();
        }

        /// <summary>Offers the zips as the resources of resversion: clients below it get upgrade 2 with their URLs.</summary>
        public void OfferResources(int resversion, params string[] zipPaths)
        {
            lock (store) offers[resversion] = zipPaths;
        }

        /// <summary>Starts or ends the contest and tells every player (heartbeat command 2).</summary>
        public void StartContest(bool started)
        {
            lock (store)
            {
                ContestStarted = started;
                foreach (Store.Account a in store.Accounts) store.Queue(a, 2, new Store.Body { started = started });
            }
        }

        /// <summary>Queues a heartbeat command: 0 new mail, 1 friends changed, 2 contest state, 3 (other) push your data.</summary>
        public void QueueCommand(int playerId, int command)
        {
            lock (store)
            {
                Store.Account a = store.Find(playerId);
                if (a == null) throw new Refusal(ErrNoPlayer);
                store.Queue(a, command, new Store.Body { unread = store.Unread(a), started = ContestStarted });
            }
        }

        /// <summary>Moves the server's clock on: fragments come, mails and protection age.</summary>
        public void MoveClock(int seconds)
        {
            lock (store) store.Ahead += seconds;
        }

        public void AddInvitationCode(string code, int rewardId)
        {
            lock (store) codes[code] = rewardId;
        }

        /// <summary>Sends a system mail (category 0 notice, 1 gift; attachment {"reward_id":n} or {"goods":[...]}); returns its id.</summary>
        public int SendMail(int playerId, int category, string content, string attachment)
        {
            lock (store)
            {
                Store.Account a = store.Find(playerId);
                if (a == null) throw new Refusal(ErrNoPlayer);
                return store.Send(0, a, category, content, attachment).mail_id;
            }
        }

        /// <summary>The mails sent to a player, deleted ones too.</summary>
        public Store.Mail[] MailsTo(int playerId)
        {
            lock (store) return store.Mails.Where(m => m.To == playerId).ToArray();
        }

        private void Loop()
        {
            while (listener.IsListening)
            {
                HttpListenerContext ctx;
                try
                {
                    ctx = listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                ThreadPool.QueueUserWorkItem(_ => Handle(ctx));
            }
        }

        private void Handle(HttpListenerContext ctx)
        {
            try
            {
                string[] parts = ctx.Request.Url.AbsolutePath.Trim('/').Split('/');
                NameValueCollection p = Params(ctx.Request);
                byte[] bytes;
                if (parts[0] == "res" && parts.Length == 3)
                {
                    bytes = Resource(parts[1], parts[2]);
                    ctx.Response.ContentType = "application/zip";
                    if (bytes == null)
                    {
                        ctx.Response.StatusCode = 404;
                        bytes = new byte[0];
                    }
                }
                else
                {
                    string json;
                    lock (store) json = Answer(parts, p);
                    bytes = Encoding.UTF8.GetBytes(json);
                    ctx.Response.ContentType = "application/json; charset=utf-8";
                }
                ctx.Response.ContentLength64 = bytes.Length;
                ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
                ctx.Response.Close();
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e);
                ctx.Response.Abort();
            }
        }

        /// <summary>Query string and url-encoded form fields (what WWWForm posts).</summary>
        private static NameValueCollection Params(HttpListenerRequest req)
        {
            NameValueCollection p = HttpUtility.ParseQueryString(req.Url.Query);
            if (req.HasEntityBody) p.Add(HttpUtility.ParseQueryString(new StreamReader(req.InputStream, Encoding.UTF8).ReadToEnd()));
            return p;
        }

        private byte[] Resource(string version, string file)
        {
            string[] zips;
            lock (store) offers.TryGetValue(int.TryParse(version, out int v) ? v : -1, out zips);
            string path = zips == null ? null : zips.FirstOrDefault(z => Path.GetFileName(z) == file);
            return path != null && File.Exists(path) ? File.ReadAllBytes(path) : null;
        }

        private string Answer(string[] parts, NameValueCollection p)
        {
            int status = 1, errno = 0;
            object result;
            try
            {
                result = parts[0] == "admin" && parts.Length > 1 ? Admin(parts[1], p) : Act(parts[parts.Length - 1], p);
            }
            catch (Exception e)
            {
                Refusal r = e as Refusal;
                if (r == null) Console.Error.WriteLine(e);
                status = 0;
                errno = r != null ? r.Errno : ErrBadRequest;
                result = null;
            }
            return JsonMapper.ToJson(new { status, errno, result });
        }

        private static string S(NameValueCollection p, string key)
        {
            string v = p[key];
            if (string.IsNullOrEmpty(v)) throw new Refusal(ErrBadRequest);
            return v;
        }

        private static int I(NameValueCollection p, string key, int? dfv = null)
        {
            int v;
            if (int.TryParse(p[key], out v)) return v;
            if (dfv == null) throw new Refusal(ErrBadRequest);
            return dfv.Value;
        }

        private object Admin(string hook, NameValueCollection p)
        {
            switch (hook)
            {
                case "contest": StartContest(I(p, "started") != 0); break;
                case "command": QueueCommand(I(p, "player"), I(p, "command")); break;
                case "upgrade": ForceUpgrade = I(p, "force") != 0; break;
                case "resources": OfferResources(I(p, "resversion"), p.GetValues("zip") ?? new string[0]); break;
                case "clock": MoveClock(I(p, "seconds")); break;
                case "code": AddInvitationCode(S(p, "code"), I(p, "reward")); break;
                case "marquee": Marquee.Add(S(p, "text")); break;
                case "mail": return SendMail(I(p, "player"), I(p, "category"), p["content"] ?? "", p["attachment"] ?? "{}");
                case "players": return store.Accounts.Select(store.View).ToArray();
                default: throw new Refusal(ErrBadRequest);
            }
            return new { };
        }

        private object Act(string action, NameValueCollection p)
        {
            switch (action)
            {
                case "checkVersion": return CheckVersion(I(p, "resversion", 1), I(p, "softwareversion", 1));
                case "touristLogin": return Login("tourist", S(p, "uuid"), p["uuid"]);
                case "weixinLogin": return Login("weixin", S(p, "code"), p["uuid"]);
                case "marquee": return Marquee.ToArray();
            }
            Store.Account me = Auth(p);
            switch (action)
            {
                case "getPlayerData": return store.View(me);
                case "syncPlayerData": return Upload(me, S(p, "data"));
                case "heartbeat":
                    Store.Command[] commands = me.Commands.ToArray();
                    me.Commands.Clear();
                    return new { commandlist = commands };
                case "getFriendList": return FriendList(me);
                case "applyFriend": return ApplyFriend(me, Other(me, I(p, "friend_id")));
                case "sureAddFriend": return SureAddFriend(me, I(p, "mail_id"), I(p, "agree") == 1);
                case "deleteFriend":
                    Store.Account gone = Other(me, I(p, "friend_id"));
                    if (!me.Friends.Remove(gone.Id)) throw new Refusal(ErrNotFriend);
                    gone.Friends.Remove(me.Id);
                    store.Queue(gone, 1, new Store.Body());
                    return new { };
                case "give": return Gift(me, Other(me, I(p, "friend_id")), 5, I(p, "prop_id"), I(p, "num", 1));
                case "seekHelp": return Gift(me, Other(me, I(p, "friend_id")), 4, I(p, "prop_id"), 1);
                case "getMaillist":
                    int last = I(p, "last_id", 0);
                    return store.Mails.Where(m => m.To == me.Id && m.mail_status_first != 2 && m.mail_id > last).ToArray();
                case "readMail":
                    Store.Mail read = Mine(me, I(p, "mail_id"));
                    // a gift (5) first reported thanked (function 11) sends its giver a thank-you mail (7)
                    Store.Account giver = read.mail_category == 5 && read.mail_status_second != 11 && I(p, "function", 0) == 11 ? store.Find(read.mail_from) : null;
                    if (giver != null) store.Send(me.Id, giver, 7, Store.Who(me), "{}");
                    read.mail_status_first = I(p, "status");
                    read.mail_status_second = I(p, "function", read.mail_status_second);
                    return new { };
                case "deleteMail":
                    Mine(me, I(p, "mail_id")).mail_status_first = 2;
                    return new { };
                case "canChallenge":
                    CanChallenge(me, Other(me, I(p, "friend_id")));
                    return new { };
                case "challenge": return Challenge(me, Other(me, I(p, "friend_id")), I(p, "integral"));
                case "acceptChallenge": return AcceptChallenge(me, I(p, "mail_id"), I(p, "integral"));
                case "openPlunderRevenge":
                    Store.Account target = Other(me, I(p, "friend_id"));
                    if (target.ProtectedUntil > store.Now) throw new Refusal(ErrProtected);
                    me.PlunderTarget = target.Id;
                    return new object[0];
                case "getPlunderRevengeResult": return Plunder(me, Other(me, I(p, "friend_id")), I(p, "distance"), I(p, "mode"));
                case "getAllRanklist": return Ranks(me, r => r.integral, false);
                case "getWeekRanklist": return Ranks(me, r => r.sigleintefral, false);
                case "getActRanklist": return Ranks(me, r => r.contestintegral, true);
                // the server sets no prices of its own: the game's tables decide
                case "getShoplist": return new object[0];
                case "signin": return Signin(me, I(p, "flag", 1) == 0, false);
                case "signamended": return Signin(me, false, true);
                case "invitationcode": return Invitation(me, S(p, "code"));
                case "fragmentssynthetic": return Synthesise(store.View(me), I(p, "fragment_id"), I(p, "count"));
            }
            throw new Refusal(ErrBadRequest);
        }

        private object CheckVersion(int resversion, int softwareversion)
        {
            if (ForceUpgrade) return new { upgrade = 1, resource = new object[0] };
            object[] newer = offers.Where(o => o.Key > resversion).Select(o => (object)new
            {
                softwareversion,
                resversion = o.Key,
                resdata = o.Value.Select(z => "http://127.0.0.1:" + Port + "/res/" + o.Key + "/" + Path.GetFileName(z)).ToArray()
            }).ToArray();
            return new { upgrade = newer.Length > 0 ? 2 : 0, resource = newer };
        }

        private object Login(string from, string key, string uuid)
        {
            Store.Account a = store.Login(from, key, uuid);
            if (ContestStarted) store.Queue(a, 2, new Store.Body { started = true });
            return new { player_id = a.Id, token = a.Token, uuid = a.Uuid };
        }

        /// <summary>The caller: no id or token is "no such account", a wrong token is ERRORNO.Token验证失败.</summary>
        private Store.Account Auth(NameValueCollection p)
        {
            int id = I(p, "player_id", 0);
            if (id == 0 || string.IsNullOrEmpty(p["token"])) throw new Refusal(ErrNoPlayer);
            Store.Account a = store.Find(id);
            if (a == null || a.Token != p["token"]) throw new Refusal(ErrToken);
            return a;
        }

        private Store.Account Other(Store.Account me, int id)
        {
            Store.Account a = store.Find(id);
            if (a == null) throw new Refusal(ErrNoPlayer);
            if (a == me) throw new Refusal(ErrSelf);
            return a;
        }

        private Store.Mail Mine(Store.Account me, int mailId)
        {
            Store.Mail m = store.Mails.Find(x => x.mail_id == mailId && x.To == me.Id);
            if (m == null) throw new Refusal(ErrBadRequest);
            return m;
        }

        private bool Fresh(Store.Mail m)
        {
            return m.mail_status_first != 2 && store.Now - m.mail_create_at <= ExpireSeconds;
        }

        private object Upload(Store.Account me, string data)
        {
            Store.Record r;
            try
            {
                r = JsonMapper.ToObject<Store.Record>(data);
            }
            catch (Exception)
            {
                throw new Refusal(ErrBadRequest);
            }
            // the fragments are the server's: plunders and synthesis move them, not the device
            if (r != null) r.fragment = store.View(me).fragment;
            me.Data = r ?? me.Data;
            return store.View(me);
        }

        private Store.Friend[] FriendList(Store.Account me)
        {
            return me.Friends.Select(store.Find).Where(a => a != null).Append(me)
                .OrderByDescending(a => a.Data.integral).ThenBy(a => a.Id)
                .Select((a, i) => store.Row(a, i + 1)).ToArray();
        }

        private object ApplyFriend(Store.Account me, Store.Account to)
        {
            if (me.Friends.Contains(to.Id)) throw new Refusal(ErrAlready);
            if (!store.Mails.Any(m => m.mail_category == 6 && m.mail_from == me.Id && m.To == to.Id && m.mail_status_second == 0 && Fresh(m)))
            {
                store.Send(me.Id, to, 6, Store.Who(me), "{}");
            }
            return new { };
        }

        private object SureAddFriend(Store.Account me, int mailId, bool agree)
        {
            Store.Mail m = store.Mails.Find(x => x.mail_id == mailId && x.To == me.Id && x.mail_category == 6 && x.mail_status_second == 0);
            Store.Account from = m == null ? null : store.Find(m.mail_from);
            if (from == null || !Fresh(m)) throw new Refusal(ErrRequestExpired);
            m.mail_status_first = 2;
            m.mail_status_second = agree ? 12 : 13;
            if (!agree) return new object[0];
            me.Friends.Add(from.Id);
            from.Friends.Add(me.Id);
            store.Queue(me, 1, new Store.Body());
            store.Queue(from, 1, new Store.Body());
            return FriendList(me).Where(f => f.id == from.Id).ToArray();
        }

        private object Gift(Store.Account me, Store.Account to, int category, int propId, int num)
        {
            string goodsJson = JsonMapper.ToJson(new { reward_id = 0, goods = new[] { new { goods_id = propId, goods_num = num } } });
            store.Send(me.Id, to, category, Store.Who(me), goodsJson);
            return new object[0];
        }

        private void CanChallenge(Store.Account me, Store.Account to)
        {
            if (to.ProtectedUntil > store.Now) throw new Refusal(ErrProtected);
            if (store.Mails.Any(m => m.mail_category == 2 && m.mail_from == me.Id && m.To == to.Id && Fresh(m))) throw new Refusal(ErrChallengeSent);
            if (me.Data.singleDistance < MinChallengeDistance) throw new Refusal(ErrDistance);
        }

        private object Challenge(Store.Account me, Store.Account to, int integral)
        {
            CanChallenge(me, to);
            string content = JsonMapper.ToJson(new { playerid = me.Id, playername = me.Data.nickName ?? "", challenge_integral = integral });
            store.Send(me.Id, to, 2, content, "{}");
            return new object[0];
        }

        /// <summary>Settles a challenge: the higher integral wins (0 on a tie); both sides get the result mail (8), the winner's with RewardId.</summary>
        private object AcceptChallenge(Store.Account me, int mailId, int integral)
        {
            Store.Mail m = store.Mails.Find(x => x.mail_id == mailId && x.To == me.Id && x.mail_category == 2);
            Store.Account from = m == null ? null : store.Find(m.mail_from);
            if (from == null || !Fresh(m)) throw new Refusal(ErrChallengeExpired);
            m.mail_status_first = 2;
            int theirs = (int)JsonMapper.ToObject(m.mail_content)["challenge_integral"];
            int winner = integral > theirs ? me.Id : integral < theirs ? from.Id : 0;
            string content = JsonMapper.ToJson(new
            {
                playerid = from.Id,
                playername = from.Data.nickName ?? "",
                challenge_integral = theirs,
                revenge_playerid = me.Id,
                revenge_playername = me.Data.nickName ?? "",
                revenge_integral = integral,
                winner
            });
            string prize = RewardId > 0 ? JsonMapper.ToJson(new { reward_id = RewardId }) : "{}";
            store.Send(me.Id, from, 8, content, from.Id == winner ? prize : "{}");
            store.Send(from.Id, me, 8, content, me.Id == winner ? prize : "{}");
            return new { };
        }

        /// <summary>A plunder (mode 0, after openPlunderRevenge) or revenge (1) run: beating the target's best single
        /// distance takes one piece of its most-held fragment; the target gets a plunder mail (3) and protection.</summary>
        private object Plunder(Store.Account me, Store.Account target, int distance, int mode)
        {
            if (mode == 0 && me.PlunderTarget != target.Id) throw new Refusal(ErrBadRequest);
            me.PlunderTarget = 0;
            Store.Piece most = store.View(target).fragment.Where(f => f.num > 0).OrderByDescending(f => f.num).FirstOrDefault();
            if (distance <= target.Data.singleDistance || most == null) return new { goods = new object[0] };
            most.num--;
            Store.Held(store.View(me), most.id).num++;
            target.ProtectedUntil = store.Now + ProtectSeconds;
            store.Send(me.Id, target, 3, Store.Who(me), "{}");
            return new { goods = new[] { new { goods_id = most.id, goods_num = 1 } } };
        }

        /// <summary>Makes count props of a fragment from fragment_num pieces each of the stored record; too few are refused.</summary>
        private object Synthesise(Store.Record r, int id, int count)
        {
            int need = 0;
            foreach (JsonData f in store.Fragments) if ((int)f["id"] == id) need = (int)f["fragment_num"] * count;
            Store.Piece held = r.fragment.FirstOrDefault(f => f.id == id);
            if (need <= 0 || held == null || held.num < need) throw new Refusal(ErrTooFew);
            held.num -= need;
            return new { };
        }

        /// <summary>The top 20 by score; the contest list shows the contest integral as the integral.</summary>
        private object Ranks(Store.Account me, Func<Store.Record, int> score, bool contest)
        {
            List<Store.Account> all = store.Ranked(score);
            return new
            {
                currentRank = all.IndexOf(me) + 1,
                list = all.Take(20).Select((a, i) => new
                {
                    id = a.Id,
                    integral = contest ? a.Data.contestintegral : a.Data.integral,
                    level = a.Data.level,
                    nickName = a.Data.nickName ?? "",
                    rank = i + 1,
                    sigleintefral = a.Data.sigleintefral,
                    head_img = a.Data.head_img ?? ""
                }).ToArray()
            };
        }

        /// <summary>This month's sign-in days (1..28): flag 0 signs today, amend signs every missed earlier day.</summary>
        private object Signin(Store.Account me, bool today, bool amend)
        {
            DateTime now = DateTime.Now;
            string month = now.ToString("yyyyMM");
            HashSet<int> days;
            if (!me.Signins.TryGetValue(month, out days)) me.Signins[month] = days = new HashSet<int>();
            if (today && (now.Day > 28 || !days.Add(now.Day))) throw new Refusal(ErrAlready);
            if (amend && Enumerable.Range(1, Math.Min(now.Day - 1, 28)).Count(d => days.Add(d)) == 0) throw new Refusal(ErrAlready);
            Dictionary<string, int> signin = new Dictionary<string, int>();
            for (int d = 1; d <= 28; d++) signin["Day" + d] = days.Contains(d) ? 1 : 0;
            signin["SumDay"] = days.Count;
            signin["Month"] = now.Month;
            return new { awards = new object[0], signin };
        }

        /// <summary>A code from the table; each code once per player.</summary>
        private object Invitation(Store.Account me, string code)
        {
            int reward;
            if (!codes.TryGetValue(code, out reward) || reward <= 0) throw new Refusal(ErrBadCode);
            if (!me.UsedCodes.Add(code)) throw new Refusal(ErrAlready);
            return reward;
        }
    }
}
