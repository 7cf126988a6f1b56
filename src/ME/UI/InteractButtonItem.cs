/*
 * Drives one interaction button that can be locked by player level. A locked button shows the lock
 * background with the name and a tip giving the unlock level; an unlocked one shows the normal
 * image and text. A click plays the lock tween if the button is locked, and then runs clickEvent
 * either way.
 */
using UnityEngine;
using UnityEngine.UI;
using ME.Entity;
using System;

namespace ME.UI
{
    public class InteractButtonItem : MonoBehaviour
    {
        public Image btnImage;
        public Text btnText;
        public Action clickEvent;
        public GameObject lockBtnBGObj;
        public Text lockBtnText;
        public Text lockTip;

        private bool _lockFlag;
        private UIPlayTween _tween;

        private void Awake()
        {
            _tween = lockBtnBGObj.GetComponentInChildren<UIPlayTween>(true);
        }

        public void SetButton(string btnName, int openLevel)
        {
            // The button is locked only when openLevel is above the player's level; a player at
            // exactly that level is unlocked.
            _lockFlag = openLevel > PlayerManager.mainPlayer.level;

            if (_lockFlag)
            {
                lockBtnText.text = btnName;
                lockTip.text = string.Format(ME.Localization.StringProvider.LoadString("ui", "交互界面","@功能解锁等级"), openLevel);
            }
            else
                btnText.text = btnName;

            // The outline colour (RGB 220, 129, 5) is reset on every call, so a reused button
            // loses any earlier red styling.
            btnText.GetComponent<Outline8>().effectColor = new Color(220f / 255f, 129f / 255f, 5f / 255f);

            lockBtnBGObj.gameObject.SetActive(_lockFlag);
            btnImage.gameObject.SetActive(!_lockFlag);
            btnText.gameObject.SetActive(!_lockFlag);
        }

        public void SetRedButton(string btnName, int openLevel)
        {
            // SetButton must run first, because it resets the outline colour that the next lines
            // override with RGB 180, 50, 25.
            SetButton(btnName, openLevel);

            btnImage.overrideSprite = AtlasFinder.LoadSprite("通用按钮_02");
            btnText.GetComponent<Outline8>().effectColor = new Color(180f / 255f, 50f / 255f, 25f / 255f);
        }

        public void OnClickEvent()
        {
            // Clicking a locked button plays its tween, and clickEvent still runs afterwards.
            if (_lockFlag && _tween != null)
            {
                _tween.Play(true);
            }

            if (clickEvent != null)
            {
                clickEvent();
            }
        }
    }
}
