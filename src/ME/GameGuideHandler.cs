/*
 * Wraps guide callbacks as listeners on game event sources, and turns left-mouse input into
 * gesture samples while hosting a small static event hub. Each GameGuide handler subscribes its
 * own Invoke to one source when it is built: a soldier, the current planet scene, UIManager,
 * GameInstance or a switch's state change. Every event from that source is forwarded to the
 * callback, and a callback returning true ends the subscription, so it keeps listening until it
 * reports it is done. The nebulae switch variant instead unsubscribes on reaching the Closing
 * state and ignores the callback's result. GameInput samples the held mouse button into a
 * GestureHelper on a fixed interval and offers Register/Dispatch calls over its own static
 * Dispatcher.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using LuaInterface;
using ME;
using ME.Utils;

namespace ME
{
    /// <summary>
    /// Shared state for the event-source handlers: one event name used for both subscribing and
    /// unsubscribing, and the callback whose true result ends the subscription.
    /// </summary>
    public abstract class GameGuideHandler
    {
        protected string       _eventName;
        protected System.Func<object, object, bool> _callback;

        public GameGuideHandler(string eventName, System.Func<object, object, bool> callback)
        {
            _eventName = eventName;
            _callback  = callback;
        }

        /// <summary>
        /// Subclasses hand this method to their source; it receives the event's two arguments and
        /// forwards them to _callback.
        /// </summary>
        protected abstract void Invoke(object obj0, object obj1);
    }

    public class GameGuidePlayerSoldierHandler : GameGuideHandler
    {
        protected ME.Entity.PlayerSoldier _soldier;

        public GameGuidePlayerSoldierHandler(ME.Entity.PlayerSoldier soldier, string eventName, System.Func<object, object, bool> callback) : base(eventName, callback)
        {
            // With a null soldier nothing is registered and _soldier stays null, so this handler
            // receives no events.
            if (soldier == null) return;

            _soldier = soldier;
            _soldier.Register2(_eventName, Invoke, false);
        }

        protected override void Invoke(object obj0, object obj1)
        {
            // A true result detaches this handler from the soldier; false keeps it listening for
            // the next event of the same name.
            if (_callback(obj0, obj1))
                _soldier.Unregister2(_eventName, Invoke);
        }
    }

    public class GameGuideSoldierHandler : GameGuideHandler
    {
        protected ME.Entity.PlanetSoldier _soldier;

        public GameGuideSoldierHandler(ME.Entity.PlanetSoldier soldier, 
            string eventName, System.Func<object, object, bool> callback) : base(eventName, callback)
        {
            // Same null guard as the player-soldier handler: without a soldier there is no
            // subscription.
            if (soldier == null) return;

            _soldier   = soldier;
            _soldier.Register2(_eventName, Invoke, false);
        }

        protected override void Invoke(object obj0, object obj1)
        {
            // Returning true from the callback is the only way this handler is detached from the
            // soldier.
            if (_callback(obj0, obj1))
                _soldier.Unregister2(_eventName, Invoke);
        }
    }

    public class GameGuideSceneHandler : GameGuideHandler
    {
        protected ME.Scene.PlanetScene _scene;

        public GameGuideSceneHandler(string eventName, System.Func<object, object, bool> callback) : base(eventName, callback)
        {
            // The scene is looked up once, here; a scene replaced later isn't followed, and with
            // no scene nothing is registered.
            _scene = ME.GameStory.GetScene ();
            if (_scene == null) return;

            _scene.RegisterEvt(_eventName, Invoke, false);
        }

        protected override void Invoke(object obj0, object obj1)
        {
            if (_callback(obj0, obj1))
                _scene.UnregisterEvt(_eventName, Invoke);
        }
    }

    public class GameGuideUIManagerHandler : GameGuideHandler
    {
        public GameGuideUIManagerHandler(string eventName, System.Func<object, object, bool> callback) : base(eventName, callback)
        {
            // Registration is static on UIManager, so this handler stays reachable from there
            // until its callback returns true.
            ME.UI.UIManager.RegisterEvt(_eventName, Invoke, false);
        }

        protected override void Invoke(object obj0, object obj1)
        {
            if (_callback(obj0, obj1))
                ME.UI.UIManager.UnregisterEvt(_eventName, Invoke);
        }
    }

    public class GameGuideGameInstanceHandler : GameGuideHandler
    {
        public GameGuideGameInstanceHandler(string eventName, System.Func<object, object, bool> callback) : base(eventName, callback)
        {
            // GameInstance.RegisterEvt drops the registration if GameInstance's dispatcher doesn't
            // exist (before its Awake or after its OnDestroy), in which case the callback never
            // fires; false passes isOneShot as off.
            GameInstance.RegisterEvt(_eventName, Invoke, false);
        }

        protected override void Invoke(object obj0, object obj1)
        {
            if (_callback(obj0, obj1))
                GameInstance.UnregisterEvt(_eventName, Invoke);
        }
    }

    /// <summary>
    /// Same subscribe-until-true pattern, but on a switch's StateChangeHandler event, whose
    /// callback receives the switch state and a float argument.
    /// </summary>
    public class GameGuideSwitchHandler
    {
        private ME.Entity.SwitchBase _swtich;
        private System.Func<ME.Entity.SwitchBase.EState, float, bool> _callback;

        public GameGuideSwitchHandler(ME.Entity.SwitchBase swc, System.Func<ME.Entity.SwitchBase.EState, float, bool> callback)
        {
            _swtich     = swc;
            _callback   = callback;

            _swtich.StateChangeHandler += Invoke;
        }

        /// <summary>
        /// Returning true from the callback removes this handler from the switch's event; false
        /// keeps it attached.
        /// </summary>
        void Invoke(ME.Entity.SwitchBase.EState state, float arg)
        {
            if (_callback(state, arg))
                _swtich.StateChangeHandler -= Invoke;
        }
    }

    public class GameGuideNebulaeSwitchHandler
    {
        private ME.Entity.SwitchBase _swtich;
        private System.Func<ME.Entity.SwitchBase.EState, float, bool> _callback;

        public GameGuideNebulaeSwitchHandler(ME.Entity.SwitchBase swc, System.Func<ME.Entity.SwitchBase.EState, float, bool> callback)
        {
            _swtich     = swc;
            _callback   = callback;

            _swtich.StateChangeHandler += Invoke;
        }

        void Invoke(ME.Entity.SwitchBase.EState state, float arg)
        {
            // Unsubscribes on Closing before the callback runs, but the Closing event itself still
            // reaches the callback; because the callback's return value is ignored, every state
            // change up to and including Closing is forwarded.
            if (state == ME.Entity.SwitchBase.EState.Closing)
                _swtich.StateChangeHandler -= Invoke;
            
            _callback(state, arg);//需要每帧更新围攻结束倒计时
        }
    }

    /// <summary>
    /// MonoBehaviour that feeds left-mouse positions to a gesture helper each frame and exposes a
    /// static dispatcher separate from GameInstance's, so events sent through one aren't seen by
    /// listeners of the other.
    /// </summary>
    public class GameInput : MonoBehaviour
    {
        #region Private Fields

        /// <summary>
        /// Seconds left until the next held-button sample; reset to captureInterval on press and
        /// after each sample.
        /// </summary>
        private float _captureDelta = 0f;

        private bool _firstHelp = false;

        #endregion

        #region Serialized Fields

        /// <summary>
        /// Seconds between gesture samples while the button is held; at most one sample is taken
        /// per frame, so 0.05 gives at most about 20 per second.
        /// </summary>
        public float captureInterval = 0.05f;

        #endregion


        #region Private Members

        private Utils.GestureHelper _helper = new Utils.GestureHelper();

        /// <summary>
        /// Static and created with the class, so every GameInput component and caller shares one
        /// set of listeners, and it exists before any GameInput wakes.
        /// </summary>
        private static Dispatcher _dispatcher = new Dispatcher();

        #endregion

        #region Message Functions

        private void Awake()
        {
            _helper.AddSimpleGesture();
            _helper.Committed += _helper_Committed;
        }

        void _helper_Committed(object sender, GestureCommitEvent e)
        {
            if (!String.IsNullOrEmpty(e.text))
            {
            }
        }

        #endregion

        #region Public Functions

        /// <summary>
        /// The Action, Action&lt;object&gt; and Action&lt;object, object&gt; overloads all go
        /// through Dispatcher.Add; Dispatch always passes two arguments and pads missing ones with
        /// null.
        /// </summary>
        public static void Register(string eventName, Action func, bool isOneShot = false)
        {
            if (_dispatcher != null)
                _dispatcher.Add(eventName, func, isOneShot);
        }

        public static void Register(string eventName, Action<object> func, bool isOneShot = false)
        {
            if (_dispatcher != null)
                _dispatcher.Add(eventName, func, isOneShot);
        }

        public static void Register(string eventName, Action<object, object> func, bool isOneShot = false)
        {
            if (_dispatcher != null)
                _dispatcher.Add(eventName, func, isOneShot);
        }

        public static void RegisterFunc(string eventName, Func<bool> func, bool isOneShot = false)
        {
            if (_dispatcher != null)
                _dispatcher.Add(eventName, func, isOneShot);
        }

        public static void RegisterFunc(string eventName, Func<object, bool> func, bool isOneShot = false)
        {
            if (_dispatcher != null)
                _dispatcher.Add(eventName, func, isOneShot);
        }

        public static void RegisterFunc(string eventName, Func<object, object, bool> func, bool isOneShot = false)
        {
            if (_dispatcher != null)
                _dispatcher.Add(eventName, func, isOneShot);
        }

        public static void Unregister(string eventName, Action func)
        {
            if (_dispatcher != null)
                _dispatcher.Remove(eventName, func);
        }

        public static void Unregister(string eventName, Action<object> func)
        {
            if (_dispatcher != null)
                _dispatcher.Remove(eventName, func);
        }

        public static void Unregister(string eventName, Action<object, object> func)
        {
            if (_dispatcher != null)
                _dispatcher.Remove(eventName, func);
        }

        public static void UnregisterFunc(string eventName, Func<bool> func)
        {
            if (_dispatcher != null)
                _dispatcher.Remove(eventName, func);
        }

        public static void UnregisterFunc(string eventName, Func<object, bool> func)
        {
            if (_dispatcher != null)
                _dispatcher.Remove(eventName, func);
        }

        public static void UnregisterFunc(string eventName, Func<object, object, bool> func)
        {
            if (_dispatcher != null)
                _dispatcher.Remove(eventName, func);
        }

        /// <summary>
        /// Drops every listener for every event name, including those added by other callers.
        /// </summary>
        public static void UnregisterAll()
        {
            if (_dispatcher != null)
                _dispatcher.Clear();
        }

        public static void Dispatch(string eventName)
        {
            if (_dispatcher != null)
                _dispatcher.Dispatch(eventName, null, null);
        }

        public static void Dispatch(string eventName, object arg0)
        {
            if (_dispatcher != null)
                _dispatcher.Dispatch(eventName, arg0, null);
        }

        public static void Dispatch(string eventName, object arg0, object arg1)
        {
            if (_dispatcher != null)
                _dispatcher.Dispatch(eventName, arg0, arg1);
        }

        /// <summary>
        /// True when at least one listener is registered under eventName; false when there is none
        /// or no dispatcher.
        /// </summary>
        public static bool IsPending(string eventName)
        {
            return _dispatcher != null && _dispatcher.Count(eventName) > 0;
        }

        #endregion

        #region Message Functions

        private void Update()
        {
            // On the press frame GetMouseButton is also true, so the countdown below already runs
            // once in that same frame.
            if (Input.GetMouseButtonDown(0))
            {
                _helper.Begin(new Vector2(Input.mousePosition.x, Input.mousePosition.y));
                _captureDelta = captureInterval;
            }
            if (Input.GetMouseButton(0))
            {
                // With the default 0.05 s and 0.016 s frames, the countdown goes 0.034, 0.018,
                // 0.002, -0.014, so the fourth held frame (counting the press frame) takes a
                // sample and the counter restarts at 0.05, dropping the 0.014 overshoot.
                if ((_captureDelta -= Time.deltaTime) < 0f)
                {
                    _captureDelta = captureInterval;
                    _helper.Update(new Vector2(Input.mousePosition.x, Input.mousePosition.y));
                }
            }
            // The release position reaches End even when no intermediate sample was taken.
            if (Input.GetMouseButtonUp(0))
            {
                _helper.End(new Vector2(Input.mousePosition.x, Input.mousePosition.y));
            }
            // Shows help on backquote release only while _firstHelp is true, then clears the flag
            // so it happens once.
            if (Input.GetKeyUp(KeyCode.BackQuote) && _firstHelp)
            {
                GameTrace.ShowHelp();
                _firstHelp = false;
            }
        }

        #endregion
    }
}
