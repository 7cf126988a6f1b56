/*
 * Shows one set of GameObjects and hides the other whenever the required Toggle changes value.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ME.UI
{
    [RequireComponent(typeof(Toggle))]
    public class ToggleActive : MonoBehaviour
    {
        public GameObject[] activeWhenSelectedGos;
        public GameObject[] inactiveWhenSelectedGos;

        void Awake()
        {
            Toggle btn = GetComponent<Toggle>();
            if (btn != null)
            {
                // Removing first keeps this handler registered at most once as a runtime listener.
                btn.onValueChanged.RemoveListener(ToggleValueChange);
                btn.onValueChanged.AddListener(ToggleValueChange);
            }
        }

        /// <summary>
        /// The initial state is not applied in Awake, only on value changes or direct calls. Every
        /// array entry must be assigned, because a null element throws.
        /// </summary>
        public void ToggleValueChange(bool isSelected)
        {
            for (int i = 0, max = activeWhenSelectedGos.Length; i < max; i++)
            {
                activeWhenSelectedGos[i].SetActive(isSelected);
            }
            for (int i = 0, max = inactiveWhenSelectedGos.Length; i < max; i++)
            {
                inactiveWhenSelectedGos[i].SetActive(!isSelected);
            }
        }
    }
}
