using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace ME.UI
{
    /// <summary>
    /// Shows a number as a row of digit sprites, one Image per character, named prefix + char
    /// (e.g. "数字_7"). With anim the row pops in from popScale to full size.
    /// </summary>
    public class BeautifulNumber : MonoBehaviour
    {
        public Image digitTemplate;
        public string numberPrefix = "数字_";
        public string rankPrefix = "排名数字_";
        public string rewardPrefix = "奖励数字_";
        public float popScale = 1.5f;
        public float popTime = 0.2f;

        private List<Image> _digits = new List<Image>();
        private string _text = string.Empty;

        public string text { get { return _text; } }

        public void InstanceNumbers(int num, bool anim)
        {
            _Build(numberPrefix, num.ToString(), anim);
        }

        public void InstanceRankNumbers(int rank, bool anim)
        {
            _Build(rankPrefix, rank.ToString(), anim);
        }

        public void InstanceRewardText(int value)
        {
            _Build(rewardPrefix, "+" + value.ToString(), false);
        }

        private void _Build(string prefix, string text, bool anim)
        {
            _text = text;
            // Images are reused; surplus ones are hidden rather than destroyed.
            for (int i = 0; i < text.Length; i++)
            {
                Image image = i < _digits.Count ? _digits[i] : _NewDigit();
                image.gameObject.SetActive(true);
                image.sprite = AtlasFinder.LoadSprite(prefix + text[i]);
                image.SetNativeSize();
            }
            for (int i = text.Length; i < _digits.Count; i++)
            {
                _digits[i].gameObject.SetActive(false);
            }

            StopAllCoroutines();
            transform.localScale = Vector3.one;
            if (anim && gameObject.activeInHierarchy)
            {
                StartCoroutine(_Pop());
            }
        }

        private Image _NewDigit()
        {
            Image image;
            if (digitTemplate != null)
            {
                image = Instantiate(digitTemplate);
            }
            else
            {
                image = new GameObject("digit").AddComponent<Image>();
            }
            image.transform.SetParent(transform, false);
            _digits.Add(image);
            return image;
        }

        private IEnumerator _Pop()
        {
            float t = 0f;
            while (t < popTime)
            {
                float s = Mathf.Lerp(popScale, 1f, t / popTime);
                transform.localScale = new Vector3(s, s, s);
                yield return null;
                t += Time.unscaledDeltaTime;
            }
            transform.localScale = Vector3.one;
        }
    }
}
