/*
 * Keeps a soldier following a living leader of its own force, aiming at a random point ahead of
 * that leader, and can also fire a background spell on a fixed period. Init stores the soldier and
 * the spell settings, and Start staggers the first check. After that, Update does the work each
 * frame. It ticks the spell timer, and every 0.5 to 1.5 seconds it asks _Check where the soldier
 * stands; _Check calls _Retarget when the leader is missing or dead. When the soldier is far from
 * its point, Update picks a new point and requests a path. Between checks it only advances along
 * the current path, and it drops to the ready animation when the path ends.
 */
using UnityEngine;
using ME.Scene;
using ME.Utils;

namespace ME.Entity
{
    // 跟随
    [PoolCapacityAttribute(5)]
    public class FollowToAnyBossWithBackSkill : IIntention
    {
        /// <summary>
        /// True only after a path request returned New, so _SwitchAnim clears the path and plays
        /// the ready animation once per stop.
        /// </summary>
        private bool _moving;
        private float _tolerance;
        /// <summary>
        /// Counts down to the next background spell; _spell_time_t holds the full period it is
        /// reset to.
        /// </summary>
        private float _spell_time;
        private float _spell_time_t;
        private int _spell_id;
        private float _check_interval;
        /// <summary>
        /// _mul and _offset define the follow point. Init does not reset them, so they keep their
        /// last values and are zero only on a fresh instance.
        /// </summary>
        private float _mul;
        private Vector3 _offset;
        private PlanetScene _scene;
        private PlanetSoldier _target;
        private PlanetSoldier _self;

        public bool isOptional
        {
            get { return false; }
        }

        public bool isStoppable
        {
            get{
                return true;
            }
        }

        public PlanetSoldier target_who
        {
            get{
                return _target;
            }
        }

        public Vector3 target_point
        {
            get{
                return _target != null ? _target.position2d : Vector3.zero;
            }
        }

        public void Release()
        {
            _target = null;
            _self = null;
            _scene = null;
        }

        public void Init(PlanetSoldier self, int spell_id, float spell_time, float tolerance)
        {
            _moving = false;
            _self = self;
            _target = null;
            _spell_id = spell_id;
            // The countdown and its period both start at spell_time, so the first spell fires one
            // full period after Init.
            _spell_time_t = _spell_time = spell_time;
            _scene = _self.scene;
            _tolerance = tolerance;
        }

        public bool Start()
        {
            // 驻守间隔使每一个单位都在不同的时间更新，笔面集中爆发性的寻找，进而影响性能
            _check_interval = UnityEngine.Random.Range(0.5f, 1.5f);

            return true;
        }

        //================================================

        private void _Retarget()
        {
            // Takes any soldier that has the Leader kind bit, the same forceId and the Alive
            // state; the result is null when none exists, and _Check then reports Invalid.
            var x = _scene.FindSoldierBy((who) =>  (( who.kind & ESoldierKind.Leader) != 0 && who.forceId == _self.forceId && who.primaryState == EPrimaryState.Alive) );
            _target = x;
        }

        private ERangeCase _Check()
        {
            if (_target == null || _target.primaryState != EPrimaryState.Alive)
            {
                _Retarget();
            }
            if (_target == null)
            {
                return ERangeCase.Invalid;
            }

            // Measures against the point the last path was aimed at; a result below 0.25 counts as
            // arrived.
            var distance = _self.DistanceToPoint(_target.position2d + _target.forward * _mul + _offset, _tolerance);
            return distance < 0.25f ? ERangeCase.Fit : ERangeCase.Far;
        }

        private void _SwitchAnim()
        {
            if (_moving)
            {
                _self.ClearPath();
                _self.PlayAnim(AnimationHelper.Ready(_self.weaponType));
                _moving = false;
            }
        }

        public bool Update(float deltaTime)
        {
            if (_spell_id != 0)
            {
                // A spell id of 0 disables this block. Example: with spell_time 3 and 0.5-second
                // frames, the timer reaches exactly 0 on the sixth frame, which is not below 0, so
                // the spell fires on the seventh frame and the timer restarts at 3.
                _spell_time -= deltaTime;
                if (_spell_time < 0)
                {
                    _spell_time = _spell_time_t;
                    _self.LaunchBackgroundSpell(_spell_id, 0, false);
                }
            }

            _check_interval -= deltaTime;
            if (_check_interval < 0)
            {
                _check_interval =  UnityEngine.Random.Range(0.5f, 1.5f);

                // Arrival stops movement, and Invalid leaves the path and animation as they are;
                // only Far falls through to pick a new point.
                switch(_Check())
                {
                    case ERangeCase.Near:
                    case ERangeCase.Fit:
                        _SwitchAnim();
                        return true;
                    case ERangeCase.Invalid:
                        return true;
                }

                // 远距离时的前进
                _mul = 4f * UnityEngine.Random.Range(3.5f, 5f);
                // The point lies 4 times a roll of 3.5 to 5 along the leader's forward, so 14 to
                // 20 units ahead (a roll of 4 gives 16). A flat offset of at most 1.3 times the
                // soldier's size is added, since insideUnitSphere has length up to 1.
                _offset = UnityEngine.Random.insideUnitSphere * _self.size * UnityEngine.Random.Range(1f, 1.3f);
                _offset.y = 0;
                // Busy skips this frame and retries at the next check. None means there is no
                // route, so the soldier stops. New starts the move animation and falls through to
                // MovePath.
                switch(_self.FindPathByPosition(_target.position2d + _target.forward * _mul + _offset, 0))
                {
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

            // Runs every frame, including frames between checks; a false result means the path is
            // finished, and the soldier returns to the ready pose.
            if (!_self.MovePath(deltaTime))
            {
                _SwitchAnim();
            }
            return true;
        }
    }
}
