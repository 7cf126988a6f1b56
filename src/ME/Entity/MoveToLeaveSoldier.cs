/*
 * Moves a soldier away from another soldier until DistanceToSoldier, measured against _range,
 * drops under 0.25, and then ends by returning false. Each Update checks the distance first and
 * then asks for a leave path. Busy waits, None ends the intention, and New starts the move
 * animation. The soldier steps along its path every frame until it is done.
 */
using LuaInterface;
using UnityEngine;
using ME.AI.BT;
using PF;


namespace ME.Entity
{
    [PoolCapacity(10)]
    public class MoveToLeaveSoldier : IIntention
    {
        private float _range;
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
        public void Init (PlanetSoldier self, PlanetSoldier target, float range)
        {
            _self = self;
            _target = target;
            _range = range;
        }
        public bool Start ()
        {
            return true;
        }
        private ERangeCase _Check ()
        {
            // Only Fit or Far come out of this check.
            float distance = _self.DistanceToSoldier(_target, _range);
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
            var fr = _self.FindPathBySoldier_Leave(_target, ESearchMode.Fast, 0, _range);
            switch (fr) {
                case EPathResult.Busy:
                    return true;
                case EPathResult.None:
                    return false;
                case EPathResult.New:
                    _self.PlayMoveAnim();
                    break;
            }
            // MovePath's result is not used; the intention keeps running until the distance check
            // passes or no path exists.
            _self.MovePath(deltaTime);
            return true;
        }
    }
}
