using UnityEngine;
using ME.Assets.Proxy;

namespace ME.Media.Actor {
    /// <summary>
    /// One avatar part (a model merged into the actor's main model). When its asset arrives the
    /// actor is retargeted, which merges every loaded part again.
    /// </summary>
    public class AvatarPartProxy : AssetProxy {

        private string _partName;

        public ActorProxy actorProxy { get; set; }

        public string partName { get { return _partName; } }

        public void LoadPart(string part_name, string part_path) {
            _partName = part_name;
            LoadFrom<GameObject>(part_path);
        }

        /// <summary>
        /// The loaded part model, or null while loading or when the load failed.
        /// </summary>
        public GameObject GetPrefab() {
            return prefab as GameObject;
        }

        protected override void OnAssetInstanced() {
            base.OnAssetInstanced();
            if (actorProxy != null) {
                actorProxy.Retarget(false);
            }
        }
    }
}
