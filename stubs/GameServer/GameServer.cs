// Stand-in for the game server: listens on 127.0.0.1, answers PUBLIC_VALUE from the key=value table
// it is started with, acknowledges and prints each PAY_AD_LOG, and keeps every request it received.
// One message a line: the MSG_TYPE number, then its tokens, joined by '|'.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

public class GameServer : IDisposable
{
    private readonly TcpListener _listener;
    private readonly IDictionary<string, string> _publicValues;
    private readonly List<string> _received = new List<string>();

    public GameServer(int port, IDictionary<string, string> publicValues)
    {
        _publicValues = publicValues;
        _listener = new TcpListener(IPAddress.Loopback, port);
        _listener.Start();
        new Thread(Accept) { IsBackground = true }.Start();
    }

    /// <summary>
    /// Every request so far, with its type by name, e.g. "PAY_AD_LOG|full|example|1".
    /// </summary>
    public string[] Received
    {
        get { lock (_received) return _received.ToArray(); }
    }

    public void Dispose()
    {
        _listener.Stop();
    }

    private void Accept()
    {
        try
        {
            while (true)
            {
                var client = _listener.AcceptTcpClient();
                new Thread(() => Serve(client)) { IsBackground = true }.Start();
            }
        }
        catch (SocketException)
        {
            // Stopped.
        }
    }

    private void Serve(TcpClient client)
    {
        using (client)
        using (var reader = new StreamReader(client.GetStream()))
        using (var writer = new StreamWriter(client.GetStream()) { AutoFlush = true, NewLine = "\n" })
        {
            string line;
            while ((line = reader.ReadLine()) != null)
            {
                var tokens = line.Split('|');
                var type = (MSG_TYPE)int.Parse(tokens[0]);
                tokens[0] = type.ToString();
                lock (_received)
                    _received.Add(string.Join("|", tokens));
                writer.WriteLine(Answer(type, tokens));
            }
        }
    }

    private string Answer(MSG_TYPE type, string[] tokens)
    {
        string value;
        switch (type)
        {
            case MSG_TYPE.PUBLIC_VALUE:
                if (!_publicValues.TryGetValue(tokens[1], out value))
                    return ((int)MSG_TYPE.SERVER_MSG_FAIL).ToString();
                return string.Join("|", (int)type, tokens[1], value);
            case MSG_TYPE.PAY_AD_LOG:
                Console.WriteLine("Game server: pay-ad log " + string.Join(" ", tokens, 1, tokens.Length - 1));
                return (int)type + "|ok";
            default:
                return ((int)MSG_TYPE.SERVER_MSG_TYPE_NOT_FOUND).ToString();
        }
    }
}
