/*
 * Sizes a bubble background for a given number of buttons, using the grid's padding, cell height
 * and spacing. It stretches the bottom image to the total height minus the top image's height, and
 * stores adaptHeight for PopInteractList to use when offsetting the bubble.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ME.UI
{
    public class SelfAdaptBubble : MonoBehaviour
    {
        protected int buttonAmount;
        public Image topImage;
        public Image bottomImage;
        public GridLayoutGroup gridLayout;
        
        float _adaptHeight;

        public float adaptHeight
        {
            get
            {
                return this._adaptHeight;
            }
        }

        public void SetButtonAmount(int buttonAmount)
        {
            this.buttonAmount = buttonAmount;
            Redraw();
        }


        private void Redraw()
        {
            float itemHeight = gridLayout.cellSize.y;
            float topHeight = topImage.GetComponent<RectTransform>().sizeDelta.y;
            float cap = 15f;
            // Padding 10 and 10, cells of 40, spacing 5 and 3 buttons give 10 + 10 + 120 + 10 =
            // 150.
            float adaptBubleHeight = gridLayout.padding.top + gridLayout.padding.bottom + 
                itemHeight * buttonAmount + (buttonAmount - 1) * gridLayout.spacing.y;
            // In that example this gives 150 − 20 − 15 = 115, which excludes the padding and the
            // fixed 15.
            this._adaptHeight = (adaptBubleHeight - gridLayout.padding.top - gridLayout.padding.bottom - cap);

            float adaptBottomHeight = adaptBubleHeight - topHeight;
            Vector2 bottomSize = bottomImage.rectTransform.sizeDelta;
            bottomSize.y = adaptBottomHeight;
            bottomImage.rectTransform.sizeDelta = bottomSize;
        }
    }
}
