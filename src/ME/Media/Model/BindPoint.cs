/*
 * Tracks an attachment point defined by a BindPointDef: its alias, its bone name, a stored local
 * rotation and the Transform it is currently attached to. Assigning a different Transform applies
 * the stored rotation to it and then raises TransformChanged, while assigning the same one does
 * nothing. Change swaps in another definition and detaches any Transform, which raises the event
 * if one was attached.
 */
using System;
using UnityEngine;

namespace ME.Media.Model {
    public class BindPoint {

        public event EventHandler TransformChanged;

        private BindPointDef _def;
        private Quaternion _rot;
        private Transform _transform;

        public BindPoint(BindPointDef def) {
            this._def = def;
            this._rot = this._def.rotation;
        }

        /// <summary>
        /// This constructor copies no rotation, so _rot keeps its default value.
        /// </summary>
        public BindPoint(string alias, string bone) {
            this._def = new BindPointDef(alias, bone);
        }

        public string alias {
            get {
                return this._def.alias;
            }
        }

        public string bone {
            get {
                return this._def.bone;
            }
        }

        public Quaternion localRotation {
            get {
                return this._rot;
            }
            // The rotation is kept even while detached and is applied when a Transform is assigned
            // later.
            set {
                this._rot = value;
                if (this._transform != null) {
                    this._transform.localRotation = this._rot;
                }
            }
        }

        public Transform transform {
            get {
                return this._transform;
            }
            set {
                if (this._transform != value) {
                    this._transform = value;
                    this.OnTransformChanged();
                }
            }
        }

        public void Change(BindPointDef newDef) {
            // Definitions are compared by reference, so an equal but separate definition still
            // counts as a change.
            if (this._def != newDef) {
                this._def = newDef;
                this.transform = null;
            }
        }

        public bool TryGetPosition(out Vector3 pos) {
            if (this._transform != null) {
                pos = this._transform.position;
                return true;
            } else {
                pos = Vector3.zero;
                return false;
            }
        }

        private void OnTransformChanged() {
            if (this._transform != null) {
                this._transform.localRotation = this._rot;
            }
            var handler = this.TransformChanged;
            if (handler != null) { handler(this, EventArgs.Empty); }
        }
    }
}
