/*
 * Walks up the transform hierarchy to find a component, and tests whether behaviours are active. A
 * null argument counts as inactive, or as nothing to do.
 */
using UnityEngine;

namespace ME.Utils
{
    public static class ComponentEx
    {
        /// <summary>
        /// The search starts at the parent rather than at transform itself, and recurses to the
        /// nearest ancestor holding T. Reaching the root yields null.
        /// </summary>
        public static T FindUpward<T>(Transform transform) where T : Component
        {
            if (transform.parent == null)
            {
                return null;
            }
            T v = transform.parent.GetComponent<T>();
            if (v != null)
            {
                return v;
            }
            return FindUpward<T>(transform.parent);
        }

        public static bool IsActiveAndEnabled(this Behaviour behaviour)
        {
            return behaviour != null && behaviour.enabled && behaviour.gameObject.activeInHierarchy;
        }

        public static bool IsActived(this Behaviour behaviour)
        {
            // Unlike IsActiveAndEnabled, this ignores the behaviour's own enabled flag.
            return behaviour != null && behaviour.gameObject.activeInHierarchy;
        }

        public static void SetRenderable(this ParticleSystem ps, bool enabled)
        {
            if (ps != null)
            {
                var psr = ps.GetComponent<ParticleSystemRenderer>();
                if(psr != null)
                {
                    psr.enabled = enabled;
                }
            }
        }
    }
}
