// Test helper: each test gets a fresh restaurant server replacement on a free loopback port, the setting that
// points the app at it, a fresh data folder, and the app started on the phone stand-in.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Microsoft.AspNetCore.Builder;
using RalneLio.Server;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace RalneLio.Tests
{
    /// <summary>
    /// Tests share environment variables, the console, the data folder and the app, so the assembly
    /// turns off parallel runs.
    /// </summary>
    public abstract class AppTest : IDisposable
    {
        /// <summary>
        /// Static, so one folder serves every test in the run; the constructor empties its tables
        /// instead.
        /// </summary>
        static readonly string DataFolder = Path.Combine(Path.GetTempPath(), "ralnelio-tests-" + Guid.NewGuid().ToString("N"));
        readonly WebApplication server;
        readonly ActivityListener requests;
        protected readonly Phone.Phone Phone;
        /// <summary>The URL of each HTTP request sent since the test began (a query shows as ?*).</summary>
        protected readonly List<string> Sent = new List<string>();

        protected AppTest()
        {
            server = StartServer();
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", DataFolder);
            Directory.CreateDirectory(DataFolder);
            // Tables are created first so that DeleteAll also works on a brand-new database file.
            using (var store = new SQLite.SQLiteConnection(Path.Combine(DataFolder, "RalneLio.db3")))
            {
                store.CreateTable<Model.ProductDetail>();
                store.CreateTable<Model.clExtras>();
                store.DeleteAll<Model.ProductDetail>();
                store.DeleteAll<Model.clExtras>();
            }
            // The listener sees every HttpClient request in the process, including the tests' own
            // direct API calls.
            requests = new ActivityListener
            {
                ShouldListenTo = source => source.Name == "System.Net.Http",
                Sample = (ref ActivityCreationOptions<ActivityContext> _) => ActivitySamplingResult.AllData,
                ActivityStopped = a => { lock (Sent) Sent.Add(a.GetTagItem("url.full") as string); }
            };
            // Registered before the phone starts, so requests made while the app launches are
            // recorded too.
            ActivitySource.AddActivityListener(requests);
            Phone = new Phone.Phone().Start();
        }

        /// <summary>Starts a restaurant server on a free loopback port (on the seed file given, else the default one) and points the app at it.</summary>
        protected static WebApplication StartServer(string seedPath = null)
        {
            // Port 0 lets the OS pick a free port, which is released for the server to bind.
            // Another process could take it in between.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            var started = RestaurantServer.Start("http://127.0.0.1:" + port, seedPath);
            Environment.SetEnvironmentVariable("RALNELIO_APIURL", "http://127.0.0.1:" + port + "/api/");
            return started;
        }

        /// <summary>Runs phone commands, one a line; returns what the phone shows after the last.</summary>
        protected string Do(params string[] commands)
        {
            string shown = null;
            foreach (var c in commands)
            {
                shown = Phone.Do(c);
                // A step showing an error fails the test at that step, not at a later assertion.
                Assert.DoesNotContain("error: ", shown);
                Assert.DoesNotContain("cannot: ", shown);
            }
            return shown;
        }

        protected string Login(string user = "waiter1", string password = "Waiter@123")
            => Do("type Txtusername " + user, "type Txtpassword " + password, "tap LOGIN");

        /// <summary>Logs in, takes a table for the guests with the bill type, and opens Home with Next.</summary>
        protected string OpenHome(string guests = "2", int table = 1, string billtype = "Seperate")
        {
            Login();
            return TakeTable(guests, table, billtype);
        }

        /// <summary>On the Tables page: takes a table for the guests with the bill type, and opens Home with Next.</summary>
        protected string TakeTable(string guests = "2", int table = 1, string billtype = "Seperate")
            => Do("wait 3", "type txtNoofGuests " + guests, "select Ctgry " + table, "pick drpBilltype " + billtype, "tap Next");

        public void Dispose()
        {
            requests.Dispose();
            server.StopAsync().GetAwaiter().GetResult();
        }
    }
}
