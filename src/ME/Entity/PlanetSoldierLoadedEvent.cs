/*
 * Relays the instancing of a soldier's actor model as an event that carries the model's
 * GameObject. Start subscribes to the actor proxy of the PlanetSoldier on the same object. If the
 * model is already instanced, Start calls the handler at once. OnDestroy removes the subscription.
 */
using System;
using UnityEngine;

namespace ME.Entity
{
    /// <summary>
    /// Tells listeners once the soldier's actor model is instanced, at once if it already is.
    /// </summary>
    public class PlanetSoldierLoadedEvent : MonoBehaviour
    {
        public event Action<GameObject> ActorProxyLoadedEvent;

        private PlanetSoldier _who;

        void Start()
        {
            _who = GetComponent<PlanetSoldier>();
            // Without a soldier or an actor proxy nothing is subscribed, and the event never
            // fires.
            if (_who == null || _who.actorProxy == null)
            {
                return;
            }
            _who.actorProxy.AssetInstanced += _OnAssetInstanced;
            if (_who.actorProxy.isInstanced)
            {
                _OnAssetInstanced(_who.actorProxy, EventArgs.Empty);
            }
        }

        void OnDestroy()
        {
            if (_who != null && _who.actorProxy != null)
            {
                _who.actorProxy.AssetInstanced -= _OnAssetInstanced;
            }
        }

        private void _OnAssetInstanced(object sender, EventArgs e)
        {
            if (ActorProxyLoadedEvent != null)
            {
                ActorProxyLoadedEvent(_who.actorProxy.gameObject);
            }
        }
    }
}
