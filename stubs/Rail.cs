// Stands in for the WeGame Rail SDK (namespace rail): init succeeds; events posted by the host are
// queued and delivered to the registered callbacks by rail_api.RailFireEvents.
using System.Collections.Generic;

namespace rail
{
    public enum RailResult
    {
        kSuccess = 0,
        kFailure = 1,
    }

    public enum RAILEventID
    {
        kRailEventSystemStateChanged,
        kRailEventCustomizeAntiAddictionActions,
    }

    public enum RailSystemState
    {
        kRailSystemStateOnline,
        kRailSystemStateOffline,
        kRailSystemStatePlayerOffline,
    }

    public class RailGameID
    {
        public ulong id_;
    }

    public class EventBase
    {
        public RailResult result;
    }

    public class RailSystemStateChanged : EventBase
    {
        public RailSystemState state;
    }

    public class RailCustomizeAntiAddictionActions : EventBase
    {
        public string anti_addiction_actions;
    }

    public delegate void RailEventCallBackHandler(RAILEventID event_id, EventBase data);

    public class RailCallBackHelper
    {
        public static readonly RailCallBackHelper Instance = new RailCallBackHelper();

        public void RegisterCallback(RAILEventID event_id, RailEventCallBackHandler handler)
        {
            rail_api.callbacks.Add(new KeyValuePair<RAILEventID, RailEventCallBackHandler>(event_id, handler));
        }

        public void UnregisterAllCallback()
        {
            rail_api.callbacks.Clear();
        }
    }

    public static class rail_api
    {
        internal static readonly List<KeyValuePair<RAILEventID, RailEventCallBackHandler>> callbacks =
            new List<KeyValuePair<RAILEventID, RailEventCallBackHandler>>();
        static readonly Queue<KeyValuePair<RAILEventID, EventBase>> events = new Queue<KeyValuePair<RAILEventID, EventBase>>();
        static bool initialized;

        static rail_api()
        {
            UnityEngine.Host.ResetHooks += () =>
            {
                callbacks.Clear();
                events.Clear();
                initialized = false;
            };
        }

        /// <summary>
        /// Always false here, so no restart is asked for; the SDK's check can answer true when the
        /// game was not started through its client.
        /// </summary>
        public static bool RailNeedRestartAppForCheckingEnvironment(RailGameID game_id, int argc, string[] argv)
        {
            return false;
        }

        /// <summary>
        /// Always succeeds here, with no platform client to reach.
        /// </summary>
        public static bool RailInitialize()
        {
            initialized = true;
            return true;
        }

        public static void RailFinalize()
        {
            initialized = false;
            events.Clear();
        }

        // Stand-in only: the platform (host or test) sends an event.
        public static void PostEvent(RAILEventID event_id, EventBase data)
        {
            events.Enqueue(new KeyValuePair<RAILEventID, EventBase>(event_id, data));
        }

        public static void RailFireEvents()
        {
            while (initialized && events.Count > 0)
            {
                KeyValuePair<RAILEventID, EventBase> e = events.Dequeue();
                foreach (var callback in callbacks.ToArray())
                {
                    if (callback.Key == e.Key)
                    {
                        callback.Value(e.Key, e.Value);
                    }
                }
            }
        }
    }
}
