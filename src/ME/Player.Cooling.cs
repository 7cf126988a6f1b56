/*
 * Runs a soldier's level upgrade as a cooling object. At begin, stop and end of the cooling it
 * posts the matching UpgradeBegin, UpgradeStop or UpgradeEnd event, first on the owning player and
 * then on the soldier. When the upgrade finishes it raises the soldier's level by one.
 */
using ME;
using ME.Data;
using ME.Scene;
using ME.Utils;
using pelvavio;
using pelvavio.game;
using UnityEngine;

namespace ME
{
    namespace Entity
    {
        public class PlayerSoldierCoolingUpgrade : PlayerCoolingObject
        {
            private PlayerSoldier    _who;

            /// <summary>
            /// The base constructor reads who.player, so a null soldier fails before _who is
            /// stored.
            /// </summary>
            public PlayerSoldierCoolingUpgrade(PlayerSoldier who)
            :   base(who.player)
            {
                _who    = who;
            }

            public PlayerSoldier

                who
            {
                get
                {
                    return _who;
                }
            }

            protected override void
                OnCoolingObjectBegin()
            {
                _player.Dispatch("UpgradeBegin", this);
                _who.Dispatch("UpgradeBegin", this);
            }

            protected override void
                OnCoolingObjectStop()
            {
                _player.Dispatch("UpgradeStop", this);
                _who.Dispatch("UpgradeStop", this);
            }

            protected override void
                OnCoolingObjectEnd()
            {
                _player.Dispatch("UpgradeEnd", this);
                _who.Dispatch("UpgradeEnd", this);
            }

            protected override void
                OnBegin()
            {
            }

            protected override void
                OnStop()
            {
            }

            protected override void
                OnEnd()
            {
                // The level is read when the upgrade finishes, so a soldier at level 4 then
                // becomes level 5 whatever its level was when the upgrade began.
                _who.SC_SetLevel(_who.level + 1);
            }
        }
    }
}
