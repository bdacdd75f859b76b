// The stand-in for the game's patch server: serves a local folder over HTTP on 127.0.0.1 and lists the bundles of a folder that holds no assetbundleinfo.json.
using System;
using System.IO;
using System.IO.Hashing;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text.Json;
using System.Threading;

namespace GameServer
{
    public class PatchServer
    {
        private const string BundleList = "assetbundleinfo.json";
        private readonly HttpListener _listener = new HttpListener();
        private readonly string _root;

        public PatchServer(int port, string folder)
        {
            _root = Path.GetFullPath(folder) + Path.DirectorySeparatorChar;
            Address = $"http://127.0.0.1:{port}/";
            _listener.Prefixes.Add(Address);
            _listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public string Address { get; }

        private void Serve()
        {
            while (true)
            {
                var context = _listener.GetContext();
                var path = Path.GetFullPath(Path.Combine(_root, Uri.UnescapeDataString(context.Request.Url.AbsolutePath).TrimStart('/')));
                var dir = Path.GetDirectoryName(path);
                var body = !path.StartsWith(_root, StringComparison.Ordinal) ? null
                    : File.Exists(path) ? File.ReadAllBytes(path)
                    : Path.GetFileName(path) == BundleList && Directory.Exists(dir) ? ListBundles(dir)
                    : null;
                Console.WriteLine($"GET {context.Request.Url.AbsolutePath} {(body == null ? 404 : 200)}");
                context.Response.StatusCode = body == null ? 404 : 200;
                if (body != null)
                    context.Response.OutputStream.Write(body);
                context.Response.Close();
            }
        }

        private static byte[] ListBundles(string dir)
        {
            var files = new DirectoryInfo(dir).GetFiles("*", SearchOption.AllDirectories);
            return JsonSerializer.SerializeToUtf8Bytes(new
            {
                buildTimestamp = files.Select(f => f.LastWriteTimeUtc).DefaultIfEmpty().Max().ToString("o"),
                assetbundleList = files.Select(f =>
                {
                    var bytes = File.ReadAllBytes(f.FullName);
                    return new { name = Path.GetRelativePath(dir, f.FullName).Replace('\\', '/'), size = f.Length, hash = Convert.ToHexString(MD5.HashData(bytes)), crc = Crc32.HashToUInt32(bytes) };
                }),
                scenebundleList = new object[0],
            });
        }
    }
}
