/*
 * Walks a soldier toward another soldier until DistanceToSoldier, measured with _tolerance, falls
 * under 0.25, and then ends by returning false. Every frame it checks the distance and then
 * requests a path to the target. Busy waits without moving, None ends the intention, and New
 * starts the move animation. target_point follows the target's live position, or zero once the
 * target is null.
 */
using LuaInterface;
using UnityEngine;
using ME.AI.BT;
using PF;


namespace ME.Entity
{
    [LuaBind]
    [PoolCapacity(50)]
    public class MoveToSoldier : IIntention
    {
        private float _tolerance;
        private PlanetSoldier _target;
        private PlanetSoldier _self;
        public bool isOptional { get { return true; } }
        public bool isStoppable { get { return true; } }
        public PlanetSoldier target_who { get { return _target; } }
        public Vector3 target_point { get { return _target != null ? _target.position2d : Vector3.zero; } }
        public void Release ()
        {
            _self = null;
            _target = null;
        }
        public void Init (PlanetSoldier self, PlanetSoldier target, float tolerance)
        {
            _self = self;
            _target = target;
            _tolerance = tolerance;
        }
        public bool Start ()
        {
            return true;
        }
        private ERangeCase _Check ()
        {
            // Only Fit or Far come out of this check.
            float distance = _self.DistanceToSoldier(_target, _tolerance);
            return distance < 0.25f ? ERangeCase.Fit : ERangeCase.Far;
        }
        public bool Update (float deltaTime)
        {
            var rcase = _Check();
            switch (rcase) {
                case ERangeCase.Invalid:
                case ERangeCase.Near:
                case ERangeCase.Fit:
                    return false;
            }
            var fr = _self.FindPathBySoldier(_target, ESearchMode.Fast, 0);
            switch (fr) {
                case EPathResult.Busy:
                    return true;
                case EPathResult.None:
                    return false;
                case EPathResult.New:
                    _self.PlayMoveAnim();
                    break;
            }
            // MovePath's result is ignored; the intention runs until the distance check passes or
            // no path is found.
            if (!_self.MovePath(deltaTime)){
            }
            return true;
        }
    }
}
