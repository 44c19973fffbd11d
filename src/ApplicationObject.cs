/*
 * Persistent host object that runs queued actions on the main thread in each Update, raises
 * OnInternetReachabilityChanged when Application.internetReachability changes, and clears Unity
 * crash reports on Awake. It also keeps a stack of error log strings in Net_ST text storage, under
 * a count key and indexed AppErrorLog_N keys. In test builds, errors and exceptions logged from
 * any thread are shown in a native dialog.
 */
using System.Collections.Generic;
using UnityEngine;
using System;


public class ApplicationObject : MonoBehaviour
{
    /// <summary>
    /// Static and locked on itself, as ad SDK callbacks enqueue from other threads.
    /// </summary>
    private static readonly Queue<Action> ExecuteOnMainThreadQueue = new Queue<Action>();
    private object _lock;
    private NetworkReachability _lastNetworkReachability;

    private void OnEnable()
    {
        // Created before the threaded log handler is subscribed, because that handler locks on it.
        _lock = new object();
        Application.logMessageReceivedThreaded += OnLogMessageReceivedThreaded;
    }

    private void OnDisable()
    {
        Application.logMessageReceivedThreaded -= OnLogMessageReceivedThreaded;
    }

    private void Awake()
    {
        CheckUnityCrash();
        CheckAvailiableErrorLogs();
        // Seeded here so that the first Update does not report a change.
        _lastNetworkReachability = Application.internetReachability;
    }

    public void ExecuteOnMainThread(Action action)
    {
        lock (ExecuteOnMainThreadQueue)
        {
            ExecuteOnMainThreadQueue.Enqueue(action);
        }
    }

    private void Update()
    {
        // Each action runs outside the lock so it can enqueue more work; new actions run in this
        // same loop because the queue is checked again after each one.
        while (true)
        {
            Action action;
            lock (ExecuteOnMainThreadQueue)
            {
                if (ExecuteOnMainThreadQueue.Count == 0)
                    break;
                action = ExecuteOnMainThreadQueue.Dequeue();
            }
            action();
        }

        var curReachability = Application.internetReachability;
        if (_lastNetworkReachability != curReachability)
        {
            G.EventSystem.Trigger(new OnInternetReachabilityChanged() { State = curReachability });
            _lastNetworkReachability = curReachability;
        }
    }

    public int GetErrorLogCount()
    {
        // A stored value that is not an integer counts as 0.
        var str = Net_ST.I.LOADTEXT("AppErrorLogCount", "0");
        var i = 0;
        if (Int32.TryParse(str, out i))
        {
            return i;
        }

        return 0;
    }

    public string GetLastErrorLog()
    {
        // Example: with a count of 3 the last entry is AppErrorLog_2; with a count of 0 this reads
        // AppErrorLog_-1 and returns empty unless that key holds text.
        var index = GetErrorLogCount() - 1;
        var log = Net_ST.I.LOADTEXT(String.Format("AppErrorLog_{0}", index), string.Empty);
        if (String.IsNullOrEmpty(log))
        {
            return String.Empty;
        }

        return log;
    }

    public void RemoveLastErrorLog()
    {
        var index = GetErrorLogCount() - 1;
        if (index < 0)
            return;

        // Blanks the top entry and lowers the count; for example, a count of 3 clears
        // AppErrorLog_2 and stores 2.
        Net_ST.I.SAVETEXT(String.Format("AppErrorLog_{0}", index), string.Empty);
        Net_ST.I.SAVETEXT("AppErrorLogCount", index.ToString());
    }

    public void SaveErrorLog(string errorLog)
    {
        var index = GetErrorLogCount();
        Net_ST.I.SAVETEXT(String.Format("AppErrorLog_{0}", index), errorLog);
        Net_ST.I.SAVETEXT("AppErrorLogCount", (index + 1).ToString());
    }

    private void CheckUnityCrash()
    {
        if (CrashReport.lastReport != null)
        {
            try
            {
                // Whenever Unity has a last report, every stored crash report is removed, starting
                // from the highest index.
                for (var i = CrashReport.reports.Length - 1; i >= 0; --i)
                {
                    var report = CrashReport.reports[i];
                    report.Remove();
                }

            }
            catch (Exception e)
            {
                Debug.Log(e);
            }
        }
    }

    private void CheckAvailiableErrorLogs()
    {
        try
        {

        }
        catch (Exception e)
        {
            Debug.Log(e);
        }
    }

    private void OnLogMessageReceivedThreaded(string logString, string stackTrace, LogType type)
    {
        // Serializes handling, because Unity may raise this event from several threads at once.
        lock (_lock)
        {
            if (type == LogType.Error || type == LogType.Exception)
            {
                if (BuildSettings.Build == BuildType.Test)
                {
                    G.ShowNativeDialog("Error!", logString + " : " + stackTrace);
                }
            }
        }
    }

}
