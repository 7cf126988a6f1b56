/*
 * Base for timed player actions. Begin records the start second and duration, starts a timer that
 * calls End when it fires, and registers the object with the player. Stop cancels and End
 * completes; both clear the state, call the subclass protocol hook (OnStop or OnEnd), unregister
 * from the player, dispatch CoolingStop or CoolingEnd, then call the subclass object hook. A zero
 * start second marks an object that is not running.
 */
using pelvavio;

namespace ME.Entity
{
    public abstract class PlayerCoolingObject
    {
        protected Player _player;

        /// <summary>
        /// GameTime second at which Begin ran; zero means not running, which Begin, Stop and End
        /// all test.
        /// </summary>
        private int _refTime;

        private int _leftTime;

        private ME.Utils.Timer _timer;

        public PlayerCoolingObject(Player player)
        {
            this._player = player;
        }

        /// <summary>
        /// 获取还剩多久可以进行下一次操作
        /// </summary>
        public int remain { get { return _leftTime - GameTime.seconds + _refTime; } }

        #region command
        /// <summary>
        /// 开始冷却
        /// </summary>
        /// <param name="leftTime"></param>
        public void Begin(int leftTime)
        {
            // A running object cannot be restarted; the call logs an error and changes nothing.
            if (_refTime != 0)
            {
                GameLog.Error(ELogCat.Player, "can not begin again");
                return;
            }
            _refTime = GameTime.seconds;
            _leftTime = leftTime;
            _timer = GameInstance.CreateTimer("_PCooling", _leftTime, 1, _OnTimerTicked);
            OnBegin();

            // OnBegin runs before the player knows about the object, and the player's CoolingBegin
            // event goes out before the subclass's own OnCoolingObjectBegin.
            _player._AddCoolingObject(this);
            _player.Dispatch("CoolingBegin", this);
            OnCoolingObjectBegin();
        }

        private void _OnTimerTicked(ME.Utils.Timer timer)
        {
            End();
        }

        /// <summary>
        /// 被取消之前无需结算一次冷却
        /// </summary>
        public bool Stop()
        {
            if (_refTime == 0)
                return false;

            // Returns false with no side effects when not running. Fields are cleared before any
            // hook runs, so a hook that reads remain or calls Begin sees a stopped object.
            _timer.enabled = false;
            _timer = null;
            _refTime = 0;
            _leftTime = 0;
            OnStop();

            _player._RemoveCoolingObject(this);
            _player.Dispatch("CoolingStop", this);
            OnCoolingObjectStop();
            return true;
        }

        public bool End()
        {
            // Ending an object that is not running logs an error and returns false, so a second
            // End after the timer or a server reply already ended it does nothing.
            if (_refTime == 0)
            {
                GameLog.Error(ELogCat.Player, "invalid cool time =0");
                return false;
            }

            _timer.enabled = false;
            _timer = null;
            _refTime = 0;
            _leftTime = 0;
            OnEnd();

            _player._RemoveCoolingObject(this);
            _player.Dispatch("CoolingEnd", this);
            OnCoolingObjectEnd();
            return true;
        }

        protected abstract void OnCoolingObjectBegin();

        protected abstract void OnCoolingObjectStop();

        protected abstract void OnCoolingObjectEnd();
        #endregion

        #region protocol
        /// <summary>
        /// Protocol hooks, called right after the state changes and before the player is told.
        /// </summary>
        protected abstract void OnBegin();

        protected abstract void OnStop();

        protected abstract void OnEnd();
        #endregion
    }
}
