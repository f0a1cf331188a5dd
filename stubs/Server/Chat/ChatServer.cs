// Stand-in of the app's chat socket server: TCP on 127.0.0.1, one JSON line a message, as the client's SocketHelp speaks.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Server.Chat
{
    /// <summary>
    /// Accepts the clients' connections and keeps them; each line a client sends goes to
    /// <see cref="Received"/>, and <see cref="Send"/> writes a line to a client.
    /// </summary>
    public class ChatServer : IDisposable
    {
        private TcpListener listener;
        private readonly List<StreamWriter> clients = new List<StreamWriter>();

        /// <summary>A line from a client, with the writer that answers it.</summary>
        public Action<StreamWriter, string> Received;

        private long lastLine;

        /// <summary>Whether a line came or went in the last 100 ms.</summary>
        public bool Busy
        {
            get { return Environment.TickCount64 - Interlocked.Read(ref lastLine) < 100; }
        }

        /// <summary>Whether a client is connected.</summary>
        public bool HasClients
        {
            get { lock (clients) return clients.Count > 0; }
        }

        /// <summary>Listens on the port of an address "127.0.0.1:port" (0: a free one); returns the address.</summary>
        public string Start(string address)
        {
            listener = new TcpListener(IPAddress.Loopback, int.Parse(address.Split(':')[1]));
            listener.Start();
            new Thread(Accept) { IsBackground = true, Name = "ChatServer" }.Start();
            return "127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port;
        }

        private void Accept()
        {
            try
            {
                while (true)
                {
                    var client = listener.AcceptTcpClient();
                    new Thread(() => Serve(client)) { IsBackground = true }.Start();
                }
            }
            catch (Exception)
            {
                // the listener was stopped
            }
        }

        private void Serve(TcpClient client)
        {
            var stream = client.GetStream();
            var writer = new StreamWriter(stream, new UTF8Encoding(false)) { AutoFlush = true };
            lock (clients) clients.Add(writer);
            try
            {
                var reader = new StreamReader(stream, Encoding.UTF8);
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    Interlocked.Exchange(ref lastLine, Environment.TickCount64);
                    Received?.Invoke(writer, line);
                }
            }
            catch (Exception e) when (e is IOException || e is ObjectDisposedException)
            {
                // the client went away, or the server closed it
            }
            lock (clients) clients.Remove(writer);
            client.Close();
        }

        /// <summary>Writes one line to a client; false when it is gone.</summary>
        public bool Send(StreamWriter client, string line)
        {
            try
            {
                lock (client) client.WriteLine(line);
                Interlocked.Exchange(ref lastLine, Environment.TickCount64);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>Stops listening and closes the clients' connections.</summary>
        public void Dispose()
        {
            if (listener != null)
            {
                listener.Stop();
                listener = null;
            }
            lock (clients)
            {
                clients.ForEach(c => c.BaseStream.Close());
            }
        }
    }
}
