/*
 * Tints a slider's fill image from the low colour through mid to full as the value rises. Awake
 * applies the value 1, and the listener is attached only while enabled.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ME.UI {
	public class SliderColor : MonoBehaviour {
		private Slider slider;
		private Image fill;

		private Color32 full = new Color32(181, 233, 41, 255);
		private Color32 mid = new Color32(249, 209, 3, 255);
		private Color32 low = new Color32(249, 90, 3, 255);

		private void Awake() {
			slider = GetComponent<Slider>();
			if (slider == null) slider = gameObject.AddComponent<Slider>();

			fill = slider.fillRect.GetComponent<Image>();
			OnValueChange(1f);
		}

		private void OnEnable() {
			slider.onValueChanged.AddListener(OnValueChange);
		}

		private void OnDisable() {
			slider.onValueChanged.RemoveListener(OnValueChange);
		}

		/// <summary>
		/// Values above 0.5 blend mid to full with t = (value - 0.5) * 2, so 0.75 gives t = 0.5.
		/// Lower values blend low to mid with t = value * 2, so 0.25 also gives t = 0.5.
		/// </summary>
		private void OnValueChange(float value) {
			if (fill != null) {
				if (value > 0.5f) {
					fill.color = Color.Lerp(mid, full, (value - 0.5f) * 2);
				} else {
					fill.color = Color.Lerp(low, mid, value * 2);
				}
			}
		}
	}
}
