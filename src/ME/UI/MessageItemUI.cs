/*
 * Shows one toast message. SetInfo colours and fills the label and restarts its scale and alpha
 * tweens, Up slides the item one row into a given height, and Stop halts all three tweens. The
 * Messages pool calls these methods as it places and reuses items.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ME.UI
{
    public class MessageItemUI : MonoBehaviour
    {
        public UguiTweenAlpha alpha;
        public TweenScale scale;
        public UguiTweenPosition position;
        public Text label;
        public Outline outline;

        public void SetInfo(string msg, EMessageType type)
        {
            // Converts 0-255 channel values to Unity's 0-1 range; for example, 201 * bit ≈ 0.788
            // for the error red. Every case uses the same dark outline colour.
            float bit = 1.0f / 255.0f; // 0.0039215
            switch (type)
            {
                case EMessageType.Info:
                    label.color = Color.white;
                    outline.effectColor = new Color(21.0f * bit, 8.0f * bit, 0.0f);
                    break;
                case EMessageType.Warning:
                    label.color = Color.yellow;
                    outline.effectColor = new Color(21.0f * bit, 8.0f * bit, 0.0f);
                    break;
                case EMessageType.Error:
                    label.color = new Color(201.0f * bit, 59.0f * bit, 9.0f * bit);
                    outline.effectColor = new Color(21.0f * bit, 8.0f * bit, 0.0f);
                    break;
                default:
                    label.color = Color.white;
                    outline.effectColor = new Color(21.0f * bit, 8.0f * bit, 0.0f);
                    break;
            }

            label.text = msg;

            scale.ResetToBeginning();
            scale.enabled = true;

            alpha.ResetToBeginning();
            alpha.enabled = true;
        }

        // targetY: 0, 28, 56, ...
        public void Up(float gap, float targetY)
        {
            // The tween starts one gap below the target, so each call moves the item up by exactly
            // gap. For example, gap 30 and targetY 60 animates from 30 to 60.
            position.from = new Vector3(0.0f, targetY - gap, 0.0f);
            position.to = new Vector3(0.0f, targetY, 0.0f);
            position.ResetToBeginning();
            position.enabled = true;
        }

        public void Stop()
        {
            scale.enabled = false;
            alpha.enabled = false;
            position.enabled = false;
        }
        
        internal void SetFontSize(int fontSize)
        {
            label.fontSize = fontSize;
        }
    }
}
