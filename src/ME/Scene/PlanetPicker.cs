/*
 * Holds one soldier while the player places it on the planet surface. The soldier is either a new
 * one described by SoldierData or an existing PlanetSoldier lifted from the scene. The picker
 * shows it as a floating actor copy, with an arrow and a grid decal. Pick first puts down anything
 * already held, then builds the copy and subscribes to the represent's Refreshed event, so that
 * represent_Refreshed keeps the transform on the snapped 2D position. SetPosition moves that
 * position and rechecks it against the area and barriers. Put runs a timed put-down coroutine,
 * while PutImmediate and a fresh Pick clean up at once; both routes unsubscribe, destroy the copy
 * and show a lifted soldier again.
 */
using UnityEngine;
using System;
using System.Collections;
using ME.Assets;
using ME.Media.Actor;
using ME.Entity;

namespace ME.Scene
{
    public class PlanetPicker : MonoBehaviour
    {
        public AudioClip pickSound;
        public AudioClip putSound;
        public Animator picker;
        public GameObject arrow;
        public ParticleSystem dust;
        public Material cell_m;

        public GameObject buttonSure;     // 确认
        public GameObject buttonCancle;   // 取消
        public GameObject recycleButton;   // 回收按钮
        /// <summary>
        /// Total length of the put-down coroutine. With the default 0.5, the put sound plays after
        /// 0.12 s and the held item is released 0.38 s later.
        /// </summary>
        public float putDuration = 0.5f;

        public Transform parent;

        SoldierData _data;
        PlanetSoldier _who;

        PlanetRepresent _repr;
        PlanetScene _scene;
        ActorProxy _actorProxy;

        /// <summary>
        /// True while the _Putdown coroutine runs, so Put refuses to start a second one.
        /// _PutdownImmediate clears it when it stops the coroutine early.
        /// </summary>
        bool _puting = false;
        /// <summary>
        /// Whether the represent could place _position2d at the last refresh; it decides when
        /// OnVision or OnUnvision runs.
        /// </summary>
        bool _inVision = false;
        Transform _transform;
        Vector3 _position2d = Vector3.zero;

        PlanetDecal _hint;

        /// <summary>
        /// Only changes while a hint decal exists; with no decal it keeps its previous value.
        /// </summary>
        bool _available;
        
        public SoldierData data { get { return _data; } }
        public PlanetSoldier target { get { return _who; } }
        /// <summary>
        /// Stays true during the put-down coroutine, because _who and _data are cleared only at its
        /// end. The manager's GetFree therefore never hands out a picker that is still animating.
        /// </summary>
        public bool isPicking { get { return _data != null || _who != null; } }

        /// <summary>
        /// size and extend come from whichever item is held, and are zero when nothing is held.
        /// </summary>
        public float size { get { return _who != null ? _who.size : (_data != null ? _data.size : 0); } }
        public float extend { get { return _who != null ? _who.extend : (_data != null ? _data.extend : 0); } }

        public bool isAvailable { get { return _available; } }
        public Vector3 position2d { get { return _position2d; } }

        /// <summary>
        /// Home soldiers may be placed outside the area and every other kind must lie inside it;
        /// with nothing held the answer is false.
        /// </summary>
        public bool IsAreaConstrainted()
        {
            if (_who != null) { return _who.kind != ESoldierKind.Home; }
            if (_data != null) { return _data.kind != ESoldierKind.Home; }
            return false;
        }

        public void SetAvailable(bool available)
        {
            // Without a hint decal this does nothing. Otherwise it stores the flag and tints the
            // decal with one color for available and another for unavailable.
            if (_hint != null)
            {
                _available = available;
                UInt32 color = _available ? (UInt32)0xFF00FF00 : (UInt32)0xFFFF0000;
                _hint.SetColor(color);
            }
        }

        public void SetPosition(Vector3 value, PlanetArea area)
        {
            // Snaps to even cells by truncating toward zero and then dropping any odd remainder.
            // For example 7.6 gives 7 and then 6, and -3.2 gives -3, whose remainder is -1, so the
            // result is -2.
            int x = (int)value.x;
            int z = (int)value.z;
            x = x - (x % 2);
            z = z - (z % 2);
            _position2d = new Vector3(x, value.y, z);
            // Repositions at once when the represent is ready; while it needs a full rebuild, the
            // next Refreshed event does it instead.
            if (_repr != null && !_repr.needRebuildAll)
            {
                represent_Refreshed(null, System.EventArgs.Empty);
            }
            SetAvailable(area);
        }

        public void SetAvailable(PlanetArea area)
        {
            // Despite its name, constrainted is true when placement is allowed: there is no area,
            // the kind is Home, or the cell lies inside the area. Only then are barriers checked,
            // so a Home soldier outside the area can still fail on a barrier.
            bool constrainted = area == null || !IsAreaConstrainted() || area.Intersect(_position2d);
            if (constrainted)
            {
                // A lifted soldier tests barriers itself; new data asks the scene, using its agent
                // type, the snapped cell, its size and its extend.
                if (_who != null) { constrainted = !_who.HasBarrier(_position2d); }
                else if (_data != null) { constrainted = !_scene.HasBarrier(_data.agentType, 0, (int)_position2d.x, (int)_position2d.z, _data.size, _data.extend); }
            }
            SetAvailable(constrainted);
        }

