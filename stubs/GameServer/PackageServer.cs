// Stand-in for the game's package cache server (the CDN RequestActivity's Downloader mode fetches from): packs
// folders of resources/ into encrypted .pkg packages and an encrypted manifest with the game's own package and
// Crypto code, and serves them over HTTP on 127.0.0.1 at <version>/Android/bundle/<path>.pkg, a Range from an offset
// answered in part.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Threading;
using System.Xml.Serialization;
using ME;
using ME.Assets;
using ME.Assets.Dynamic;
using ME.Utils;

namespace GameServer
{
    public class PackageServer
    {
        // The folders of resources/ packed, each a package of that path whose assets are its files.
        public static readonly string[] Folders = { "gui", "data/config" };

        private readonly Dictionary<string, byte[]> _files = new Dictionary<string, byte[]>();
        private HttpListener _listener;
        private Thread _thread;

        public readonly ManifestData manifest = new ManifestData();
        // Offsets asked by Range, in order.
        public readonly List<long> ranges = new List<long>();

        public int Port { get; private set; }
        // Packages served so far, by path, and each one's count.
        public readonly Dictionary<string, int> served = new Dictionary<string, int>();
        // A package served once with its bytes spoiled (a download whose checksum fails).
        public string spoilOnce;

        public string Url { get { return string.Format("http://{0}:{1}/", Server.Address, Port); } }

        /// <summary>
        /// Packs the folders of resourcesRoot, or takes the packages already packed in store (a package's bytes,
        /// encrypted afresh, would differ from the ones the client has cached).
        /// </summary>
        public PackageServer(string resourcesRoot, string store)
        {
            var serializer = new XmlSerializer(typeof(ManifestData));
            string manifestXml = Path.Combine(store, "manifest.xml");
            if (File.Exists(manifestXml))
            {
                using (var stream = File.OpenRead(manifestXml))
                    manifest = (ManifestData)serializer.Deserialize(stream);
                manifest.ForEach((path, info) => _files[path] = File.ReadAllBytes(Path.Combine(store, path + PackageConfig.PackageExtension)));
                _files[PackageConfig.ManifestName] = File.ReadAllBytes(Path.Combine(store, PackageConfig.ManifestName + PackageConfig.PackageExtension));
                return;
            }
            foreach (string folder in Folders)
            {
                string dir = Path.Combine(resourcesRoot, folder);
                var assets = new List<AssetInfo>();
                byte[] zip;
                using (var ms = new MemoryStream())
                {
                    using (var archive = new ZipArchive(ms, ZipArchiveMode.Create, true))
                    {
                        foreach (string file in Directory.GetFiles(dir))
                        {
                            string name = Path.GetFileName(file);
                            archive.CreateEntryFromFile(file, name);
                            assets.Add(new AssetInfo(Path.GetFileNameWithoutExtension(name)));
                        }
                    }
                    zip = ms.ToArray();
                }
                byte[] pkg = Crypto.Encrypt(zip);
                _files[folder] = pkg;
                manifest.AddPackageInfo(new PackageInfo
                {
                    path = folder, format = EFileFormat.Encrypted, version = 1, size = pkg.Length,
                    signature = FileHelper.ComputeMD5(new MemoryStream(pkg)), prefix = folder + "/", assets = assets.ToArray(),
                });
            }
            using (var ms = new MemoryStream())
            {
                serializer.Serialize(ms, manifest);
                _files[PackageConfig.ManifestName] = Crypto.Encrypt(ms.ToArray());
                foreach (var pair in _files)
                {
                    string file = Path.Combine(store, pair.Key + PackageConfig.PackageExtension);
                    Directory.CreateDirectory(Path.GetDirectoryName(file));
                    File.WriteAllBytes(file, pair.Value);
                }
                File.WriteAllBytes(manifestXml, ms.ToArray());
            }
        }

        public byte[] GetPackage(string path)
        {
            byte[] data;
            return _files.TryGetValue(path, out data) ? data : null;
        }

        public void Start(int port)
        {
            _listener = new HttpListener();
            _listener.Prefixes.Add(string.Format("http://{0}:{1}/", Server.Address, port));
            _listener.Start();
            Port = port;
            _thread = new Thread(_Serve) { IsBackground = true, Name = "GameServer.Packages" };
            _thread.Start();
        }

        public void Stop()
        {
            if (_listener != null)
            {
                _listener.Close();
                _listener = null;
            }
        }

        private void _Serve()
        {
            try
            {
                while (true)
                {
                    HttpListenerContext ctx = _listener.GetContext();
                    _Answer(ctx);
                }
            }
            catch (Exception e) when (e is HttpListenerException || e is ObjectDisposedException || e is InvalidOperationException || e is NullReferenceException)
            {
                // Stop closed the listener.
            }
        }

        private void _Answer(HttpListenerContext ctx)
        {
            // <version>/Android/bundle/<path>.pkg
            string url = ctx.Request.Url.AbsolutePath;
            string marker = "/" + RequestActivity.platform + "/" + PackageConfig.ContentRoot;
            int at = url.IndexOf(marker, StringComparison.Ordinal);
            string path = at < 0 || !url.EndsWith(PackageConfig.PackageExtension, StringComparison.Ordinal) ? null
                : Uri.UnescapeDataString(url.Substring(at + marker.Length, url.Length - at - marker.Length - PackageConfig.PackageExtension.Length));
            byte[] data;
            using (HttpListenerResponse response = ctx.Response)
            {
                if (path == null || !_files.TryGetValue(path, out data))
                {
                    response.StatusCode = 404;
                    return;
                }
                lock (served)
                {
                    int n;
                    served.TryGetValue(path, out n);
                    served[path] = n + 1;
                    if (spoilOnce == path)
                    {
                        spoilOnce = null;
                        data = (byte[])data.Clone();
                        data[data.Length / 2] ^= 0xFF;
                    }
                }
                long offset = 0;
                string range = ctx.Request.Headers["Range"];
                if (range != null && range.StartsWith("bytes=", StringComparison.Ordinal))
                {
                    offset = Math.Min(long.Parse(range.Substring(6).TrimEnd('-').Split('-')[0]), data.Length);
                    lock (served)
                        ranges.Add(offset);
                    response.StatusCode = 206;
                    response.AddHeader("Content-Range", string.Format("bytes {0}-{1}/{2}", offset, data.Length - 1, data.Length));
                }
                response.ContentType = PackageConfig.ContentType;
                response.ContentLength64 = data.Length - offset;
                response.OutputStream.Write(data, (int)offset, (int)(data.Length - offset));
            }
        }
    }
}
