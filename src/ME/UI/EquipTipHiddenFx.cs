/*
 * Hides a set of effect objects and the image sequence's spark, then on unhide restores each
 * object to the active state it had before hiding.
 */
using UnityEngine;
using System.Collections.Generic;

namespace ME.UI
{
    public class EquipTipHiddenFx : MonoBehaviour
    {
        public List<GameObject> fxList;

        public ImageSequence imageSequence;

        private bool curHidden;
        private List<bool> prevState = new List<bool>();

        /// <summary>
        /// Repeated hide calls keep the first saved states instead of overwriting them with
        /// all-false. Restoring only happens when the saved count still equals fxList's count, and
        /// the spark follows hidden on every call.
        /// </summary>
        public void SetFxHidden(bool hidden)
        {

            if (hidden)
            {
                if (!curHidden)
                {
                    prevState.Clear();
                    for (int i = 0, imax = fxList.Count; i < imax; i++)
                    {
                        prevState.Add(fxList[i].activeSelf);
                        fxList[i].SetActive(false);
                    }

                    curHidden = true;
                }
            }
            else
            {
                curHidden = false;
                if (prevState.Count == fxList.Count)
                {
                    for (int i = 0, imax = fxList.Count; i < imax; i++)
                    {
                        fxList[i].SetActive(prevState[i]);
                    }
                }
            }

			imageSequence.showSpark = !hidden;
        }
    }
}
