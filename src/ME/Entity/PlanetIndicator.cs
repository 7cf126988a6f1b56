/*
 * A scene effect bound to one soldier that sits at the soldier's 2D position and turns to face
 * either a target soldier or a fixed 2D point. SetSoldier and SetTarget swap event subscriptions
 * on the old and new soldiers, and each ends by refreshing visibility, position and rotation. The
 * effect is enabled only while it has a target and the soldier is visible, and OnDestroy clears
 * both bindings so no handlers remain on the soldiers.
 */
using System;
using ME.Media.Fx;
using ME.Scene;
using ME.Utils;
using UnityEngine;


namespace ME.Entity
{
    public class PlanetIndicator : PlanetFx
    {
        private bool _hasTarget;
        private Vector3 _targetPos;
        private PlanetSoldier _target;
        private PlanetSoldier _who;
        
        public bool hasTarget
        {
            get { return _hasTarget; }
        }

        public Vector3 position2d_t
        {
            get { return _targetPos; }
        }

        public PlanetSoldier target
        {
            get { return _target; }
        }

        public PlanetSoldier who
        {
            get { return _who; }
        }

        /// <summary>
        /// A null or empty path yields null; otherwise the represent is assigned before LoadFrom
        /// and SetSoldier run.
        /// </summary>
        public static PlanetIndicator CreateIndicator(PlanetScene scene, PlanetSoldier who, string path)
        {
            if (!string.IsNullOrEmpty(path))
            {
                GameObject go = GameObjectEx.Create("fx", scene.sfxRoot);
                PlanetIndicator indicator = go.AddComponent<PlanetIndicator>();
                indicator._represent = scene.represent;
                indicator.LoadFrom<GameObject>(path);
                indicator.SetSoldier(who);
                return indicator;
            }
            return null;
        }

        protected override void OnDestroy()
        {
            SetTarget((PlanetSoldier)null);
            SetSoldier(null);
            base.OnDestroy();
        }

        /// <summary>
        /// Clears any soldier target first, which also drops its handlers and resets _hasTarget,
        /// then marks the point as the target; with _target null the rotation aims at _targetPos.
        /// </summary>
        public void SetTarget(Vector3 pos2d)
        {
            SetTarget((PlanetSoldier)null);
            _targetPos = pos2d;
            _hasTarget = true;
            _who_VisibilityChanged();
            _who_PositionChanged(null, EventArgs.Empty);
        }

        public void SetNoneTarget()
        {
            SetTargetId(0);
        }

        /// <summary>
        /// Without a soldier the target is cleared. Otherwise enemy soldiers are scanned, skipping
        /// the dead and the current target: a soldier with the given id wins and stops the scan,
        /// else the first home, first building, first elite and first other soldier are remembered
        /// in that priority. With a dead home, a live building and an elite, the building is
        /// chosen.
        /// </summary>
        public void SetTargetId(int id)
        {
            if (_who == null)
            {
                SetTarget((PlanetSoldier)null);
                return;
            }

            PlanetSoldier target = null;
            PlanetPlayer enemy = _who.enemyPlayer;
            if (enemy != null)
            {
                PlanetSoldier c_home = null;
                PlanetSoldier c_build = null;
                PlanetSoldier c_boss = null;
                PlanetSoldier c_any = null;
                PlanetSoldier c_sel = null;
                enemy.FindSoldier((it) =>
                {
                    if (it == _target || it.isDead)
                    {
                        return false;
                    }

                    if (id != 0 && c_sel == null && it.id == id)
                    {
                        c_sel = it;
                        return true;
                    }

                    // The else-if chain puts each soldier in one slot only, so a home that is also
                    // a building counts only as home.
                    if (c_home == null && it.kind == ESoldierKind.Home)
                    {
                        c_home = it;
                    }
                    else if (c_build == null && it.type == ESoldierType.Building)
                    {
                        c_build = it;
                    }
                    else if (c_boss == null && it.cat == ESoldierCat.Elite)
                    {
                        c_boss = it;
                    }
                    else if (c_any == null)
                    {
                        c_any = it;
                    }
                    return false;
                });
                target = c_sel ?? c_home ?? c_build ?? c_boss ?? c_any;
                if (target == null)
                {
                    Debug.LogWarning("找不到任何目标");
                }
            }
            else
            {
                Debug.LogWarning("找不到敌对玩家");
            }
            SetTarget(target);
        }

        /// <summary>
        /// The new target's Die event calls SetNoneTarget, which reruns the search with id 0 and so
        /// moves on to the next candidate.
        /// </summary>
        public void SetTarget(PlanetSoldier target)
        {
            if (_target != null)
            {
                _target.Unregister0("Die", SetNoneTarget);
                _target.PositionChanged -= _target_PositionChanged;
                _hasTarget = false;
            }
            _target = target;
            if (_target != null)
            {
                _hasTarget = true;
                _target.Register0("Die", SetNoneTarget, true);
                _target.PositionChanged += _target_PositionChanged;
            }
            _who_VisibilityChanged();
            _who_PositionChanged(null, EventArgs.Empty);
        }

        /// <summary>
        /// Registers position, visibility and destroy handlers; destroying the soldier unbinds it,
        /// which disables the effect.
        /// </summary>
        public void SetSoldier(PlanetSoldier who)
        {
            if (_who != null)
            {
                _who.PositionChanged -= _who_PositionChanged;
                _who.Unregister0("VisibilityChanged", _who_VisibilityChanged);
                _who.Unregister0("Destroy", _who_Destroy);
            }

            _who = who;
            if(_who != null)
            {
                _who.PositionChanged += _who_PositionChanged;
                _who.Register0("VisibilityChanged", _who_VisibilityChanged, false);
                _who.Register0("Destroy", _who_Destroy, true);
            }

            _who_VisibilityChanged();
            _who_PositionChanged(null, EventArgs.Empty);
        }

        private void _who_Destroy()
        {
            SetSoldier(null);
        }

        private void _who_VisibilityChanged()
        {
            enabled = _hasTarget && _who != null && _who.finalVisible;
        }

        /// <summary>
        /// Aims from the soldier's position toward the target soldier if there is one, else toward
        /// the stored point.
        /// </summary>
        void _target_PositionChanged(object sender, EventArgs e)
        {
            if(_who != null && _hasTarget)
            {
                if(_target != null)
                    localRotation = Quaternion.LookRotation(_who.Direction(_target.position2d));
                else
                    localRotation = Quaternion.LookRotation(_who.Direction(_targetPos));
            }
        }

        /// <summary>
        /// Moves the effect first, then re-aims, because the facing depends on both ends.
        /// </summary>
        void _who_PositionChanged(object sender, EventArgs e)
        {
            if(_who != null)
            {
                SetPosition2d(_who.position2d);
                _target_PositionChanged(null, EventArgs.Empty);
            }
        }
    }
}
