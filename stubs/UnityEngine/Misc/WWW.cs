// Stand-in for Unity's WWW and WWWForm: a request over HttpClient (file:// URLs read the file, jar:file:// ones the
// streaming assets folder), yieldable in a coroutine.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWWForm
    {
        private readonly List<KeyValuePair<string, string>> _fields = new List<KeyValuePair<string, string>>();
        private readonly List<KeyValuePair<string, byte[]>> _binary = new List<KeyValuePair<string, byte[]>>();

        public Dictionary<string, string> headers
        {
            // This is always form-urlencoded, unlike Unity, which switches to multipart/form-data
            // once binary data is added. Here binary fields go into the same urlencoded body as
            // Base64 text.
            get { return new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } }; }
        }

        public void AddField(string fieldName, string value) { _fields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }
        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
        public void AddBinaryData(string fieldName, byte[] contents) { _binary.Add(new KeyValuePair<string, byte[]>(fieldName, contents)); }
        /// <summary>
        /// File name and MIME type are ignored in this stub, while Unity sends them in the
        /// multipart section.
        /// </summary>
        public void AddBinaryData(string fieldName, byte[] contents, string fileName) { AddBinaryData(fieldName, contents); }
        public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType) { AddBinaryData(fieldName, contents); }

        public byte[] data
        {
            get
            {
                var sb = new StringBuilder();
                foreach (KeyValuePair<string, string> f in _fields)
                {
                    if (sb.Length > 0) sb.Append('&');
                    sb.Append(Uri.EscapeDataString(f.Key)).Append('=').Append(Uri.EscapeDataString(f.Value));
                }
                foreach (KeyValuePair<string, byte[]> f in _binary)
                {
                    if (sb.Length > 0) sb.Append('&');
                    sb.Append(Uri.EscapeDataString(f.Key)).Append('=').Append(Uri.EscapeDataString(Convert.ToBase64String(f.Value)));
                }
                return Encoding.UTF8.GetBytes(sb.ToString());
            }
        }
    }

    public class WWW : CustomYieldInstruction, IDisposable
    {
        private static readonly HttpClient _client = new HttpClient();
        private readonly Task _task;
        private byte[] _bytes = new byte[0];
        private string _error;
        private Dictionary<string, string> _headers = new Dictionary<string, string>();

        public WWW(string url) : this(url, (byte[])null, null) { }

        public WWW(string url, WWWForm form) : this(url, form == null ? null : form.data, form == null ? null : form.headers) { }

        public WWW(string url, byte[] postData) : this(url, postData, null) { }

        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            this.url = url;
            _task = Task.Run(() => Fetch(url, postData, headers));
        }

        public string url { get; private set; }
        public bool isDone { get { return _task.IsCompleted; } }
        /// <summary>
        /// Jumps from 0 to 1 on completion, unlike Unity, which reports fractional progress during
        /// the transfer.
        /// </summary>
        public float progress { get { return isDone ? 1f : 0f; } }
        public float uploadProgress { get { return isDone ? 1f : 0f; } }
        public int bytesDownloaded { get { return isDone ? _bytes.Length : 0; } }
        public override bool keepWaiting { get { return !isDone; } }
        public ThreadPriority threadPriority { get; set; }

        public string error
        {
            get { return isDone ? _error : null; }
        }

        public byte[] bytes { get { return isDone ? _bytes : new byte[0]; } }
        public string text { get { return isDone ? Encoding.UTF8.GetString(_bytes) : ""; } }
        public Dictionary<string, string> responseHeaders { get { return isDone ? _headers : new Dictionary<string, string>(); } }

        public Texture2D texture
        {
            get
            {
                // The bytes are not decoded, so this gives a blank 4x4 texture, unlike Unity,
                // which decodes PNG or JPG data.
                var t = new Texture2D(4, 4);
                t.LoadImage(bytes);
                return t;
            }
        }

        public AssetBundle assetBundle { get { return AssetBundle.LoadFromMemory(bytes); } }

        public static string EscapeURL(string s) { return Uri.EscapeDataString(s); }
        public static string UnEscapeURL(string s) { return Uri.UnescapeDataString(s); }

        private async Task Fetch(string url, byte[] postData, Dictionary<string, string> headers)
        {
            try
            {
                string jarFile = null;
                if (url.StartsWith("jar:file://", StringComparison.OrdinalIgnoreCase))
                {
                    // An Android package's streaming assets: read from Application.streamingAssetsPath.
                    int bang = url.IndexOf("!/assets/", StringComparison.Ordinal);
                    jarFile = bang < 0 ? url.Substring(11) : System.IO.Path.Combine(Application.streamingAssetsPath, url.Substring(bang + 9));
                }
                if (jarFile != null || url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
                {
                    string path = jarFile ?? Uri.UnescapeDataString(url.Substring(7));
                    if (File.Exists(path)) _bytes = File.ReadAllBytes(path);
                    else _error = "Couldn't open file " + path;
                    return;
                }
                HttpResponseMessage response;
                if (postData != null)
                {
                    var content = new ByteArrayContent(postData);
                    string type;
                    if (headers != null && headers.TryGetValue("Content-Type", out type))
                        content.Headers.TryAddWithoutValidation("Content-Type", type);
                    response = await _client.PostAsync(url, content).ConfigureAwait(false);
                }
                else
                {
                    response = await _client.GetAsync(url).ConfigureAwait(false);
                }
                _bytes = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                foreach (var h in response.Headers) _headers[h.Key.ToUpperInvariant()] = string.Join(",", h.Value);
                if (!response.IsSuccessStatusCode) _error = (int)response.StatusCode + " " + response.ReasonPhrase;
            }
            catch (Exception e)
            {
                _error = e.Message;
            }
        }

        /// <summary>
        /// Does nothing, unlike Unity, which aborts an unfinished request; here the fetch runs to
        /// its end.
        /// </summary>
        public void Dispose() { }
    }
}
