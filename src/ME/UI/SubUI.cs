/*
 * Abstract base for sub-panels: subclasses do their one-time setup, and they open and close with a
 * callback run when the move ends.
 */
using UnityEngine;

namespace ME.UI 
{
    public abstract class SubUI : MonoBehaviour
    {
        public abstract void InitUI();
        public abstract void OpenUI(System.Action moveEnd);
        public abstract void CloseUI(System.Action moveEnd);
    }
}
