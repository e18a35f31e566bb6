// Stand-in for the engine's web access: WWW, WWWForm and UnityEngine.Networking.UnityWebRequest with its
// download/upload handlers. Transfers are real (HttpClient for http/https, the file system for file://)
// and run off the main thread; they are seen as done on the frame loop, at the start of the frame after
// they finish, as in the engine.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    internal sealed class WebTransfer
    {
        public string Url;
        public string Method = "GET";
        public byte[] Body;
        public string ContentType;
        public readonly Dictionary<string, string> Headers = new Dictionary<string, string>();
        public int TimeoutSeconds;
        public Action Completed;                 // called on the main thread

        public long Code;
        public byte[] Data;
        public string Error;
        internal volatile bool Finished;
        internal readonly CancellationTokenSource Cancel = new CancellationTokenSource();
    }

    internal static class WebOperations
    {
        static readonly HttpClient s_Client = new HttpClient { Timeout = Timeout.InfiniteTimeSpan };
        static readonly object s_Lock = new object();
        static List<WebTransfer> s_Pending = new List<WebTransfer>();
        static readonly AutoResetEvent s_AnyFinished = new AutoResetEvent(false);

        internal static void Start(WebTransfer t)
        {
            lock (s_Lock) s_Pending.Add(t);
            Task.Run(() => Run(t));
        }

        static async Task Run(WebTransfer t)
        {
            try
            {
                string path = LocalPath(t.Url);
                if (path != null)
                {
                    if (File.Exists(path)) { t.Data = File.ReadAllBytes(path); t.Code = 0; }
                    else t.Error = "Couldn't open file " + path;
                    return;
                }
                if (t.TimeoutSeconds > 0) t.Cancel.CancelAfter(TimeSpan.FromSeconds(t.TimeoutSeconds));
                using (HttpRequestMessage req = new HttpRequestMessage(new HttpMethod(t.Method), t.Url))
                {
                    if (t.Body != null)
                    {
                        req.Content = new ByteArrayContent(t.Body);
                        req.Content.Headers.TryAddWithoutValidation("Content-Type", t.ContentType ?? "application/x-www-form-urlencoded");
                    }
                    foreach (KeyValuePair<string, string> h in t.Headers)
                        if (!req.Headers.TryAddWithoutValidation(h.Key, h.Value) && req.Content != null)
                        {
                            req.Content.Headers.Remove(h.Key);
                            req.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
                        }
                    using (HttpResponseMessage resp = await s_Client.SendAsync(req, t.Cancel.Token).ConfigureAwait(false))
                    {
                        t.Code = (long)resp.StatusCode;
                        t.Data = await resp.Content.ReadAsByteArrayAsync(t.Cancel.Token).ConfigureAwait(false);
                        if (t.Code >= 400) t.Error = t.Code + " " + resp.ReasonPhrase;
                    }
                }
            }
            catch (OperationCanceledException)
            {
                t.Error = "Request timeout";
            }
            catch (Exception e)
            {
                t.Error = e is HttpRequestException ? "Cannot connect to destination host" : e.Message;
            }
            finally
            {
                t.Finished = true;
                s_AnyFinished.Set();
            }
        }

        // The local path of a file:// URL (or of a plain path), else null.
        static string LocalPath(string url)
        {
            if (url.StartsWith("file:", StringComparison.OrdinalIgnoreCase))
            {
                string path = Uri.UnescapeDataString(url.Substring(5));
                while (path.StartsWith("//", StringComparison.Ordinal)) path = path.Substring(1);
                return path;
            }
            return url.Contains("://") ? null : url;
        }

        // Unpaced frames take no real time, so before such a frame that has transfers under way, wait a
        // little (at most 20 ms) for one to finish: game time does not run away from the network.
        internal static void WaitBriefly()
        {
            lock (s_Lock)
            {
                if (s_Pending.Count == 0) return;
                foreach (WebTransfer t in s_Pending)
                    if (t.Finished) return;
            }
            s_AnyFinished.WaitOne(20);
        }

        // At the start of a frame: transfers that have finished are completed on the main thread.
        internal static void Poll()
        {
            List<WebTransfer> done = null;
            lock (s_Lock)
            {
                for (int i = s_Pending.Count - 1; i >= 0; i--)
                {
                    if (!s_Pending[i].Finished) continue;
                    if (done == null) done = new List<WebTransfer>();
                    done.Insert(0, s_Pending[i]);
                    s_Pending.RemoveAt(i);
                }
            }
            if (done == null) return;
            foreach (WebTransfer t in done)
            {
                try { t.Completed?.Invoke(); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }

        internal static void Abort(WebTransfer t)
        {
            t.Cancel.Cancel();
        }

        internal static void Reset()
        {
            lock (s_Lock)
            {
                foreach (WebTransfer t in s_Pending) t.Cancel.Cancel();
                s_Pending = new List<WebTransfer>();
            }
        }
    }

    public class UnityWebRequest : IDisposable
    {
        public const string kHttpVerbGET = "GET";
        public const string kHttpVerbPOST = "POST";

        readonly Dictionary<string, string> m_Headers = new Dictionary<string, string>();
        WebTransfer m_Transfer;
        bool m_Done;

        public UnityWebRequest() { }
        public UnityWebRequest(string url) { this.url = url; }
        public UnityWebRequest(string url, string method) { this.url = url; this.method = method; }

        public UnityWebRequest(string url, string method, DownloadHandler downloadHandler, UploadHandler uploadHandler)
        {
            this.url = url;
            this.method = method;
            this.downloadHandler = downloadHandler;
            this.uploadHandler = uploadHandler;
        }

        public string url { get; set; }
        public string method { get; set; } = kHttpVerbGET;
        public int timeout { get; set; }
        public DownloadHandler downloadHandler { get; set; }
        public UploadHandler uploadHandler { get; set; }

        public bool isDone { get { return m_Done; } }
        public bool isNetworkError { get; private set; }
        public bool isHttpError { get; private set; }
        public string error { get; private set; }
        public long responseCode { get; private set; }

        public void SetRequestHeader(string name, string value) { m_Headers[name] = value; }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            UnityWebRequestAsyncOperation op = new UnityWebRequestAsyncOperation(this);
            if (m_Transfer != null) throw new InvalidOperationException("UnityWebRequest has already been sent");
            WebTransfer t = new WebTransfer { Url = url, Method = method, TimeoutSeconds = timeout };
            if (uploadHandler != null)
            {
                t.Body = uploadHandler.data;
                t.ContentType = uploadHandler.contentType;
            }
            foreach (KeyValuePair<string, string> h in m_Headers) t.Headers[h.Key] = h.Value;
            t.Completed = () =>
            {
                responseCode = t.Code;
                isNetworkError = t.Code == 0 && t.Error != null;
                isHttpError = t.Code >= 400;
                error = isHttpError ? "HTTP/1.1 " + t.Error : t.Error;
                if (downloadHandler != null) downloadHandler.Receive(t.Data ?? new byte[0]);
                m_Done = true;
                op.SetDone();
            };
            m_Transfer = t;
            WebOperations.Start(t);
            return op;
        }

        public void Abort() { if (m_Transfer != null) WebOperations.Abort(m_Transfer); }

        public void Dispose()
        {
            if (m_Transfer != null && !m_Done) WebOperations.Abort(m_Transfer);
        }

        public static UnityWebRequest Get(string uri)
        {
            return new UnityWebRequest(uri, kHttpVerbGET, new DownloadHandlerBuffer(), null);
        }

        public static UnityWebRequest Post(string uri, WWWForm formData)
        {
            UploadHandlerRaw up = new UploadHandlerRaw(formData.data);
            up.contentType = formData.headers["Content-Type"];
            return new UnityWebRequest(uri, kHttpVerbPOST, new DownloadHandlerBuffer(), up);
        }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        internal UnityWebRequestAsyncOperation(UnityWebRequest request) { webRequest = request; }
        public UnityWebRequest webRequest { get; private set; }
    }

    public class DownloadHandler : IDisposable
    {
        byte[] m_Data;

        public bool isDone { get; private set; }
        public byte[] data { get { return m_Data; } }
        public string text { get { return m_Data == null ? null : WWW.DecodeText(m_Data); } }

        internal virtual void Receive(byte[] bytes)
        {
            m_Data = bytes;
            isDone = true;
        }

        public void Dispose() { }
    }

    public sealed class DownloadHandlerBuffer : DownloadHandler { }

    public sealed class DownloadHandlerFile : DownloadHandler
    {
        readonly string m_Path;
        public DownloadHandlerFile(string path) { m_Path = path; }

        internal override void Receive(byte[] bytes)
        {
            string dir = Path.GetDirectoryName(m_Path);
            if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
            File.WriteAllBytes(m_Path, bytes);
            base.Receive(bytes);
        }
    }

    public class UploadHandler : IDisposable
    {
        public byte[] data { get; protected set; }
        public string contentType { get; set; }
        public void Dispose() { }
    }

    public sealed class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data) { this.data = data; }
    }
}

