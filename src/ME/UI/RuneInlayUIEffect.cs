/*
 * Sequences the rune inlay animation: the equipment detail panel tweens in or out with the rune
 * tweens, and a volley of fly sprites travels to the equipment and leads into the inlaying effect.
 * ShowFlyEffect has the first flyer call ShowInlayingEffect by message when it lands; that method
 * plays the effect and raises InlayingEffectEndHandler one second later. The coroutine, Invoke and
 * message calls all name their methods by string, so renaming any of those methods breaks the
 * chain. HideAllEffect turns every flyer and both effects off.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace ME.UI
{
    public class RuneInlayUIEffect : MonoBehaviour
    {
        /// <summary>
        /// Raised by InlayingEnd, one second after ShowInlayingEffect.
        /// </summary>
        public event Action InlayingEffectEndHandler;

        public void EquipmentDetailMoveIn()
        {
            base.StartCoroutine("_EquipmentDetailMoveIn");
        }

        private IEnumerator _EquipmentDetailMoveIn()
        {
            // Clearing onFinished after the forward play starts drops any moveEnd callback left by
            // an earlier move out, so that callback does not fire when the panel moves in.
            this.equipmentDetailMoveInOut.PlayForward();
            this.equipmentDetailMoveInOut.onFinished.Clear();
            // After 0.15 s the rune objects are hidden, and the rune move and size tweens start
            // forward.
            yield return new WaitForSeconds(0.15f);
            for (int i = 0; i < this.runeMoveHideGos.Length; i++)
            {
                this.runeMoveHideGos[i].SetActive(false);
            }
            for (int j = 0; j < this.runeMoveInOuts.Count; j++)
            {
                this.runeMoveInOuts[j].PlayForward();
            }
            this.runeSizeTweener.PlayForward();
            yield break;
        }

        public void EquipmentDetailMoveOut(Action moveEnd)
        {
            // StartCoroutine by name passes moveEnd as its single argument.
            base.StartCoroutine("_EquipmentDetailMoveOut", moveEnd);
        }

        private IEnumerator _EquipmentDetailMoveOut(Action moveEnd)
        {
            this.equipmentDetailMoveInOut.PlayReverse();
            // A given callback replaces the other finish handlers and runs when the panel's
            // reverse play ends; with no callback, the existing handlers stay.
            if (moveEnd != null)
            {
                this.equipmentDetailMoveInOut.onFinished.Clear();
                this.equipmentDetailMoveInOut.AddOnFinished(moveEnd);
            }
            for (int i = 0; i < this.runeMoveInOuts.Count; i++)
            {
                this.runeMoveInOuts[i].PlayReverse();
            }
            this.runeSizeTweener.PlayReverse();
            // The hidden rune objects come back 0.1 s after the reverse tweens start.
            yield return new WaitForSeconds(0.1f);
            for (int j = 0; j < this.runeMoveHideGos.Length; j++)
            {
                this.runeMoveHideGos[j].SetActive(true);
            }
            yield break;
        }

        public void ShowFlyEffect(Vector3 worldFrom, Vector3 worldTo)
        {
            // Five flyers are launched, each lasting 0.2 s and delayed 0.2 s more than the one
            // before, so they leave at 0, 0.2, 0.4, 0.6 and 0.8 s and the last lands at 1.0 s. The
            // pool grows only up to five, and switching each object off then on restarts it.
            for (int i = 0; i < 5; i++)
            {
                RuneInlayUIFly runeInlayUIFly = null;
                if (i >= this.runeFlyToEquipmentEffects.Count)
                {
                    runeInlayUIFly = UnityEngine.Object.Instantiate<RuneInlayUIFly>(this.flyTemplate);
                    runeInlayUIFly.transform.SetParent(this.flyTemplate.transform.parent, false);
                    this.runeFlyToEquipmentEffects.Add(runeInlayUIFly);
                }
                else
                {
                    runeInlayUIFly = this.runeFlyToEquipmentEffects[i];
                }
                runeInlayUIFly.gameObject.SetActive(false);
                runeInlayUIFly.gameObject.SetActive(true);
                // Both endpoints are moved 50 units along negative z.
                runeInlayUIFly.Begin(worldFrom + Vector3.back * 50f, worldTo + Vector3.back * 50f, 0.2f, 0.2f * (float)i);
                // Only the first flyer, which has no delay, triggers ShowInlayingEffect on
                // arrival.
                if (i == 0)
                {
                    runeInlayUIFly.eventReceiver = base.gameObject;
                    runeInlayUIFly.callWhenFinished = "ShowInlayingEffect";
                }
            }
            // The fade tweener is built once from the first UIItemTemplate under runeParent, and
            // creation is tried again on the next call if none exists yet. Each call resets the
            // tweener and plays it forward again.
            if (this._runeFadeOutTweener == null)
            {
                UIItemTemplate componentInChildren = this.runeParent.GetComponentInChildren<UIItemTemplate>();
                if (componentInChildren != null)
                {
                    this._runeFadeOutTweener = UguiTweenAlpha.Begin(componentInChildren.gameObject, 1f, 0f);
                }
            }
            if (this._runeFadeOutTweener != null)
            {
                this._runeFadeOutTweener.ResetToBeginning();
                this._runeFadeOutTweener.PlayForward();
            }
        }

        public void ShowInlayingEffect()
        {
            // Switching off then on restarts the effect object even when it was already active.
            this.inlayingEffect.SetActive(false);
            this.inlayingEffect.SetActive(true);
            base.Invoke("InlayingEnd", 1f);
        }

        private void InlayingEnd()
        {
            if (this.InlayingEffectEndHandler != null)
            {
                this.InlayingEffectEndHandler();
            }
        }

        public void ShowInlayEndEffect()
        {
            this.inlayEndEffect.SetActive(false);
            this.inlayEndEffect.SetActive(true);
        }

        public void HideAllEffect()
        {
            int i = 0;
            int count = this.runeFlyToEquipmentEffects.Count;
            while (i < count)
            {
                this.runeFlyToEquipmentEffects[i].gameObject.SetActive(false);
                i++;
            }
            this.inlayingEffect.SetActive(false);
            this.inlayEndEffect.SetActive(false);
        }

        public GameObject[] runeMoveHideGos;

        public List<UITweener> runeMoveInOuts;

        public UITweener runeSizeTweener;

        public UITweener equipmentDetailMoveInOut;

        public Transform runeParent;

        public RuneInlayUIFly flyTemplate;

        public GameObject inlayingEffect;

        public GameObject inlayEndEffect;

        /// <summary>
        /// Flyer pool filled by ShowFlyEffect, with entries reused by index.
        /// </summary>
        public List<RuneInlayUIFly> runeFlyToEquipmentEffects;

        /// <summary>
        /// Fade tween for the rune item, created on first need and kept between calls.
        /// </summary>
        private UITweener _runeFadeOutTweener;
    }
}