        void Awake()
        {
            // The arrow stays hidden and the dust stopped until a pick shows them.
            _transform = transform;
            arrow.SetActive(false);
            dust.Stop();
        }

        void _SetHintSize()
        {
            if (cell_m != null)
            {
                if (_who != null) {
                    // The grid texture repeats floor((size + 2·extend) / 4) times. For size 4 and
                    // extend 2 that is floor(8 × 0.25) = 2.
                    float ss = Mathf.Floor((_who.size + _who.extend * 2) * 0.25f);
                    cell_m.mainTextureScale = new Vector2(ss, ss);
                }
                else if (_data != null) {
                    float ss = Mathf.Floor((_data.size + _data.extend * 2) * 0.25f);
                    cell_m.mainTextureScale = new Vector2(ss, ss);
                }
            }
            else
            {
                Debug.LogError("cell_m missing", this);
            }
        }

        public bool Pick(PlanetScene scene, SoldierData data, Vector3 wrap2d)
        {
            if (data == null) { GameLog.Warning(ELogCat.Scene, "无拾取对象"); return false; }
            // The current item is released at once, with no animation, so that this same picker
            // can take the new one.
            if (_who != null || _data != null)
            {
                _PutdownImmediate();
            }
            dust.Clear();

            var actorData = GameData.LoadActorData(data.actor);
            // When actor data can't be loaded, the earlier put-down has already emptied the
            // picker, so it returns false holding nothing.
            if (actorData == null)
            {
                return false;
            }

            _actorProxy = ActorProxy.CreateActorProxy(picker.gameObject, actorData);
            _actorProxy.scale = actorData.scale;
            // The copy gets the actor's configured rotation, applied on top of a facing that is
            // the X axis turned forwardAngle degrees about Y.
            _actorProxy.localRotation = actorData.rotation * Quaternion.LookRotation(Quaternion.Euler(0, actorData.forwardAngle, 0) * Vector3.right);

            _who = null;
            _data = data;
            _scene = scene;
            _repr = _scene.represent;
            _position2d = wrap2d;
         
            // New items start in vision, so the decal and arrow appear at once;
            // represent_Refreshed hides them if the position can't be placed.
            _inVision = true;
            _SetHintSize();
            // This subscription is undone in both _PutdownImmediate and _Putdown.
            _repr.Refreshed += represent_Refreshed;
            if( _inVision ) {
                OnVision();
            }
            else {
                OnUnvision();
            }
            if(_repr.needRebuildAll == false) this.represent_Refreshed(null, System.EventArgs.Empty);
            
            arrow.SetActive(true);

            picker.SetTrigger("click");
            GameAudio.Play(pickSound);
            ME.Media.Audio.AudioProxy.Setup(null, this.gameObject, this.gameObject, null, "fx/pick", Media.Audio.ESoundType.OneShot, false, 1.0f, null, 0f);

            // The confirm and cancel buttons are shown only for new items. A lifted soldier gets
            // the recycle button instead, and only in a home editor session.
            SetButtonState(true);
            
            return true;
        }

        public bool Pick(PlanetSoldier who)
        {
            if (who == null) { GameLog.Warning(ELogCat.Scene, "无拾取对象"); return false; }
            if (_who != null || _data != null)
            {
                _PutdownImmediate();
            }
            // If the soldier refuses Pickup, the picker stays empty after the earlier put-down and
            // a warning is logged.
            if (who.Pickup())
            {
                dust.Clear();
                _who = who;
                _data = null;
                _scene = _who.scene;
                _actorProxy = ActorProxy.CreateActorProxy(picker.gameObject, _who.actorProxy.data);
                _actorProxy.scale = _who.scale;
                _actorProxy.localRotation = _who.rotation * Quaternion.LookRotation(_who.forward);
                // The original soldier stays hidden while its copy is carried, and is shown again
                // on put-down.
                _who.Hide();

                _repr = _scene.represent;
                _position2d = _who.position2d;
                // Vision starts from the soldier's own current state, rather than being forced on
                // as it is for new data.
                _inVision = _who.inVision;
                _SetHintSize();
                arrow.SetActive(true);

                picker.SetTrigger("click");
                ME.Media.Audio.AudioProxy.Setup(null, this.gameObject, this.gameObject, null, "fx/pick", Media.Audio.ESoundType.OneShot, false, 1.0f, null, 0f);

                _repr.Refreshed += represent_Refreshed;
                if (_inVision) {
                    OnVision();
                }
                else {
                    OnUnvision();
                }
                if (_repr.needRebuildAll == false) this.represent_Refreshed(null, System.EventArgs.Empty);
                GameAudio.Play(pickSound);

                if (GameStory.GetSession<HomeEditorSession>() != null)
                    SetRecycleButtonActive(true);
                    

                return true;
            }
            GameLog.Warning(ELogCat.Scene, "拾取对象无法抬起");
            return false;
        }

