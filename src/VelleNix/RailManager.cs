/*
 * Starts the rail API when the object wakes and shuts it down when the object is destroyed. After
 * a successful start it registers one handler for system-state and anti-addiction events, and a
 * coroutine pumps the API's event queue every 0.1 seconds. Each event is logged and forwarded to
 * onRailEvent subscribers. RailFinalize undoes these steps only if startup succeeded.
 */
using System;
using System.Collections;
using UnityEngine;

namespace VelleNix
{
    public class RailManager : MonoBehaviour
    {
        /// <summary>
        /// Raised for every registered event, whether it succeeded or failed, before any local
        /// handling.
        /// </summary>
        public event rail.RailEventCallBackHandler onRailEvent;
        private readonly rail.RailCallBackHelper _myCallbackHelper = rail.RailCallBackHelper.Instance;
        private bool _initSDKSuccess = false;

        void Awake()
        {
            RailInitialize();
        }

        void OnDestroy()
        {
            RailFinalize();
        }

        public bool RailInitialize()
        {
            rail.RailGameID my_game_id = new rail.RailGameID();
            my_game_id.id_ = 0;

            String[] argv = new String[1];
            argv[0] = "";

            // Application.Quit only requests shutdown, so control still continues to the
            // initialize call below in the same call.
            if (rail.rail_api.RailNeedRestartAppForCheckingEnvironment(my_game_id, 0, null))
            {
                Debug.Log("Rail Need Restart");
                Application.Quit();
            }

            if (rail.rail_api.RailInitialize())
            {
                Debug.Log("Rail SDK initialization Success");
                InitRailCallBacks();
                return true;
            }
            else
            {
                Application.Quit();
                Debug.Log("Rail SDK initialization failure");
            }
            return false;
        }

        void InitRailCallBacks()
        {
            // Set before the coroutine starts and the handler is registered, so RailFinalize knows
            // there is something to undo.
            _initSDKSuccess = true;

            // Started by name so that StopCoroutine with the same string can stop it in
            // RailFinalize.
            StartCoroutine("RunEvents");

            _myCallbackHelper.RegisterCallback(rail.RAILEventID.kRailEventSystemStateChanged, OnRailEvent);
            _myCallbackHelper.RegisterCallback(rail.RAILEventID.kRailEventCustomizeAntiAddictionActions, OnRailEvent);
        }

        IEnumerator RunEvents()
        {

            while (true)
            {

                // Events fire only from this loop, so callbacks run on the main thread, at most
                // every 0.1 seconds, while this GameObject is active.
                yield return new WaitForSeconds(0.1f);
                rail.rail_api.RailFireEvents();

            }
        }
        void OnRailEvent(rail.RAILEventID id, rail.EventBase data)
        {
            Debug.Log(string.Format("Event Recive{0} {1}", id, data.result));
            if (onRailEvent != null)
                onRailEvent(id, data);
            // Failed events are logged and passed on above, otherwise ignored here.
            if (data.result != rail.RailResult.kSuccess)
                return;

            if (id == rail.RAILEventID.kRailEventSystemStateChanged)
            {
                rail.RailSystemStateChanged state_data = (rail.RailSystemStateChanged)data;
                if (state_data.state == rail.RailSystemState.kRailSystemStateOnline)
                {
                }
                else if (state_data.state == rail.RailSystemState.kRailSystemStateOffline)
                {
                }
                else if (state_data.state == rail.RailSystemState.kRailSystemStatePlayerOffline)
                {
                }
            }
        }

        /// <summary>
        /// Called from OnDestroy and also public. It returns at once if startup never reached
        /// InitRailCallBacks.
        /// </summary>
        public void RailFinalize()
        {
            if (!_initSDKSuccess)
                return;

            StopCoroutine("RunEvents");
            _myCallbackHelper.UnregisterAllCallback();
            rail.rail_api.RailFinalize();
        }
    }

}
