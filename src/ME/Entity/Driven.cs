/*
 * Pushes a soldier along a straight 2D line for a set distance, then hands it back. CreateDriven
 * gets a component from the scene, aims speed2d along the force and puts the soldier in the
 * Managed state. Each frame, Update moves the soldier and this object's transform together in
 * slices. The push ends through Release when the distance runs out, the next point is unreachable
 * or the soldier is no longer alive. Release then restores the saved height and removes the
 * Managed state, and it acts only once, even when reached again from OnDestroy or OnStateAborted.
 */
using System;

using UnityEngn = UnityEngine; using ME.Utils;
using ME.Scene;
using LuaInterface;

namespace ME.Entity {
	[LuaBind]
	public class Driven : UnityEngn.MonoBehaviour, IStateFactor {
		PlanetSoldier _take;
		PlanetScene	_scene; 

		float _savedHeight;
		UnityEngn.Vector3 _position2d;
		UnityEngn.Transform _transform;
		bool _isDisposed;

		public PlanetSoldier 	target { get { return _take; }}
		public UnityEngn.Vector3 position2d { get { return _position2d; } }



		protected float 		_distance;

		public float			distanceMax;
		public UnityEngn.Vector3 speed2d;
		public float speed;

		public float timeSlice;

		public static Driven		CreateDriven(PlanetSoldier rcv, UnityEngn.Vector3 force, float dist, float speed, float height) {
			// Returns null for a tiny distance or speed, a missing, fixed or already managed
			// soldier, or a near-zero force that has no usable direction.
			if (dist <= 0.1f || speed <= 0.01f || rcv == null || rcv.isFixed || rcv.isManaged || force.sqrMagnitude < 0.01f) return null;

			PlanetScene 			scene = rcv.scene;
			Driven 					drv = scene != null ? scene.CreateDriven() : null; 

			if (drv != null) {
				UnityEngn.Vector3 	pos = rcv.position2d;
				drv._transform = drv.transform;
				drv._position2d = pos;

				drv._scene = scene;
				drv._take = rcv;
				drv._savedHeight = rcv.position2d.y;

				drv.speed = speed;
				// Each slice moves at most 2 units; for example, speed 10 gives slices of 0.2
				// seconds.
				drv.timeSlice = 2.0f / speed;
				drv.speed2d = UnityEngn.Vector3.Normalize(force) * speed;
				drv.distanceMax = dist;

				// _take is already set, so this also moves the soldier to its own current
				// position.
				drv.SetPosition2d(pos, UnityEngn.Vector3.zero);

				drv._OnCreate();
			}

			return drv;
		}

		void _OnCreate() {
			_take.ClearPath();

			// Passing this as the factor lets the state system call OnStateAborted if the state is
			// ended elsewhere.
			_take.PushSingleState(EVolatileState.Managed, this);
		}

		void _OnRelease() {
			if (_take != null) {
				UnityEngn.Vector3 pos = _position2d;

				// Only the height is restored; x and z keep the last pushed position.
				pos.y = _savedHeight;
				_take.SetPosition2d(pos);

				_take.PullSingleState(EVolatileState.Managed, this);

				_take = null;
			}
		}

		public void Release() {
			if (!_isDisposed) {
				_isDisposed = true;
				_OnRelease();
				if (this.isActiveAndEnabled) DestroyImmediate(gameObject);
			}
		}

		void OnDestroy() { Release(); }

		//Callbacks
		public void OnStateAborted(EVolatileState state) { _take = null; Release(); }

		public void SetVisible(bool visible) {
			var rnd = GetComponent<UnityEngn.Renderer>();
			if (rnd != null) rnd.enabled = visible;
		}
		public void SetPosition2d(UnityEngn.Vector3 pos2d, UnityEngn.Vector3 offset3d) {
			_position2d = pos2d;
			if (_take != null) _take.SetPosition2d(_position2d);
		}
		public void SetPosition3d(UnityEngn.Vector3 pos3d, UnityEngn.Quaternion rot3d) {
			_transform.position = pos3d; _transform.rotation = rot3d;
		}
		public void SetPosition3d(UnityEngn.Vector3 pos3d) {
			_transform.LookAt(pos3d); _transform.position = pos3d;
		}
		void Update() { OnUpdate(UnityEngn.Time.deltaTime); }
		protected void OnUpdate(float deltaTime) {
			float dt = deltaTime;

			// With dt 0.5 and timeSlice 0.2, slices of 0.2 and 0.2 run, then the remaining 0.1.
			if (timeSlice <= 0.0f || dt <= timeSlice) {
				SlicedUpdate(dt);
			} else {
				for (; dt > timeSlice; dt -= timeSlice) {
					if (SlicedUpdate(timeSlice)) return;
				}

				SlicedUpdate(dt);
			}
		}
		/// <summary>
		/// Returns true once the push has been released, so OnUpdate stops slicing.
		/// </summary>
		bool SlicedUpdate(float deltaTime) {
			var off = speed2d * deltaTime;
			_distance += off.magnitude;

			if (distanceMax > 0.0f) {
				// Distance is counted before moving, so the slice that reaches distanceMax is not
				// applied.
				float dif = _distance - distanceMax; if (dif >= 0.0f) { Release(); return true; }
			}

			var pos2d = _position2d + off;

			return !_OnSetPosition2d(deltaTime, pos2d);
		}
		protected virtual bool _OnSetPosition2d(float deltaTime, UnityEngn.Vector3 new_position2d) {
			if (_TrySetPosition2d(new_position2d, UnityEngn.Vector3.zero)) return true;

			Release(); return false;
		}

		public bool _GetAvailable(UnityEngn.Vector3 pos2d) {
			return _take != null && _take.isAlive && !_take.IsUnreachable(pos2d.x, pos2d.z);
		}
		protected bool _TrySetPosition2d(UnityEngn.Vector3 position2d, UnityEngn.Vector3 offset3d) {
			if (!_GetAvailable(position2d)) return false;

			_UpdatePosition(position2d, offset3d);

			return true;
		}
		protected void _UpdatePosition(UnityEngn.Vector3 position2d, UnityEngn.Vector3 offset3d) {
			// The wrapped position is what both this object and the soldier store.
			_position2d = _scene.Wrap2d(position2d);

			if (_take != null) _take.SetPosition2d(_position2d);

			_OnTanslatePosition(offset3d);
		}
		protected void _OnTanslatePosition(UnityEngn.Vector3 offset3d) {
			UnityEngn.Vector3 pos = UnityEngn.Vector3.zero, nrm = UnityEngn.Vector3.zero;
			// The object is hidden whenever the scene gives no 3D position for the point.
			if (_scene.TranslatePosition(_position2d, ref pos, ref nrm)) {
				SetPosition3d(pos + offset3d); SetVisible(true);
			} else SetVisible(false);
		}
	}
}