        public bool Put()
        {
			// Put refuses when nothing is held or a put-down is already running.
			if( (_who == null && _data == null) || _puting ) { return false; }
			_puting = true;
            // The coroutine is started by name so that _PutdownImmediate can stop it by the same
            // name.
            this.StartCoroutine("_Putdown");
            SetButtonState(false);
            SetRecycleButtonActive(false);
            return true;
        }

        public bool PutImmediate()
        {
            if (_who == null && _data == null) { return false; }
            _PutdownImmediate();
            SetButtonState(false);
            SetRecycleButtonActive(false);
            return true;
        }

        void _PutdownImmediate()
        {
            // Stopping the coroutine first means a Put that is half done gets its cleanup finished
            // here, at once. The put sound plays in either case.
            this.StopCoroutine("_Putdown");
            GameAudio.Play(putSound);
            arrow.SetActive(false);
            _scene.HideDecal(ref _hint);
            _repr.Refreshed -= represent_Refreshed;
            if (_who != null)
            {
                _who.Show();
                _who = null;
            }
            if (_actorProxy != null)
            {
                DestroyImmediate(_actorProxy);
                _actorProxy = null;
            }
            if (_data != null)
            {
                _data = null;
            }
			_puting = false;
		}

		void _PlayPutFx()
		{
		}

		/// <summary>
		/// The decal and the event subscription go at once, but the held references stay until the
		/// end, so isPicking remains true throughout.
		/// </summary>
		IEnumerator _Putdown()
        {
			arrow.SetActive(false);
            _scene.HideDecal(ref _hint);
            _repr.Refreshed -= represent_Refreshed;

            if ( _who != null)
            {
                yield return new WaitForSeconds(0.12f);
                GameAudio.Play(putSound);
                this._PlayPutFx();
                ME.Media.Audio.AudioProxy.Setup(null, this.gameObject, this.gameObject, null, "fx/put", Media.Audio.ESoundType.OneShot, false, 1.0f, null, 0f);
                yield return new WaitForSeconds(putDuration - 0.12f);
                // The soldier is shown only if it is still active and enabled; otherwise it is
                // just released.
                if (_who.isActiveAndEnabled)
                {
                    _who.Show();
                }
                _who = null;
            }
            if (_data != null)
            {
                yield return new WaitForSeconds(0.12f);
                GameAudio.Play(putSound);
                ME.Media.Audio.AudioProxy.Setup(null, this.gameObject, this.gameObject, null, "fx/put", Media.Audio.ESoundType.OneShot, false, 1.0f, null, 0f);
				this._PlayPutFx();
				yield return new WaitForSeconds(putDuration - 0.12f);
                _data = null;
            }
            
            if (_actorProxy != null)
            {
                DestroyImmediate(_actorProxy);
                _actorProxy = null;
            }
			_puting = false;
		}

        void represent_Refreshed(object sender, System.EventArgs e)
        {
            // TranslatePositionExtra fills in the world position, rotation and distance. It
            // returns false when the 2D position can't be shown in the current view.
            var repr = _repr;
            Vector3 position = Vector3.zero;
            Quaternion rotation = Quaternion.identity;
            float distance = 0;
            if (repr.TranslatePositionExtra(_position2d, ref position, ref rotation, ref distance))
            {
                _transform.localPosition = position;
                // Brings the decal, arrow and copy back when the position comes into view again,
                // for example after the view moves.
                if (!_inVision)
                {
                    OnVision();
                }
                if(_hint != null)
                {
                    // The decal receives integer cell coordinates, with its height fixed at zero.
                    _hint.SetPosition2d(new Vector3((int)_position2d.x, 0, (int)_position2d.z));
                }
                _transform.localPosition = position;
				_transform.localRotation = rotation;
			}
            else if (_inVision)
            {
                OnUnvision();
            }
        }

        void OnVision()
        {
			_inVision = true;
            // A decal is created only if none exists, so repeated calls reuse it. Its size is
            // (size + 2·extend) × 0.25 without the flooring used for the texture scale.
            if (_hint == null)
            {
                _hint = _scene.ShowDecal(cell_m, (UInt32)0xFF00FF00, (this.size + this.extend*2) * 0.25f, 1);
            }
            // The arrow and the copy are shown only when a copy exists.
            if (_actorProxy != null)
            {
                arrow.SetActive(true);
                _actorProxy.visible = true;
            }
        }

        void OnUnvision()
        {
			_inVision = false;
            // Hides the decal, arrow and copy but keeps the held item, so a later refresh that
            // places it can show them all again.
            _scene.HideDecal(ref _hint);
            arrow.SetActive(false);
            if (_actorProxy != null)
            {
                _actorProxy.visible = false;
            }
        }

        void SetButtonState(bool state)
        {
            buttonSure.SetActive(state);
            buttonCancle.SetActive(state);
        }

        void SetRecycleButtonActive(bool isActicve)
        {
            
            recycleButton.SetActive(isActicve);
        }

        void OnDestroy()
        {
            
        }
    }
}
