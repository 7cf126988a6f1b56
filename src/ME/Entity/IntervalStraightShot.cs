/*
 * Changes a straight shot so that it strikes the units in its radius in timed pulses instead of on
 * contact, with no check against units struck by an earlier pulse.
 */
using UnityEngine;
using LuaInterface;

namespace ME.Entity
{
    [LuaBind]
    public class IntervalStraightShot : StraightShot
    {
        public float _interval;
        protected override bool _OnSetPosition2d(float deltaTime, Vector3 new_position2d)
        {
            if (_TrySetPosition2d(new_position2d))
            {
                // The countdown resets to the data interval and drops any overshoot. Example: with
                // interval 0.3 and steps of 0.25 it goes to 0.05, then -0.2, so pulses come every
                // second step, 0.5 s apart.
                this._interval -= deltaTime;
                if (this._interval <= 0)
                {
                    this._interval = this._shot_data.interval;
                    // Pulled units are skipped; each unit struck uses one hit, and the shot flies
                    // on, pulsing, until its hits are spent.
                    if (_hitCount > 0)
                    {
                        ResultsPool<PlanetSoldier>.Results templist = ResultsPool<PlanetSoldier>.Results.New();
                        _scene.ForRangeAccurate(_localId, _forceId, _apply, _position2d, _radius, delegate (PlanetSoldier every)
                        {
                            if (_pulled != null && _pulled.Contains(every))
                            {
                                return;
                            }

                            templist.Add(every);
                        });

                        int count = templist.Count;
                        for (int i = 0; i < count; i++)
                        {
                            PlanetSoldier every = templist[i];
                            _ApplyTo(every);
                        }

                        templist.Clear();
                    }
                }

                return _hitCount > 0 ? true : _ExplodeAt();
            }
            return _ExplodeAt();
        }
    }
}
