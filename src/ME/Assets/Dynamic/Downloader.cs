using System;
using System.IO;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using ME.Utils;

namespace ME.Assets.Dynamic
{
    /// <summary>
    /// Downloads packages from the cache server into the local package cache, resuming a partial
    /// file where it stopped. A package is open (isDone false) from OpenRequest until its transfer
    /// ends; its state then tells whether the file is complete and signed as the manifest says.
    /// </summary>
    public class Downloader
    {
        private const int BufferSize = 64 * 1024;

        private string _url;
        private HttpClient _client;
        private CancellationTokenSource _cts = new CancellationTokenSource();

        public Downloader(string url)
        {
            _url = url;
            _client = new HttpClient();
        }

        public string url
        {
            get { return _url; }
        }

        /// <summary>
        /// A package already open is left to its running transfer.
        /// </summary>
        public void OpenRequest(PackageInfo info)
        {
            if (info == null || !info.isDone || _client == null)
            {
                return;
            }
            info.Open();
            var token = _cts.Token;
            Task.Run(() => _Download(info, token));
        }

        public void Close()
        {
            if (_client != null)
            {
                _cts.Cancel();
                _client.Dispose();
                _client = null;
            }
        }

        private async Task _Download(PackageInfo info, CancellationToken token)
        {
            try
            {
                var state = info.state;
                if (state == EPackageState.Latest)
                {
                    return;
                }
                string localPath = info.localPath;
                string dir = Path.GetDirectoryName(localPath);
                if (!string.IsNullOrEmpty(dir))
                {
                    Directory.CreateDirectory(dir);
                }
                if (state != EPackageState.Partial || !File.Exists(localPath))
                {
                    info.Create();
                    File.WriteAllBytes(localPath, new byte[0]);
                }

                // A size of 0 is not known beforehand (the manifest): the whole file is fetched.
                long offset = info.localSize;
                if (offset < info.size || info.size <= 0)
                {
                    string address = string.Format("{0}{1}{2}?v={3}&s={4}", _url, info.path, PackageConfig.PackageExtension, info.version, info.signature);
                    using (var request = new HttpRequestMessage(HttpMethod.Get, address))
                    {
                        if (offset > 0)
                        {
                            request.Headers.Range = new System.Net.Http.Headers.RangeHeaderValue(offset, null);
                        }
                        using (var response = await _client.SendAsync(request, HttpCompletionOption.ResponseHeadersRead, token))
                        {
                            response.EnsureSuccessStatusCode();
                            // A server that ignores the range sends the whole file again.
                            if (offset > 0 && response.StatusCode != System.Net.HttpStatusCode.PartialContent)
                            {
                                info.Create();
                                offset = 0;
                            }
                            using (var input = await response.Content.ReadAsStreamAsync(token))
                            using (var output = new FileStream(localPath, offset > 0 ? FileMode.Append : FileMode.Create, FileAccess.Write))
                            {
                                var buffer = new byte[BufferSize];
                                int read;
                                while ((read = await input.ReadAsync(buffer, 0, buffer.Length, token)) > 0)
                                {
                                    output.Write(buffer, 0, read);
                                    output.Flush();
                                    info.AppendSize(read);
                                }
                            }
                        }
                    }
                }

                // Only a complete file is signed; a short one stays Partial and is resumed.
                if (info.localSize >= info.size)
                {
                    string signature;
                    using (var stream = File.OpenRead(localPath))
                    {
                        signature = FileHelper.ComputeMD5(stream);
                    }
                    info.Update(signature);
                }
            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception exp)
            {
                if (Debug.isDebugBuild)
                {
                    Debug.LogError(exp);
                }
            }
            finally
            {
                info.Close();
            }
        }
    }
}
