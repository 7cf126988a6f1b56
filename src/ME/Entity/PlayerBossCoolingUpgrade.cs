/*
 * Cooling timer for a boss level upgrade. PlayerCoolingObject's Begin, Stop and End call the hooks
 * here, which dispatch UpgradeBegin, UpgradeStop or UpgradeEnd on both the owning player and the
 * boss. Only a completed end raises the boss level by one, through SC_SetLevel.
 */
namespace ME.Entity
{
    public class PlayerBossCoolingUpgrade : PlayerCoolingObject
    {
        private PlayerBoss _who;

        private int _taskId;

        private int _slotId;

        /// <summary>
        /// The base receives the boss's owning player, so cooling bookkeeping and player dispatches
        /// go to that player.
        /// </summary>
        public PlayerBossCoolingUpgrade(PlayerBoss who, int taskId, int slotId) : base(who.player)
        {
            this._who = who;
            this._taskId = taskId;
            this._slotId = slotId;
        }

        public PlayerBoss who
        {
            get
            {
                return _who;
            }
        }

        public int taskId
        {
            get
            {
                return _taskId;
            }
        }

        public int slotId
        {
            get
            {
                return _slotId;
            }
        }

        protected override void OnCoolingObjectBegin()
        {
            _player.Dispatch("UpgradeBegin", this);
            _who.Dispatch("UpgradeBegin", this);
        }

        protected override void OnCoolingObjectStop()
        {
            _player.Dispatch("UpgradeStop", this);
            _who.Dispatch("UpgradeStop", this);
        }

        protected override void OnCoolingObjectEnd()
        {
            _player.Dispatch("UpgradeEnd", this);
            _who.Dispatch("UpgradeEnd", this);
        }

        protected override void OnBegin() { }

        protected override void OnStop() { }

        /// <summary>
        /// Runs inside End before the player-level events, so listeners of CoolingEnd and
        /// UpgradeEnd already see the new level. Stop does not run this, so a stopped upgrade
        /// leaves the level unchanged.
        /// </summary>
        protected override void OnEnd()
        {
            _who.SC_SetLevel(who.level + 1);
        }
    }
}
