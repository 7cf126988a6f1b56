/*
 * Shows a cup rating as a cup sprite tier and a row of one to three number marks, both worked out
 * from a cup count; the marks are rebuilt from scratch on each call.
 */
using ME;
using ME.Entity;
using UnityEngine;
using UnityEngine.UI;

namespace ME.UI
{
    // UI上 红黑杯子的等级和数字显示
    public class CupsItem : MonoBehaviour
    {
        public Image cupImage;

        public Image cupNum;

        public Transform cupNumParent;

        private System.Collections.Generic.List<Image> numList = new System.Collections.Generic.List<Image>();

        /// <summary>
        /// 获得杯子
        /// </summary>
        public void SetCupsInfo(int cups)
        {
            // Every 600 cups is one tier, capped at tier 4; for example 1450 gives tier 2 and 3100
            // gives tier 4.
            cupImage.sprite = UIUtils.GetCupsSprite(Mathf.Min(cups / 600, 4));

            int i = 0, max = numList.Count;
            for (i = 0; i < max; i++)
            {
                // Marks from the previous call are destroyed before new ones are cloned from the
                // cupNum template.
                DestroyImmediate(numList[i].gameObject);
            }

            numList.Clear();
            // Each 200 cups within a tier adds a mark, and the loop runs tks + 1 times: 1450 % 600
            // = 250, and 250 / 200 = 1, so two marks appear. At 3000 cups and above the count is
            // held at three marks.
            int tks = (cups % 600) / 200;
            if (cups >= 3000)
            {
                tks = 2;
            }

            for (int i2 = 0; i2 <= tks; i2++)
            {
                var obj = Instantiate(cupNum);
                obj.gameObject.SetActive(true);
                obj.transform.SetParent(cupNumParent);
                obj.transform.localScale = Vector3.one;
                numList.Add(obj);
            }
        }
    }
}
