/*
 * Drives a placement preview for a soldier or decorator on a planet scene. Replace loads an actor
 * model for the chosen data, parents it under the scene and subscribes to the scene represent's
 * Refreshed event. SetPosition2d snaps the spot to whole grid cells, runs the barrier check and
 * tints the model red or green, and represent_Refreshed moves and tilts the model onto the
 * surface. Create then spawns the real entity at that spot with the drawn scale and yaw, and Close
 * destroys the model and drops the subscription.
 */
using UnityEngine;
using ME.Scene;
using ME.Media.Actor;
using System;
using ME.Assets.Proxy;
using ME.Utils;

namespace ME.Entity
{
    using Random = UnityEngine.Random;

    public class EntityActivator
    {
        private ME.Scene.PlanetScene _scene;
        private EntityData _data;
        private int _level;
        private ActorProxy _actorProxy;
        /// <summary>
        /// Grid position, wrapped and truncated to whole x and z while data is set.
        /// </summary>
        private Vector3 _position2d;
        private Vector3 _position3d;
        private bool _hasBarrier;
        private float _scaleMin = 1f;
        private float _scaleMax = 1f;
        private float _rotationMin = 0f;
        private float _rotationMax = 0f;
        /// <summary>
        /// Scale and yaw drawn by SetRandom within the min/max ranges; used for the barrier
        /// footprint and passed to Create.
        /// </summary>
        private float _scaleSet = 1f;
        private float _rotationSet = 0f;

        public EntityActivator(PlanetScene scene)
        {
            _scene = scene;
        }

        public float scaleMin
        {
            get { return _scaleMin; }
        }

        public float scaleMax
        {
            get { return _scaleMax; }
        }

        public float rotationMin
        {
            get { return _rotationMin; }
        }

        public float rotationMax
        {
            get { return _rotationMax; }
        }

        public bool hasBarrier
        {
            get { return _hasBarrier; }
        }

        public bool enabled
        {
            get { return _data != null; }
        }

        public Vector3 position2d
        {
            get { return _position2d; }
        }

        public void SetPosition2d(Vector3 value)
        {
            // The int casts truncate toward zero: 12.7 becomes 12 and -0.5 becomes 0. The
            // footprint is scaled and truncated too, so size 4 and extend 1 at scale 1.5 check
            // size 6 and extend 1.
            value = _scene.grid.Wrap2d(value);
            if(_data != null)
            {
                int x = (int)value.x;
                int z = (int)value.z;
                _position2d = new Vector3(x, value.y, z);
                _hasBarrier = _scene.HasBarrier(-1, -1, x, z, (int)(_data.size * _scaleSet), (int)(_data.extend * _scaleSet));
                if (_actorProxy != null)
                {
                    var color = _hasBarrier ? Color.red : Color.green;
                    _actorProxy.ForEachRendererSlot(slot =>
                    {
                        slot.SetColor(color);
                    });
                }
            }
            else
                _position2d = value;
            // Called directly so the model follows at once, without waiting for the represent's
            // next Refreshed event.
            represent_Refreshed(null, EventArgs.Empty);
        }

        public void SetScaleRange(float min, float max)
        {
            _scaleMin = min;
            _scaleMax = max;
        }

        public void SetRotationRange(float min, float max)
        {
            _rotationMin = min;
            _rotationMax = max;
        }

        private void OnVision()
        {
            if(_actorProxy != null)
            {
                _actorProxy.enabled = true;
            }
        }

        private void OnUnvision()
        {
            if (_actorProxy != null)
            {
                _actorProxy.enabled = false;
            }
        }

        private void represent_Refreshed(object sender, EventArgs e)
        {
            var represent = _scene.represent;
            Vector3 p_normal = Vector3.zero;
            float p_distance = 0f;
            // A false result disables the model; a later successful refresh enables it again.
            if (represent.TranslatePositionExtra(_position2d, ref _position3d, ref p_normal, ref p_distance))
            {
                float alpha1 = 0.0f;
                float alpha2 = 0.0f;

                OnVision();
                // Tilt from the surface normal: normal (1, 1, 0) gives atan(1) = 45 with x > 0, so
                // alpha1 = -90 + 45 = -45 about z; a zero component gives no tilt on that axis.
                if (p_normal.x != 0)
                {
                    alpha1 = (p_normal.x > 0 ? -90 : 90) + Mathf.Atan(p_normal.y / p_normal.x) * Mathf.Rad2Deg;
                }
                else
                {
                    alpha1 = 0.0f;
                }
                // Likewise normal (0, 1, 1) gives alpha2 = 90 - 45 = 45 about x.
                if (p_normal.z != 0)
                {
                    alpha2 = (p_normal.z > 0 ? 90 : -90) - Mathf.Atan(p_normal.y / p_normal.z) * Mathf.Rad2Deg;
                }
                else
                {
                    alpha2 = 0.0f;
                }
                if (_actorProxy != null)
                {
                    _actorProxy.transform.position = _position3d;
                    // The tilt is applied on top of a base orientation facing +x.
                    _actorProxy.transform.rotation = Quaternion.Euler(alpha2, 0, alpha1) * Quaternion.LookRotation(Vector3.right);
                }
            }
            else
            {
                OnUnvision();
            }
        }

        public PlanetEntity Create(int playerId)
        {
            return Create(playerId, true);
        }

