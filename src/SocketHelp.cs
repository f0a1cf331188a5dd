using System;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Newtonsoft.Json;

/// <summary>
/// socket帮助类: the chat socket's connection. Each message is one line of JSON: OperationRequest
/// going out, OperationResponse coming in. It tells ConnecteManager of the connection state and of
/// every message received.
/// </summary>
public class SocketHelp
{
    private TcpClient client;
    private StreamWriter writer;
    /// <summary>The manager this connection reports to, taken on the main thread when it connects.</summary>
    private ConnecteManager manager;

    /// <summary>
    /// 连接地址 "ip:port"
    /// </summary>
    public string PublicIpAddress { get; set; }
    /// <summary>
    /// 最后收到消息的时间
    /// </summary>
    public DateTime ReceIveTime { get; set; }
    /// <summary>
    /// 是否检查心跳
    /// </summary>
    public bool IsXinTiao { get; set; }

    public void ClientConnection(string ip)
    {
        string[] address = ip.Split(':');
        manager = ConnecteManager.instance;
        client = new TcpClient();
        TcpClient connecting = client;
        connecting.ConnectAsync(address[0], int.Parse(address[1])).ContinueWith(t =>
        {
            if (t.IsFaulted || connecting != client)
            {
                manager.SetConnectStateLock(false);
                return;
            }
            NetworkStream stream = connecting.GetStream();
            writer = new StreamWriter(stream, new UTF8Encoding(false)) { AutoFlush = true, NewLine = "\n" };
            ReceIveTime = DateTime.Now;
            manager.SetConnectStateLock(true);
            new Thread(() => Receive(connecting, stream)) { IsBackground = true }.Start();
        });
    }

    private void Receive(TcpClient connection, NetworkStream stream)
    {
        try
        {
            StreamReader reader = new StreamReader(stream, Encoding.UTF8);
            string line;
            while ((line = reader.ReadLine()) != null)
            {
                ReceIveTime = DateTime.Now;
                manager.AddMsg(JsonConvert.DeserializeObject<OperationResponse>(line));
            }
        }
        catch (Exception e) when (e is IOException || e is ObjectDisposedException || e is ArgumentException)
        {
            // closed, or closed before it was read
        }
        if (connection == client || client == null)
        {
            manager.SetConnectStateLock(false);
        }
    }

    public bool Send(string data)
    {
        try
        {
            writer.WriteLine(data);
            return true;
        }
        catch (Exception)
        {
            return false;
        }
    }

    /// <summary>
    /// Closes the connection.
    /// </summary>
    public void Stop()
    {
        TcpClient old = client;
        if (old != null)
        {
            client = null;
            old.Close();
        }
    }
}
