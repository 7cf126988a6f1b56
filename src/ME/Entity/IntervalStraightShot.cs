using UnityEngine;
using LuaInterface;

namespace ME.Entity
{
    /// <summary>
    /// Straight shot that pierces and, every interval seconds, damages everything inside its
    /// radius.
    /// </summary>
    [LuaBind]
    public class IntervalStraightShot : StraightShot
    {
        public float _interval;
        protected override bool _OnSetPosition2d(float deltaTime, Vector3 new_position2d)
        {
            if (_TrySetPosition2d(new_position2d))
            {
                // The interval runs down only on steps where the move succeeds.
                this._interval -= deltaTime;
                if (this._interval <= 0)
                {
                    this._interval = this._shot_data.interval;
                    // Pulled units are skipped, and after a pulse the hit count drops to zero, so
                    // the shot explodes straight after its first pulse.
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

                        // Only cleared, not released to the pool.
                        templist.Clear();

                        _hitCount = 0;
                    }
                }

                return _hitCount > 0 ? true : _ExplodeAt();
            }
            return _ExplodeAt();
        }
    }
}
