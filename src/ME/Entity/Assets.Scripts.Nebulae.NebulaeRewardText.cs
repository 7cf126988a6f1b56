/*
 * Shows a reward icon and amount, then slides the object in local space toward a target while
 * fading it out. Init sets the sprite, creates the number display once under rewardAmountRoot and
 * reuses it on later calls, fills in the value and starts the motion. FixedUpdate advances the
 * motion over two seconds.
 */
using ME.UI;
using UnityEngine;
using UnityEngine.UI;

namespace ME.Entity
{
    /// <summary>
    /// 向目标位置移动并淡出的奖励文本控件
    /// </summary>
    public class NebulaeRewardText : MonoBehaviour
    {
        public Text rewardText;
        public ME.UI.BeautifulNumber beautifulNumber;
        public Transform rewardAmountRoot;
        public Image rewardIcon;

        private Vector3 targetPos;
        private Vector3 startPos;

        private bool moveFlag;
        private float pastTime = 0.0f;
        private float time = 2.0f;

        private float process;

        /// <summary>
        /// Instantiated copy of the beautifulNumber prefab, kept so that repeated Init calls reuse
        /// it.
        /// </summary>
        private BeautifulNumber bn;

        /// <summary>
        /// 初始化
        /// </summary>
        public void Init(int resourceId, int value, Vector3 targetPos)
        {
            this.targetPos = targetPos;

            // Start and target are both treated as local positions under the same parent.
            this.startPos = transform.localPosition;

            rewardIcon.sprite = UIUtils.GetResourceSprite(resourceId);

            if (this.bn == null)
            {
                this.bn = Instantiate<ME.UI.BeautifulNumber>(this.beautifulNumber);
                this.bn.transform.SetParent(rewardAmountRoot, false);
                this.bn.transform.localPosition = Vector3.zero;
                this.bn.transform.localScale = Vector3.one;
            }

            this.bn.InstanceRewardText(value);

            this.moveFlag = true;
        }

        private void FixedUpdate()
        {
            if (this.moveFlag)
            {
                // Inside FixedUpdate, Time.deltaTime returns the fixed step.
                this.pastTime += Time.deltaTime;

                process = pastTime / time;

                // Lerp clamps process to [0, 1]. After one second, process is 0.5, so the object
                // is halfway there at alpha 0.5.
                this.transform.localPosition = Vector3.Lerp(startPos, targetPos, process);

                CanvasGroup canvasGroup = this.gameObject.GetComponent<CanvasGroup>();

                if (canvasGroup != null)
                {
                    canvasGroup.alpha = Mathf.Lerp(1.0f, 0, process);
                }

                // Movement stops only once process exceeds 1. Because of the clamping, the last
                // step leaves the object at the target with alpha 0, and the object itself stays
                // alive.
                if (process > 1.0f)
                {
                    pastTime = 0.0f;
                    process = 0;
                    moveFlag = false;

                }
            }
        }
    }
}
