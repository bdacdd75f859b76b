// The stand-in for the game's server: starts it on 127.0.0.1, and the patch download and the area web service when a patch folder is given.
using System;
using System.Threading;

namespace GameServer
{
    public static class Program
    {
        // Arguments: [port = 7000] [patch port = 7001] [patch folder] [tables folder = Assets/_AssetBundles/Tables]
        public static void Main(string[] args)
        {
            var server = new Server(args.Length > 0 ? int.Parse(args[0]) : 7000, args.Length > 3 ? args[3] : "Assets/_AssetBundles/Tables");
            Console.WriteLine($"game server on 127.0.0.1:{server.Port}");
            if (args.Length > 2)
            {
                Console.WriteLine($"patch folder {args[2]} on {new PatchServer(int.Parse(args[1]), args[2]).Address}");
                // The stand-in for the area web service: the area data file in stubs/GameServer/Area, on the next port.
                Console.WriteLine($"area service on {new PatchServer(int.Parse(args[1]) + 1, "stubs/GameServer/Area").Address}");
            }
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
