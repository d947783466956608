// Stands in for the game server's storage: accounts, uploaded player records, mails and queued heartbeat commands, in memory,
// and the server's clock, by which each player's fragments come as the game's fragment table says.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LitJson;

namespace GameServer
{
    public class Store
    {
        /// <summary>The player record as the game uploads and downloads it (rqback_getPlayerData_result); defaults are the game's.</summary>
        public class Record
        {
            public int currentCheckPoint = 1;
            public int id;
            public string nickName = "";
            public int integral, sigleintefral;
            public int coin = 2000, diamond = 200, energy = 25;
            public string havedCheckPoints = "";
            public int hp = 50, level = 1;
            public double coinAddition, integralAddition;
            public int distance, singleDistance;
            public string head_img = "";
            public int decoration = 107001, equipment, isNew;
            public string useprops = "";
            public Prop[] props = { new Prop { id = 107001, num = 1 } };
            public Piece[] fragment = new Piece[0];
            public int rank = 1, contestintegral;
        }

        public class Prop
        {
            public int id, num;
            public string endtime;
        }

        public class Piece
        {
            public int id, num;
        }

        /// <summary>A friend list row (rqback_FriendList_result); firend_id is the row's place by integral.</summary>
        public class Friend
        {
            public int firend_id;
            public string firend_from;
            public int id;
            public string nickName;
            public int integral, level, distance, singleDistance, sigleintefral;
            public string head_img;
        }

        /// <summary>A mail row (rqback_maillist_result); To is the receiver and is not sent.</summary>
        public class Mail
        {
            public int mail_id, mail_category;
            public string mail_title = "", mail_content = "{}";
            public int mail_from;
            public string mail_to;
            public int mail_create_at;
            public string mail_attachment = "{}";
            public int mail_status_first, mail_status_second;
            internal int To;
        }

        public class Command
        {
            public int command;
            public Body body;
            public int expire, create_at;
        }

        public class Body
        {
            public int unread;
            public bool started;
        }

        public class Account
        {
            public int Id;
            public string Key, From, Uuid, Token;
            public Record Data = new Record();
            public HashSet<int> Friends = new HashSet<int>();
            public List<Command> Commands = new List<Command>();
            public Dictionary<string, HashSet<int>> Signins = new Dictionary<string, HashSet<int>>();
            public HashSet<string> UsedCodes = new HashSet<string>();
            public long ProtectedUntil;
            public int PlunderTarget;
            /// <summary>When the account began and when its fragments were last made, on the server's clock.</summary>
            public int Born, Produced;
        }

        public readonly List<Account> Accounts = new List<Account>();
        public readonly List<Mail> Mails = new List<Mail>();
        /// <summary>The game's fragment table (sts_config_fragment), from the nearest Assets/ up from this program.</summary>
        public readonly JsonData Fragments = FragmentTable();
        /// <summary>Seconds the server's clock is moved on (admin hook clock).</summary>
        public int Ahead;
        private int nextPlayer = 10001, nextMail = 1;

        public int Now { get { return (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds() + Ahead; } }

        private static JsonData FragmentTable()
        {
            DirectoryInfo d = new DirectoryInfo(AppContext.BaseDirectory);
            while (d.Parent != null && !Directory.Exists(Path.Combine(d.FullName, "Assets"))) d = d.Parent;
            return JsonMapper.ToObject(File.ReadAllText(Path.Combine(d.FullName, "Assets", "StreamingAssets", "system_configfile.assetbundle", "sts_config_fragment.txt")));
        }

        /// <summary>Finds or makes the account of a login (from "tourist" with a device id, "weixin" with a code) and gives it a new token.</summary>
        public Account Login(string from, string key, string uuid)
        {
            Account a = Accounts.Find(x => x.Key == from + ":" + key);
            if (a == null)
            {
                a = new Account { Id = nextPlayer++, Key = from + ":" + key, From = from, Uuid = uuid ?? "", Born = Now, Produced = Now };
                Accounts.Add(a);
            }
            a.Token = Guid.NewGuid().ToString("N");
            return a;
        }

        public Account Find(int id)
        {
            return Accounts.Find(x => x.Id == id);
        }

        public List<Account> Ranked(Func<Record, int> score)
        {
            return Accounts.OrderByDescending(a => score(a.Data)).ThenBy(a => a.Id).ToList();
        }

        /// <summary>The stored record with the fragments made up to now, the server's own id and total rank, strings never null.</summary>
        public Record View(Account a)
        {
            Produce(a);
            Record r = a.Data;
            r.id = a.Id;
            r.rank = Ranked(x => x.integral).IndexOf(a) + 1;
            r.nickName = r.nickName ?? "";
            r.havedCheckPoints = r.havedCheckPoints ?? "";
            r.head_img = r.head_img ?? "";
            r.useprops = r.useprops ?? "";
            r.fragment = r.fragment ?? new Piece[0];
            return r;
        }

        /// <summary>Each fragment's output_num every output_time seconds since the account began, while fewer than hold_max_num are held.</summary>
        private void Produce(Account a)
        {
            int now = Now;
            foreach (JsonData f in Fragments)
            {
                int every = (int)f["Output"]["output_time"];
                int made = ((now - a.Born) / every - (a.Produced - a.Born) / every) * (int)f["Output"]["output_num"];
                if (made <= 0) continue;
                Piece p = Held(a.Data, (int)f["id"]);
                p.num = Math.Max(p.num, Math.Min(p.num + made, (int)f["hold_max_num"]));
            }
            a.Produced = now;
        }

        /// <summary>The record's pieces of a fragment, added (none held) if missing.</summary>
        public static Piece Held(Record r, int id)
        {
            Piece p = (r.fragment ?? new Piece[0]).FirstOrDefault(f => f.id == id);
            if (p == null) r.fragment = (r.fragment ?? new Piece[0]).Append(p = new Piece { id = id }).ToArray();
            return p;
        }

        public Friend Row(Account a, int place)
        {
            Record r = View(a);
            return new Friend { firend_id = place, firend_from = a.From, id = a.Id, nickName = r.nickName, integral = r.integral, level = r.level, distance = r.distance, singleDistance = r.singleDistance, sigleintefral = r.sigleintefral, head_img = r.head_img };
        }

        /// <summary>Queues a heartbeat command, replacing an undelivered one of the same kind.</summary>
        public void Queue(Account a, int command, Body body)
        {
            a.Commands.RemoveAll(c => c.command == command);
            a.Commands.Add(new Command { command = command, body = body, create_at = Now, expire = Now + 86400 });
        }

        public int Unread(Account a)
        {
            return Mails.Count(m => m.To == a.Id && m.mail_status_first == 0);
        }

        /// <summary>Delivers a mail and tells the receiver at its next heartbeat (command 0).</summary>
        public Mail Send(int from, Account to, int category, string content, string attachment)
        {
            Mail m = new Mail { mail_id = nextMail++, mail_category = category, mail_content = content, mail_from = from, mail_to = to.Id.ToString(), mail_create_at = Now, mail_attachment = attachment, To = to.Id };
            Mails.Add(m);
            Queue(to, 0, new Body { unread = Unread(to) });
            return m;
        }

        /// <summary>The mail content naming a player (mail types 2 to 6).</summary>
        public static string Who(Account a)
        {
            return JsonMapper.ToJson(new { playerid = a.Id, playername = a.Data.nickName ?? "" });
        }
    }
}
