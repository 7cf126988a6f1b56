/*
 * Walks a soldier to a fixed ground point. Update returns false once the soldier is within
 * tolerance, after a successful flash move, when no path exists, or when MovePath reports false.
 * It is not optional, and target_point is the stored point rather than a soldier's position.
 */
using LuaInterface;
using UnityEngine;
using ME.AI.BT;
using PF;


namespace ME.Entity
{
    [LuaBind]
    [PoolCapacity(20)]
    public class MoveToPoint : IIntention
    {
        private float _tolerance;
        private Vector3 _pos2d;

        private PlanetSoldier _self;
        public bool isOptional { get { return false; } }
        public bool isStoppable { get { return true; } }
        public PlanetSoldier target_who { get { return null; } }
        public Vector3 target_point { get { return _pos2d; } }
        public void Release ()
        {
            _self = null;
        }
        public void Init (PlanetSoldier self, Vector3 pos2d, float tolerance)
        {
            _self = self;
            _pos2d = pos2d;
            _tolerance = tolerance;
        }
        public bool Start ()
        {
            return true;
        }
        private ERangeCase _Check ()
        {
            // Only Fit or Far come out of this check; under 0.25 counts as arrived.
            float distance = _self.DistanceToPoint(_pos2d, _tolerance);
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
            // A successful flash move puts the soldier at the point directly, so pathing is
            // skipped and the intention ends.
            if (_self.TryFlashMoveTo(_pos2d)){
                return false;
            }
            var fr = _self.FindPathByPosition(_pos2d, ESearchMode.Fast);
            switch (fr) {
                // Busy returns before MovePath, so the soldier does not advance this frame.
                case EPathResult.Busy:
                    return true;
                case EPathResult.None:
                    return false;
                case EPathResult.New:
                    _self.PlayMoveAnim();
                    break;
            }
            if (!_self.MovePath(deltaTime)){
                return false;
            }
            return true;
        }
    }
}
