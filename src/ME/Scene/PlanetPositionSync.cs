/*
 * Keeps a GameObject placed over a 2D planet position. Each time the scene's PlanetRepresent
 * raises Refreshed, it translates _pos2d again, and an optional callback reports when the position
 * enters or leaves the view. Setup attaches the component or reuses an existing one; OnEnable and
 * OnDisable add and remove the event subscription as a pair. While out of view all children are
 * deactivated, and they are reactivated only when isAuto is set.
 */
using UnityEngine;
using System;

namespace ME.Scene
{
    public class PlanetPositionSync : MonoBehaviour
    {
        /// <summary>
        /// Guards against subscribing twice or unsubscribing without a matching subscription.
        /// </summary>
        bool _enabled = false;

        PlanetRepresent _represent;
        [SerializeField]
        Vector3 _pos2d;
        [SerializeField]
        bool _auto = false;
        /// <summary>
        /// Applied after the represent's surface rotation, so it acts as a local rotation on top of
        /// it.
        /// </summary>
        public Quaternion _rot = Quaternion.identity;
        /// <summary>
        /// Starts false, so the first successful translation always runs _OnVision.
        /// </summary>
        bool _inVision;
        Transform _transform;

        Action<bool> _onVision;

        /// <summary>
        /// The setter repositions only when the value changes and the represent doesn't need a full
        /// rebuild; otherwise it waits for the next Refreshed.
        /// </summary>
        public Vector3 position2d { get { return _pos2d; } set { if (_pos2d != value) { _pos2d = value; if (_represent != null && !_represent.needRebuildAll) { this._represent_Refreshed(null, System.EventArgs.Empty); } } } }
        public bool isAuto { get { return _auto; } set { _auto = value; } }

        void Awake()
        {
            _transform = this.transform;
        }

        public static PlanetPositionSync Setup(GameObject go, Vector3 pos2d, bool no_sync, Action<bool> onVision)
        {
            PlanetPositionSync pps = go.GetComponent<PlanetPositionSync>();
            if (pps == null) pps = go.AddComponent<PlanetPositionSync>();
            // On an active GameObject, disabling and then enabling forces an OnDisable/OnEnable
            // pair even if the component was already running. This moves the subscription to the
            // current scene's represent and places the object at pos2d at once.
            pps.enabled = false;
            pps._represent = GameStory.GetScene().represent;
            pps._pos2d = pos2d;
            pps._onVision = onVision;
            pps.enabled = true;
            return pps;
        }
        
        void OnEnable()
        {
            if (!_enabled)
            {
                _enabled = true;
                // When neither Setup nor an earlier enable supplied a represent, it falls back to
                // the current scene's.
                if (_represent == null)
                {
                    var scene = GameStory.GetScene();
                    if (scene != null)
                    {
                        _represent = scene.represent;
                    }
                }
                if (_represent != null)
                {
                    _represent.Refreshed += this._represent_Refreshed;
                    if(!_represent.needRebuildAll) this._represent_Refreshed(null, System.EventArgs.Empty);
                }
            }
        }

        void OnDisable()
        {
            if (_enabled)
            {
                _enabled = false;
                if(_represent != null)
                {
                    _represent.Refreshed -= this._represent_Refreshed;
                }
            }
        }

        void _OnVision()
        {
            if (_onVision != null) { _onVision(true); }
            // The callback runs first; children are switched on only in auto mode.
            if (_auto)
            {
                int cc = _transform.childCount;
                for (int i = 0; i < cc; ++i)
                {
                    _transform.GetChild(i).gameObject.SetActive(true);
                }
            }
        }

        void _OnUnvision()
        {
            if (_onVision != null) { _onVision(false); }
            // Deactivates the children whatever the value of _auto.
            int cc = _transform.childCount;
            for (int i = 0; i < cc; ++i)
            {
                _transform.GetChild(i).gameObject.SetActive(false);
            }
        }

        void _represent_Refreshed(object sender, System.EventArgs e)
        {
            Vector3 position = Vector3.zero;
            Quaternion rotation = Quaternion.identity;
            float distance = 0;
            if (_represent.TranslatePositionExtra(_pos2d, ref position, ref rotation, ref distance))
            {
                _transform.localPosition = position;
                _transform.localRotation = rotation * _rot;
                if (!_inVision)
                {
                    _inVision = true;
                    _OnVision();
                }
            }
            else if (_inVision)
            {
                _inVision = false;
                _OnUnvision();
            }
        }
    }
}
