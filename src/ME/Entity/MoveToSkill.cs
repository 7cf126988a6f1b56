/*
 * Brings a soldier into use range of a skill's target and starts the skill there. Each Update asks
 * the skill whether its range fits. Fit starts the skill through the soldier's shapes and ends,
 * Invalid ends, Near paths away from the target by the skill's minimum range, and Far paths toward
 * it. With auto_move false, the soldier waits in place until the target is within its view
 * distance, then switches to moving for the rest of this intention.
 */
using System;
using LuaInterface;
using UnityEngine;
using ME.AI.BT;
using PF;


namespace ME.Entity
{
    [PoolCapacity(50)]
    public class MoveToSkill : IIntention
    {
        private Skill _skill;
        private bool _auto_move;
        private PlanetSoldier _self;
        /// <summary>
        /// Time spent following an already-existing path; past _old_repath_limit, a random 0.5 to
        /// 1.2 s drawn in Init, the path is cleared and the timer restarts.
        /// </summary>
        private float _old_repath;
        private float _old_repath_limit;
        private bool _is_stoppable;
        public bool isOptional { get { return false; } }
        public bool isStoppable { get { return _is_stoppable; } }
        public PlanetSoldier target_who { get { return _skill.target.GetSoldier(); } }
        public Vector3 target_point { get { return _skill.target.GetPosition(); } }
        public void Release ()
        {
            _self = null;
            _skill = null;
        }
        public void Init (PlanetSoldier self, Skill skill, bool auto_move, bool is_stoppable)
        {
            _self = self;
            _skill = skill;
            _old_repath = 0f;
            _old_repath_limit = UnityEngine.Random.Range(0.5f, 1.2f);
            _auto_move = auto_move;
            _is_stoppable = is_stoppable;
        }
        public bool Start ()
        {
            return true;
        }
        private ERangeCase _Check ()
        {
            return _skill.ValidateUseRange();
        }
        public bool Update (float deltaTime)
        {
            var rcase = _Check();
            switch (rcase) {
                case ERangeCase.Fit:
                    // The intention ends whether or not the skill starts; a failure is only
                    // logged.
                    if (!_self.shapes.StartSkill(_skill)) {
                        Debug.LogWarningFormat("{0} failed: start skill {1}", _self, _skill);
                    }
                    return false;
                case ERangeCase.Invalid:
                    return false;
            }
            if (!_auto_move) {
                float distance;
                if (!_self.DistanceTo(_skill.target, 0f, out distance)) {
                    Debug.LogWarningFormat("{0} failed: process distance to target {1}", _self, _skill);
                    return false;
                }
                if (distance > _self.view) {
                    return true;
                }
                // Stays true from here on, so the view-distance wait happens only until the target
                // first comes into view.
                _auto_move = true;
            }
            var pr = rcase == ERangeCase.Near ? _self.FindPathLeave(_skill.target, _skill.minRange) : _self.FindPath(_skill.target);
            switch (pr) {
                case EPathResult.Busy:
                    return true;
                case EPathResult.None:
                    return false;
                // Example: with a limit of 0.6 and deltaTime 0.25, the path is cleared on the
                // third Old frame, when the total reaches 0.75.
                case EPathResult.Old:
                    _old_repath += deltaTime;
                    if (_old_repath > _old_repath_limit) {
                        _old_repath = 0f;
                        _self.ClearPath();
                    }
                    _self.PlayMoveAnim();
                    break;
                case EPathResult.New:
                    _old_repath = 0f;
                    _self.PlayMoveAnim();
                    break;
            }
            // Update returns true whatever MovePath reports; only range, distance and path results
            // end it.
            if (!_self.MovePath(deltaTime)){
            }
            return true;
        }
    }
}
