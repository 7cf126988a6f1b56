/*
 * Component storing bone names that MeshCombine looks up by name under the target instance.
 */
using UnityEngine;
using System.Collections.Generic;

namespace ME.Media.Model {
    public class AvatarPart : MonoBehaviour {

        public List<string> bones = new List<string>();

        public AvatarPart() {}

    }
}
