/*
 * Sets an Image's color to one of two configured colors, using the Image on the same object when
 * none is assigned.
 */
using UnityEngine;
using UnityEngine.UI;
using ME.Entity;

namespace ME.UI
{
    public class SwitchColor : MonoBehaviour
    {
        public Image image;
        public Color defauldColor;
        public Color switchColor;
        void Awake()
        {
            if (image == null)
            {
                image = GetComponent<Image>();
            }
        }

        public void Switch(bool isDefault)
        {
            // If no Image was found, Switch does nothing.
            if (image == null)
            {
                return;
            }
            image.color = isDefault ? defauldColor : switchColor;
        }
    }
}
