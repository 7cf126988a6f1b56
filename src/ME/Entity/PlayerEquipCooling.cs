/*
 * Tracks an equipment decomposition countdown: Init stores the item and an absolute end second and
 * restarts a timer for the remaining seconds, and the timer reports completion to the main
 * player's furnace.
 */
using pelvavio;
using pelvavio.game;
using UnityEngine;

namespace ME.Entity
{
    public class PlayerEquipCooling
    {
        long _guid;

        int _id;

        int _endtime;

        ME.Utils.Timer _timer;

        public PlayerEquipCooling() { }

        public long guid { get { return _guid; } }

        public int id { get { return _id; } }

        public int remain { get { return _endtime - GameTime.seconds; } }

        /// <summary>
        /// time is an absolute GameTime second. Example: Init at second 1000 with time 1060 starts
        /// a 60-second timer. Any earlier timer is disabled first, and time 0 leaves no timer
        /// running.
        /// </summary>
        public void Init(long guid, int id, int time)
        {
            _guid = guid;
            _id = id;
            _endtime = time;
            if (_timer != null)
            {
                _timer.enabled = false;
                _timer = null;
            }

            if (_endtime != 0)
                _timer = GameInstance.CreateTimer("_EquipDecomposeCooling", remain, 1, _OnTimerTicked);
        }

        /// <summary>
        /// Calls EquipDecomposeComplete with the guid and id from the latest Init.
        /// </summary>
        private void _OnTimerTicked(ME.Utils.Timer timer)
        {
            PlayerManager.mainPlayer.furnace.EquipDecomposeComplete(guid,id);
        }

    }
}
