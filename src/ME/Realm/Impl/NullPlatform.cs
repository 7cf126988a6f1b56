/*
 * Supplies a platform whose local user is built from a fixed id and name, the device's unique
 * identifier and device name when no arguments are given. Signing in needs no network and always
 * reports success.
 */
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace ME.Realm.Impl
{
    /// <summary>
    /// The platform without a social network: the local user is the machine (no arguments) or the
    /// user given by id and name, and signs in at once.
    /// </summary>
    public class NullPlatform : PlatformBase
    {
        private readonly NullLocalUser _localUser;

        public NullPlatform()
            : this(SystemInfo.deviceUniqueIdentifier, SystemInfo.deviceName)
        {
        }

        public NullPlatform(string id, string name)
        {
            _localUser = new NullLocalUser(id, name);
        }

        public override ILocalUser localUser
        {
            get { return _localUser; }
        }

        class NullLocalUser : LocalUserBase
        {
            private readonly string _id;
            private readonly string _userName;
            /// <summary>
            /// False until the first Authenticate call; nothing sets it back, so once signed in
            /// this user stays authenticated for the platform's lifetime.
            /// </summary>
            private bool _authenticated;

            public NullLocalUser(string id, string userName)
            {
                _id = id;
                _userName = userName;
            }

            public override string id
            {
                get { return _id; }
            }

            public override string userName
            {
                get { return _userName; }
            }

            public override bool authenticated
            {
                get { return _authenticated; }
            }

            /// <summary>
            /// The flag is set before the callback runs, so a callback that reads authenticated or
            /// state already sees true and Online.
            /// </summary>
            public override void Authenticate(Action<bool> callback)
            {
                _authenticated = true;
                if (callback != null)
                {
                    callback(true);
                }
            }
        }
    }
}
