/*
 * Displays one battle buff icon with a countdown of its remaining seconds. SetBuff loads the icon
 * and hides the whole template when the sprite is missing. It shows N/A for a buff with no
 * positive interval or with a negative count, and otherwise starts the countdown through Refresh.
 * The countdown ticks once per second and runs the tweener only during the last 10 seconds.
 * OnDisable clears the state so the template can be set up again.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

namespace ME.UI
{
    using Localization = ME.Localization;
    using Entity = ME.Entity;


    public class BattleBuffTemplate : MonoBehaviour
    {
        public Image portraitImage;
        public Image leftTimeBackgroundImage;
        public Text leftTimeText;
        public UITweener tweener;

        private Entity.Buff _buff;
        private int _elapsedTime;

        public Entity.Buff buff { get { return _buff; } }

        void OnDisable()
        {
            _buff = null;
            _elapsedTime = 0;
            portraitImage.color = Color.white;
        }

        /// <summary>
        /// 设置buff
        /// </summary>
        /// <param name="buff"></param>
        public void SetBuff(Entity.Buff buff)
        {
            if (buff == null)
            {
                return;
            }

            _buff = buff;

            var sprite = AtlasFinder.LoadSprite(_buff.data.icon);
            if (sprite == null)
            {
                this.gameObject.SetActive(false);
                return;
            }
            else
            {
                portraitImage.sprite = sprite;
            }

            if (_buff.interval <= 0 || _buff.count < 0)
            {
                leftTimeText.text = "N/A";
            }
            else
            {
                Refresh();
            }
        }

        public void Refresh()
        {
            // Resetting the elapsed time and restarting by name lets a re-applied buff start its
            // countdown over.
            _elapsedTime = 0;
            StopCoroutine("_CountDown");
            StartCoroutine("_CountDown");
        }

        IEnumerator _CountDown()
        {
            var wfs = new WaitForSeconds(1);

            // Total time is interval times count, with a count of 0 treated as one interval;
            // interval 5 and count 3 give 15 s.
            float time = _buff.interval * (_buff.count == 0 ? 1 : _buff.count);
            while (_elapsedTime < time)
            {
                leftTimeText.text = (time - _elapsedTime) + "s";

                // With 15 s left the tweener is off and the portrait colour is reset; once less
                // than 10 s remain it runs.
                tweener.enabled = (time - _elapsedTime < 10);
                if(!tweener.enabled)
                {
                    portraitImage.color = Color.white;
                }

                yield return wfs;

                _elapsedTime++;
            }


        }

    }

}