namespace UnityEngine
{
    using UnityEngine.Networking;

    public class WWW : CustomYieldInstruction, IDisposable
    {
        readonly WebTransfer m_Transfer;
        bool m_Done;
        byte[] m_Bytes;
        Texture2D m_Texture;

        public WWW(string url) : this(url, null, null) { }

        public WWW(string url, WWWForm form) : this(url, form.data, form.headers) { }

        public WWW(string url, byte[] postData) : this(url, postData, null) { }

        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            this.url = url;
            m_Transfer = new WebTransfer { Url = url, Method = postData == null ? "GET" : "POST", Body = postData };
            if (headers != null)
                foreach (KeyValuePair<string, string> h in headers)
                {
                    if (string.Equals(h.Key, "Content-Type", StringComparison.OrdinalIgnoreCase)) m_Transfer.ContentType = h.Value;
                    else m_Transfer.Headers[h.Key] = h.Value;
                }
            m_Transfer.Completed = () =>
            {
                m_Bytes = m_Transfer.Data ?? new byte[0];
                m_Done = true;
            };
            WebOperations.Start(m_Transfer);
        }

        public string url { get; private set; }
        public bool isDone { get { return m_Done; } }
        public float progress { get { return m_Done ? 1f : 0f; } }
        public string error { get { return m_Done ? m_Transfer.Error : null; } }
        public byte[] bytes { get { return m_Done ? m_Bytes : new byte[0]; } }
        public string text { get { return m_Done ? DecodeText(m_Bytes) : string.Empty; } }

