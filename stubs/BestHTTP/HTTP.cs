// Stand-in for BestHTTP: requests go out through System.Net.Http.HttpClient; callbacks run on the engine's frame loop.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;

namespace BestHTTP
{
    public enum HTTPRequestStates { Initial, Queued, Processing, Finished, Error, Aborted, ConnectionTimedOut, TimedOut }

    public delegate void OnRequestFinishedDelegate(HTTPRequest originalRequest, HTTPResponse response);
    public delegate void OnDownloadProgressDelegate(HTTPRequest originalRequest, long downloaded, long downloadLength);

    public static class HTTPManager
    {
        public static TimeSpan RequestTimeout = TimeSpan.FromSeconds(60);
        static readonly ConcurrentQueue<Action> pending = new ConcurrentQueue<Action>();
        internal static readonly HttpClient Client = new HttpClient(new SocketsHttpHandler { ConnectTimeout = TimeSpan.FromSeconds(20) }) { Timeout = Timeout.InfiniteTimeSpan };

        static HTTPManager() => Engine.Updated += () => { while (pending.TryDequeue(out var a)) a(); };

        internal static void Post(Action action) => pending.Enqueue(action);
    }

    public class HTTPResponse : IDisposable
    {
        readonly List<byte[]> mFragments = new List<byte[]>();
        public int StatusCode { get; }
        public string Message { get; }
        public bool IsSuccess => StatusCode >= 200 && StatusCode < 300 || StatusCode == 304;
        public byte[] Data { get; internal set; }
        public string DataAsText => Data == null ? null : Encoding.UTF8.GetString(Data);

        internal HTTPResponse(int statusCode, string message) { StatusCode = statusCode; Message = message; }

        internal void AddFragment(byte[] fragment) { lock (mFragments) mFragments.Add(fragment); }

        public List<byte[]> GetStreamedFragments()
        {
            lock (mFragments)
            {
                if (mFragments.Count == 0) return null;
                var list = new List<byte[]>(mFragments);
                mFragments.Clear();
                return list;
            }
        }

        public void Dispose() { lock (mFragments) mFragments.Clear(); Data = null; }
    }

    public class HTTPRequest : IDisposable
    {
        CancellationTokenSource mCancel;
        bool mDisposed, mTimedOut;

        public Uri Uri { get; }
        public OnRequestFinishedDelegate Callback { get; set; }
        public OnDownloadProgressDelegate OnProgress { get; set; }
        public bool UseStreaming { get; set; }
        public bool DisableCache { get; set; }
        public bool EnableTimoutForStreaming { get; set; }
        public int StreamFragmentSize { get; set; } = 4 * 1024;
        public HTTPRequestStates State { get; private set; } = HTTPRequestStates.Initial;

        public HTTPRequest(Uri uri, OnRequestFinishedDelegate callback) { Uri = uri; Callback = callback; }

        public HTTPRequest Send()
        {
            State = HTTPRequestStates.Queued;
            mCancel = new CancellationTokenSource();
            _ = Run(mCancel.Token);
            return this;
        }

        async Task Run(CancellationToken token)
        {
            using var timer = !UseStreaming || EnableTimoutForStreaming ? new Timer(_ => { mTimedOut = true; mCancel.Cancel(); }, null, HTTPManager.RequestTimeout, Timeout.InfiniteTimeSpan) : null;
            HTTPResponse resp = null;
            try
            {
                using var msg = new HttpRequestMessage(HttpMethod.Get, Uri);
                // In this stub, DisableCache only adds a no-cache request header, whereas
                // BestHTTP's flag keeps the request out of its own local cache.
                if (DisableCache) msg.Headers.CacheControl = new CacheControlHeaderValue { NoCache = true };
                using var r = await HTTPManager.Client.SendAsync(msg, HttpCompletionOption.ResponseHeadersRead, token);
                resp = new HTTPResponse((int)r.StatusCode, r.ReasonPhrase);
                long total = r.Content.Headers.ContentLength ?? -1, got = 0;
                using var body = await r.Content.ReadAsStreamAsync(token);
                var all = new MemoryStream();
                var fragment = new byte[Math.Max(1, StreamFragmentSize)];
                int filled = 0, n;
                while ((n = await body.ReadAsync(fragment, filled, fragment.Length - filled, token)) > 0)
                {
                    got += n;
                    filled += n;
                    long done = got;
                    Deliver(() => OnProgress?.Invoke(this, done, total));
                    if (!UseStreaming) { all.Write(fragment, 0, filled); filled = 0; continue; }
                    if (filled < fragment.Length) continue;
                    resp.AddFragment(fragment);
                    fragment = new byte[fragment.Length];
                    filled = 0;
                    Deliver(() => Finish(HTTPRequestStates.Processing, resp));
                }
                if (UseStreaming && filled > 0) resp.AddFragment(fragment.AsSpan(0, filled).ToArray());
                if (!UseStreaming) resp.Data = all.ToArray();
                Deliver(() => Finish(HTTPRequestStates.Finished, resp));
            }
            catch (Exception e)
            {
                var state = mDisposed ? HTTPRequestStates.Aborted
                    : mTimedOut ? HTTPRequestStates.TimedOut
                    : resp == null && (e is TaskCanceledException || e.InnerException is TimeoutException) ? HTTPRequestStates.ConnectionTimedOut
                    : HTTPRequestStates.Error;
                if (state == HTTPRequestStates.Error) Debug.LogWarning("HTTPRequest " + Uri + " failed: " + e.Message);
                Deliver(() => Finish(state, resp));
            }
        }

        /// <summary>
        /// After Abort or Dispose nothing more is delivered, so in this stub the callback never
        /// runs for an aborted request, whereas BestHTTP calls it with the Aborted state.
        /// </summary>
        void Deliver(Action action) => HTTPManager.Post(() => { if (!mDisposed) action(); });

        void Finish(HTTPRequestStates state, HTTPResponse resp)
        {
            State = state;
            Callback?.Invoke(this, resp);
        }

        public void Abort() => Dispose();

        public void Dispose()
        {
            mDisposed = true;
            mCancel?.Cancel();
        }
    }
}
