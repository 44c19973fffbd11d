// Stand-in for the Unity engine (UnityEngine): scene objects, behaviours and coroutines, run by the
// host through Engine.Frame, Engine.Pause and Engine.Quit in place of the player loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; }

        /// <summary>
        /// Only prefabs are copied here: the copy is a live object with the prefab's components.
        /// </summary>
        public static Object Instantiate(Object original)
        {
            var prefab = (GameObject)original;
            var copy = new GameObject(prefab.name + "(Clone)");
            foreach (var type in prefab.PrefabComponents)
                copy.AddComponent(type);
            return copy;
        }

        /// <summary>
        /// No scene is ever unloaded here, so every object lives on already.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
        }
    }

    public class GameObject : Object
    {
        internal readonly List<MonoBehaviour> Components = new List<MonoBehaviour>();
        internal readonly Type[] PrefabComponents;

        public GameObject(string name)
        {
            this.name = name;
            Engine.Objects.Add(this);
        }

        /// <summary>
        /// A prefab is not in the scene; it names the components its copies get.
        /// </summary>
        internal GameObject(string name, Type[] prefabComponents)
        {
            this.name = name;
            PrefabComponents = prefabComponents;
        }

        public T AddComponent<T>() where T : MonoBehaviour
        {
            return (T)AddComponent(typeof(T));
        }

        internal MonoBehaviour AddComponent(Type type)
        {
            var behaviour = (MonoBehaviour)Activator.CreateInstance(type);
            behaviour.gameObject = this;
            Components.Add(behaviour);
            Engine.Send(behaviour, "Awake");
            Engine.Send(behaviour, "OnEnable");
            return behaviour;
        }

        public static GameObject Find(string name)
        {
            return Engine.Objects.FirstOrDefault(o => o.name == name);
        }

        public void SendMessage(string methodName, object value)
        {
            foreach (var behaviour in Components.ToArray())
                Engine.Send(behaviour, methodName, value);
        }
    }

    public class MonoBehaviour : Object
    {
        public GameObject gameObject { get; internal set; }

        /// <summary>
        /// Runs the routine to its first yield at once; the rest runs in later frames.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine(routine);
            coroutine.Step();
            if (!coroutine.Done)
                Engine.Coroutines.Add(coroutine);
            return coroutine;
        }
    }

    public sealed class Coroutine
    {
        private readonly IEnumerator _routine;
        private Coroutine _waitFor;
        internal bool Done;

        internal Coroutine(IEnumerator routine)
        {
            _routine = routine;
        }

        /// <summary>
        /// A yielded Coroutine holds this one until it is done; anything else waits one frame.
        /// </summary>
        internal void Step()
        {
            if (_waitFor != null && !_waitFor.Done)
                return;
            try
            {
                Done = !_routine.MoveNext();
                _waitFor = Done ? null : _routine.Current as Coroutine;
            }
            catch (Exception e)
            {
                Done = true;
                Debug.LogException(e);
            }
        }
    }

    /// <summary>
    /// The player loop, which the host drives; not a Unity API.
    /// </summary>
    public static class Engine
    {
        internal static readonly List<GameObject> Objects = new List<GameObject>();
        internal static readonly List<Coroutine> Coroutines = new List<Coroutine>();
        private static bool _started;

        public static MonoBehaviour[] Behaviours
        {
            get { return Objects.SelectMany(o => o.Components).ToArray(); }
        }

        /// <summary>
        /// The first frame sends OnApplicationPause(false), as entering play does; each frame then
        /// moves the time on, calls every Update, and steps the coroutines.
        /// </summary>
        public static void Frame()
        {
            if (!_started)
            {
                _started = true;
                Pause(false);
            }
            Time.time += 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 60);
            foreach (var behaviour in Behaviours)
                Send(behaviour, "Update");
            foreach (var coroutine in Coroutines.ToArray())
                coroutine.Step();
            Coroutines.RemoveAll(c => c.Done);
        }

        public static void Pause(bool paused)
        {
            foreach (var behaviour in Behaviours)
                Send(behaviour, "OnApplicationPause", paused);
        }

        /// <summary>
        /// Writes the PlayerPrefs to their file, as the player does when the application quits.
        /// </summary>
        public static void Quit()
        {
            PlayerPrefs.Save();
        }

        /// <summary>
        /// Calls the named method if the behaviour has one; what it throws is logged, and play goes on.
        /// </summary>
        internal static void Send(MonoBehaviour behaviour, string methodName, params object[] args)
        {
            var method = behaviour.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method == null)
                return;
            try
            {
                method.Invoke(behaviour, method.GetParameters().Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }
    }
}
