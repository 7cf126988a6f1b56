/*
 * Describes a skill target as nothing, a live soldier, or a position that may be tied to a
 * soldier, with an offset, facing and tolerance. A Soldier target reads the soldier's current
 * position on each query; a Position target keeps a stored point that TryUpdate can refresh from
 * its soldier. As a struct, calling a setter on a copy changes only that copy.
 */
namespace ME.Entity {
	using UnityEngine;

	public struct TargetUnion {
		private ETargetUnionType	_type;
		private PlanetSoldier		_who;
		private Vector3				_pos;
		private Vector3				_offset;
		private Vector3				_forward;
		private float				_tolerance;

		public ETargetUnionType type {
			get { return _type; }
		}

		public bool isPosition {
			get { return _type == ETargetUnionType.Position; }
		}

		/// <summary>
		/// Only a Position target created from a soldier refreshes, taking the soldier's current
		/// position plus offset; the other cases return false and leave _pos unchanged.
		/// </summary>
		public bool TryUpdate() {
			if (_type == ETargetUnionType.Position && _who != null) {
				_pos = _who.position2d + _offset;

				return true;
			}

			return false;
		}

		public void SetOffset(Vector3 offset) {
			_offset = offset;
		}

		public void Discard() {
			// _forward is left unchanged here, unlike the null branches of the setters, which
			// reset it to Vector3.right.
			_type = ETargetUnionType.None;
			_who = null;
			_pos = Vector3.zero;
			_offset = Vector3.zero;
			_tolerance = 0;
		}

		public void SetSoldier(PlanetSoldier who) {
			if (who != null) {
				_type = ETargetUnionType.Soldier;
				_who = who;
				_pos = who.position2d;
				_offset = Vector3.zero;
				_forward = who.forward;
				_tolerance = who.radius;
			} else {
				_type = ETargetUnionType.None;
				_who = null;
				_pos = Vector3.zero;
				_offset = Vector3.zero;
				_forward = Vector3.right;
				_tolerance = 0;
			}
		}

		/// <summary>
		/// Copies the soldier's position, facing and radius as tolerance, but keeps the soldier so
		/// TryUpdate can follow it later.
		/// </summary>
		public void SetPosition(PlanetSoldier who) {
			if (who != null) {
				_type = ETargetUnionType.Position;
				_who = who;
				_pos = who.position2d;
				_offset = Vector3.zero;
				_forward = who.forward;
				_tolerance = who.radius;
			} else {
				_type = ETargetUnionType.None;
				_who = null;
				_pos = Vector3.zero;
				_offset = Vector3.zero;
				_forward = Vector3.right;
				_tolerance = 0;
			}
		}

		public void SetPosition(Vector3 pos, Vector3 forward) {
			_type = ETargetUnionType.Position;
			_who = null;
			_pos = pos;
			_offset = Vector3.zero;
			_forward = forward;
			_tolerance = 0;
		}

		public void SetPosition(Vector3 pos, Vector3 forward, float tolerance) {
			_type = ETargetUnionType.Position;
			_who = null;
			_pos = pos;
			_offset = Vector3.zero;
			_forward = forward;
			_tolerance = tolerance;
		}

		public bool CompareTo(PlanetSoldier other) {
			return _type == ETargetUnionType.Soldier
					&& other == _who
					&& other != null;
		}

		public PlanetSoldier GetSoldierStrict() {
			return _type == ETargetUnionType.Soldier ? _who : null;
		}

		/// <summary>
		/// Unlike the strict form, this also returns the soldier behind a Position target, which
		/// may be null.
		/// </summary>
		public PlanetSoldier GetSoldier() {
			return _type != ETargetUnionType.None ? _who : null;
		}

		public Vector3 GetPosition() {
			// The offset is added in both cases, so a Soldier target with an offset points away
			// from the soldier.
			return ((_type == ETargetUnionType.Soldier && _who != null) ? _who.position2d : _pos) + _offset;
		}

		public bool TryGetSoldierStrict(out PlanetSoldier who) {
			// who is always assigned, even when the target is not a Soldier and the method returns
			// false.
			who = _who;

			return _type == ETargetUnionType.Soldier && _who != null;
		}

		public bool TryGetPositionStrict(out Vector3 pos) {
			pos = _pos + _offset;

			return _type == ETargetUnionType.Position;
		}

		public bool TryGetPositionStrict(out Vector3 pos, out float tolerance) {
			pos = _pos + _offset;
			tolerance = _tolerance;

			return _type == ETargetUnionType.Position;
		}

		public bool TryGetPosition(out Vector3 pos) {
			if (_type == ETargetUnionType.Position) {
				pos = _pos + _offset;

				return true;
			}

			// This branch returns the soldier's position without the offset, unlike GetPosition.
			if (_type == ETargetUnionType.Soldier && _who != null) {
				pos = _who.position2d;

				return true;
			}

			pos = Vector3.zero;

			return false;
		}

		public bool TryGetPosition(out Vector3 pos, out Vector3 forward) {
			if (_type == ETargetUnionType.Position) {
				pos = _pos + _offset;

				forward = _forward;

				return true;
			}

			if (_type == ETargetUnionType.Soldier && _who != null) {
				pos = _who.position2d;

				forward = _who.forward;

				return true;
			}

			pos = Vector3.zero;

			forward = Vector3.right;

			return false;
		}
	}
}
