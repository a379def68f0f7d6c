/*
 * Routes named events. EventManager hands out one Event object per name, listeners attach to it,
 * and firing it reports back to the manager. The manager then raises OnEventHandled if the event
 * had listeners, or OnEventNotHandled if it had none, passing the event name with the original
 * sender and arguments. GenericEventArgs separately carries a single typed result.
 */
using System;
using System.Collections.Specialized;

namespace Zenleza.OC.Shared.Eventing
{
    public class GenericEventArgs<T> : System.EventArgs
    {
        public T Result { get; set; }

        public GenericEventArgs(T result)
        {
            Result = result;
        }
    }
    /// <summary>
    /// Summary description for EventManagerEventArgs.
    /// </summary>
    public class EventManagerEventArgs : EventArgs
    {
        private readonly string _eventName;
        private readonly EventArgs _orgEventArgs;
        private readonly object _orgSender;

        public EventManagerEventArgs(string eventName, object orgSender, EventArgs orgEventArgs)
        {
            _eventName = eventName;
            _orgSender = orgSender;
            _orgEventArgs = orgEventArgs;
        }

        public string EventName
        {
            get { return _eventName; }
        }

        public object OrgSender
        {
            get { return _orgSender; }
        }

        public EventArgs OrgEventArgs
        {
            get { return _orgEventArgs; }
        }
    }

    public class Event
    {
        private readonly string _name;
        private readonly EventManager _owner;
        /// <summary>
        /// True while Fire is running listeners. It is restored to its previous value afterwards,
        /// so nested firing of the same event keeps it true until the outermost call ends.
        /// </summary>
        private bool _executing;
        private event EventHandler _event;

        internal Event(EventManager owner, string name)
        {
            _owner = owner;
            _name = name;
            _executing = false;
        }

        public string Name
        {
            get { return _name; }
        }

        public bool Executing
        {
            get { return _executing; }
        }

        public void AddListener(EventHandler e)
        {
            _event += e;
        }

        public void RemoveListener(EventHandler e)
        {
            _event -= e;
        }

        /// <summary>
        /// When firing nests, the outer call saves false and sets true; a listener firing again
        /// saves true and restores true on exit; the outer call then restores false. Handled only
        /// means a listener was attached. The manager is notified after the listeners run.
        /// </summary>
        public void Fire(object sender, EventArgs e)
        {
            bool handled = false;

            bool reExecuting = _executing;
            _executing = true;

            if (_event != null)
            {
                handled = true;
                _event(sender, e);
            }
            _executing = reExecuting;
            _owner.EventFired(this, handled, sender, e);
        }
    }

    public class EventManager
    {
        private readonly HybridDictionary _events = new HybridDictionary();

        /// <summary>
        /// Reading an unknown name creates and stores a new Event, so any lookup registers the
        /// name, and later lookups return the same object. Names are compared case-sensitively,
        /// which is the dictionary's default.
        /// </summary>
        public Event this[string name]
        {
            get
            {
                var e = (Event) _events[name];
                if (e == null)
                {
                    e = new Event(this, name);
                    _events[name] = e;
                }
                return e;
            }
        }

        public event EventHandler<EventManagerEventArgs> OnEventHandled;
        public event EventHandler<EventManagerEventArgs> OnEventNotHandled;

        internal void EventFired(Event e, bool handled, object sender, EventArgs args)
        {
            var emargs = new EventManagerEventArgs(e.Name, sender, args);
            if (handled)
            {
                if (OnEventHandled != null)
                    OnEventHandled(this, emargs);
            }
            else
            {
                if (OnEventNotHandled != null)
                    OnEventNotHandled(this, emargs);
                return;
            }
        }
    }
}
