/*
 * Scrolling notice banner. SetNotifyMessage places the text at an x equal to its own rect width
 * and starts the scroll. Update then moves it 2 units left per frame until it passes minus its
 * preferred width, and then closes the frame. The speed is per frame, so a width of 400 and a
 * preferred width of 300 take 350 frames.
 */
namespace ME.UI
{
    using UnityEngine;
    using UnityEngine.UI;

    public class NotifyUI : Frame
    {
        public string notifyStr;
        public Text notifyText;
        private bool enable;

        public void SetNotifyMessage(string str)
        {
            this.notifyText.text = str;
            Vector3 localPosition = this.notifyText.transform.localPosition;
            localPosition.x = this.notifyText.rectTransform.sizeDelta.x;
            this.notifyText.transform.localPosition = localPosition;
            this.enable = true;
        }

        private void Update()
        {
            if (this.enable)
            {
                if (this.notifyText.transform.localPosition.x <= -this.notifyText.preferredWidth)
                {
                    this.enable = false;
                    base.DestoryUI();
                }
                else
                {
                    this.notifyText.transform.localPosition += new Vector3(-2f, 0f, 0f);
                }
            }
        }
    }
}
