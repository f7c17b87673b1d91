// Stand-in for the play-stats server, a game's server that is not rebuilt: an HTTP listener on
// 127.0.0.1 that takes each posted play's form, prints its fields and answers "playsaved".
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace PlayStats
{
    public class StatsServer : IDisposable
    {
        readonly HttpListener listener = new HttpListener();
        public readonly string url;
        public readonly BlockingCollection<Dictionary<string, string>> plays = new BlockingCollection<Dictionary<string, string>>();

        public StatsServer() {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            url = "http://127.0.0.1:" + port + "/stats/saveplayufo/";
            Task.Run(serve);
        }

        async Task serve() {
            while (listener.IsListening) {
                HttpListenerContext context;
                try {
                    context = await listener.GetContextAsync();
                } catch (Exception) {
                    return;
                }
                string body = new StreamReader(context.Request.InputStream).ReadToEnd();
                Dictionary<string, string> play = body.Split('&', StringSplitOptions.RemoveEmptyEntries)
                    .Select(field => field.Split('='))
                    .ToDictionary(pair => WebUtility.UrlDecode(pair[0]), pair => WebUtility.UrlDecode(pair.Length > 1 ? pair[1] : ""));
                Console.WriteLine("Play saved: " + string.Join(", ", play.Select(field => field.Key + "=" + field.Value)));
                plays.Add(play);
                byte[] answer = Encoding.UTF8.GetBytes("playsaved");
                context.Response.OutputStream.Write(answer, 0, answer.Length);
                context.Response.Close();
            }
        }

        public void Dispose() { listener.Close(); }
    }
}
