/*
 * Fades a material color property from its current value to target after an optional delay, then
 * destroys this component.
 */
using System.Collections;

using UnityEngine;

namespace ME.Media.Fx {
    public class ColorAnimation : MonoBehaviour {
        public string propertyName = "_TintColor";

        public Color target;

        public float delay;

        private float _speed;

        IEnumerator Start() {
            var propertyId = Shader.PropertyToID(propertyName);

            if (delay > 0) {
                yield return new WaitForSeconds(delay);
            }

            // renderer.material gives this renderer its own material instance, so only this
            // object's color changes.
            var renderer = GetComponent<Renderer>();
            var begin = renderer.material.GetColor(propertyId);
            float current = 0;
            while (true) {
                // The smooth time equals the frame time, so current approaches 1 within a few
                // frames. The loop breaks before setting a color once current passes 0.999.
                current = Mathf.SmoothDamp(current, 1, ref _speed, Time.deltaTime);
                if (current > 0.999f) {
                    break;
                }

                renderer.material.SetColor(propertyId, Color.Lerp(begin, target, current));
                yield return 1;
            }

            Object.Destroy(this);
        }
    }
}
