/*
 * Component with no fields or logic beyond its empty constructor.
 */
using UnityEngine;

namespace ME.Media.Model {
    public class AvatarMain : MonoBehaviour {

        public AvatarMain() {}

    }
}
