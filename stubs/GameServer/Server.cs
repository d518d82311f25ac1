// Plain stand-in for the game server, on 127.0.0.1: an HttpListener that answers the game's endpoints and serves the resource patch's files (patch/<file>).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace GameServer
{
    public sealed class Server : IDisposable
    {
        readonly HttpListener m_listener = new HttpListener();
        public int Port { get; }
        public string Address { get { return "127.0.0.1:" + Port; } }

        public Server(int port = 0)
        {
            Port = port > 0 ? port : FreePort();
            m_listener.Prefixes.Add("http://127.0.0.1:" + Port + "/");
        }
        static int FreePort() { var l = new TcpListener(IPAddress.Loopback, 0); l.Start(); int p = ((IPEndPoint)l.LocalEndpoint).Port; l.Stop(); return p; }

        /// <summary>Starts listening and points the engine stand-in's WWW at this server (GAME_SERVER_HOST).</summary>
        public Server Start()
        {
            m_listener.Start();
            Environment.SetEnvironmentVariable("GAME_SERVER_HOST", Address);
            Patch.Url = "http://" + Address + "/patch/";
            Task.Run(Loop);
            return this;
        }

        async Task Loop()
        {
            while (m_listener.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = await m_listener.GetContextAsync(); } catch { return; }
                try
                {
                    string body = new StreamReader(ctx.Request.InputStream, Encoding.UTF8).ReadToEnd();
                    string path = ctx.Request.Url.AbsolutePath.Trim('/');
                    byte[] bytes = path.StartsWith("patch/") ? Patch.Read(path.Substring("patch/".Length)) : Handle(path, body) is string reply ? Encoding.UTF8.GetBytes(reply) : null;
                    ctx.Response.StatusCode = (int)(bytes == null ? HttpStatusCode.NotFound : HttpStatusCode.OK);
                    bytes = bytes ?? new byte[0];
                    ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
                }
                catch (Exception ex) { ctx.Response.StatusCode = (int)HttpStatusCode.InternalServerError; Console.WriteLine("GameServer: " + ex); }
                finally { ctx.Response.Close(); }
            }
        }

        /// <summary>Answers one request: the endpoint's file name and the raw post body.</summary>
        public string Handle(string path, string body) { return m_game.Handle(path, body, Address); }

        readonly Game m_game = new Game();

        public void Dispose() { try { m_listener.Stop(); m_listener.Close(); } catch { } }
    }
}
