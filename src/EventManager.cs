/*
 * An event bus with a single instance, keyed by event-argument type. Listeners added for a type
 * are combined into one multicast delegate stored under that Type. Send looks up the generic type
 * argument T and calls every listener in the order they were added. When the last listener for a
 * type is removed, the type's entry is dropped.
 */
using System.Collections.Generic;
using System;

    public class EventArgs
    {
        public object Parameter;
    }

    public class EventManager
    {
        #region Singleton

        public static readonly EventManager Instance = new EventManager();

        private EventManager()
        {
            _delegates = new Dictionary<Type, Delegate>();
        }

        #endregion

        #region Delegates

        public delegate void EventDelegate<T>(T e) where T : EventArgs;

        #endregion

        private readonly Dictionary<Type, Delegate> _delegates;

        public void AddListener<T>(EventDelegate<T> listener) where T : EventArgs
        {
            Delegate d;
            // Adding the same listener twice stores it twice, so Send calls it twice.
            if (_delegates.TryGetValue(typeof(T), out d)) {
                _delegates[typeof(T)] = Delegate.Combine(d, listener);
            } else {
                _delegates[typeof(T)] = listener;
            }
        }



        public void RemoveListener<T>(EventDelegate<T> listener) where T : EventArgs
        {
            Delegate d;
            if (_delegates.TryGetValue(typeof(T), out d)) {
                // Delegate.Remove removes only the last matching occurrence. Removing a listener
                // that was never added leaves the chain unchanged.
                Delegate currentDel = Delegate.Remove(d, listener);
                if (currentDel == null) {
                    _delegates.Remove(typeof(T));
                } else {
                    _delegates[typeof(T)] = currentDel;
                }
            }
        }



        public void Send<T>(T e) where T : EventArgs
        {
            if (e == null)
                throw new ArgumentNullException("e");

            Delegate d;
            // The key is the generic type T, not the runtime type of e, so a subclass sent as
            // EventArgs reaches only EventArgs listeners.
            if (_delegates.TryGetValue(typeof(T), out d)) {
                EventDelegate<T> callback = d as EventDelegate<T>;
                if (callback != null) {
                    callback(e);
                }
            }
        }
    }
