using System;
using System.Collections.Generic;

/// <summary>
/// Game events by type: Trigger hands an event to every listener registered for its type, in the
/// order they were registered.
/// </summary>
public class ScriptEventSystem
{
    private readonly Dictionary<Type, List<Delegate>> _listeners = new Dictionary<Type, List<Delegate>>();

    public void RegisterListener<T>(Action<T> listener)
    {
        List<Delegate> listeners;
        if (_listeners.TryGetValue(typeof(T), out listeners) == false)
        {
            listeners = new List<Delegate>();
            _listeners.Add(typeof(T), listeners);
        }
        listeners.Add(listener);
    }

    public void Trigger<T>(T e)
    {
        List<Delegate> listeners;
        if (_listeners.TryGetValue(typeof(T), out listeners))
        {
            // A copy, so a listener may register or drop listeners while the event is handed out.
            foreach (Action<T> listener in listeners.ToArray())
            {
                listener(e);
            }
        }
    }

    /// <summary>
    /// Drops every listener whose target is owner.
    /// </summary>
    public void UnregisterListenerAll(object owner)
    {
        foreach (var listeners in _listeners.Values)
        {
            listeners.RemoveAll(l => l.Target == owner);
        }
    }
}
