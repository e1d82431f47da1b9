// Stand-in for the RalneLio restaurant backend (not served here): runs the server until it is killed.
using System;
using Microsoft.Extensions.Hosting;

namespace RalneLio.Server
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            int at = Array.FindIndex(args, a => a == "--urls");
            string url = at >= 0 && at + 1 < args.Length ? args[at + 1]
                : Environment.GetEnvironmentVariable("RALNELIO_SERVER_URL") is string env && env != "" ? env
                : "http://127.0.0.1:5080";
            var app = RestaurantServer.Start(url);
            Console.WriteLine("RalneLio restaurant server on " + url);
            app.WaitForShutdown();
        }
    }
}