        public override bool keepWaiting { get { return !m_Done; } }

        public Texture2D texture
        {
            get
            {
                if (m_Texture == null)
                {
                    m_Texture = new Texture2D(2, 2);
                    if (m_Done) m_Texture.LoadImage(m_Bytes);
                }
                return m_Texture;
            }
        }

        public void LoadImageIntoTexture(Texture2D tex)
        {
            if (m_Done && tex != null) tex.LoadImage(m_Bytes);
        }

        // The clip is blank (the stand-in decodes no audio): one second of silence named after the URL.
        public AudioClip GetAudioClip() { return GetAudioClip(true, false); }

        public AudioClip GetAudioClip(bool threeD, bool stream)
        {
            return AudioClip.Create(Path.GetFileNameWithoutExtension(url), 44100, 1, 44100, stream);
        }

        public void Dispose()
        {
            if (!m_Done) WebOperations.Abort(m_Transfer);
        }

        internal static string DecodeText(byte[] data)
        {
            if (data == null) return string.Empty;
            int skip = data.Length >= 3 && data[0] == 0xEF && data[1] == 0xBB && data[2] == 0xBF ? 3 : 0;
            return Encoding.UTF8.GetString(data, skip, data.Length - skip);
        }
    }

    public class WWWForm
    {
        readonly List<KeyValuePair<string, string>> m_Fields = new List<KeyValuePair<string, string>>();
        readonly List<(string name, byte[] data, string fileName, string mimeType)> m_Files = new List<(string, byte[], string, string)>();
        readonly string m_Boundary = "----UnityFormBoundary" + Guid.NewGuid().ToString("N").Substring(0, 16);

        public void AddField(string fieldName, string value) { m_Fields.Add(new KeyValuePair<string, string>(fieldName, value ?? string.Empty)); }
        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString(System.Globalization.CultureInfo.InvariantCulture)); }

        public void AddBinaryData(string fieldName, byte[] contents) { AddBinaryData(fieldName, contents, null, null); }
        public void AddBinaryData(string fieldName, byte[] contents, string fileName) { AddBinaryData(fieldName, contents, fileName, null); }

        public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType)
        {
            m_Files.Add((fieldName, contents ?? new byte[0], fileName ?? fieldName + ".dat", mimeType ?? "application/octet-stream"));
        }

        public Dictionary<string, string> headers
        {
            get
            {
                Dictionary<string, string> h = new Dictionary<string, string>();
                h["Content-Type"] = m_Files.Count == 0 ? "application/x-www-form-urlencoded" : "multipart/form-data; boundary=\"" + m_Boundary + "\"";
                return h;
            }
        }

        public byte[] data
        {
            get
            {
                if (m_Files.Count == 0)
                {
                    StringBuilder sb = new StringBuilder();
                    foreach (KeyValuePair<string, string> f in m_Fields)
                    {
                        if (sb.Length > 0) sb.Append('&');
                        sb.Append(Uri.EscapeDataString(f.Key)).Append('=').Append(Uri.EscapeDataString(f.Value));
                    }
                    return Encoding.UTF8.GetBytes(sb.ToString());
                }
                MemoryStream ms = new MemoryStream();
                void Write(string s) { byte[] b = Encoding.UTF8.GetBytes(s); ms.Write(b, 0, b.Length); }
                foreach (KeyValuePair<string, string> f in m_Fields)
                {
                    Write("--" + m_Boundary + "\r\nContent-Type: text/plain; charset=\"utf-8\"\r\nContent-disposition: form-data; name=\"" + f.Key + "\"\r\n\r\n");
                    Write(f.Value + "\r\n");
                }
                foreach ((string name, byte[] bytes, string fileName, string mimeType) in m_Files)
                {
                    Write("--" + m_Boundary + "\r\nContent-Type: " + mimeType + "\r\nContent-disposition: form-data; name=\"" + name + "\"; filename=\"" + fileName + "\"\r\n\r\n");
                    ms.Write(bytes, 0, bytes.Length);
                    Write("\r\n");
                }
                Write("--" + m_Boundary + "--\r\n");
                return ms.ToArray();
            }
        }
    }
}
