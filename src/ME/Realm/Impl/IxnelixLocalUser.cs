/*
 * Keeps one shared signed-in user for the Ixnelix platform, backed by the session it is handed.
 * Authenticate answers true at once when a session is already set, and otherwise queues the
 * callback. OnAuthenticated stores the session and fires every queued callback once, in whichever
 * order the two calls arrive. authenticated, id and userName are all read from that session.
 */
using System;
using Ixnelix;
using UnityEngine.SocialPlatforms;

namespace ME.Realm.Impl
{
    /// <summary>
    /// The player signed in through Ixnelix. Authenticate answers once the SDK's login has come
    /// through OnAuthenticated, whichever of the two comes first.
    /// </summary>
    public class IxnelixLocalUser : LocalUserBase
    {
        private static IxnelixLocalUser _instance;

        private IxnelixSession _session;
        /// <summary>
        /// Callbacks queued by Authenticate before any session exists; += lets several waiters each
        /// receive one call.
        /// </summary>
        private Action<bool> _pending;

        public static IxnelixLocalUser Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new IxnelixLocalUser();
                }
                return _instance;
            }
        }

        public override string id
        {
            get { return _session != null ? _session.GetFpid() : null; }
        }

        public override string userName
        {
            get { return id; }
        }

        public override bool authenticated
        {
            get { return _session != null; }
        }

        public override void Authenticate(Action<bool> callback)
        {
            if (_session != null)
            {
                if (callback != null)
                {
                    callback(true);
                }
            }
            else
            {
                _pending += callback;
            }
        }

        public void OnAuthenticated(IxnelixSession session)
        {
            _session = session;
            // The queue is taken and cleared before it runs, so a callback that calls Authenticate
            // again finds the session set and is answered at once rather than queued a second
            // time.
            var pending = _pending;
            _pending = null;
            if (pending != null)
            {
                pending(true);
            }
        }
    }
}
