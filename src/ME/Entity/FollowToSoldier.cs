/*
 * Keeps a soldier trailing another soldier at a loose, randomised spot. Tank-style soldiers aim
 * ahead of the target along its forward vector, and every other style aims behind it. Start arms a
 * random 0.5 to 1.5 second timer, and Update re-checks and repaths only when that timer runs out,
 * otherwise it just advances along the current path. _moving records whether the move animation is
 * playing, so _SwitchAnim stops and plays the ready pose once per stop. Update returns false only
 * when the target is null.
 */
using System;
using LuaInterface;
using UnityEngine;
using ME.AI.BT;
using PF;


namespace ME.Entity
{
    [PoolCapacity (20)]
    public class FollowToSoldier : IIntention
    {
        private bool _moving;
        private float _tolerance;
        /// <summary>
        /// Seconds left until the next check and repath; after each check it is drawn again from
        /// 0.5 to 1.5 s.
        /// </summary>
        private float _check_interval;

        private float _mul;
        private Vector3 _offset;

        private PlanetSoldier _target;
        private PlanetSoldier _self;
        public bool isOptional { get { return true; } }
        public bool isStoppable { get { return true; } }
        public PlanetSoldier target_who { get { return _target; } }
        public Vector3 target_point { get { return _target != null ? _target.position2d : Vector3.zero; } }
        public void Release ()
        {
            _target = null;
            _self = null;
        }
        public void Init (PlanetSoldier self, PlanetSoldier target, float tolerance)
        {
            _moving = false;
            _self = self;
            _target = target;
            _tolerance = tolerance;
        }
        public bool Start ()
        {
            _check_interval = UnityEngine.Random.Range(0.5f, 1.5f);
            return true;
        }
        /// <summary>
        /// Measures to the follow point built from the current _mul and _offset, the same point
        /// Update last pathed to; anything under 0.25 counts as arrived, and Near is never
        /// returned.
        /// </summary>
        private ERangeCase _Check ()
        {
            if(_target == null)
                return ERangeCase.Invalid;
            float distance = _self.DistanceToPoint(_target.position2d + _target.forward * _mul + _offset, _tolerance);
            return distance < 0.25f ? ERangeCase.Fit : ERangeCase.Far;
        }
        private void _SwitchAnim ()
        {
            if (_moving){
                _self.ClearPath();
                _self.PlayAnim(AnimationHelper.Ready(_self.weaponType));
                _moving = false;
            }
        }
        public bool Update (float deltaTime)
        {
            _check_interval -= deltaTime;
            if(_check_interval < 0f) {
                _check_interval = UnityEngine.Random.Range(0.5f, 1.5f);
                var rcase = _Check();
                switch (rcase) {
                    case ERangeCase.Near:
                    case ERangeCase.Fit:
                        // In place but crowded falls through to pick a fresh follow point instead
                        // of stopping.
                        if (!_self.isCrowded) {
                            _SwitchAnim();
                            return true;
                        }
                        break;
                    case ERangeCase.Invalid:
                        return false;
                }
                switch (_self.style) {
                    case ESoldierStyle.Tank:
                        // Example: 4 times a value from 3.5 to 5 gives 14 to 20 forward lengths
                        // ahead of the target, while the default branch gives -12 to -18, which is
                        // behind it.
                        _mul = 4f * UnityEngine.Random.Range(3.5f, 5f);
                        // insideUnitSphere has length at most 1, so the scatter is at most 1.3
                        // times the soldier's size, and zeroing y keeps it on the ground plane.
                        _offset = UnityEngine.Random.insideUnitSphere * (float)_self.size * UnityEngine.Random.Range(1f, 1.3f);
                        _offset.y = 0f;
                        break;
                    default:
                        _mul = -4f * UnityEngine.Random.Range(3f, 4.5f);
                        _offset = UnityEngine.Random.insideUnitSphere * (float)_self.size * UnityEngine.Random.Range(1f, 1.3f);
                        _offset.y = 0f;
                        break;
                }
                var fr = _self.FindPathByPosition(_target.position2d + _target.forward * _mul + _offset, ESearchMode.Fast);
                switch (fr) {
                    case EPathResult.Busy:
                        return true;
                    case EPathResult.None:
                        _SwitchAnim();
                        return true;
                    case EPathResult.New:
                        _moving = true;
                        _self.PlayMoveAnim();
                        break;
                }
            }
            // Runs every frame, not only on checks; when MovePath reports false the soldier drops
            // back to the ready animation.
            if (!_self.MovePath(deltaTime)){
                _SwitchAnim();
            }
            return true;
        }
    }
}
