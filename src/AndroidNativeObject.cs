/*
 * Fetches the Android install referrer string by calling a Java InstallReferrerReceiver class,
 * then waits as a coroutine for the reply that arrives through ReceiveInstallReferrerString. The
 * Java calls are queued onto the main thread through G.App, and the pending handler fires once and
 * is then cleared.
 */
using System;
using System.Collections;
using UnityEngine;

public class AndroidNativeObject : MonoBehaviour
{
    /// <summary>
    /// Pending handlers; ReceiveInstallReferrerString invokes them and then clears them, so each
    /// request completes once.
    /// </summary>
    private Action<string> _onReceiveInstallReferrerAction;

    public IEnumerator ProcessRequestInstallReferrerString(Action<string> callbackAction = null)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            var isRequestEnd = false;
            var referrerString = string.Empty;
            // Subscribes before the Java call is made, so that a reply cannot arrive without a
            // handler to end the wait.
            _onReceiveInstallReferrerAction += delegate(string p)
            {
                isRequestEnd = true;
                referrerString = p;
            };

            G.App.ExecuteOnMainThread(() =>
            {
                using (var referrerReceiver = new AndroidJavaClass("com.pelnono.skeleton.androidnativelibrary.InstallReferrerReceiver"))
                using (var unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                {
                    var context = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
                    referrerReceiver.CallStatic("setContext", context);
                    // Passes this GameObject's name and the method name
                    // ReceiveInstallReferrerString, which is the method that ends the wait below.
                    referrerReceiver.CallStatic("getReferrerString", this.gameObject.name, "ReceiveInstallReferrerString");
                }
            });

            while (isRequestEnd == false)
            {
                yield return null;
            }

            if (callbackAction != null)
            {
                callbackAction(referrerString);
            }
        }
        else
        {
            // Off Android callbackAction is never called; this only completes any handlers still
            // pending from earlier requests.
            ReceiveInstallReferrerString(null);
        }
    }

    public void ReceiveInstallReferrerString(string referrerString)
    {
        if (_onReceiveInstallReferrerAction != null)
        {
            _onReceiveInstallReferrerAction(referrerString);
            _onReceiveInstallReferrerAction = null;
        }
    }
}
