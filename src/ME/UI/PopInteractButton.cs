/*
 * Holds the label that PopInteractList fills with a localized button name.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ME.UI
{
    public class PopInteractButton : MonoBehaviour
    {
        public Text curText;
    }
}