        /// <summary>
        /// Returns null without data, on a barrier, without a session (logged), when the player id
        /// is unknown, or when the data is neither soldier nor decorator data.
        /// </summary>
        public PlanetEntity Create(int playerId, bool isSave)
        {
            if (!enabled || _data == null)
            {
                return null;
            }

            if (hasBarrier)
            {
                return null;
            }

            Session session = GameStory.GetSession();
            if (session != null)
            {
                PlanetEntity entity = null;
                if (_data is SoldierData)
                {
                    // Soldiers belong to the given player; isSave picks the Save tag, otherwise
                    // ActivatorRequest. Facing is +x turned by the drawn yaw.
                    PlanetPlayer player = session.GetPlayer(playerId);
                    if(player != null)
                        entity = _scene.CreateSoldierById(0, player, _data.id, _level, string.Empty, string.Empty, isSave ? ESoldierInternalTags.Save : ESoldierInternalTags.ActivatorRequest, _position2d, Quaternion.identity, Quaternion.Euler(0, _rotationSet, 0) * Vector3.right, _scaleSet);
                }
                else if(_data is DecoratorData)
                {
                    // Decorators take no player; position, facing and scale go in one SDimension.
                    SDimension dim = new SDimension(_position2d, Quaternion.identity, Quaternion.Euler(0, _rotationSet, 0) * Vector3.right, _scaleSet);
                    entity = _scene.CreateDecorator(0, _data.id, dim);
                }
                return entity;
            }
            
            GameLog.Error(ELogCat.Scene, "no session");
            return null;
        }

        /// <summary>
        /// Float Random.Range includes both ends; the default ranges give scale 1 and yaw 0 every
        /// time.
        /// </summary>
        public void SetRandom()
        {
            //set random size
            _scaleSet = Random.Range(_scaleMin, _scaleMax);
            _rotationSet = Random.Range(_rotationMin, _rotationMax);
        }

        public void Replace(EntityData data)
        {
            Replace(data, 0);
        }

        /// <summary>
        /// Does nothing when both data and level match; otherwise closes the old preview, redraws
        /// scale and yaw, and builds a new model. Soldier models depend on the level, while other
        /// data uses its actor name.
        /// </summary>
        public void Replace(EntityData data, int level)
        {
            if (_data != data || _level != level)
            {
                Close();
                _data = data;
                _level = level;
                SetRandom();

                if (_data != null)
                {
                    ActorData actorData = null;
                    if (_data is SoldierData)
                    {
                        actorData = (_data as SoldierData).GetActorData(level);
                    }
                    else
                    {
                        actorData = GameData.LoadActorData(_data.actor);
                    }
                    if (actorData != null)
                    {
                        GameObject root = GameObjectEx.Create("activator");
                        _actorProxy = ActorProxy.CreateActorProxy(root, actorData);
                        _actorProxy.transform.parent = _scene.transform;
                        // Paired with the unsubscribe in Close; Replace always closes first, so
                        // the handler is not added twice.
                        _scene.represent.Refreshed += represent_Refreshed;

                        SetPosition2d(_scene.represent.pos2dWrap);
                    }
                    else
                    {
                        // The data stays set here, so enabled reports true though no model exists.
                        Debug.LogError("找不到模型配置:" + _data.actor);
                    }
                }
            }
        }

        /// <summary>
        /// Only acts while data is set; clearing _data makes enabled false.
        /// </summary>
        public void Close()
        {
            if (_data != null)
            {
                _data = null;
                if (_actorProxy != null)
                {
                    UnityEngine.Object.Destroy(_actorProxy.gameObject);
                    _actorProxy = null;
                }
                if (_scene != null && _scene.represent != null)
                {
                    _scene.represent.Refreshed -= represent_Refreshed;
                }
            }
        }

        public void OnDrawGizmos()
        {
            if(_data != null && _actorProxy != null)
            {
                // Draws only for the 3D game camera or a camera flagged HideAndDontSave.
                if (Camera.current == GameInstance.cam3d || Camera.current.hideFlags == HideFlags.HideAndDontSave)
                {
                    // The footprint spans -extend - halfSize to size - halfSize + extend on x and
                    // z: size 4, halfSize 2, extend 1 gives -3 to 3, a span of 6 that the 0.25
                    // factor turns into a 1.5-unit box, with height taken from the model's
                    // topHeight when it has data.
                    int halfSize = Mathf.RoundToInt(_data.halfSize);
                    int min = -_data.extend-halfSize;
                    int max = _data.size - halfSize + _data.extend;
                    Vector3 p1 = new Vector3(_position3d.x + min, _position3d.y, _position3d.z + min);
                    Vector3 p2 = new Vector3(_position3d.x + max, _position3d.y, _position3d.z + max);
                    Vector3 size = (p2-p1) * 0.25f;
                    if (_actorProxy.data != null)
                    {
                        size.y = _actorProxy.topHeight;
                    }

                    if (_hasBarrier)
                    {
                        Gizmos.color = new Color(1, 0, 0, 0.75f);
                    }
                    else
                    {
                        Gizmos.color = new Color(0, 1, 0, 0.75f);
                    }
                    Gizmos.DrawCube((p1 + p2) * 0.5f, size);
                }
            }
        }
    }
}
