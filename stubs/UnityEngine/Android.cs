// Stand-in for the Unity engine's Android bridge (AndroidJavaClass, AndroidJavaObject): it answers
// only the Java calls the game makes, for a device whose installed packages and install referrer the
// host sets. Any other call throws, naming it.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        private const string ReferrerReceiver = "com.pelnono.skeleton.androidnativelibrary.InstallReferrerReceiver";

        /// <summary>
        /// The packages installed on the device.
        /// </summary>
        public static readonly List<string> InstalledPackages = new List<string>();

        /// <summary>
        /// The referrer the app was installed with; none by default.
        /// </summary>
        public static string InstallReferrer;

        private readonly string _javaName;

        internal AndroidJavaObject(string javaName)
        {
            _javaName = javaName;
        }

        public T GetStatic<T>(string fieldName)
        {
            return (T)Answer(fieldName, null);
        }

        public void CallStatic(string methodName, params object[] args)
        {
            Answer(methodName, args);
        }

        public T Call<T>(string methodName, params object[] args)
        {
            return (T)Answer(methodName, args);
        }

        public void Call(string methodName, params object[] args)
        {
            Answer(methodName, args);
        }

        public void Dispose()
        {
        }

        private object Answer(string member, object[] args)
        {
            switch (_javaName + "." + member)
            {
                case "com.unity3d.player.UnityPlayer.currentActivity":
                    return new AndroidJavaObject("activity");
                case "activity.getPackageManager":
                    return new AndroidJavaObject("packageManager");
                case "packageManager.getLaunchIntentForPackage":
                    return InstalledPackages.Contains((string)args[0]) ? new AndroidJavaObject("launch " + args[0]) : null;
                case "activity.startActivity":
                    Console.WriteLine("Android: " + ((AndroidJavaObject)args[0])._javaName);
                    return null;
                case ReferrerReceiver + ".setContext":
                    return null;
                case ReferrerReceiver + ".getReferrerString":
                    GameObject.Find((string)args[0]).SendMessage((string)args[1], InstallReferrer);
                    return null;
                default:
                    throw new NotSupportedException("No Android answer for " + _javaName + "." + member);
            }
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}
