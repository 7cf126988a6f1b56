/*
 * Plays a UI sound by ID through GameAudio, either each time the object is enabled (autoPlay) or
 * when it is clicked. A click on a non-interactable Selectable plays a named feedback sound
 * instead.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace ME.UI
{
    public class PlaySound : MonoBehaviour, IPointerClickHandler
    {
        public int soundID = 3;

        public bool autoPlay = false;
        public bool unclickable = false;

        Selectable _selectable;

        void Awake()
        {
            // OnEnable, which follows Awake on activation, plays for autoPlay.
            if (!autoPlay)
            {
                // The Selectable is needed only in click mode, because OnPointerClick returns
                // early under autoPlay.
                _selectable = GetComponent<Selectable>();
            }
        }

        void OnEnable()
        {
            if (autoPlay)
            {
                GameAudio.Play(soundID, GameAudio.uiVolume);
            }
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            // unclickable silences clicks only. autoPlay and Play still sound.
            if (unclickable)
            {
                return;
            }
            if (autoPlay)
            {
                return;
            }
            if (_selectable != null && !_selectable.interactable)
            {
                GameAudio.PlayByName("负面反馈");
            }
            else
            {
                GameAudio.Play(soundID, GameAudio.uiVolume);
            }
        }

        /// <summary>
        /// Play is for explicit calls and ignores both flags.
        /// </summary>
        public void Play()
        {
            GameAudio.Play(soundID, GameAudio.uiVolume);
        }
    }
}
