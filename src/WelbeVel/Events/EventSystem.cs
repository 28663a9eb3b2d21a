using System;
using System.Collections.Generic;

namespace WelbeVel.Events
{
    /// <summary>
    /// Sends each raised event to the listeners of its type. The listeners are copied before they
    /// are called, so a listener may add or remove listeners while an event is raised.
    /// </summary>
    public class EventSystem
    {
        private static EventSystem instance;

        private readonly Dictionary<Type, List<KeyValuePair<Delegate, Action<BaseEvent>>>> listeners = new Dictionary<Type, List<KeyValuePair<Delegate, Action<BaseEvent>>>>();

        public static EventSystem Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new EventSystem();
                }
                return instance;
            }
        }

        public void AddListener<T>(Action<T> listener) where T : BaseEvent
        {
            List<KeyValuePair<Delegate, Action<BaseEvent>>> list;
            if (!listeners.TryGetValue(typeof(T), out list))
            {
                list = new List<KeyValuePair<Delegate, Action<BaseEvent>>>();
                listeners[typeof(T)] = list;
            }
            if (list.FindIndex(pair => pair.Key.Equals(listener)) < 0)
            {
                list.Add(new KeyValuePair<Delegate, Action<BaseEvent>>(listener, e => listener((T)e)));
            }
        }

        public void RemoveListener<T>(Action<T> listener) where T : BaseEvent
        {
            List<KeyValuePair<Delegate, Action<BaseEvent>>> list;
            if (listeners.TryGetValue(typeof(T), out list))
            {
                list.RemoveAll(pair => pair.Key.Equals(listener));
            }
        }

        public void Raise(BaseEvent e)
        {
            List<KeyValuePair<Delegate, Action<BaseEvent>>> list;
            if (listeners.TryGetValue(e.GetType(), out list))
            {
                foreach (KeyValuePair<Delegate, Action<BaseEvent>> pair in list.ToArray())
                {
                    // A listener taken off by an earlier one is not called any more.
                    if (list.Contains(pair))
                    {
                        pair.Value(e);
                    }
                }
            }
        }
    }
}
