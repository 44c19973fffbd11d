/*
 * Runs one TCP link to the game server, opened in Awake against the test or live host that the
 * build type picks. Each Call_ method formats one line and queues it together with the target that
 * wants the reply. Once the connect task has completed and a reply is awaited, Update writes every
 * queued line, drains the bytes that have arrived, and hands each complete reply line to the
 * oldest waiting target. Replies are matched to callers only by order, so the server must answer
 * every request exactly once and in sequence.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;

/// <summary>
/// Pay-ad log kinds, sent to the server by name.
/// </summary>
public enum AD_TYPE
{
    band,
    full,
    movie_s,
    movie_e,
    offerwall,
}

/// <summary>
/// The tokens of a server reply after its type, read in order.
/// </summary>
public class MSG_paser
{
    private readonly string[] _tokens;
    private int _index;

    public MSG_paser(string[] tokens)
    {
        _tokens = tokens;
    }

    public void Skip(int count)
    {
        _index += count;
    }

    public string NextToken()
    {
        return _tokens[_index++];
    }
}

/// <summary>
/// The link to the game server: one message a line, the MSG_TYPE number then its tokens joined by
/// '|'. Calls made while connecting are sent once connected. Replies are read in Update and handed,
/// in order, to the Event of the target that made each call.
/// </summary>
public class Net_ST : MonoBehaviour
{
    private static Net_ST _instance;

    private readonly TcpClient _client = new TcpClient();
    private readonly Queue<string> _outgoing = new Queue<string>();
    /// <summary>
    /// One entry per request, in send order; the head of the queue receives the next complete reply
    /// line.
    /// </summary>
    private readonly Queue<MonoBehaviour_Event> _waitingTargets = new Queue<MonoBehaviour_Event>();
    /// <summary>
    /// Bytes read but not yet split into lines; a partial line stays here until its newline
    /// arrives.
    /// </summary>
    private readonly List<byte> _received = new List<byte>();
    private readonly byte[] _buffer = new byte[4096];
    private Task _connectTask;

    public static Net_ST I
    {
        get
        {
            if (_instance == null)
            {
                var netObject = new GameObject("_Net_ST");
                _instance = netObject.AddComponent<Net_ST>();
                DontDestroyOnLoad(netObject);
            }
            return _instance;
        }
    }

    private void Awake()
    {
        var host = BuildSettings.Build == BuildType.Test ? G.BuildSettings.ServerUrl_TEST : G.BuildSettings.ServerUrl_LIVE;
        // Until this task completes, Get_State reports CONNECTING.
        _connectTask = _client.ConnectAsync(host, G.BuildSettings.ServerPort);
    }

    public SOCKET_STATE Get_State()
    {
        // CONNECTING is checked first because Connected stays false until the connect finishes,
        // which would otherwise read as DISCONNECT. A connect that failed completes the task with
        // Connected false, so it reads DISCONNECT.
        if (_connectTask.IsCompleted == false)
            return SOCKET_STATE.CONNECTING;
        if (_client.Connected == false)
            return SOCKET_STATE.DISCONNECT;
        // MSGWAITING holds while any request awaits its reply, including requests that are queued
        // but not yet written.
        return _waitingTargets.Count > 0 ? SOCKET_STATE.MSGWAITING : SOCKET_STATE.MSGREADY;
    }

    public void Call_PublicValue(MonoBehaviour_Event target, string key)
    {
        Send(target, MSG_TYPE.PUBLIC_VALUE, key);
    }

    public void Call_PayAdLog(MonoBehaviour_Event target, AD_TYPE type, string place, int count)
    {
        Send(target, MSG_TYPE.PAY_AD_LOG, type, place, count);
    }

    public string LOADTEXT(string key, string defaultValue)
    {
        return PlayerPrefs.GetString(key, defaultValue);
    }

    public void SAVETEXT(string key, string value)
    {
        PlayerPrefs.SetString(key, value);
        PlayerPrefs.Save();
    }

    private void Send(MonoBehaviour_Event target, MSG_TYPE type, params object[] tokens)
    {
        // While the link is connecting, requests are still queued and go out in the first Update
        // after the connect completes. Only a disconnected or failed link drops them, and it never
        // calls the target.
        if (Get_State() == SOCKET_STATE.DISCONNECT)
        {
            Debug.Log("Net_ST: not connected, " + type + " is dropped");
            return;
        }
        // For example, Call_PayAdLog with AD_TYPE.full, place "example" and count 1 queues
        // "<PAY_AD_LOG number>|full|example|1\n"; string.Join writes the enum by its name.
        _outgoing.Enqueue((int)type + "|" + string.Join("|", tokens) + "\n");
        _waitingTargets.Enqueue(target);
    }

    private void Update()
    {
        // Nothing is written or read unless a reply is awaited, so CONNECTING, DISCONNECT and
        // MSGREADY all return here.
        if (Get_State() != SOCKET_STATE.MSGWAITING)
            return;

        var stream = _client.GetStream();
        while (_outgoing.Count > 0)
        {
            var bytes = Encoding.UTF8.GetBytes(_outgoing.Dequeue());
            stream.Write(bytes, 0, bytes.Length);
        }

        // DataAvailable covers only bytes that have already arrived; a reply that is still in
        // transit is picked up on a later frame.
        while (stream.DataAvailable)
        {
            var count = stream.Read(_buffer, 0, _buffer.Length);
            for (var i = 0; i < count; ++i)
                _received.Add(_buffer[i]);
        }

        int end;
        // Stops when no target is waiting, and any surplus lines stay buffered. For example, with
        // "7|ok\n3|" buffered, the first line goes to the head target and "3|" stays until the
        // rest of it arrives.
        while (_waitingTargets.Count > 0 && (end = _received.IndexOf((byte)'\n')) >= 0)
        {
            // tokens[0] is the MSG_TYPE number and MSG_paser gets the rest, so its first NextToken
            // is the first token after the type. int.Parse throws if the first token is not a
            // number.
            var tokens = Encoding.UTF8.GetString(_received.GetRange(0, end).ToArray()).Split('|');
            _received.RemoveRange(0, end + 1);
            var msgType = (MSG_TYPE)int.Parse(tokens[0]);
            _waitingTargets.Dequeue().Event(msgType, new MSG_paser(tokens.Skip(1).ToArray()));
        }
    }
}
