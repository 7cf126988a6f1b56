/*
 * Shows a colored countdown of remaining seconds in a Text, for either the current limited-time
 * mission or an EVP mission chosen by id. Enabling creates a timer whose callback calls
 * RefreshTime, and disabling switches that timer off. SetTimeCounterType picks the source and
 * refreshes at once. RefreshTime reads the tick state from PlayerManager, turns it into whole
 * seconds left and picks one of two color templates.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace ME.Entity
{
    public class NebulaePlanetLimitTime : MonoBehaviour
    {
        public Text TimeCounter;

        public enum TimeCounterType
        {
            LimitTimeMission = 0,
            EVP = 1,
        }

        /// <summary>
        /// Holds the EVP mission id; it is not read for LimitTimeMission.
        /// </summary>
        private int param = 0;
        private TimeCounterType curCounterType = TimeCounterType.LimitTimeMission;
        private ME.Utils.Timer _timer;

        private void OnEnable()
        {
            // A new timer is created on every enable, with a one-second interval argument.
            _timer = GameInstance.CreateTimer("NebulaseLimitTimer", 1.0f, 0, delegate(ME.Utils.Timer timer) { _OnTimeTick(timer); });
        }

        private void OnDisable()
        {
            if (this._timer != null)
            {
                this._timer.enabled = false;
            }
        }

        public void SetTimeCounterType(TimeCounterType type, int param = 0)
        {
            this.curCounterType = type;
            this.param = param;
            RefreshTime();
        }

        public virtual void RefreshTime()
        {
            // With no state found, these defaults stand: 0 seconds shown with the first template.
            bool flowEnded = true;
            int leftSecond = 0;
            switch (this.curCounterType)
            {
                case TimeCounterType.LimitTimeMission:
                    var state = PlayerManager.curLimitedTickState;

                    if (state != null)
                    {
                        // Ceiling rounds partial seconds up, so 4.2 seconds left shows as 5; a
                        // tickTime already past gives zero or a negative count.
                        leftSecond = (int)Math.Ceiling((state.tickTime - GameTime.now).TotalSeconds);
                        // flowEnded is true when the tick state is StartTick, which selects the
                        // first template.
                        flowEnded = state.tickState == PlayerManager.TickState.StartTick;
                    }
                    break;
                case TimeCounterType.EVP:
                    int id = param;
                    // Checking the key first means a missing id leaves the defaults instead of
                    // throwing.
                    if (PlayerManager.evpMissionTickStateDic.ContainsKey(id))
                    {
                        var evpState = PlayerManager.evpMissionTickStateDic[id];
                        leftSecond = (int)Math.Ceiling((evpState.tickTime - GameTime.now).TotalSeconds);
                        flowEnded = evpState.tickState == PlayerManager.TickState.StartTick;
                    }
                    break;
                default:
                    break;
            }

            var content = string.Empty;

            var tpl = flowEnded ? "<color=#FF280AFF>{0}</color>" : "<color=#8CFF14FF>{0}</color>";
            var timeStr = string.Format(tpl, GameTime.TimeToString(leftSecond));
            content += timeStr;

            this.TimeCounter.text = content;
        }

        void _OnTimeTick(ME.Utils.Timer timer)
        {
            this.RefreshTime();
        }
    }

}
