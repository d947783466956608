// Stands in for UnityEngine.WWW: file:// (a file, or an asset bundle folder) and http:// to this machine only,
// GET or POST, on a task; done at the start of the next frame (Engine.Step waits for it).
using System;
using System.IO;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
    public sealed class WWW
    {
        static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        readonly System.Threading.Tasks.Task<Tuple<byte[], string>> task;
        readonly string folder;
        byte[] data;
        string failure;
        AssetBundle bundle;

        public WWW(string url) : this(url, null) { }

        public WWW(string url, WWWForm form)
        {
            this.url = url;
            Uri uri;
            if (url.StartsWith("file://"))
            {
                string path = Uri.UnescapeDataString(url.Substring(7));
                if (Directory.Exists(path)) folder = path;
                task = System.Threading.Tasks.Task.Run(() => folder != null ? Result(new byte[0], null)
                    : File.Exists(path) ? Result(File.ReadAllBytes(path), null) : Result(null, "Couldn't open file " + path));
            }
            else if (!Uri.TryCreate(url, UriKind.Absolute, out uri) || (uri.Scheme != "http" && uri.Scheme != "https"))
                task = System.Threading.Tasks.Task.FromResult(Result(null, "<url> malformed"));
            else if (!uri.IsLoopback)
                task = System.Threading.Tasks.Task.FromResult(Result(null, "Couldn't resolve host '" + uri.Host + "'"));
            else
                task = System.Threading.Tasks.Task.Run(() => Fetch(uri, form == null ? null : form.data));
            Engine.downloads.Add(this);
        }

        static Tuple<byte[], string> Result(byte[] data, string error) { return Tuple.Create(data, error); }

        static async System.Threading.Tasks.Task<Tuple<byte[], string>> Fetch(Uri uri, byte[] post)
        {
            try
            {
                HttpResponseMessage r;
                if (post == null) r = await http.GetAsync(uri);
                else
                {
                    ByteArrayContent body = new ByteArrayContent(post);
                    body.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
                    r = await http.PostAsync(uri, body);
                }
                byte[] bytes = await r.Content.ReadAsByteArrayAsync();
                return Result(bytes, r.IsSuccessStatusCode ? null : (int)r.StatusCode + " " + r.ReasonPhrase);
            }
            catch (Exception e)
            {
                return Result(null, e.Message);
            }
        }

        internal void Finish()
        {
            Tuple<byte[], string> r = task.Result;
            data = r.Item1;
            failure = r.Item2;
            isDone = true;
        }

        public string url { get; private set; }

        public bool isDone { get; private set; }

        /// <summary>
        /// Progress jumps from 0 to 1 when Finish runs, where Unity reports the fraction downloaded
        /// in between.
        /// </summary>
        public float progress { get { return isDone ? 1 : 0; } }

        public string error { get { return failure; } }

        public byte[] bytes { get { return data ?? new byte[0]; } }

        public string text { get { return Encoding.UTF8.GetString(bytes).TrimStart('\uFEFF'); } }

        public Texture2D texture
        {
            get { Texture2D t = new Texture2D(2, 2); t.LoadImage(bytes); return t; }
        }

        public AssetBundle assetBundle
        {
            get
            {
                if (bundle == null && isDone && folder != null) bundle = new AssetBundle(folder);
                return bundle;
            }
        }
    }
}
