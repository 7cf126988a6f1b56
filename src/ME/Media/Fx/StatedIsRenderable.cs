/*
 * Reports from a soldier's volatile state flags whether it should be drawn: not burrowed, not
 * hidden, and not invisible unless it is not an enemy.
 */
using UnityEngine;
using ME.Entity;

namespace ME.Media.Fx {

    public class StatedIsRenderable : IRenderable {
		
        public StatedIsRenderable(PlanetSoldier who) {
            _who = who;
        }

        public bool isRenderable {
            get {
                // With no soldier, nothing is renderable.
                if (_who == null) return false;
                var state = _who.volatileState;
                // An invisible friendly is still rendered and an invisible enemy is not. Burrow or
                // _Hidden hides either one.
                return ((state & EVolatileState.Burrow) != EVolatileState.Burrow) &&
                    (((state & EVolatileState.Invisible) != EVolatileState.Invisible) || !_who.isEnemy) &&
                    ((state & EVolatileState._Hidden) != EVolatileState._Hidden);
            }
        }

        private PlanetSoldier _who;
    }
}
