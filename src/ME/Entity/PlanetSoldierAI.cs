/*
 * Drives one soldier's behaviour tree and shape stack as a LogicUnit. Load caches the soldier and
 * its shapes, then builds the named tree through GameData; a null or empty name, or "empty",
 * leaves no tree. Each frame, while the soldier is alive and enabled, the tree runs until Update
 * returns a non-default state, after which it is left and destroyed. The shapes keep updating
 * whether or not a tree exists.
 */
using UnityEngine;
using ME.AI.BT;
using ME.AI.BT.Generic;


namespace ME.Entity
{
    public class PlanetSoldierAI : LogicUnit
    {
        private PlanetSoldier _who;
        private ShapeStack _shapes;
        private Root<PlanetSoldier> _behaviour;
        public Root<PlanetSoldier> behaviour { get { return _behaviour; } }
        public string name { get { return _behaviour != null ? _behaviour.name : null; } }
        public void Load (PlanetSoldier who, string behaviour)
        {
            _who = who;
            _shapes = _who.shapes;
            LoadBehaviour(behaviour);
        }
        public void LoadBehaviour(string behaviour)
        {
            _UnloadBehaviour();
            if(!string.IsNullOrEmpty(behaviour) && behaviour != "empty"){
                _behaviour = GameData.NewBehaviour(behaviour);
                if(_behaviour != null){
                    _behaviour.SetupContext(_who);
                    // A tree that fails Enter is destroyed right away, leaving the AI with no
                    // behaviour.
                    if (!_behaviour.Enter()) {
                        GameData.DestroyBehaviour(_behaviour);
                        _behaviour = null;
                    }
                }
            }
        }
        /// <summary>
        /// Destroys the tree without calling Leave; OnUpdate calls Leave itself before this.
        /// </summary>
        private void _UnloadBehaviour ()
        {
            if(_behaviour != null){
                GameData.DestroyBehaviour(_behaviour);
                _behaviour = null;
            }
        }
        /// <summary>
        /// Enter's result is ignored here, unlike in LoadBehaviour.
        /// </summary>
        public void Restart ()
        {
            if (_behaviour != null) {
                _behaviour.Leave();
                _behaviour.Enter();
            }
        }
        protected override void OnUpdate (float deltaTime)
        {
            if (_who != null && _who.isAlive && _who.isEnabled) {
                if (_behaviour != null && _behaviour.Update(deltaTime) != default(EBehaviourState)) {
                    _behaviour.Leave();
                    _UnloadBehaviour();
                }
                _shapes.Update(deltaTime);
            }
        }
        protected override void OnRelease ()
        {
            _UnloadBehaviour();
        }
        public override string ToString ()
        {
            return _who != null ? string.Format("<AI#{0}/{1}/{2}>", _who.id, _who.name, name) : "<AI.isDisposed>";
        }
    }
}
