/*
 * Builds an ActorProxy from actor data, either loaded by id through GameData or passed in, and
 * returns it disabled. Every overload returns null when there is no data.
 */
using ME.Utils;
using UnityEngine;

namespace ME.Media.Actor
{
    public class ActorProxyUtils
    {
        public static ActorProxy Create(int id)
        {
            var data = GameData.LoadActorData(id);
            if (data != null)
            {
                // The new GameObject is named after the actor id.
                var go = GameObjectEx.Create(id.ToString());
                var actorProxy = ActorProxy.CreateActorProxy(go, data);
                // The proxy is left disabled, and the caller enables it.
                actorProxy.enabled = false;
                return actorProxy;
            }

            return null;
        }

        public static ActorProxy Create(ActorData data)
        {
            if (data != null)
            {
                var go = GameObjectEx.Create(data.id.ToString());
                var actorProxy = ActorProxy.CreateActorProxy(go, data);
                actorProxy.enabled = false;
                return actorProxy;
            }

            return null;
        }

        /// <summary>
        /// Same as Create(ActorData), but goes through CreateActorProxyImmediate.
        /// </summary>
        public static ActorProxy CreateImmediate(ActorData data)
        {
            if (data != null)
            {
                var go = GameObjectEx.Create(data.id.ToString());
                var actorProxy = ActorProxy.CreateActorProxyImmediate(go, data);
                actorProxy.enabled = false;
                return actorProxy;
            }

            return null;
        }

        /// <summary>
        /// Attaches to the given object instead of creating one.
        /// </summary>
        public static ActorProxy Create(int id, GameObject gobj)
        {
            var data = GameData.LoadActorData(id);
            if (data != null)
            {
                var actorProxy = ActorProxy.CreateActorProxy(gobj, data);
                actorProxy.enabled = false;
                return actorProxy;
            }

            return null;
        }
    }
}
