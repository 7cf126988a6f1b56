using UnityEngine;
using UnityEngine.UI;

namespace ME.UI
{
    /// <summary>
    /// The label of a tab toggle, set by the screen that owns the toggle.
    /// </summary>
    public class ToggleText : MonoBehaviour
    {
        public Text target;
    }
}
